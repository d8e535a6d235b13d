/*
 * Builds and fills the user-info panel. InitView wires each button through EffectButtonEvent, so
 * that after its tween ButtonClick passes the object's name to the function event. The mediator
 * switches on that name. InitView also draws the head from PlayerProxy and locks UIMask under the
 * mediator's name. UpdateInfo, which ShowUI also uses, copies the nickname, change-name
 * visibility, phone binding state and head picture from a Player, masking the phone number through
 * DealPhoneNum.
 */
using UnityEngine;
using GameHall;


namespace GameHall
{
    public class UserInfoView : ViewBase
    {
        Transform _panel;
        public event System.Action<string> function;
        public event System.Action backcenter;
        public event System.Action exitcenter;

        #region UI初始化

        public UserInfoView(UIAsset asset)
            : base(asset)
        {

        }
        /// <summary>
        /// 界面初始化
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            _panel = _view.transform;
            _panel.GetComponent<UIPanel>().depth = 10;
            EffectButtonEvent.Get(_panel.Find("btn_changename").gameObject).SetTarget(_panel.Find("btn_changename").gameObject);
            EffectButtonEvent.Get(_panel.Find("btn_changename").gameObject).SetPlayTweenFinishCallBackWithObj(ButtonClick);
            EffectButtonEvent.Get(_panel.Find("btn_binding_idcard").gameObject).SetTarget(_panel.Find("btn_binding_idcard").gameObject);
            EffectButtonEvent.Get(_panel.Find("btn_binding_idcard").gameObject).SetPlayTweenFinishCallBackWithObj(ButtonClick);
            EffectButtonEvent.Get(_panel.Find("btn_changepwd").gameObject).SetTarget(_panel.Find("btn_changepwd").gameObject);
            EffectButtonEvent.Get(_panel.Find("btn_changepwd").gameObject).SetPlayTweenFinishCallBackWithObj(ButtonClick);
            EffectButtonEvent.Get(_panel.Find("btn_bindling_phone").gameObject).SetTarget(_panel.Find("btn_bindling_phone").gameObject);
            EffectButtonEvent.Get(_panel.Find("btn_bindling_phone").gameObject).SetPlayTweenFinishCallBackWithObj(ButtonClick);
            EffectButtonEvent.Get(_panel.FindChild("btn_unbundling_phone").gameObject).SetTarget(_panel.FindChild("btn_unbundling_phone").gameObject);
            EffectButtonEvent.Get(_panel.FindChild("btn_unbundling_phone").gameObject).SetPlayTweenFinishCallBackWithObj(ButtonClick);
            EffectButtonEvent.Get(_panel.Find("bg_photo").gameObject).SetTarget(_panel.Find("bg_photo").gameObject);
            EffectButtonEvent.Get(_panel.Find("bg_photo").gameObject).SetPlayTweenFinishCallBackWithObj(ButtonClick);
            EffectButtonEvent.Get(_panel.Find("btn_changeHead").gameObject).SetTarget(_panel.Find("btn_changeHead").gameObject);
            EffectButtonEvent.Get(_panel.Find("btn_changeHead").gameObject).SetPlayTweenFinishCallBackWithObj(ButtonClick);
            EffectButtonEvent.Get(_panel.Find("btnExit").gameObject).SetTarget(_panel.Find("btnExit").gameObject);
            EffectButtonEvent.Get(_panel.Find("btnExit").gameObject).SetPlayTweenFinishCallBackWithObj(ButtonClick);
            // Pressing btnExit plays no sound.
            EffectButtonEvent.Get(_panel.Find("btnExit").gameObject).IsPressTruePlaySound = false;

            GameObject headObj = _panel.Find("bg_photo").gameObject;
            PlayerProxy server = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            Player role = server.MyInfo;
            // The head is drawn only for IDs of one to eight characters. The texture is looked up
            // with a leading "0" and the frame sprite is the last character, so HeadID "12" gives
            // texture "012" and sprite "2".
            if (role.HeadID.Length < 9 && role.HeadID.Length != 0)
            {
                headObj.transform.Find("photo").GetComponent<UITexture>().mainTexture = HeadPortraitView.FindHeadIconToID("0" + role.HeadID);
                headObj.GetComponent<UISprite>().spriteName = role.HeadID.Substring(role.HeadID.Length - 1, 1);
            }
            // btnExit's InputMng route goes to ExitCenter, while its click goes through
            // ButtonClick as "btnExit".
            InputMng.instance.Add(_panel.Find("btnExit").gameObject, ExitCenter);
            // This is paired with UnLock in the mediator's DESTROY and HIDE handling.
            UIMask.Instance.Lock(UserInfoMediator.NAME, 9);
        }

        #endregion


        /// <summary>
        /// 显示界面
        /// </summary>
        public void ShowUI(Player info)
        {
            UpdateInfo(info);
        }

        public void UpdateInfo(Player info)
        {
            //玩家昵称
            UILabel nickName = _panel.Find("Label_name").GetComponent<UILabel>();
            // [272323] is an NGUI colour tag that tints the text that follows.
            nickName.text = "[272323]" + info.Nick;

            //改名按钮
            GameObject go1 = _panel.Find("btn_changename").gameObject;
            go1.SetActive(info.IsChangeName);

            //会员等级
            UILabel vipRank = _panel.Find("Label_lv").GetComponent<UILabel>();
            vipRank.text = "[272323]";

            //绑定的手机号码
            UILabel phone = _panel.Find("Label_phone").GetComponent<UILabel>();
            string strphoneNum = DealPhoneNum(info.Phone);
            phone.text = info.IsBindingPhone ? "[272323]" + strphoneNum : TextManager.Instance.GetByID("200019");
            // The phone label and the unbound note both start hidden. The binding state then shows
            // exactly one of them.
            phone.gameObject.SetActive(false);
            _panel.transform.Find("bindinfo").gameObject.SetActive(false);
            if (info.IsBindingPhone)
            {
                phone.gameObject.SetActive(true);
                phone.text = "[272323]" + strphoneNum;
            }
            else
            {
                _panel.transform.Find("bindinfo").gameObject.SetActive(true);
                _panel.transform.Find("bindinfo/Label_unbind").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200108");
            }
            //解绑按钮
            GameObject go3 = _panel.Find("btn_unbundling_phone").gameObject;
            // IsBindingPhone shows either the unbind button or the bind button, never both.
            go3.SetActive(info.IsBindingPhone);
            //绑定按钮
            GameObject go4 = _panel.Find("btn_bindling_phone").gameObject;
            go4.SetActive(!info.IsBindingPhone);

            //绑定的身份证号
            UILabel idcard = _panel.Find("Label_idcard").GetComponent<UILabel>();

            //绑定身份证按钮
            GameObject go6 = _panel.Find("btn_binding_idcard").gameObject;

            
            //头像
            GameObject headObj = _panel.Find("bg_photo").gameObject;
            // An ID of "0" clears the photo texture. Any other ID under nine characters, the empty
            // one included, is looked up with a leading "0".
            if (info.HeadID.Length < 9 && info.HeadID != "0")
            {
                headObj.transform.Find("photo").GetComponent<UITexture>().mainTexture = HeadPortraitView.FindHeadIconToID("0" + info.HeadID);
            }
            if (info.HeadID == "0")
            {
                headObj.transform.Find("photo").GetComponent<UITexture>().mainTexture = null;
            }
            // The frame sprite is the ID's last character; an empty HeadID leaves it as it is.
            if (info.HeadID.Length != 0)
            {
                headObj.GetComponent<UISprite>().spriteName = info.HeadID.Substring(info.HeadID.Length - 1, 1);
            }
        }

        /// <summary>
        /// Raises backcenter, which the mediator turns into DESTROY followed by the lobby centre
        /// notification.
        /// </summary>
        public void BackCenter(GameObject go)
        {
            if (backcenter != null)
            {
                backcenter();
            }
        }


        #region  大厅UI和数据处理

        /// <summary>
        /// Replaces positions 3 to 8 with '*': "13812345678" becomes "138******78", and a shorter
        /// "12345" becomes "123**". Null, empty or "-" give an empty string.
        /// </summary>
        string DealPhoneNum(string msg)
        {
            if (!string.IsNullOrEmpty(msg) && msg != "-")
            {
                string str = string.Empty;
                for (int i = 0; i < msg.Length; i++)
                {
                    char c = msg[i];
                    if (i > 2 && i < 9)
                    {
                        c = '*';
                    }
                    str += c;
                }
                return str;
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Forwards the object's name, which is the key the mediator's Function switch matches.
        /// </summary>
        void ButtonClick(GameObject go)
        {
            if (function != null)
            {
                function(go.name);
            }
        }

        /// <summary>
        /// Called through the InputMng registration for btnExit. The mediator uses fromname to
        /// decide whether the lobby centre is shown as well.
        /// </summary>
        public void ExitCenter(GameObject go)
        {
            if (exitcenter != null)
            {
                exitcenter();
            }
        }
    }
}
