/*
 * Drives the luck-box UI built from a loaded asset. InitView finds and caches the button, box, end
 * and exchange panels, hides every reward piece and wires the press handlers. UpdateProcess writes
 * the progress text from the current LuckWheel, picking one of two LuckBoxMisson overloads by
 * wh_type. PlayEffect starts two chained coroutines on Main.instance, each waiting for one
 * animator state's length, alongside a timed sound sequence. The second coroutine fills in the
 * reward from LuckBoxProxy and finally raises PlayBoxEffectFinish. The exchange button's progress
 * bar and pop label read the PlayerProxy's PangXie count and text entry 240103.
 */
using PeldaVio.Comm;
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GameHall
{
public class LuckBoxView : ViewBase
{
    private Transform _panel;
    private Transform _btnPanel, _boxpanel, _endpanel;
    private GameObject _btnBox, _btnDuihuan;
    private Transform _ProgressBar, _pop;
    private UILabel _progressinfo;
    private UILabel _rewardlable;
    private GameObject _effectbox;
    private GameObject _effectbg;
    /// <summary>
    /// Reward particle objects. WaitForFirstOver turns on one of them according to the wheel's
    /// award_type.
    /// </summary>
    private GameObject _effectPangxie, _effectcoin, _effectBisaipai;
    /// <summary>
    /// Reward icons. UpdateRward turns on one of them according to award_type.
    /// </summary>
    private GameObject _rewardPx;
    private GameObject _rewardCoin;
    private GameObject _rewardbisaipai;

    /// <summary>
    /// Raised for each press and release on BtnBox, carrying the pressed flag.
    /// </summary>
    public event PressBtnBox pressBtnBox;
    /// <summary>
    /// A plain public delegate field rather than an event. The mediator adds its handler with +=,
    /// and WaitForSecondOver invokes it at the end of the effect.
    /// </summary>
    public Action PlayBoxEffectFinish;

    public LuckBoxView(UIAsset asset) : base(asset)
    {
    }

    /// <summary>
    /// The button panel is switched on while children are looked up, then switched off again near
    /// the end. It stays hidden until ShowUI runs.
    /// </summary>
    protected override void InitView()
    {
        base.InitView();
        this._panel = this._view.transform;
        this._btnPanel = this._panel.Find("right/panelBtn");
        this._btnPanel.gameObject.SetActive(true);

        this._boxpanel = this._panel.Find("panelBox");
        this._endpanel = this._panel.Find("panelend");
        this._endpanel.gameObject.SetActive(false);
        this._btnBox = this._btnPanel.Find("BtnBox").gameObject;
        
        // Appends PressBtnBoxEvent to any handlers already on the button's onPress.
        UIEventListener.Get(this._btnBox).onPress = (UIEventListener.BoolDelegate)Delegate.Combine(UIEventListener.Get(this._btnBox).onPress, new UIEventListener.BoolDelegate(this.PressBtnBoxEvent));
        this._progressinfo = this._btnBox.transform.Find("info").GetComponent<UILabel>();
        this._rewardlable = this._endpanel.Find("chest/chest_ui/Reward/count").GetComponent<UILabel>();
        this._rewardPx = this._endpanel.Find("chest/chest_ui/Reward/pangxie").gameObject;
        this._rewardCoin = this._endpanel.Find("chest/chest_ui/Reward/coin").gameObject;
        this._rewardbisaipai = this._endpanel.Find("chest/chest_ui/Reward/bisaiquan").gameObject;
        this._rewardCoin.gameObject.SetActive(false);
        this._rewardPx.gameObject.SetActive(false);
        this._rewardbisaipai.SetActive(false);
        this._effectbox = this._endpanel.Find("chest/chest_effect").gameObject;
        this._effectbg = this._endpanel.Find("chest/chest_ui").gameObject;
        this._effectPangxie = this._endpanel.Find("chest/chest_ui/Reward_partical/PX").gameObject;
        this._effectcoin = this._endpanel.Find("chest/chest_ui/Reward_partical/coin").gameObject;
        this._effectBisaipai = this._endpanel.Find("chest/chest_ui/Reward_partical/bsq").gameObject;
        this._effectcoin.SetActive(false);
        this._effectPangxie.SetActive(false);
        this._effectBisaipai.SetActive(false);
        this._effectbox.SetActive(false);
        this._effectbg.SetActive(false);
        this._endpanel.gameObject.SetActive(false);
        this._btnPanel.gameObject.SetActive(false);

        _btnDuihuan = this._btnPanel.transform.Find("btnDuihuan").gameObject;
        _ProgressBar = _btnDuihuan.transform.Find("Progress Bar");
        _pop = _btnDuihuan.transform.Find("popRoot");
        // Fills the exchange progress bar straight away, so it is correct the first time the panel
        // shows.
        UpdateHuafeiProgress();
        // The anchor offset is changed only for these two game types. Other types keep the offset
        // from the asset.
        if (GlobalVar.GetGameIdType(GlobalVar.GAME_ID) == GameId_Type.MaJiang || GlobalVar.GetGameIdType(GlobalVar.GAME_ID) == GameId_Type.ZhaJinHua_ShangRaoErJi )
        {
            SetHuafeiAchorData();
        }
     
        UpdateHuafeiPopLabel();

        // Removing the handler before adding it keeps exactly one subscription, even if InitView
        // runs again.
        UIEventListener.Get(_btnDuihuan).onPress -= new UIEventListener.BoolDelegate(OnpressBtnDuiHuafei);
        UIEventListener.Get(_btnDuihuan).onPress += new UIEventListener.BoolDelegate(OnpressBtnDuiHuafei);

        // The exchange button starts visible only when GameClient has no exchange record.
        SetDuiHuanHuafeiPanelActive(!GameClient.has_exchange_reco);
    }

    /// <summary>
    /// Holding the exchange button shows the pop, and releasing it hides the pop again.
    /// </summary>
    private void OnpressBtnDuiHuafei(GameObject go,bool flag)
    {
        if (this._view!=null)
        {
            SetDuiHuaFeiPopActive(flag);
        }      
    }

    /// <summary>
    /// Alpha is set on the whole button panel, so it dims the exchange button too. Example: false
    /// gives 0.4 alpha, closes the box panel and turns off the box collider so it cannot be
    /// clicked.
    /// </summary>
    public void SetBtnBoxAlpha(bool isCanClick)
    {
        float numAlpha = 1.0f;
        if (!isCanClick)
        {
            numAlpha = 0.4f;
            ShowBoxPanel(false);
        }
        _btnPanel.GetComponent<UIWidget>().alpha = (float)numAlpha;
        _btnBox.GetComponent<Collider>().enabled = isCanClick;
    }

    /// <summary>
    /// Shares the panel alpha with SetBtnBoxAlpha, so whichever of the two runs last sets the look
    /// of both buttons. Only this method's own collider follows isCanClick.
    /// </summary>
    public void SetBtnDuihuanHuafeiAlpha(bool isCanClick)
    {
        float numAlpha = 1.0f;
        if (!isCanClick)
        {
            numAlpha = 0.4f;
            SetDuiHuaFeiPopActive(false);
        }
        _btnPanel.GetComponent<UIWidget>().alpha = (float)numAlpha;
        SetBtnDuihuanHuafeiEnable(isCanClick);
    }

    private void SetBtnDuihuanHuafeiEnable(bool isCanClick)
    {
        _btnDuihuan.GetComponent<Collider>().enabled = isCanClick;
    }

    /// <summary>
    /// Presses with a null object are dropped.
    /// </summary>
    private void PressBtnBoxEvent(GameObject go, bool press)
    {
        if (go != null)
        {
            this.pressBtnBox(go, press);
        }
    }

    public void ShowUI()
    {
        this._btnPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// The view root is activated even when flag is false, so closing the box panel also makes the
    /// whole view visible.
    /// </summary>
    public void ShowBoxPanel(bool flag)
    {
        if (this._view == null)
        {
            return;
        }
        this._view.SetActive(true);
        this._boxpanel.gameObject.SetActive(flag);
    }

    /// <summary>
    /// The remaining count is gamecount minus cur_value. For example, gamecount 10 and cur_value 7
    /// leave 3. wh_type 0 and 2 pass this count with isGame false and true, and 1 and 3 use the
    /// overload that recomputes it. Any other wh_type shows the box button but leaves the text
    /// unchanged.
    /// </summary>
    public void UpdateProcess()
    {
        if (this._view == null)
        {
            return;
        }
        this._view.SetActive(true);
        LuckWheel luckwheel = GameClient.GetLuckWheel();
        if (luckwheel != null)
        {
            this._btnBox.gameObject.SetActive(true);
            int num = luckwheel.gamecount - luckwheel.cur_value;
            if (luckwheel.wh_type == 0)
            {
				LuckBoxMisson(luckwheel, num, false);
            }
            else if (luckwheel.wh_type == 1)
            {
                LuckBoxMisson(luckwheel, false);
            }
            else if (luckwheel.wh_type == 2)
            {
				LuckBoxMisson(luckwheel, num, true);
            }
            else if (luckwheel.wh_type == 3)
            {
                LuckBoxMisson(luckwheel, true);
            }
        }
        else
        {
            this._btnBox.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only a remaining count of exactly zero picks the finished texts 270001 and 270002. A
    /// negative count takes the count branch and prints the negative number.
    /// </summary>
    private void LuckBoxMisson(LuckWheel luckwheel, bool isGame)
    {
        this._btnBox.gameObject.SetActive(true);
        this._progressinfo.gameObject.SetActive(true);
        int num = luckwheel.gamecount - luckwheel.cur_value;
        if (num == 0)
        {
            if (!isGame)
            {
                this._progressinfo.text = TextManager.Instance.GetByID("270001");
            }
            else
            {
                this._progressinfo.text = TextManager.Instance.GetByID("270002");
            }
        }
        else if (!isGame)
        {
            this._progressinfo.text = TextManager.Instance.GetByID("270003", num.ToString());
        }
        else
        {
            this._progressinfo.text = TextManager.Instance.GetByID("270004", num.ToString());
        }
    }

    /// <summary>
    /// Same choice as the other overload but on the passed count, using text ids 270005 to 270008.
    /// Both branches show the box button and the text.
    /// </summary>
    private void LuckBoxMisson(LuckWheel luckwheel, int lastCount, bool isGame)
    {
        if (lastCount == 0)
        {
            this._btnBox.gameObject.SetActive(true);
            this._progressinfo.gameObject.SetActive(true);
            if (!isGame)
            {
                this._progressinfo.text = TextManager.Instance.GetByID("270005");
            }
            else
            {
                this._progressinfo.text = TextManager.Instance.GetByID("270006");
            }
        }
        else
        {
            this._btnBox.gameObject.SetActive(true);
            this._progressinfo.gameObject.SetActive(true);
            if (!isGame)
            {
                this._progressinfo.text = TextManager.Instance.GetByID("270007", lastCount.ToString());
            }
            else
            {
                this._progressinfo.text = TextManager.Instance.GetByID("270008", lastCount.ToString());
            }
        }
    }

    /// <summary>
    /// Hides the box and button panels, then runs the chest animation and the sounds at the same
    /// time. With no wheel, or if anything throws, nothing starts and PlayBoxEffectFinish is never
    /// raised.
    /// </summary>
    public void PlayEffect()
    {
        try
        {
            LuckWheel luckwheel = GameClient.GetLuckWheel();
            if (luckwheel != null)
            {
                this.ShowBoxPanel(false);
                this._btnPanel.gameObject.SetActive(false);
                Main.instance.StartCoroutine(this.WaitForFirstOver());
                Main.instance.StartCoroutine(this.PlayLuckBoxSound());
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// The four sounds start about 0.5, 0.95, 1.45 and 1.46 seconds after the call. The ids are
    /// parsed as uint each time.
    /// </summary>
    private IEnumerator PlayLuckBoxSound()
    {
        yield return new WaitForSeconds(0.5f);
        string jumpid = "049000102";
        AudioClipManager.Instance.PlaySoundStart(uint.Parse(jumpid), false);
        yield return new WaitForSeconds(0.45f);
        string openid = "049000103";
        AudioClipManager.Instance.PlaySoundStart(uint.Parse(openid), false);
        yield return new WaitForSeconds(0.5f);
        string bannerid = "049000100";
        AudioClipManager.Instance.PlaySoundStart(uint.Parse(bannerid),false);
        yield return new WaitForSeconds(0.01f);
        string crabid = "049000101";
        AudioClipManager.Instance.PlaySoundStart(uint.Parse(crabid), false);
    }

    /// <summary>
    /// The try blocks sit between the yields because C# does not allow yield return inside a try
    /// that has a catch. Each step therefore fails on its own without stopping the sequence.
    /// </summary>
    private IEnumerator WaitForFirstOver()
    {        
        try
        {
            LuckWheel luckwheel = GameClient.GetLuckWheel();
            if (luckwheel.award_type == 0)
            {
                this._effectPangxie.SetActive(true);
                this._effectcoin.SetActive(false);
                this._effectBisaipai.SetActive(false);
            }
            else if (luckwheel.award_type == 1)
            {
                this._effectPangxie.SetActive(false);
                this._effectcoin.SetActive(false);
                this._effectBisaipai.SetActive(true);
            }
            else if (luckwheel.award_type == 2)
            {
                this._effectPangxie.SetActive(false);
                this._effectcoin.SetActive(true);
                this._effectBisaipai.SetActive(false);
            }
            else if (luckwheel.award_type == 3)
            {
            }
            this._endpanel.gameObject.SetActive(true);
            this._endpanel.transform.Find("chest").gameObject.SetActive(true);
            this._effectbox.SetActive(true);
            this._btnPanel.gameObject.SetActive(true);
        }
        catch
        {
        }
        // One frame is waited so the newly active animator has entered its state before its length
        // is read. If reading fails, length stays 0 and the wait ends at once.
        yield return 0;
        float length=0f;
        try
        {
            ShowBoxPanel(false);
            length = this._effectbox.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
        }
        catch
        {
        }
        yield return new WaitForSeconds(length);
        try
        {
            ShowBoxPanel(false);
            this._btnPanel.gameObject.SetActive(false);
        }
        catch
        {
        }
        // Starts the second stage only after the full chest animation length has passed.
        this.PlayNext();
    }

    private void PlayNext()
    {
        Main.instance.StartCoroutine(this.WaitForSecondOver());
    }

    private IEnumerator WaitForSecondOver()
    {
        try
        {
            this._effectbox.SetActive(false);
            this._effectbg.SetActive(true);
        }
        catch{}
        // As in the first stage, one frame passes before the animator length is read. UpdateRward
        // runs in the same step, so the reward appears as this animation starts.
        yield return 0;
        float length=0f;
        try
        {
            ShowBoxPanel(false);
            length = this._effectbg.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
            this.UpdateRward();
        }
        catch
        {
        }
        yield return new WaitForSeconds(length);
        try
        {
            ShowBoxPanel(false);
            // Signals the end of the whole effect. The mediator handles it by calling HideEffect
            // and sending the finish notification.
            if (this.PlayBoxEffectFinish != null)
            {
                this.PlayBoxEffectFinish();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// The amount comes from LuckBoxProxy, which LuckBoxCmd filled before the effect. The icon
    /// comes from the wheel's award_type. The exchange progress is refreshed even when there is no
    /// wheel.
    /// </summary>
    private void UpdateRward()
    {
        LuckWheel luckwheel = GameClient.GetLuckWheel();
        LuckBoxProxy proxy = GameFacade.Instance.RetrieveProxy("LuckBoxProxy") as LuckBoxProxy;
        if (luckwheel != null)
        {
            if (luckwheel.award_type == 0)
            {
                this._rewardPx.SetActive(true);
                this._rewardCoin.SetActive(false);
                this._rewardbisaipai.SetActive(false);
            }
            else if (luckwheel.award_type == 1)
            {
                this._rewardPx.SetActive(false);
                this._rewardCoin.SetActive(false);
                this._rewardbisaipai.SetActive(true);
            }
            else if (luckwheel.award_type == 2)
            {
                this._rewardPx.gameObject.SetActive(false);
                this._rewardCoin.gameObject.SetActive(true);
                this._rewardbisaipai.SetActive(false);
            }
            else if (luckwheel.award_type == 3)
            {
            }
            string str = string.Empty;
            // Amounts of 1000 or more use the "0,000" format with current-culture grouping, so
            // 12345 shows as "x12,345" under a comma separator. Below 1000, 999 shows as "x999".
            if (proxy.FinalAward >= 1000)
            {
                str = "x" + proxy.FinalAward.ToString("0,000");
            }
            else
            {
                str = "x" + proxy.FinalAward;
            }
            this._rewardlable.text = str;
        }
        UpdateHuafeiProgress();
    }

    /// <summary>
    /// Resets the end panel and both effect objects, and leaves the button panel active for the
    /// next show. It then hides the view.
    /// </summary>
    public void HideEffect()
    {
        this.ShowBoxPanel(false);
        this._btnPanel.gameObject.SetActive(true);
        this._effectbox.SetActive(false);
        this._effectbg.SetActive(false);
        this._endpanel.gameObject.SetActive(false);
        this.Hide();
    }

    /// <summary>
    /// When there is no wheel, flag is ignored and the box button and panel are always hidden.
    /// </summary>
    public void UpdateButton(bool flag)
    {
        if (this._view != null)
        {
            LuckWheel luckwheel = GameClient.GetLuckWheel();
            if (luckwheel == null)
            {
                this.ShowBoxPanel(false);
                this._btnBox.gameObject.SetActive(false);
            }
            else
            {
                this._btnBox.gameObject.SetActive(flag);
            }
        }
    }

    public void SetDuiHuanHuafeiPanelActive(bool active)
    {
        if (this._view != null)
        {
            // Both conditions must hold: the caller asks for the button and GameClient has no
            // exchange record. The label text is reset from entry 240106 each time.
            if (active && !GameClient.has_exchange_reco)
            {
                _btnDuihuan.transform.Find("Sprite/Label").GetComponent<UILabel>().text= TextManager.Instance.GetByID("240106");
                _btnDuihuan.SetActive(true);
            }
            else
            {
                _btnDuihuan.SetActive(false);
            }
        }
    }

    public void SetDuiHuaFeiPopActive(bool isactive)
    {
        if (this._view != null)
        {
            _pop.gameObject.SetActive(isactive);
            if (isactive)
            {
                // The appear animation plays only when showing. The label is refreshed on show and
                // on hide.
                _pop.GetComponent<Animation>().Play("btnDuihuan_pop_appear");
            }
            UpdateHuafeiPopLabel();
        }
    }

    public void UpdateHuafeiProgress()
    {
        if (this._view != null)
        {
            PlayerProxy proxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            int curNum = proxy.MyInfo.PangXie;
            // The maximum is parsed from text entry 240103, so that entry must hold a number.
            // Example: PangXie 30 with a maximum of 50 gives a bar value of 0.6 and "60%". 80 of
            // 50 gives a bar value of 1.6, but the label is capped at "100%". Percentages are
            // truncated, so 33.3 shows as 33.
            float maxNum = float.Parse(TextManager.Instance.GetByID("240103"));
            float valueNum = ((float)curNum / maxNum) * 100.0f;
            _ProgressBar.GetComponent<UIProgressBar>().value = curNum / maxNum;
            _ProgressBar.Find("Label").GetComponent<UILabel>().text = ((valueNum > 100.0f ? 100 : (int)valueNum) + "%"); 
        }
    }

    private void UpdateHuafeiPopLabel()
    {
        if (this._view!=null)
        {
            // The same entry 240103 that gives the progress maximum is inserted into entry 240104
            // for the pop text.
            string danwei = TextManager.Instance.GetByID("240103");
            _pop.Find("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("240104", danwei);
        }
    }
    
    private void SetHuafeiAchorData()
    {
        if (this._view != null)
        {
            _btnDuihuan.GetComponent<UIAnchor>().relativeOffset = new Vector2(-0.05f, -0.04f);
        }
    }

    public delegate void PressBtnBox(GameObject go, bool ispress);
}
}
