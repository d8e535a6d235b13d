/*
 * Connects LuckBoxView to PureMVC notifications. Init builds the view from the LuckBox UI asset
 * and hooks its load, box-press and effect-finished events. HandleNotification then maps each
 * prefixed LuckBoxMediator name to a view call. While the base class's waiting flag is set,
 * notifications are queued instead, and a LOAD arriving then also creates the view if there is
 * none yet. When loading finishes the progress text is refreshed. When the box effect ends, the
 * mediator sends "openluckybox" with AnmitionFinishCallBack so the command layer can go on.
 */
using PeldaVio.Comm;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GameHall
{
public class LuckBoxMediator : MediatorBase
{
    /// <summary>
    /// Raised before the base class's own LoadFinish work, so subscribers run first.
    /// </summary>
    public event Action loadFinish;

    public const string NAME = "LuckBoxMediator";
    public const string LOAD = "LuckBoxMediatorload";
    public const string SHOW = "LuckBoxMediatorshow";
    public const string CLOSE = "LuckBoxMediatorclose";
    public const string HIDE = "LuckBoxMediatorhide";    
    public const string DESTROY = "LuckBoxMediatordestroy";
    /// <summary>
    /// The body of this notification must be a bool; it is cast before the view is checked.
    /// </summary>
    public const string UPDATE_BUTTOTN = "LuckBoxMediatorupdate button";
    public const string UPDATEPROGRESS = "LuckBoxMediatorupdateprogress";
    public const string PLAYBOXEFFECT = "LuckBoxMediatorplayboxeffect";
    public const string HIDEPRESSBOX = "LuckBoxMediatorhidepressbox";
    public const string SETBTNBOXENABLE = "LuckBoxMediatorsetbtnboxenable";
    public const string SETDUIHUANHUAFEIACTIVE = "LuckBoxMediatorsetduihuanhuafeiactive";
    public const string UPDATEHUAFEIPROGRESS = "LuckBoxMediatorupdatehuafeiprogress";
    public const string SETDUIHUAFEIPOPACTIVE = "LuckBoxMediatorsetduihuafeipopactive";
    public const string SETBTNDUIHUANHUAFEIALPHA = "LuckBoxMediatorsetbtnduihuanhuafeialpha";
    /// <summary>
    /// These unprefixed constants are not listed in ListNotificationInterests. Only the prefixed
    /// names above reach HandleNotification.
    /// </summary>
    public const string LOADNOTE = "load";
    public const string DESTROYMEDIATOR = "destroy";
    public const string UPDATEBUTTON = "update button";
    public const string BOX_ENABLE = "btnboxenable";
    public const string DUIHUAN_HUAFEI_ENABLE = "btnduihuanhuafeialpha";
    public const string DUIHUANHUAFEI_SETACTIVE = "duihuanhuafeiactive";
    public const string DUIHUAFEIPOP = "setduihuafeipopactive";
    public const string PRESSBOX_INFO = "pressbox";
   
    public LuckBoxMediator() : base("LuckBoxMediator")
    {
    }
    
    public override void OnRegister()
    {
        base.OnRegister();
    }

    /// <summary>
    /// The three handlers are attached before Show(false) is called, so no load, press or effect
    /// event raised after that call is missed.
    /// </summary>
    public override void Init()
    {
        this.ViewComponent = new LuckBoxView(AssetsManager.Instance.GetUIAsset(UILib.LuckBox));
        this.ViewComponent.loadFinish += new Action(this.LoadFinish);
        this.ViewComponent.pressBtnBox += new LuckBoxView.PressBtnBox(this.PressBtnBox);
        this.ViewComponent.PlayBoxEffectFinish += new Action(this.PlayBoxEffectFinish);
        this.ViewComponent.Show(false);
        base.Init();
    }

    /// <summary>
    /// Each removal builds a new delegate; it still matches the one added in Init, because C#
    /// delegates with the same target and method compare equal.
    /// </summary>
    public override void OnRemove()
    {
        if (this.ViewComponent != null)
        {
            this.ViewComponent.loadFinish -= new Action(this.LoadFinish);
            this.ViewComponent.pressBtnBox -= new LuckBoxView.PressBtnBox(this.PressBtnBox);
            this.ViewComponent.PlayBoxEffectFinish -= new Action(this.PlayBoxEffectFinish);
        }
        base.OnRemove();
    }

    /// <summary>
    /// Order is external subscribers, then the base class, then the progress text, which needs the
    /// loaded view.
    /// </summary>
    protected override void LoadFinish()
    {
        if (this.loadFinish != null)
        {
            this.loadFinish();
        }
        base.LoadFinish();
        this.UpdateProgress();
    }

    /// <summary>
    /// Only names in this list are delivered to HandleNotification. Removing one here silently
    /// disables its case below.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            SHOW,
            LOAD,
            CLOSE,
            HIDE,
            UPDATEPROGRESS,
            DESTROY,
            PLAYBOXEFFECT,
            UPDATE_BUTTOTN,
            HIDEPRESSBOX,
            SETBTNBOXENABLE,
            SETDUIHUANHUAFEIACTIVE,
            UPDATEHUAFEIPROGRESS,
            SETDUIHUAFEIPOPACTIVE,
            SETBTNDUIHUANHUAFEIALPHA,

        };
    }

    public override void HandleNotification(INotification notification)
    {
        // While waiting, every notification is queued rather than handled. A LOAD also creates the
        // view, but only when there is none, so repeated LOADs do not build a second view.
        if (this.waiting == true)
        {
            if (notification.Name.Equals(LOAD) && ViewComponent == null)
            {
                this.Init();
            }
            Enqueue(notification);
            return;
        }
        switch (notification.Name)
        {
            case LOAD:
                // Outside the waiting state, LOAD only calls Show(false) again on the view that
                // already exists.
                this.ViewComponent.Show(false);
                break;

            case SHOW:

                if (this.ViewComponent != null)
                {
                    // Show makes the view visible. ShowUI then turns on the button panel, which
                    // InitView left inactive.
                    this.ViewComponent.Show();
                    this.ViewComponent.ShowUI();
                };
                break;

            case UPDATEPROGRESS:
                this.UpdateProgress();
                break;

            // CLOSE is subscribed to but does nothing.
            case CLOSE:
               
                break;

            case HIDE:
                // The box panel is closed first. Exit then releases the UI mask lock and hides the
                // view.
                this.PressBtnBox(null, false);
                this.Exit();
                break;

            case DESTROY:
                if (this.ViewComponent != null)
                {
                    this.ViewComponent.Destroy();
                    // The reference is set to null so that every later handler guarded by a null
                    // check skips the destroyed view.
                    this.ViewComponent = null;
                }
                break;

            case PLAYBOXEFFECT:
                if (this.ViewComponent != null)
                {
                    // The box panel is closed before the effect starts.
                    this.PressBtnBox(null, false);
                    this.ViewComponent.PlayEffect();
                }
                break;

            case UPDATE_BUTTOTN:
                bool flag = (bool)notification.Body;
                if (this.ViewComponent != null)
                {
                    this.ViewComponent.UpdateButton(flag);
                }
                break;
                
            case HIDEPRESSBOX:
                PressBtnBox(null,false);
                break;

            case SETBTNBOXENABLE:
                if (ViewComponent != null)
                {
                    // The body must be a bool: true gives full alpha with a clickable box button,
                    // false gives 0.4 alpha and closes the box panel.
                    ViewComponent.SetBtnBoxAlpha((bool)notification.Body);
                }                                     
                break;

            case SETDUIHUANHUAFEIACTIVE:
                if (this.ViewComponent != null)
                {
                    this.ViewComponent.SetDuiHuanHuafeiPanelActive((bool)notification.Body);
                }
                break;

            case UPDATEHUAFEIPROGRESS:
                if (this.ViewComponent != null)
                {
                    this.ViewComponent.UpdateHuafeiProgress();
                }
                break;

            case SETDUIHUAFEIPOPACTIVE:
                if (this.ViewComponent != null)
                {
                    this.ViewComponent.SetDuiHuaFeiPopActive((bool)notification.Body);
                }
                break;

            case SETBTNDUIHUANHUAFEIALPHA:
                if (this.ViewComponent != null)
                {
                    this.ViewComponent.SetBtnDuihuanHuafeiAlpha((bool)notification.Body);
                }
                break;

            default:
                break;            
        }
    }

    /// <summary>
    /// Typed wrapper over the base class's m_viewComponent. The getter casts, so whatever is stored
    /// there must be a LuckBoxView or null.
    /// </summary>
    public LuckBoxView ViewComponent
    {
        get
        {
            return (LuckBoxView)m_viewComponent;
        }
        set
        {
            m_viewComponent = value;
        }
    }

    /// <summary>
    /// The lock is released under NAME, the same key this mediator's lock is expected to use.
    /// </summary>
    private void Exit()
    {
        UIMask.Instance.UnLock(LuckBoxMediator.NAME);
        this.ViewComponent.Hide();
    }

    /// <summary>
    /// Handles real button presses from the view, where press true opens the box panel and release
    /// closes it. Other handlers call it with a null object and false just to close the panel.
    /// </summary>
    private void PressBtnBox(GameObject go, bool press)
    {
        if (this.ViewComponent != null)
        {
            this.ViewComponent.ShowBoxPanel(press);
        }
    }

    /// <summary>
    /// Runs only when both the view and a wheel exist. With no wheel the box button is left as it
    /// is; UpdateProcess is not called, so its own hiding of the button does not happen.
    /// </summary>
    private void UpdateProgress()
    {
        LuckWheel luckWheel = GameClient.GetLuckWheel();
        if (this.ViewComponent != null && luckWheel != null)
        {
            this.ViewComponent.UpdateProcess();
        }
    }

    /// <summary>
    /// Any exception is swallowed. If HideEffect throws, the "openluckybox" finish notification is
    /// not sent.
    /// </summary>
    private void PlayBoxEffectFinish()
    {
        try
        {
            this.ViewComponent.HideEffect();
            SendNotification("openluckybox", LuckyType.AnmitionFinishCallBack);
        }
        catch (Exception)
        {
        }
    }
}
}
