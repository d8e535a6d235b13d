// Start component (written anew from its callers, not the original): the object the scene starts with.
// It keeps Main.instance, raises the frame and GUI events that the code subscribes to, and starts GameFacade.
using System;
using System.Collections;
using System.IO;
using System.Net;
using UnityEngine;
using GameHall;

public class Main : MonoBehaviour
{
    public static Main instance;

    public static event Action updateEvent;
    public static event Action lateUpdateEvent;
    public static event Action preGUIEvent;
    public static event Action guiEvent;
    public static event Action postGUIEvent;
    public static event Action keyUpEvent;

    /// <summary>
    /// Root of the current game scene while a table is open, null in the hall.
    /// </summary>
    public Transform scene;
    /// <summary>
    /// Holder of the shared objects (cameras, loading overlay, mask, models).
    /// </summary>
    public GameObject common;
    /// <summary>
    /// Alert shown when the alert view itself is not loaded.
    /// </summary>
    public GameObject deaufltAlert;
    public bool isServerOn;
    public bool IsMinWindow;

    private const float TIME_OUT = 30f;
    private bool _timeOutCheck;
    private bool _timeOutPaused;
    private float _timeOutStart;

    void Awake()
    {
        instance = this;
        common = new GameObject("common");
        common.transform.parent = transform;
        // The scene's holders of the landlord games' desk and settlement scripts.
        GameObject world = new GameObject("GameWorld");
        world.transform.parent = transform;
        new GameObject("DdzDesk").transform.parent = world.transform;
        new GameObject("DdzSettlement").transform.parent = world.transform;
        deaufltAlert = Instantiate(Resources.Load<GameObject>("Prefabs/DeaufltAlert")) as GameObject;
        deaufltAlert.name = "DeaufltAlert";
        deaufltAlert.transform.parent = transform;
        deaufltAlert.SetActive(false);
    }

    void Start()
    {
        GameFacade.Instance.Startup();
        GameFacade.Instance.SendNotification(WindowframeMediator.SHOW);
    }

    void Update()
    {
        CheckTimeOut();
        if (updateEvent != null)
        {
            updateEvent();
        }
    }

    void LateUpdate()
    {
        if (lateUpdateEvent != null)
        {
            lateUpdateEvent();
        }
    }

    void OnGUI()
    {
        if (preGUIEvent != null)
        {
            preGUIEvent();
        }
        if (guiEvent != null)
        {
            guiEvent();
        }
        if (postGUIEvent != null)
        {
            postGUIEvent();
        }
        if (Event.current != null && Event.current.type == EventType.KeyUp && keyUpEvent != null)
        {
            keyUpEvent();
        }
    }

    public void SetSceenLandscape()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>
    /// Started when the loading overlay shows; after TIME_OUT seconds the overlay and the mask are
    /// released so that the screen takes input again.
    /// </summary>
    public void StartTimeOutCheck()
    {
        _timeOutCheck = true;
        _timeOutStart = Time.realtimeSinceStartup;
    }

    public void StopTimeOutCheck()
    {
        _timeOutCheck = false;
    }

    /// <summary>
    /// True while a long transfer shows its own progress: the check waits until it is set false.
    /// </summary>
    public void SetTimeOutCheckState(bool paused)
    {
        _timeOutPaused = paused;
        _timeOutStart = Time.realtimeSinceStartup;
    }

    private void CheckTimeOut()
    {
        if (!_timeOutCheck || _timeOutPaused || Time.realtimeSinceStartup - _timeOutStart < TIME_OUT)
        {
            return;
        }
        _timeOutCheck = false;
        Debug.LogWarning("loading timed out");
        UILoading.Instance.ForceHide();
        UIMask.Instance.ForceUnLock();
    }

    public void AnimationSample(Animation anim, string name, float time)
    {
        if (anim == null)
        {
            return;
        }
        AnimationState state = anim[name];
        if (state == null)
        {
            return;
        }
        state.enabled = true;
        state.weight = 1;
        state.time = time;
        anim.Sample();
        state.enabled = false;
    }

    /// <summary>
    /// A desktop runs on mains power, so the battery reads full.
    /// </summary>
    public float GetCurrentBattery()
    {
        return 1f;
    }

    /// <summary>
    /// Passwords take letters and digits only.
    /// </summary>
    public bool IsPwdContainsPunctuation(string pwd)
    {
        if (string.IsNullOrEmpty(pwd))
        {
            return false;
        }
        foreach (char c in pwd)
        {
            if (!char.IsLetterOrDigit(c))
            {
                return true;
            }
        }
        return false;
    }

    // WeChat and QQ are phone apps. Their sign-in is played by the sign-in stand-in (stubs/SignIn) when
    // the shipped config names it (svr_config 100100030): the host asks it for what the app would hand
    // back, and WeChat's web API host, fixed in OpenWxLoginCmd, is sent to it. Sharing and paying stay off.
    public bool IsInstallWechat()
    {
        return SignInUrl() != null;
    }

    public bool IsSuportSendToWechat()
    {
        return false;
    }

    public bool IsSuportWxPay()
    {
        return false;
    }

    public bool IsSuportQQlogin()
    {
        return SignInUrl() != null;
    }

    public void WechatAuth()
    {
        StartCoroutine(SignIn("wechat", "wechatlogin"));
    }

    public void QQAuth()
    {
        StartCoroutine(SignIn("qq", "use tecent qq to login"));
    }

    /// <summary>
    /// As the app would: hands its answer ("-" when there is none) to the code and releases what the
    /// account screen locked while it waited.
    /// </summary>
    private IEnumerator SignIn(string app, string notification)
    {
        WebRequest.RegisterPrefix("https://api.weixin.qq.com/", new SignInHost());
        WWW www = new WWW(SignInUrl() + "/" + app + "/authorize");
        yield return www;
        UIMask.Instance.UnLock("AccountMediatorTecent");
        UILoading.Instance.Hide("AccountMediatorTecent");
        GameFacade.Instance.SendNotification(notification, www.error == null && www.text.Length > 0 ? www.text : "-");
    }

    private static string SignInUrl()
    {
        AssetsManager.SvrConfigData data;
        return AssetsManager.Instance.SvrConfig.TryGetValue(100100030, out data) ? data.url.TrimEnd('/') : null;
    }

    private class SignInHost : IWebRequestCreate
    {
        public WebRequest Create(Uri uri)
        {
            return WebRequest.Create(SignInUrl() + uri.PathAndQuery);
        }
    }

    public void OpenPageUrl(string url)
    {
        Application.OpenURL(url);
    }

    public void StartLocation()
    {
    }

    public void StartAudio()
    {
        AudioListener.pause = false;
    }

    public void StopAudio()
    {
        AudioListener.pause = true;
    }

    public void InitCatchCrash()
    {
        if (GetComponent<CatchCrash>() == null)
        {
            gameObject.AddComponent<CatchCrash>();
        }
    }

    /// <summary>
    /// Keeps the log on this machine, one file per upload, under persistentDataPath/Logs.
    /// </summary>
    public void UploadLogs(string logs, bool error)
    {
        string dir = Application.persistentDataPath + "/Logs";
        Directory.CreateDirectory(dir);
        string file = dir + "/" + (error ? "error_" : "log_") + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt";
        File.WriteAllText(file, logs);
        Debug.Log("logs saved: " + file);
    }

    /// <summary>
    /// Scales a picture so that its longer side is at most size pixels, and returns it as JPEG.
    /// </summary>
    public byte[] GetImage(byte[] data, int size)
    {
        using (MemoryStream input = new MemoryStream(data))
        using (System.Drawing.Image src = System.Drawing.Image.FromStream(input))
        {
            float k = Math.Min(1f, (float)size / Math.Max(src.Width, src.Height));
            int w = Math.Max(1, (int)(src.Width * k));
            int h = Math.Max(1, (int)(src.Height * k));
            using (System.Drawing.Bitmap dst = new System.Drawing.Bitmap(src, w, h))
            using (MemoryStream output = new MemoryStream())
            {
                dst.Save(output, System.Drawing.Imaging.ImageFormat.Jpeg);
                return output.ToArray();
            }
        }
    }

    public Texture2D Texture2dQrCode(string content)
    {
        ZXing.Common.BitMatrix matrix = new ZXing.QrCode.QRCodeWriter().encode(content, ZXing.BarcodeFormat.QR_CODE, 256, 256);
        Texture2D tex = new Texture2D(matrix.Width, matrix.Height);
        for (int y = 0; y < matrix.Height; y++)
            for (int x = 0; x < matrix.Width; x++)
                tex.SetPixel(x, matrix.Height - 1 - y, matrix[x, y] ? Color.black : Color.white);
        tex.Apply();
        return tex;
    }
}
