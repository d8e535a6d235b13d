/*
 * Drives the JinHuaBar table UI: the guoDi, fengDing and bottomPool money groups, the wheel
 * counter and its three extra images, the card-shape and win effects, the clock and the battery
 * slider. InitView finds every child by a fixed path and hides the money groups, and the later
 * setters rely on those lookups. The clock refreshes from Main.updateEvent until StopTimer
 * detaches it. Effects started here are hidden again after three seconds by coroutines hosted on
 * Main.instance. ContinueGameInitUI stops the bottom-pool animation and hides the transient parts
 * to reset the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameHall;

namespace JinHuaBar
{
    public class JinHuaBarGameUiView : ViewBase
    {
		private SpriteAndLable		guoDi;				//锅底
		private SpriteAndLable		fengDing;			//封顶
		private SpriteAndLable		bottomPool;			//底池
        private UILabel systemTime;                                             //系统时间
        private UISlider battery;                                               //手机电量
		/// <summary>
		/// Filled from juanzhou_1 to juanzhou_3; ShowCurrentWheelUi shows one of them at a time.
		/// </summary>
		private GameObject[]		currentWheelUis = new GameObject[3];		//当前轮数
		private GameObject			daGuoDiEffect;		//打锅底
		private GameObject			shunjinEffect;		//顺金
		private GameObject			jinhuaEffect;		//金花
		private GameObject			baoziEffect;		//豹子
		private GameObject			youWin;				//你赢了
		private SpriteAndLable		wheelCount;			//显示轮数
		private DelayRefreshBottomPool		delayRefreshBottomPool;	//底池刷新动画
	private UIPanel
						modifyAlpha;		//修改新手引导遮罩Alpha值需要用到的panel
		/// <summary>
		/// Time.time of the last clock update. Starting at 0 lets the first update go through once
		/// more than two seconds of game time have passed.
		/// </summary>
		private float preTime = 0;

		public JinHuaBarGameUiView(UIAsset asset) : base(asset)
        {

        }

        protected override void InitView()
        {
            base.InitView();
			
			// The refresh component is added to the root here, so DelaySetBottomPool and
			// ContinueGameInitUI work only after InitView.
			this.delayRefreshBottomPool = this._view.AddComponent<DelayRefreshBottomPool>();
			this.modifyAlpha = this._view.transform.Find("panel/left").GetComponent<UIPanel>();
			this.daGuoDiEffect = this._view.transform.Find("panel/center/Effect/daguodi").gameObject;
			this.shunjinEffect = this._view.transform.Find("panel/center/Effect/shunzi").gameObject;
			this.jinhuaEffect = this._view.transform.Find("panel/center/Effect/jinhua").gameObject;
			this.baoziEffect = this._view.transform.Find("panel/center/Effect/baozi").gameObject;
			this.youWin = this._view.transform.Find("panel/center/Effect/niyingle").gameObject;
			// Path suffixes run from 1 to 3, one for each of the array's three slots.
			for (int i = 0; i < this.currentWheelUis.Length; i++) 
			{
				this.currentWheelUis[i] = this._view.transform.Find("panel/top/juanzhou/juanzhou_" + (i + 1)).gameObject;
			}
			
			this.guoDi = new SpriteAndLable();
			this.guoDi.parent = this._view.transform.Find("panel/left/guoDi").gameObject;
			this.guoDi.label = this._view.transform.Find("panel/left/guoDi/Label_money").GetComponent<UILabel>();
			this.guoDi.parent.SetActive(false);
			
			this.fengDing = new SpriteAndLable();
			this.fengDing.parent = this._view.transform.Find("panel/left/fengDing").gameObject;
			this.fengDing.label = this._view.transform.Find("panel/left/fengDing/Label_money").GetComponent<UILabel>();
			this.fengDing.parent.SetActive(false);
			
			this.bottomPool = new SpriteAndLable();
			this.bottomPool.parent = this._view.transform.Find("panel/center/bottomPool").gameObject;
			this.bottomPool.label = this._view.transform.Find("panel/center/bottomPool/Label").GetComponent<UILabel>();
			this.bottomPool.label2 = this._view.transform.Find("panel/center/bottomPool/Label_1").GetComponent<UILabel>();
			this.bottomPool.parent.SetActive(false);
			
			this.wheelCount = new SpriteAndLable();
			this.wheelCount.parent = this._view.transform.Find("panel/top/wheelCount").gameObject;
			this.wheelCount.label = this._view.transform.Find("panel/top/wheelCount/Label_countL").GetComponent<UILabel>();
			this.wheelCount.label2 = this._view.transform.Find("panel/top/wheelCount/Label_countR").GetComponent<UILabel>();
			
            this.systemTime = this._view.transform.Find("panel/top/time/Label").GetComponent<UILabel>();
            this.battery = this._view.transform.Find("panel/top/battery").GetComponent<UISlider>();
            // The battery slider is left inactive, but ShowBattery still sets its value.
            this.battery.gameObject.SetActive(false);
            float currentBattery = Main.instance.GetCurrentBattery();
            this.ShowBattery(currentBattery);
            // ShowTimer now runs on every Main.updateEvent; StopTimer must remove it before the
            // view goes away.
            Main.updateEvent += ShowTimer;

			this.ShowUI();
        }
		
        public void ShowUI()
        {
            if (this._view == null)
            {
                return;
            }

            this._view.SetActive(true);
        }

        public void ShowTimer()
        {
            float now = Time.time;
            // Throttles the clock text. With preTime 5, a call at 6.5 does nothing, and a call at
            // 7.1 rewrites the text and sets preTime to 7.1.
            if (now - preTime > 2.0f)
            {
                preTime = Time.time;
                systemTime.text = System.DateTime.Now.ToString("HH:mm");

            }
        }

        public void StopTimer()
        {
            Main.updateEvent -= ShowTimer;
        }

        public void ShowBattery(float val)
        {
            if (battery != null)
            {
                battery.value = val;
            }
        }

		public void SetGuoDi(int money)
		{
			this.guoDi.parent.SetActive(true);
			this.guoDi.label.text = money.ToString();
		}

		public void HideGuoDi()
		{
			this.guoDi.parent.SetActive(false);
		}

		public void SetFengDing(int money)
		{
			this.fengDing.parent.SetActive(false);
		}

		public void HideFengDing()
		{
			this.fengDing.parent.SetActive(false);
		}

		public void SetBottomPool(int money)
		{
			// Zero hides the pool. Otherwise both labels get the value, and the tweens replay only
			// when the text changes: going from 100 to 150 animates, but 150 again does not.
			if (money == 0)
			{
				this.bottomPool.parent.SetActive(false);
			}
			else
			{
				this.bottomPool.parent.SetActive(true);
				string temp = money.ToString();
				if (temp != this.bottomPool.label.text) 
				{
					PlayBottomPoolAnimation(this.bottomPool.label.gameObject);
					PlayBottomPoolAnimation(this.bottomPool.label2.gameObject);
				}
				this.bottomPool.label.text = temp;
				this.bottomPool.label2.text = temp;
			}
		}

		private void PlayBottomPoolAnimation(GameObject original)
		{
			TweenScale tweenScale = original.GetComponent<TweenScale>();
			tweenScale.enabled = true;
			// Setting tweenFactor to 0 restarts the tween from its start even when a previous run
			// is partway through.
			tweenScale.tweenFactor = 0;
			tweenScale.PlayForward();
			
			TweenAlpha tweenAlpha = original.GetComponent<TweenAlpha>();
			tweenAlpha.enabled = true;
			tweenAlpha.tweenFactor = 0;
			tweenAlpha.PlayForward();
		}

		public void DelaySetBottomPool(int money)
		{
			// Passes the group and value to DelayRefreshBottomPool, which drives the update;
			// ContinueGameInitUI calls its Stop.
			this.delayRefreshBottomPool.Set(this.bottomPool, money);
			this.delayRefreshBottomPool.Play();
		}

		public void HideBottomPool()
		{
			this.bottomPool.parent.SetActive(false);
		}

		public void ModifyAlpha(float a)
		{
			this.modifyAlpha.alpha = a;
		}
		
		public void ShowCurrentWheelUi(int count, int all)
		{
			this.wheelCount.parent.SetActive(true);
			string temp = count.ToString();
			Vector3 pos = this.wheelCount.label2.transform.localPosition;
			// Counts below 10 place the "/all" label at x 21, and larger counts place it at x 37.
			// The scale tween plays only for a count below 10 whose text differs from the current
			// label.
			if (count < 10) 
			{
				pos.x = 21f;
				if (this.wheelCount.label.text != temp) 
				{
					TweenScale tweenScale = this.wheelCount.label.gameObject.GetComponent<TweenScale>();
					tweenScale.enabled = true;
					tweenScale.tweenFactor = 0;
					tweenScale.PlayForward();
				}
			}
			else
			{
				pos.x = 37f;
			}
			this.wheelCount.label.text = temp;
			this.wheelCount.label2.text = "/" + all;
			this.wheelCount.label2.transform.localPosition = pos;
			// Counts 11, 12 and 13 map to slots 0, 1 and 2. For 12, realCount is 1, so slot 1 is
			// shown and the others are hidden. Counts of 10 or less leave the slots untouched.
			if (count > 10) 
			{
				int realCount = count - 11;
				this.currentWheelUis[realCount].SetActive(true);
				for (int i = 0; i < this.currentWheelUis.Length; i++) 
				{
					if (i != realCount) 
					{
						this.currentWheelUis[i].SetActive(false);
					}
				}
			}
		}

		public void ShowYouWinEffect()
		{
			this.youWin.SetActive(true);
			// The coroutine is started on Main.instance, so it runs whether or not this view's own
			// GameObject is active.
			Main.instance.StartCoroutine(DelayStopCardShapeEffect(this.youWin));
			
		}

		public void ShowCardShapeEffect(int cardShapeValue)
		{
			switch (cardShapeValue) 
			{
				// Each effect is switched off and then on so that a repeat restarts it. Values 5,
				// 4 and 3 select baozi, shunjin and jinhua with their sounds; any other value does
				// nothing.
				case 5:
					this.baoziEffect.SetActive(false);
					this.baoziEffect.SetActive(true);
                    JinHuaBarSoundPlay.PlayEffectSound("00");
					Main.instance.StartCoroutine(DelayStopCardShapeEffect(this.baoziEffect));
					break;
				case 4:
					this.shunjinEffect.SetActive(false);
					this.shunjinEffect.SetActive(true);
					Main.instance.StartCoroutine(DelayStopCardShapeEffect(this.shunjinEffect));
                    JinHuaBarSoundPlay.PlayEffectSound("02");
					break;
				case 3:
					this.jinhuaEffect.SetActive(false);
					this.jinhuaEffect.SetActive(true);
					Main.instance.StartCoroutine(DelayStopCardShapeEffect(this.jinhuaEffect));
                    JinHuaBarSoundPlay.PlayEffectSound("01");
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Waits three seconds, then hides target. Any exception from SetActive, such as on an
		/// object destroyed in the meantime, is caught and dropped.
		/// </summary>
		private System.Collections.IEnumerator DelayStopCardShapeEffect(GameObject target)
		{
			yield return new WaitForSeconds(3f);
			try
			{
				target.SetActive(false);
			}
			catch(Exception)
			{
			
			}
		}
		
		public void ShowDaGuoDiEffect()
		{
			// No timer hides this effect; only ContinueGameInitUI turns it off.
			this.daGuoDiEffect.SetActive(true);
		}
		
		public Transform GetRootTransform()
		{
			return this._view.transform;
		}
		
		public void ContinueGameInitUI()
		{
			//停止底池刷新动画
			this.delayRefreshBottomPool.Stop();
			
			//隐藏界面部分ui
			for (int i = 0; i < this.currentWheelUis.Length; i++) 
			{
				this.currentWheelUis[i].SetActive(false);
			}
			this.wheelCount.parent.SetActive(false);
			this.daGuoDiEffect.SetActive(false);
			this.shunjinEffect.SetActive(false);
			this.jinhuaEffect.SetActive(false);
			this.baoziEffect.SetActive(false);
			this.youWin.SetActive(false);
			
			// Hides the guoDi, fengDing and bottomPool groups as well, leaving the table as
			// InitView first set it, apart from the wheel counter, which stays hidden too.
			this.HideGuoDi();
			this.HideFengDing();
			this.HideBottomPool();
		}
    }
}
