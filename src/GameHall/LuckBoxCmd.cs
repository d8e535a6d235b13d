/*
 * Turns a luck-box request into notifications for the LuckBoxMediator, the settlement view and
 * listeners of the box callbacks. The request arrives as a LuckyType in the notification body.
 * Execute reads the current LuckWheel from GameClient into a field, and the handlers test that
 * field for null. ToPlayEffect copies the wheel's award amount and type into LuckBoxProxy so the
 * view can show them later. AnmitionFinishCallBack sends "openluckybox" with Update, the same
 * notification name the mediator uses to report that the box effect has ended.
 */
using PeldaVio.Comm;
using System.Runtime.CompilerServices;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GameHall
{
public class LuckBoxCmd : SimpleCommand
{
    private LuckWheel luckwheel;

    /// <summary>
    /// The body is cast straight to LuckyType, so it must hold one. A LuckyType value without a
    /// case here does nothing.
    /// </summary>
    public override void Execute(INotification notification)
    {
        // The wheel is fetched again on each call, so Update and ToPlayEffect test the wheel as it
        // is now and not a stale one.
        this.luckwheel = GameClient.GetLuckWheel();
        switch (((LuckyType) notification.Body))
        {
            case LuckyType.Open:
                this.Open();
                break;

            case LuckyType.Update:
                this.Update();
                break;

            case LuckyType.ToPlayEffect:
                this.ToPlayEffect();
                break;

            case LuckyType.Destory:
                base.SendNotification("LuckBoxMediatordestroy", null);
                break;

            case LuckyType.Hide:
                // The box button is set back to full alpha with its collider on before the view
                // hides. A later show then starts with a clickable button.
                base.SendNotification("LuckBoxMediatorsetbtnboxenable", true, null);
                base.SendNotification("LuckBoxMediatorhide", null, null);
                break;

            case LuckyType.AnmitionFinishCallBack:
                this.AnmitionFinishCallBack();
                break;
        }
    }

    /// <summary>
    /// With a wheel the mediator shows the view. Without one it is told to hide the box button,
    /// because the body false reaches LuckBoxView.UpdateButton.
    /// </summary>
    private void Open()
    {
        this.luckwheel = GameClient.GetLuckWheel();
        if (this.luckwheel != null)
        {
            base.SendNotification("LuckBoxMediatorshow", null, null);
        }
        else
        {
            base.SendNotification("LuckBoxMediatorupdate button", false, null);
        }
    }

    /// <summary>
    /// Either refreshes the progress text, or hides the box button when the player has no wheel.
    /// </summary>
    private void Update()
    {
        if (this.luckwheel != null)
        {
            base.SendNotification("LuckBoxMediatorupdateprogress", null, null);
        }
        else
        {
            base.SendNotification("LuckBoxMediatorupdate button", false, null);
        }
    }

    private void ToPlayEffect()
    {
        LuckBoxProxy proxy = GameFacade.Instance.RetrieveProxy("LuckBoxProxy") as LuckBoxProxy;
        if (this.luckwheel != null)
        {
            proxy.FinalAward = this.luckwheel.GetFinalAward();
            proxy.AwardType = this.luckwheel.award_type;
            // Only an award above zero plays the box effect and updates role info. Zero or a
            // negative amount skips straight to the plain callback.
            if (proxy.FinalAward > 0)
            {
                base.SendNotification("SettlementMediatorhide", null, null);
                base.SendNotification("LuckBoxMediatorplayboxeffect", null, null);
                base.SendNotification("update role info", null, null);
                base.SendNotification("luckboxcrabcallback", null, null);
            }
            else
            {
                base.SendNotification("luckboxcallback", null, null);
            }
        }
        else
        {
            base.SendNotification("luckboxcallback", null, null);
        }
    }

    /// <summary>
    /// The callback is sent before the Update request, so its listeners run before the progress
    /// text is refreshed.
    /// </summary>
    private void AnmitionFinishCallBack()
    {
        base.SendNotification("luckboxcallback", null, null);
        base.SendNotification("openluckybox", LuckyType.Update, null);
    }
}
}
