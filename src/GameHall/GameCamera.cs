/*
 * Keeps one lazily created instance that creates the UI and scene camera prefabs under Main's
 * common object, and blocks or allows UI input by toggling the UICamera component. Locking turns
 * that component off and records the current time. A handler hooked to Main's update event in the
 * constructor turns it back on once more than distanceTime has passed, with zero meaning nothing
 * is pending. Load must run before the shake, animation and reset methods, since they use the
 * camera objects directly. Coroutines run on Main's instance because this class is not a
 * component.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GameHall
{
public class GameCamera
{
    private GameObject _uiCamera;
    private GameObject _sceneCamera;
    private static GameCamera _instance;

    /// <summary>
    /// Time.time when the UI camera was locked; zero means no automatic unlock is pending.
    /// </summary>
    private float currentTime;
    /// <summary>
    /// Delay in seconds before the automatic unlock; LoacUICamera overwrites it, while LockUICamera
    /// reuses the last value set.
    /// </summary>
    private float distanceTime = 0.5f;

    public GameCamera()
    {
        Main.updateEvent += Main_updateEvent;
    }
    
    private void Main_updateEvent()
    {
        if(currentTime == 0)
        {
            return;
        }

        // Example: locked at 10.0 with distanceTime 2, the camera comes back on at the first
        // update after 12.0, and the stamp is cleared so this happens once.
        if ((Time.time - currentTime) > distanceTime)
        {
            currentTime = 0;
            UICamera.GetComponent<UICamera>().enabled = true;
        }
    }

    /// <summary>
    /// 自动锁定UI 
    /// </summary>
    /// <param name="unlockTime"></param>
    public void LoacUICamera(float unlockTime)
    {
        if (UICamera != null)
        {
            UICamera.GetComponent<UICamera>().enabled = false;
        }

        currentTime = Time.time;
        distanceTime = unlockTime;
    }

    public void LockUICamera()
    {
        if (UICamera != null)
        {
            UICamera.GetComponent<UICamera>().enabled = false;
        }

        // Leaves distanceTime as it was, so the update handler still turns the camera back on
        // after the last delay set.
        currentTime = Time.time;
    }

    public void UnLockUICamera()
    {
        if (UICamera != null && UICamera.GetComponent<UICamera>().enabled == false)
        {
            UICamera.GetComponent<UICamera>().enabled = true;
        }
    }

  

    public static GameCamera Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameCamera(); 
            }

            return _instance;
        }
    }

    public void Load()
    {
        // Later calls reuse the existing UI camera and only reactivate it.
        if (_uiCamera == null)
        {
            _uiCamera = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UICamera"));
            _uiCamera.transform.parent = Main.instance.common.transform;

			// Viewport keeps a thin margin and reaches only about 0.954 of the screen height.
			_uiCamera.GetComponent<Camera>().rect = new Rect(0.003f, 0.009f, 0.995f, 0.945f);
        }
        else
        {
            _uiCamera.SetActive(true);
        }


        if (_sceneCamera == null)
        {
            _sceneCamera = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/SceneCamera"));
            _sceneCamera.transform.parent = Main.instance.common.transform;
            // Created inactive; Load never activates it.
            _sceneCamera.SetActive(false);
			_sceneCamera.GetComponent<Camera>().rect = new Rect(0.003f, 0.009f, 0.995f, 0.945f);
       }    
    }

    public void PlayUiCameraShake()
    {
        Animation animation = _uiCamera.GetComponent<Animation>();
        animation.GetComponent<Animation>().Play("zhenping");
        // The default clip's length sets how long to wait before the rotation is reset to
        // identity.
        float dut = animation.clip.length;        
        Main.instance.StartCoroutine(WaitShakeFinish(dut));
    }

    IEnumerator WaitShakeFinish(float dut)
    {
        yield return new WaitForSeconds(dut);
        _uiCamera.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public GameObject UICamera
    {
        get
        {
            return _uiCamera;
        }
        set
        {
            _uiCamera = value;
        }
    }

    public GameObject SceneCamera
    {
        get
        {
            return _sceneCamera;
        }
    }

    public void PlayAnimation()
    {
        Main.instance.StartCoroutine(WaitFor());
    }

    IEnumerator WaitFor()
    {
        Animation anim = _sceneCamera.GetComponent<Animation>();
        yield return new WaitForSeconds(0.66f);
        if (anim != null)
        {
            anim.Stop();
            anim.enabled = true;
            anim.Play();
        }

        // The mask is held for 0.5 seconds under one key, so Lock and UnLock pair up.
        UIMask.Instance.Lock("gamecamera");    
        yield return new WaitForSeconds(0.5f);
        UIMask.Instance.UnLock("gamecamera");
    }

    public void RefreshPositionToEffectFinish()
    {
        Animation anim = _sceneCamera.GetComponent<Animation>();
        if (anim != null)
        {
            anim.Stop();
            // Stopping and disabling the animation first keeps it from overriding the fixed pose
            // set below.
            anim.enabled = false;
        }
        _sceneCamera.transform.localPosition = new Vector3( 0.0f, 31.7f, -10.58f);
        _sceneCamera.transform.rotation = Quaternion.Euler(70, 0, 0);
    }
   }
}
