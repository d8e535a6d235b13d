/*
 * Drives a multi-panel dialog for binding or unbinding a phone number. InitView looks up each
 * child panel, registers it in panelDict and wires its buttons, and the owner then calls the
 * public Show methods to switch panels. User actions leave the view only through the events, and
 * the static currinputphone carries the number between the entry, step and code panels. _curState
 * decides whether resend and submit raise the binding or unbinding events and what exit reports.
 * InitView must run before any other method, because every handler uses the transforms it caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    public class BindingNumView : ViewBase
    {
        public event Action<bool> exit;
        public event Action<string> sendCode;
        public event Action<string, string> binding;

        public event Action<string, string> unbinding;

        public event Action sendUnCode;

        /// <summary>
        /// Carries a step code ("0", "1" or "2" here), the phone number and an empty third string;
        /// it needs a subscriber before the entry, Steps1 or inspection buttons are pressed.
        /// </summary>
        public event Action<string, string, string> SetMobile;

        /// <summary>
        /// Static, so the number survives closing and reopening the view and is shared by every
        /// instance; SendCode, CheckNum and ShowVerificationCode overwrite it, while Send and
        /// Submit read it.
        /// </summary>
        public static string currinputphone;

        private Transform _panel;
        private Transform _panelBinding;
        private Transform _panelChangeNum;
        private Transform _panelVerificationCode;
        private Transform _panelUnbinding;
        private Transform _panelInspcection;
        private Transform _panelSteps1;
        private Transform _panelUnbundlingHelp;

        /// <summary>
        /// Maps the panel field names, used as plain strings, to their transforms so SetPanelShow
        /// can pick one by name; Dictionary.Add throws on a duplicate key, so InitView can run only
        /// once per instance.
        /// </summary>
        public Dictionary<string, Transform> panelDict = new Dictionary<string, Transform>();

        private Transform _errorBinding;
        private Transform _errorVCode;
        private Transform _errorUnVCode;
        private UILabel _labelBindingVCode;
        private UILabel _labelTitle;
        private UIInput _inputCode;
        private UIInput _inputPhone;
        private Transform _buttonSendVCodeT;
        private Transform _buttonSendVCodeF;

        private Transform Binding_ErrorInput;
        private Transform VerificationCode_ErrorInput;

        private string _code;

        /// <summary>
        /// Starts as Binding, the enum's zero value, until ShowUI, a code screen or ShowResult sets
        /// it.
        /// </summary>
        private State _curState;

        /// <summary>
        /// "P" selects portrait in DetectionScreen; the default empty string, like any other value,
        /// selects landscape.
        /// </summary>
        public string landscapeorportrait = string.Empty;

        public BindingNumView(UIAsset asset)
            : base(asset)
        {
        }

        /// <summary>
        /// Caches panels and widgets by child name and binds each button; every Find assumes that
        /// child exists in the loaded asset.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();
            _panel = _view.transform;
            _panelBinding = _panel.FindChild("Binding");
            panelDict.Add("_panelBinding", _panelBinding);
            _panelChangeNum = _panel.FindChild("ChangeNum");
            panelDict.Add("_panelChangeNum", _panelChangeNum);
            _panelSteps1 = _panel.FindChild("Steps1");
            panelDict.Add("_panelSteps1", _panelSteps1);
            _panelVerificationCode = _panel.FindChild("VerificationCode");
            panelDict.Add("_panelVerificationCode", _panelVerificationCode);
            _panelUnbinding = _panel.FindChild("Unbundling");
            panelDict.Add("_panelUnbinding", _panelUnbinding);
            _panelInspcection = _panel.FindChild("Inspection");
            panelDict.Add("_panelInspcection", _panelInspcection);
            _panelUnbundlingHelp = _panel.FindChild("UnbundlingHelp");
            panelDict.Add("_panelUnbundlingHelp", _panelUnbundlingHelp);

            //绑定界面
            _panelBinding.Find("LabelMsg").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200029");
            _panelUnbundlingHelp.Find("LabelMsg1").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200048");
            // The entry panel's next button runs SendCode, which validates the number before
            // raising SetMobile with step "0".
            EffectButtonEvent.Get(_panel.Find("Binding/ButtonNext").gameObject).SetTarget(_panel.Find("Binding/ButtonNext").gameObject, _panel.Find("Binding/ButtonNext").gameObject);
            EffectButtonEvent.Get(_panel.Find("Binding/ButtonNext").gameObject).SetPlayTweenFinishCallBackWithObj(SendCode);
            EffectButtonEvent.Get(_panel.Find("Binding/ButtonClose").gameObject).SetTarget(_panel.Find("Binding/ButtonClose").gameObject);
            EffectButtonEvent.Get(_panel.Find("Binding/ButtonClose").gameObject).SetPlayTweenFinishCallBackWithObj(Exit);
            EffectButtonEvent.Get(_panel.Find("Binding/ButtonClose").gameObject).IsPressTruePlaySound = false;

            // Steps1 moves on to the change-number panel, and its close button returns to the
            // entry panel.
            EffectButtonEvent.Get(_panelSteps1.Find("ButtonNext").gameObject).SetTarget(_panelSteps1.Find("ButtonNext").gameObject, _panelSteps1.Find("ButtonNext").gameObject);
            EffectButtonEvent.Get(_panelSteps1.Find("ButtonNext").gameObject).SetPlayTweenFinishCallBackWithObj(OpenChangeNum);
            EffectButtonEvent.Get(_panelSteps1.Find("ButtonClose").gameObject).SetTarget(_panelSteps1.Find("ButtonClose").gameObject);
            EffectButtonEvent.Get(_panelSteps1.Find("ButtonClose").gameObject).SetPlayTweenFinishCallBackWithObj(BackBindingPage);
            EffectButtonEvent.Get(_panelSteps1.Find("ButtonClose").gameObject).IsPressTruePlaySound = false;

            // Hands the close button and Exit to InputMng as well as to the button event.
            InputMng.instance.Add(_panel.Find("Binding/ButtonClose").gameObject, Exit);

            //验证验证码界面
            EffectButtonEvent.Get(_panelVerificationCode.Find("ButtonClose").gameObject).SetTarget(_panelVerificationCode.Find("ButtonClose").gameObject);
            EffectButtonEvent.Get(_panelVerificationCode.Find("ButtonClose").gameObject).SetPlayTweenFinishCallBackWithObj(Exit);
            EffectButtonEvent.Get(_panelVerificationCode.Find("ButtonClose").gameObject).IsPressTruePlaySound = false;
            Binding_ErrorInput = _panelBinding.Find("Error");

            InputMng.instance.Add(_panelVerificationCode.Find("ButtonClose").gameObject, Exit);
            EffectButtonEvent.Get(_panelVerificationCode.Find("ButtonNext").gameObject).SetTarget(_panelVerificationCode.Find("ButtonNext").gameObject, _panelVerificationCode.Find("ButtonNext").gameObject);
            EffectButtonEvent.Get(_panelVerificationCode.Find("ButtonNext").gameObject).SetPlayTweenFinishCallBackWithObj(Submit);

            _inputPhone = _panelBinding.Find("Input").GetComponent<UIInput>();
            // onSelect passes true on focus and false when focus leaves, so the length check runs
            // as the user leaves the field.
            UIEventListener.Get(_inputPhone.gameObject).onSelect += PhoneInput_OnValueChange;


            _buttonSendVCodeT = _panelVerificationCode.Find("ButtonSendVCodeT");
            _buttonSendVCodeF = _panelVerificationCode.Find("ButtonSendVCodeF");
            EffectButtonEvent.Get(_buttonSendVCodeT.gameObject).SetTarget(_buttonSendVCodeT.gameObject, _buttonSendVCodeT.gameObject);
            // Only the "T" resend button gets a handler; the "F" button is the countdown face
            // shown while RefreshTime or UpdateTime receive a non-zero time.
            EffectButtonEvent.Get(_buttonSendVCodeT.gameObject).SetPlayTweenFinishCallBackWithObj(Send);

            VerificationCode_ErrorInput = _panelVerificationCode.Find("Error");

            _errorUnVCode = _panelUnbinding.FindChild("Error");

            _inputCode = _panelVerificationCode.Find("Input").GetComponent<UIInput>();

            UIEventListener.Get(_inputCode.gameObject).onSelect += CodeInput_OnValueChange;

            _errorBinding = _panel.Find("Binding/Error");
            _errorBinding.gameObject.SetActive(false);
            _labelTitle = _panelVerificationCode.FindChild("LabelTitle").GetComponent<UILabel>();
            _errorVCode = _panelVerificationCode.FindChild("Error");
            _labelBindingVCode = _panelVerificationCode.FindChild("LabelMsg").GetComponent<UILabel>();

            _panelInspcection.Find("ButtonNext").Find("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200105");
            EffectButtonEvent.Get(_panelChangeNum.Find("ButtonClose").gameObject).SetTarget(_panelChangeNum.Find("ButtonClose").gameObject, _panelChangeNum.Find("ButtonClose").gameObject);
            EffectButtonEvent.Get(_panelChangeNum.Find("ButtonClose").gameObject).SetPlayTweenFinishCallBackWithObj(BackBindingPage);
            EffectButtonEvent.Get(_panelChangeNum.Find("ButtonClose").gameObject).IsPressTruePlaySound = false;
            EffectButtonEvent.Get(_panelChangeNum.Find("ButtonNext").gameObject).SetTarget(_panelChangeNum.Find("ButtonNext").gameObject, _panelChangeNum.Find("ButtonNext").gameObject);
            EffectButtonEvent.Get(_panelChangeNum.Find("ButtonNext").gameObject).SetPlayTweenFinishCallBackWithObj(SendSteps1);

            EffectButtonEvent.Get(_panelInspcection.Find("ButtonClose").gameObject).SetTarget(_panelInspcection.Find("ButtonClose").gameObject, _panelInspcection.Find("ButtonClose").gameObject);
            EffectButtonEvent.Get(_panelInspcection.Find("ButtonClose").gameObject).SetPlayTweenFinishCallBackWithObj(BackBindingPage);
            EffectButtonEvent.Get(_panelInspcection.Find("ButtonClose").gameObject).IsPressTruePlaySound = false;
            EffectButtonEvent.Get(_panelInspcection.Find("ButtonNext").gameObject).SetTarget(_panelInspcection.Find("ButtonNext").gameObject, _panelInspcection.Find("ButtonNext").gameObject);
            EffectButtonEvent.Get(_panelInspcection.Find("ButtonNext").gameObject).SetPlayTweenFinishCallBackWithObj(SendSteps2);

            EffectButtonEvent.Get(_panelUnbundlingHelp.Find("ButtonNext").gameObject).SetTarget(_panelUnbundlingHelp.Find("ButtonNext").gameObject, _panelUnbundlingHelp.Find("ButtonNext").gameObject);
            EffectButtonEvent.Get(_panelUnbundlingHelp.Find("ButtonNext").gameObject).SetPlayTweenFinishCallBackWithObj(ShowVerificationCode);
            

            // Locks UIMask under the key "BindingNumMediator" with the value 20 once setup is
            // done.
            UIMask.Instance.Lock("BindingNumMediator", 20);
        }

        /// <summary>
        /// Deactivates every direct child of the root, including children that are not in
        /// panelDict.
        /// </summary>
        void Hide()
        {
            foreach (Transform t in _panel)
            {
                t.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Activates the panel whose key equals panelname and deactivates all other registered
        /// ones; an unknown name hides every registered panel.
        /// </summary>
        public void SetPanelShow(string panelname)
        {
            foreach (KeyValuePair<string, Transform> t in panelDict)
            {
                if (t.Key == panelname)
                {
                    t.Value.gameObject.SetActive(true);
                }
                else
                {
                    t.Value.gameObject.SetActive(false);
                }
            }
        }

        private void ShowBinding(GameObject go)
        {
            ShowUI(true);
        }

        private void ShowUnbinding(GameObject go)
        {
            ShowUI(false);
        }

        /// <summary>
        /// When base.Show leaves _view null, nothing below runs. Binding resets the entry panel to
        /// an empty number with its error hidden; unbinding only changes the state, and the panel
        /// to show comes later from the owner.
        /// </summary>
        public void ShowUI(bool binding)
        {
            base.Show();
            if (_view == null)
            {
                return;
            }
            _view.SetActive(true);

            if (binding)
            {
                _panelBinding.gameObject.SetActive(true);
                _inputPhone.value = string.Empty;
                _errorBinding.gameObject.SetActive(false);
                _curState = State.Binding;
            }
            else
            {
                _curState = State.Unbinding;
            }
            DetectionScreen();
        }

        public void SetLandscape()
        {

        }

        public void SetPortrait()
        {

        }

        public void ShowBindingVCode(string str)
        {    //绑定手机
            Hide();
            _view.SetActive(true);
            _panelVerificationCode.gameObject.SetActive(true);
            _inputCode.value = string.Empty;
            _errorVCode.gameObject.SetActive(false);
            // Keeps the first three characters and those at indices 9 and 10, so the number needs
            // at least 11 characters; "abcdefghijk" becomes "abc******jk". The static
            // currinputphone is used, not str.
            string msg = TextManager.Instance.GetByID("200035", currinputphone.Substring(0, 3) + "******" + currinputphone.Substring(9, 2));
            _labelBindingVCode.text = msg;
            _panelVerificationCode.Find("ButtonNext").Find("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200040");
            _curState = State.Binding;
            _labelTitle.text = TextManager.Instance.GetByID("200034");
            DetectionScreen();
        }

        public void ShowUnBindingVCode(string str)
        {    //解绑手机
            Hide();
            _panelVerificationCode.gameObject.SetActive(true);
            _inputCode.value = string.Empty;
            _errorVCode.gameObject.SetActive(false);
            // Same mask as the binding screen, built from str, which ShowVerificationCode passes
            // as the profile's number.
            string msg = TextManager.Instance.GetByID("200051", str.Substring(0, 3) + "******" + str.Substring(9, 2));
            _labelBindingVCode.text = msg;
            _panelVerificationCode.Find("ButtonNext").Find("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200040");
            _curState = State.Unbinding;
            _labelTitle.text = TextManager.Instance.GetByID("200050");
            DetectionScreen();
        }

        public void PhoneInput_OnValueChange(GameObject go, bool state)
        {

            if (state == false)
            {
                string value = _inputPhone.value;

                // An empty value also fails here, since its length is 0; only exactly 11
                // characters hide the error.
                if (value.Length != 11 || value == string.Empty)
                {
                    Binding_ErrorInput.gameObject.SetActive(true);


                }
                else
                {

                    Binding_ErrorInput.gameObject.SetActive(false);
                }
            }
            else
            {
                Binding_ErrorInput.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Focus hides the error; losing focus shows it only for an empty field, leaving the
        /// four-character rule to Submit.
        /// </summary>
        public void CodeInput_OnValueChange(GameObject go, bool state)
        {
            if (state == true)
            {
                VerificationCode_ErrorInput.gameObject.SetActive(false);
                _errorVCode.gameObject.SetActive(false);
            }
            else
            {
                string value = _inputCode.value;
                if (value.Length == 0)
                {
                    VerificationCode_ErrorInput.gameObject.SetActive(true);
                    _errorVCode.gameObject.SetActive(true);
                }
                else
                {
                    VerificationCode_ErrorInput.gameObject.SetActive(false);
                    _errorVCode.gameObject.SetActive(false);
                }

            }
        }

        public void BackBindingPage(GameObject go)
        {
            SetPanelShow("_panelBinding");
            // Clears the typed number, while currinputphone keeps its last value until the next
            // check.
            _inputPhone.value = string.Empty;
        }

        public void BackChangeNumPage(GameObject go)
        {
            SetPanelShow("_panelChangeNum");
        }

        /// <summary>
        /// Reached from the help panel: starts InputMng for the mediator key, takes the number from
        /// the player's profile in PlayerProxy and stores it in currinputphone, so Submit's
        /// unbinding event sends that number.
        /// </summary>
        public void ShowVerificationCode(GameObject go)
        {

            InputMng.instance.Start("BindingNumMediator");
            PlayerProxy playerProxy = GameFacade.Instance.RetrieveProxy("PlayerProxy") as PlayerProxy;
            currinputphone = playerProxy.MyInfo.Phone;
            ShowUnBindingVCode(playerProxy.MyInfo.Phone);
        }

        public void ShowInspcetion(string str)
        {
            SetPanelShow("_panelInspcection");
            _panelInspcection.Find("LabelMsg1").GetComponent<UILabel>().text = str;
        }

        public void ShowSteps1(string str)
        {
            // Registers the close button with InputMng each time the panel opens, routing it to
            // BackBindingPage.
            InputMng.instance.Add(_panelSteps1.Find("ButtonClose").gameObject, BackBindingPage);
            SetPanelShow("_panelSteps1");
            _panelSteps1.Find("LabelMsg1").GetComponent<UILabel>().text = str;
        }

        /// <summary>
        /// Only "Binding" and "Unbinding" change the state; any other message keeps it, which in
        /// turn decides what Exit reports.
        /// </summary>
        public void ShowResult(string msg)
        {
            if (msg.Equals("Binding"))
            {
                _curState = State.BindingSuccess;
            }
            else if (msg.Equals("Unbinding"))
            {
                _curState = State.UnBindingSuccess;
            }
            DetectionScreen();
        }

        private void DetectionScreen()
        {
            if (landscapeorportrait == "P")
            {
                SetPortrait();
            }
            else
            {
                SetLandscape();
            }
        }
        private void SendCode(GameObject go)
        {
            // CheckNum returns true on error, so SetMobile is raised only for a valid number; the
            // number is reread from the pressed button's sibling "Input", which for the entry
            // panel is the field CheckNum just read.
            if (!CheckNum())
            {
                currinputphone = go.transform.parent.Find("Input").GetComponent<UIInput>().value;


                SetMobile("0", currinputphone, string.Empty);
            }
        }

        private void SendSteps1(GameObject go)
        {
            SetMobile("1", currinputphone, string.Empty);
            // Restarts InputMng, which OpenChangeNum stopped before showing this step.
            InputMng.instance.Start();
        }

        private void SendSteps2(GameObject go)
        {
            SetMobile("2", currinputphone, string.Empty);
        }

        private void OpenChangeNum(GameObject go)
        {
            InputMng.instance.Stop();

            SetPanelShow("_panelChangeNum");
        }

        private void SendUnCode(GameObject go)
        {
            if (sendUnCode != null)
            {
                sendUnCode();
            }
        }

        /// <summary>
        /// Resend handler: in Binding it needs both a sendCode subscriber and a stored number; in
        /// Unbinding it raises sendUnCode with no argument; the success states do nothing.
        /// </summary>
        private void Send(GameObject go)
        {
            if (_curState == State.Binding)
            {
                if (sendCode != null && currinputphone != null)
                {
                    sendCode(currinputphone);
                }
                else
                {
                }
            }
            else if (_curState == State.Unbinding)
            {
                if (sendUnCode != null)
                {
                    sendUnCode();
                }
            }
            else
            {
            }
        }

        private void Submit(GameObject go)
        {
            _code = _inputCode.value;

            // Accepts exactly four characters: "12" shows text 200099, while "" or "   " trims to
            // empty and shows 200036. Length is the only test, so any four characters pass.
            if (_code.Length != 4)
            {
                if (_code.Trim().Length == 0)
                {
                    _errorVCode.gameObject.SetActive(true);
                    _errorVCode.FindChild("LabelError").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200036");
                }
                else
                {
                    _errorVCode.gameObject.SetActive(true);
                    _errorVCode.FindChild("LabelError").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200099");
                }
                return;
            }

            // Sends the code with currinputphone to binding or unbinding by state; nothing is
            // raised in the success states.
            if (_curState == State.Binding)
            {
                if (binding != null)
                {
                    binding(currinputphone, _code);
                }
            }
            else if (_curState == State.Unbinding)
            {
                if (unbinding != null)
                {
                    unbinding(currinputphone, _code);
                }
            }
        }

        /// <summary>
        /// Zero shows the active resend button with text 200037; any other value shows the inactive
        /// face with rTime filled into text 200038, e.g. 45 gives 200038 with "45".
        /// </summary>
        public void RefreshTime(uint rTime)
        {
            if (rTime == 0)
            {
                _buttonSendVCodeT.transform.gameObject.SetActive(true);
                _buttonSendVCodeT.transform.FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200037");
                _buttonSendVCodeF.transform.gameObject.SetActive(false);
              
                return;
            }
            _buttonSendVCodeF.transform.gameObject.SetActive(true);
            _buttonSendVCodeF.transform.FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200038", rTime.ToString());
            _buttonSendVCodeT.transform.gameObject.SetActive(false);
            return;

        }
        /// <summary>
        /// Clears every child panel, then shows the change-number panel with msg as its content.
        /// </summary>
        public void ChangeNum(string msg)
        {
            Hide();
            _panelChangeNum.gameObject.SetActive(true);
            _panelChangeNum.FindChild("LabelContent").GetComponent<UILabel>().text = msg;
            DetectionScreen();
        }

        /// <summary>
        /// Nothing happens without a subscriber. The enum order makes &gt;= BindingSuccess cover
        /// both success states, so exit(true) means one of them was reached.
        /// </summary>
        private void Exit(GameObject go)
        {
            if (exit != null)
            {
                if (_curState >= State.BindingSuccess)
                {
                    exit(true);
                }
                else
                {
                    exit(false);
                }
            }
        }

        private void SelectInput(GameObject go, bool state)
        {
            if (state == false)
            {
                CheckNum();
            }
        }

        /// <summary>
        /// Copies the entry field into currinputphone even on failure and returns true on error:
        /// empty shows 200032, fewer than 11 characters shows 200033, and 11 or more passes.
        /// </summary>
        private bool CheckNum()
        {
            bool hasError = false;
            currinputphone = _inputPhone.value;
            if (currinputphone.Equals(string.Empty))
            {
                _errorBinding.gameObject.SetActive(true);
                _errorBinding.FindChild("LabelError").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200032");
                hasError = true;
            }
            else if (currinputphone.Length < 11)
            {
                _errorBinding.gameObject.SetActive(true);
                _errorBinding.FindChild("LabelError").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200033");
                hasError = true;
            }
            else
            {
            }
            DetectionScreen();
            return hasError;
        }

        /// <summary>
        /// Same button switch as RefreshTime but for a signed time, plus a layout refresh; a
        /// negative value takes the countdown branch.
        /// </summary>
        public void UpdateTime(int time)
        {
            if (time == 0)
            {
                _buttonSendVCodeT.transform.gameObject.SetActive(true);
                _buttonSendVCodeF.transform.gameObject.SetActive(false);
                _buttonSendVCodeT.transform.FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200037");
            }
            else
            {
                _buttonSendVCodeF.transform.gameObject.SetActive(true);
                _buttonSendVCodeT.transform.gameObject.SetActive(false);
                _buttonSendVCodeF.transform.FindChild("Label").GetComponent<UILabel>().text = TextManager.Instance.GetByID("200038", time.ToString());
            }
            DetectionScreen();
        }

        /// <summary>
        /// Member order matters: Exit compares with &gt;= BindingSuccess, so both success states
        /// must stay after Binding and Unbinding.
        /// </summary>
        private enum State : uint
        {
            Binding = 0,

            Unbinding,

            BindingSuccess,

            UnBindingSuccess
        }
    }
}
