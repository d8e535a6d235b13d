/*
 * Checks for asset updates and calls the caller's completion action either when nothing needs
 * updating or when the download finishes. When an update is found, it shows the loading view and
 * waits for that view's initFinish event. On a local-area connection, or for 2.5 M or less, it
 * then downloads at once; otherwise it asks the player to update or exit. During the download, a
 * handler on Main.updateEvent pushes progress into the loading view until UpdateFinish removes it.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using UnityEngine;
using PeldaVio.GameHall;
namespace GameHall
{
    public class UpdateGameAssetCmd : SimpleCommand
    {
        public UpdateGameAssetCmd()
        {
        }

        private UpdateAssetsInfo upAsset;
        private Action callBack;
        private LoadingMediator _loading;
        private int _sizeSum;

        public override void Execute(INotification notification)
        {
            UILoading.Instance.Show("UpdateGameAssetCmd");
            UIMask.Instance.Lock("UpdateGameAssetCmd",99);
            upAsset = (UpdateAssetsInfo)notification.Body;
            // The completion action is kept on the instance because the check answers through a
            // callback, after Execute has returned.
            callBack = upAsset.noUpdateOrUpdateFinish;
            AssetsManager.Instance.CheckUpdateList(CheckAssetsCallBack);
        }

        private void CheckAssetsCallBack(bool isUpdate,int sizeSum)
        {            
            if (isUpdate == true)
            {
                // The scene-init flag is cleared only when an update is going to run.
                TableMessageEvent.InitSceneComplete = false;
                _sizeSum = sizeSum;
                GameFacade.Instance.SendNotification("LoadingMediatorshow");
                _loading = (LoadingMediator)GameFacade.Instance.RetrieveMediator("LoadingMediator");
                // The download starts only after the loading view signals initFinish, so _loading
                // is set before UpdateAsset, SetProgress or UpdateProgress use it.
                _loading.ViewComponent.initFinish += UpdateAsset;
            }
            else
            {
                if (callBack != null)
                {
                    UILoading.Instance.Hide("UpdateGameAssetCmd");
                    UIMask.Instance.UnLock("UpdateGameAssetCmd");
                    // InitComplete is set only on the no-update path; after a download,
                    // UpdateFinish calls the action without setting it.
                    ClientMessageEvent.InitComplete = true;
                    callBack();
                }
            }
        }

        private void UpdateAsset()
        {            
            // 检查是否是wifi
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                Download_CallBack();
            }
            else
            {
                // sizeSum is divided by 1024 to give the displayed M figure. For example, 3072
                // gives 3.0, which is above 2.5 and prompts the player, while 2048 gives 2.0 and
                // downloads straight away.
                float allMb = ((float)_sizeSum)/1024f;
                if (allMb >2.5f)
                {
                    string msg = "发现新的版本("+ allMb.ToString("0.0") + "M)立即更新?";
                    GameFacade.Instance.SendNotification("AlertMediatorshow message", new AlertInfo("获取更新", msg, "退出游戏", "更新", ExitGame_CallBack,Download_CallBack, BtnColor.red, BtnColor.green, false));
                }
                else
                {
                    Download_CallBack();
                }
            }            
        }
        private void ExitGame_CallBack()
        {
            XDataMessage.ExitApp();
        }

        private void Download_CallBack()
        {
            UIMask.Instance.ForceUnLock();
            UILoading.Instance.ForceHide();

            // Progress is set once before StartUpdate so the view shows the starting index and
            // total right away.
            SetProgress();
            AssetsManager.Instance.StartUpdate(UpdateFinish, SetProgress);
            // Removing before adding keeps a single subscription if the download callback runs
            // more than once; UpdateFinish removes it again.
            Main.updateEvent -= UpdateProgress;
            Main.updateEvent += UpdateProgress;
        }

        private void UpdateProgress()
        {
            _loading.ViewComponent.SetProgressValue(AssetsManager.Instance.curUpdateProgress, false);
        }

        private void SetProgress()
        {
            _loading.ViewComponent.SetProgress(AssetsManager.Instance.curUpdateIndex, AssetsManager.Instance.totalUpdateCount);
        }

        private void UpdateFinish()
        {
            Main.updateEvent -= UpdateProgress;
            if (callBack != null)
            {
                UILoading.Instance.Hide("UpdateGameAssetCmd");
                UIMask.Instance.UnLock("UpdateGameAssetCmd");
                callBack();
            }            
        }
    }

    /// <summary>
    /// Carries the action to run once assets are current, either because no update was needed or
    /// because the update completed.
    /// </summary>
    public class UpdateAssetsInfo
    {
        public Action noUpdateOrUpdateFinish;

        public UpdateAssetsInfo(Action callback)
        {
            noUpdateOrUpdateFinish = callback;
        }
    }
}
