/*
 * Unity component that asks the support server for silence info each time it is enabled, but only
 * when a user id is set. The reply arrives in GetInitDataCallBack, whose body is empty. All other
 * lifecycle methods are empty.
 */
using UnityEngine;

public class UserInfoSetting : MonoBehaviour
{
    public UserInfoSetting() { }

    void Awake() { }

    void Start() { }

    /// <summary>
    /// 这里就结合渠道配置启动
    /// </summary>
    void OnEnable()
    {
        StartGetInitData();
    }

    void OnDisable() { }

    // Update is called once per frame
    void Update()
    {
    }

    #region Class Methods

    internal void StartGetInitData()
    {
        // A null user id skips the request entirely, so no callback follows.
        if (PeldaVio.GameHall.GameSdkConfig.my_userid != null)
            PeldaVio.GameHall.SupportConnect.SendToSupportServer(PeldaVio.Comm.DataCommand.DataCmd_ClientQuery_SilenceInfo, null, GetInitDataCallBack);
    }

    internal void GetInitDataCallBack(char re_result, string msg)
    {
    }

    #endregion

}
