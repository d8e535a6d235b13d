/*
 * PureMVC mediator for the sound settings panel. On LOAD, or on SHOW while waiting with no view,
 * Init builds a SetVoiceView from a UI asset, subscribes to its events and shows it. Toggle events
 * from the view reach SetBackground, SetEffect and SetVibration. These push the value to
 * AudioClipManager and save 1 or 0 in PlayerPrefs under NAME plus "bg", "effect" or "vibration".
 * Exit and ExitCenter unlock UIMask, destroy the view and clear ViewComponent, so SHOW outside the
 * waiting path expects a view made by an earlier LOAD.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace GameHall
{
    public class SetVoiceMediator : MediatorBase
    {
        /// <summary>
        /// Hides the base NAME; the notification names below append suffixes, so SHOW is
        /// "SetVoiceMediatorshow". NAME is also the UIMask lock key and the PlayerPrefs key prefix.
        /// </summary>
        public new const string NAME = "SetVoiceMediator";
        public const string LOAD = NAME + "load";
        public const string SHOW = NAME + "show";
        public const string CLOSE = NAME + "close";
        public const string HIDE = NAME + "hide";
        public const string DESTROY = NAME + "destroy";

        private static Dictionary<string, int> ph;

        // 资源加载成功消息
        public event Action loadFinish;

        public SetVoiceMediator() : base(SetVoiceMediator.NAME)
        {
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        // 初始化Mediator，create UI
        public override void Init()
        {
            // Handlers are attached before Show is called, and base.Init runs last.
            ViewComponent = new SetVoiceView(AssetsManager.Instance.GetUIAsset(UILib.SetVoice));
            ViewComponent.loadFinish += LoadFinish;
            ViewComponent.exit += Exit;
            ViewComponent.exitcenter += ExitCenter;
            ViewComponent.confirm += Confirm;
            ViewComponent.effectevent += SetEffect;
            ViewComponent.vibrationevent += SetVibration;
            ViewComponent.musicevent += SetBackground;
            ViewComponent.Show();
            base.Init();
        }

        // 移除Mediator，注销事件
        public override void OnRemove()
        {
            // Detaches only while a view exists; after Exit or DESTROY, ViewComponent is null and
            // this block is skipped.
            if (ViewComponent != null)
            {
                ViewComponent.loadFinish -= LoadFinish;
                ViewComponent.exit -= Exit;
                ViewComponent.confirm -= Confirm;
            }
            base.OnRemove();
        }

        // 加载完成，刷新界面
        protected override void LoadFinish()
        {
            // Raises this mediator's own loadFinish before the base handling runs.
            if (loadFinish != null)
            {
                loadFinish();
            }
            base.LoadFinish();
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add(SHOW);
            list.Add(LOAD);
            list.Add(CLOSE);
            list.Add(HIDE);
            list.Add(DESTROY);
            return list;
        }

        /// <summary>
        /// 消息触发
        /// </summary>
        /// <param name="notification"></param>
        public override void HandleNotification(INotification notification)
        {
            // While the inherited waiting flag is set, notifications are queued rather than
            // handled. A SHOW that finds no view first calls Init so the view starts loading, and
            // the SHOW itself is still queued.
            if (waiting)
            {
                if (notification.Name.Equals(SHOW) && ViewComponent == null)
                {
                    Init();
                }
                Enqueue(notification);
                return;
            }
            switch (notification.Name)
            {
                case LOAD:
                    Init();
                    break;
                case SHOW:
                    // Only reactivates the existing view, so ViewComponent must be non-null here.
                    ViewComponent.ShowUI();
                    break;
                // CLOSE is listed in ListNotificationInterests but takes no action.
                case CLOSE:
                    break;
                case HIDE:
                    // HIDE goes through Exit, which also destroys the view and clears
                    // ViewComponent.
                    Exit();
                    break;
                case DESTROY:
                    // Unlocks and destroys without calling Hide first, unlike Exit.
                    UIMask.Instance.UnLock(NAME);
                    ViewComponent.Destroy();
                    ViewComponent = null;
                    break;
            }
        }

        /// <summary>
        /// 增加mediator对应的view
        /// </summary>
        public SetVoiceView ViewComponent
        {
            get
            {
                // Casts the stored base view; null passes through, while a different view type
                // would throw InvalidCastException.
                return (SetVoiceView)m_viewComponent;
            }
            set
            {
                m_viewComponent = value;
            }
        }

        private void Exit()
        {
            // Releases the UIMask lock that SetVoiceView.InitView took under the same NAME, then
            // tears the view down.
            UIMask.Instance.UnLock(NAME);
            ViewComponent.Hide();
            ViewComponent.Destroy();
            ViewComponent = null;
        }

        private void ExitCenter()
        {
            UIMask.Instance.UnLock(NAME);
            ViewComponent.Hide();
            ViewComponent.Destroy();
            ViewComponent = null;
            // Same teardown as Exit, then sends "LobbyMediatorShowCenter" by its literal name.
            SendNotification("LobbyMediatorShowCenter");
        }

        private void Confirm(float bg, float effect)
        {
            // Applies the effect and background volumes, then stores them in PlayerPrefs without
            // calling Save before Exit.
            AudioClipManager.Instance.SetSoundVal(effect);
            AudioClipManager.Instance.SetBKSoundVal(bg);
            PlayerPrefs.SetFloat(NAME + "bg", (bg));
            PlayerPrefs.SetFloat(NAME + "effect", (effect));
            Exit();
        }

        /// <summary>
        /// 是否背景音乐开启
        /// </summary>
        /// <param name="open"></param>
        private void SetBackground(bool open)
        {
            // Maps the toggle to full (1) or zero background volume. Save flushes the stored value
            // immediately, and InitBtn later reads any value above 0 as on.
            if (open)
            {
                AudioClipManager.Instance.SetBKSoundVal(1);
                PlayerPrefs.SetFloat(NAME + "bg", 1);
            }
            else
            {
                AudioClipManager.Instance.SetBKSoundVal(0);
                PlayerPrefs.SetFloat(NAME + "bg", 0);
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 是否震动开 
        /// </summary>
        /// <param name="open"></param>
        private void SetVibration(bool open)
        {
            // Both branches pass open straight through; only the stored 1 or 0 differs.
            if (open)
            {
                AudioClipManager.Instance.SetVibrateVal(open);
                PlayerPrefs.SetFloat(NAME + "vibration", 1);
            }
            else
            {
                AudioClipManager.Instance.SetVibrateVal(open);
                PlayerPrefs.SetFloat(NAME + "vibration", 0);
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 是否音效开
        /// </summary>
        /// <param name="open"></param>
        private void SetEffect(bool open)
        {
            // Same on/off mapping as SetBackground, applied to the effect volume and the "effect"
            // key.
            if (open)
            {
                AudioClipManager.Instance.SetSoundVal(1);
                PlayerPrefs.SetFloat(NAME + "effect", 1);
            }
            else
            {
                AudioClipManager.Instance.SetSoundVal(0);
                PlayerPrefs.SetFloat(NAME + "effect", 0);
            }
            PlayerPrefs.Save();
        }
    }
}
