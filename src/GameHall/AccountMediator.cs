/*
 * Drives the account login-choice screen through PureMVC notifications. LOAD, or SHOW while
 * waiting with no view, builds an AccountView from the account UI asset. The mediator then turns
 * the view's button events into outgoing notifications for the login screen, QQ authorization,
 * WeChat authorization or fast login. Init and OnRemove add and remove the same five view
 * handlers. DESTROY tears the view down and releases the UI mask held under this mediator's name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using PureMVC.Interfaces;
using PeldaVio;
using PeldaVio.GameHall;

namespace GameHall
{
public class AccountMediator : MediatorBase
{

    /// <summary>
    /// Notification names are built by appending to NAME, so LOAD is "AccountMediatorload";
    /// anything sending them must use these concatenated strings.
    /// </summary>
    public new const string NAME = "AccountMediator";
    public const string LOAD = NAME + "load";
    public const string SHOW = NAME + "show";
    public const string DESTROY = NAME + "destroy";

    /// <summary>
    /// Raised from LoadFinish before the base class handling, so subscribers run first.
    /// </summary>
    public event Action loadFinish;

    public AccountMediator() : base(NAME) { }

    /// <summary>
    /// Creates a new view on every call, then subscribes and shows it before base.Init runs.
    /// </summary>
    public override void Init()
    {
        ViewComponent = new AccountView(AssetsManager.Instance.GetUIAsset(UILib.Account));
        ViewComponent.loadFinish += LoadFinish;
        ViewComponent.showElteno += LoginByElteNo;
        ViewComponent.showQQ += LoginByQQ;
        ViewComponent.onClickWx += OnClickWx;
        ViewComponent.onClickFastLogin += OnClickFastLogin;
        ViewComponent.Show();
        base.Init();
    }

    /// <summary>
    /// Mirrors Init's subscriptions so the view stops calling into this mediator after removal.
    /// </summary>
    public override void OnRemove()
    {
        ViewComponent.loadFinish -= LoadFinish;
        ViewComponent.showElteno -= LoginByElteNo;
        ViewComponent.showQQ -= LoginByQQ;
        ViewComponent.onClickWx -= OnClickWx;
        ViewComponent.onClickFastLogin -= OnClickFastLogin;
        base.OnRemove();
    }

	protected override void LoadFinish()
	{
        if (loadFinish != null)
		{
			loadFinish();
		}
		base.LoadFinish();
	}

	public override IList<string> ListNotificationInterests()
	{
		List<string> _interests = new List<string>();
        _interests.Add(SHOW);
		_interests.Add(LOAD);
		_interests.Add(DESTROY);
        return _interests;
	}

	public override void HandleNotification(INotification notification)
	{
		// A DESTROY with no view is dropped outright: it is never queued and never reaches the
		// switch.
		if (ViewComponent == null && notification.Name.Equals(DESTROY)) return;
		// While waiting, only a SHOW with no view acts at once by building the view; every
		// notification, that SHOW included, is still queued for later handling.
		if (waiting)
		{
            if (notification.Name.Equals(SHOW) && ViewComponent == null)
            {
                Init();
            }
			Enqueue(notification);
			return;
		}
		else
		{
			switch (notification.Name)
			{
                case LOAD:
                    Init();
                    break;
                case SHOW:
                    ViewComponent.Show();
                    break;
				case DESTROY:
                    ViewComponent.Destroy();
                    // Clearing the reference makes any later DESTROY hit the early return above.
                    ViewComponent = null;
                    UIMask.Instance.UnLock(NAME);
					break;
			}
		}
	}

	/// <summary>
	/// Returns to the login screen: logs out of the hall, clears client messages, the alert queue
	/// and any open alerts, then hides this view before showing the login mediator.
	/// </summary>
	private void LoadFinishSucess()
	{
		XDataMessage.LogoutHall();
		ClientMessageEvent.ClearMessage();

        var alertProxy = GameFacade.Instance.RetrieveProxy("AlertProxy") as AlertProxy;
        alertProxy.ClearQuenevent();
        SendNotification("AlertMediatorexitallalert");

		ViewComponent.Hide();
		SendNotification("LoginMediatorshow");
	}

    public AccountView ViewComponent
    {
        get
        {
            return (AccountView)m_viewComponent;
        }
        set
        {
			m_viewComponent = value;
        }
    }

    /// <summary>
    /// 展示打牌吧登录界面
    /// </summary>
    private void LoginByElteNo()
    {
        SendNotification("LoginMediatorshow");
    }

    /// <summary>
    /// 调用QQ登录
    /// </summary>
    private void LoginByQQ()
    {
        if (Main.instance.IsSuportQQlogin())
        {
            // The mask and loading indicator share this key with the WeChat path, and the mask
            // lock is given 30 as its limit.
            string key = "AccountMediatorTecent";
            UIMask.Instance.Lock(key, 30);
            UILoading.Instance.Show(key);
            SendNotification("qq login auth");
        }
        else
        {
            // When QQ login is unsupported, a public alert is built from text IDs, with Close as
            // its callback.
            SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("260016"), TextManager.Instance.GetByID("260007"), new Action(Close), false));
        }
    }

    private void Close()
    {
        // The view may already be destroyed by the time the alert callback runs, hence the null
        // check.
        if (ViewComponent != null)
        {
            ViewComponent.IsOPenLoginType();
        }
    }

    /// <summary>
    /// 调用微信登录
    /// </summary>
    private void OnClickWx(GameObject go)
    {
        if (Main.instance.IsInstallWechat())//判断是否安装微信
        {
            string key = "AccountMediatorTecent";
            UIMask.Instance.Lock(key, 30);
            UILoading.Instance.Show(key);
            SendNotification("openwechatauth");
        }
        else
        {
            // The same alert as the QQ path, shown when WeChat is not installed.
            SendNotification("AlertMediatorshow_message_public", new AlertInfo(TextManager.Instance.GetByID("260008"), TextManager.Instance.GetByID("260016"), TextManager.Instance.GetByID("260007"), new Action(Close), false));
        }
    }

    private void OnClickFastLogin(GameObject go)
    {
        SendNotification("fast_login");
    }

}
}
