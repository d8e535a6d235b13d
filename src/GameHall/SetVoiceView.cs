/*
 * Settings panel view. InitView wires the exit button and three toggle buttons, sets the toggles
 * from PlayerPrefs, and locks UIMask under the mediator's NAME. Each toggle click plays a sound,
 * then raises an event carrying the UIToggle value. Exit and ExitCenter forward to the exit and
 * exitcenter events that the mediator subscribes to.
 */
using UnityEngine;
using System;

namespace GameHall
{
    public class SetVoiceView : ViewBase
    {
        public event Action exit;
        public event Action exitcenter;
        public event Action<float, float> confirm;
        public event Action<bool> musicevent;
        public event Action<bool> effectevent;
        public event Action<bool> vibrationevent;

        private Transform _panel;

        public SetVoiceView(UIAsset asset)
            : base(asset)
        {
        }

        protected override void InitView()
        {
            base.InitView();
            _panel = _view.transform;
            // Sets this panel's UIPanel depth to 10 to fix its draw order among panels.
            _panel.GetComponent<UIPanel>().depth = 10;
            // The exit button is its own effect target, and Exit runs when its press tween
            // finishes; the press sound is turned off.
            EffectButtonEvent.Get(_panel.Find("btn_exit").gameObject).SetTarget(_panel.Find("btn_exit").gameObject);

            EffectButtonEvent.Get(_panel.Find("btn_exit").gameObject).SetPlayTweenFinishCallBackWithObj(Exit);

            EffectButtonEvent.Get(_panel.Find("btn_exit").gameObject).IsPressTruePlaySound = false;

            UIEventListener.Get(_panel.Find("effect_btn").gameObject).onClick += SetEffect;
            UIEventListener.Get(_panel.Find("vibration_btn").gameObject).onClick += SetVibration;
            UIEventListener.Get(_panel.Find("music_btn").gameObject).onClick += SetBackground;

            // The same exit button is also registered with InputMng to call ExitCenter.
            InputMng.instance.Add(_panel.Find("btn_exit").gameObject, ExitCenter);
            // Toggle states are restored before the mask is locked.
            InitBtn();
            UIMask.Instance.Lock(SetVoiceMediator.NAME);
        }


        public void ShowUI()
        {
            // Only reactivates the root object; no state is reloaded.
            _view.SetActive(true);
        }

        private void Exit(GameObject go)
        {
            if (exit != null)
            {
                exit();
            }
        }

        private void ExitCenter(GameObject go)
        {
            if (exitcenter != null)
            {
                exitcenter();
            }
        }

        private void OnOKClick(GameObject go)
        {
        }

        private void SetBackground(GameObject go)
        {
            // Plays a click sound before raising the event. The value is read from the clicked
            // object's UIToggle, so that component must be present.
            AudioClipManager.Instance.PlaySoundStart(49000000, false);
            if (musicevent != null)
            {
                musicevent(go.GetComponent<UIToggle>().value);
            }
        }

        private void SetEffect(GameObject go)
        {
            AudioClipManager.Instance.PlaySoundStart(49000000, false);
            if (effectevent != null)
            {
                effectevent(go.GetComponent<UIToggle>().value);
            }
        }

        private void SetVibration(GameObject go)
        {
            AudioClipManager.Instance.PlaySoundStart(49000000, false);
            if (vibrationevent != null)
            {
                vibrationevent(go.GetComponent<UIToggle>().value);
            }
        }

        /// <summary>
        /// 初始化按钮状态
        /// </summary>
        private void InitBtn()
        {
            // Missing keys default to effect on (1), vibration off (0) and music on (1). Any
            // stored value above 0 counts as on, so a saved volume of 0.4 shows as on.
            _panel.Find("effect_btn").gameObject.GetComponent<UIToggle>().value = PlayerPrefs.GetFloat(SetVoiceMediator.NAME + "effect", 1) > 0 ? true : false;
            _panel.Find("vibration_btn").gameObject.GetComponent<UIToggle>().value = PlayerPrefs.GetFloat(SetVoiceMediator.NAME + "vibration", 0) > 0 ? true : false;
            _panel.Find("music_btn").gameObject.GetComponent<UIToggle>().value = PlayerPrefs.GetFloat(SetVoiceMediator.NAME + "bg", 1) > 0 ? true : false;
        }
    }
}
