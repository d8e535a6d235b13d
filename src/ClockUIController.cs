/*
 * Drives the table-centre clock. Appear plays the appear animation and picks time-stamp or
 * frequency mode, and SetProgressValue moves the masks and hands from a 0 to 1 progress while in
 * manual state. Once progress comes within one step of 1, the clock switches to self-rotation,
 * which advances the hands by the last step either every frame from Update or every frequency
 * seconds through InvokeRepeating. Disappear plays the hide animation and deactivates the object
 * afterwards, and Reset restores the start pose and state for the next round.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 主要控制桌面中间的时钟动画
/// </summary>
public class ClockUIController : MonoBehaviour {

	private GameObject Masker;
	private GameObject MaskLeft;
	private GameObject MaskRight;
	private GameObject HourHand;
	private GameObject MinuteHand;
	private GameObject ClockCircle;
	private GameObject EffectIn;

	private float frequency = 5.0f;
	private float stepValue;		//这次传的值减去上次传的值之差，用于控制时钟每次旋转的角度
	private float lastValue;		//存储上一次传的进度值
	private float curValue;			//存储这次传的进度值
	private bool isNeedFrequency;	//判断是用旋转频率（比如定位时用的是转圈动画就需要频率）还是用时间戳（比如发牌时间），默认为用时间戳
	private bool isManualState = true;	//一次播放时间指针只需旋转到6，7点钟识，第二次不需要，可进入自振状态 ，因为传值可能会在短时间内传好几次
	private int timeOfRecieveValue;//收到传来值的次数
	private bool isRotatingInUpdate; //时间戳模式下用的自振状态
	private float rotateValue;	//用于模拟时间戳模式自振状态中旋转过的角度计量

	/// <summary>
	/// Every child path must exist; a missing one makes Find return null and Awake throw.
	/// </summary>
	void Awake(){
		Masker = transform.Find ("maskerPanel/masker").gameObject;
		MaskLeft = transform.Find ("maskerPanel/maskLeft").gameObject;
		MaskRight = transform.Find ("maskerPanel/maskRight").gameObject;
		HourHand = transform.Find ("hourHand").gameObject;
		MinuteHand = transform.Find ("minuteHand").gameObject;
		ClockCircle = transform.Find ("clockCircle").gameObject;
		EffectIn = transform.Find ("in_effect").gameObject;
	}

	//使用时间戳模式，即时间控制，时钟会自动停止时间旋转
	public void Appear(){
		isNeedFrequency = false;
		this.gameObject.GetComponent<Animation> ().Play ("clockRootAppear");
	}

	//使用频率模式，可自定义速度
	public void Appear(float frequency){
		isNeedFrequency = true;
		this.frequency = frequency;
		this.gameObject.GetComponent<Animation> ().Play ("clockRootAppear");
	}

	public void SetProgressValue(float progressValue){
		try{
			// On the first two calls getStepValue runs here and again below with the same value,
			// so stepValue ends at 0. Values 0.1 and then 0.2 both leave it 0, and a third value
			// of 0.3 gives 0.1.
			if(timeOfRecieveValue < 2){
				
				EffectIn.GetComponent<ParticleSystem> ().Clear();
				timeOfRecieveValue ++;
				getStepValue(progressValue);
			}

			if(isManualState){

				getStepValue(progressValue);

				Masker.GetComponent<UITexture>().fillAmount = progressValue;
				// Over the full progress the hour hand makes one turn and the minute hand 16. At
				// 0.25 the hour hand sits at -91 degrees and the minute hand at -1440, four full
				// turns.
				MaskRight.transform.eulerAngles = new Vector3(0f,-180f,360f*progressValue -1f);
				HourHand.transform.eulerAngles = new Vector3(0f,0f,-360f*progressValue-1);
				MinuteHand.transform.eulerAngles = new Vector3(0f,0f,-360f*progressValue*16);
			
				// Ends manual mode one step early: with steps of 0.1, a value of 0.9 already meets
				// 1 - 0.1 and reveals the whole circle. While stepValue is 0, only a value of 1 or
				// more ends it.
				if(progressValue >= 1f-stepValue){
					MaskRight.GetComponent<UITexture>().enabled = false;
					MaskLeft.GetComponent<UITexture>().enabled = false;
					Masker.GetComponent<UITexture>().fillAmount = 1f;
					isManualState = false;

				}
			}else{
				// After manual mode, later values only start self-rotation; the hands no longer
				// follow the given progress.
				if(isNeedFrequency){
					// Only one InvokeRepeating runs at a time, so later calls after manual mode
					// keep the same rotation speed.
					if(!IsInvoking("stillRotate"))
						InvokeRepeating("stillRotate",0.001f,frequency);}
				else{
					// Update then adds stepValue to rotateValue every frame, so the speed depends
					// on the frame rate.
					isRotatingInUpdate=true;
				}
			}
		}catch{
		}
	}

	//获得传来值的步长，即第二次传来的值减去第一次传来的值等。
	private void getStepValue(float progressValue){	
		curValue = progressValue;
		stepValue = curValue - lastValue;
	 	lastValue = curValue;

	}

	//重复旋转的动画
	private void stillRotate(){
		// rotateValue starts from 0 after Reset, so self-rotation begins at the top rather than at
		// the last manual angle.
		rotateValue += stepValue;
		HourHand.transform.eulerAngles = new Vector3(0f,0f,-360f*rotateValue-1);
		MinuteHand.transform.eulerAngles = new Vector3(0f,0f,-360f*rotateValue*16);

	}

	private void Update(){
		if(isRotatingInUpdate){
			stillRotate ();}
	}

	public void Disappear(){
		if(!this.gameObject.activeSelf)
			return;
		this.gameObject.GetComponent<Animation> ().Play ("clockRootDisappear");
		// Waits the length of the clip before deactivating, so the animation finishes on screen.
		StartCoroutine (setFalseAfterSeconds (this.GetComponent<Animation>()["clockRootDisappear"].length));
	}

	IEnumerator setFalseAfterSeconds(float sec){
		yield return new WaitForSeconds (sec);
		// Any exception is swallowed, which leaves the object active if a step before SetActive
		// fails.
		try{
			if(isNeedFrequency)
				CancelInvoke ("stillRotate");
			EffectIn.GetComponent<ParticleSystem> ().Clear ();
			this.gameObject.SetActive (false);
		}catch{
		}
	}

	/// <summary>
	/// Must run before a new round to restore manual state; it also stops whichever self-rotation
	/// the current mode started.
	/// </summary>
	public void Reset(){
		try{
			EffectIn.GetComponent<ParticleSystem> ().Clear ();
			MaskRight.GetComponent<UITexture>().enabled = true;
			MaskLeft.GetComponent<UITexture>().enabled = true;
			Masker.GetComponent<UITexture>().fillAmount = 0.005f;
			MaskRight.transform.eulerAngles = new Vector3(0f,-180f,0f);
			MaskLeft.transform.eulerAngles = new Vector3(0f,0f,-1.5f);
			HourHand.transform.eulerAngles = new Vector3(0f,0f,0f);
			MinuteHand.transform.eulerAngles = new Vector3(0f,0f,0f);
			ClockCircle.GetComponent<UITexture>().color = new Color(0f,1f,0f,1f);
			timeOfRecieveValue = 0;
			stepValue = 0;
			lastValue = 0;
			curValue = 0;
			rotateValue = 0;
			isManualState = true;
			if(isNeedFrequency)
				CancelInvoke("stillRotate");
			else{
				isRotatingInUpdate=false;}
		}catch{
		}
	}

}
