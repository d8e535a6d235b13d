using UnityEngine;

namespace GameHall
{
    /// <summary>
    /// Downloader接口
    /// </summary>
    public interface IDownloader
    {
        /// <summary>
        /// Progress() returns text while ProgressFloat() returns the numeric progress.
        /// </summary>
        float ProgressFloat();
        string Identifier(); //资源Identifier
        DownloadManager.Pipe Pipe(); //管道类型
        /// <summary>
        /// The URL can be compared when switching scenes to tell whether this bundle belongs to the
        /// current scene.
        /// </summary>
        string Url();//Url，下载，switch场景的时候可能会判断是否是当前场景的assetbundle
        bool IsDone();//状态判断
        string Progress();//进度
        void Stop();//停止进程
        void Start();//启动进程
        void Unload(bool unloadAll);//卸载Asset
        void DestroyAssets();
        AssetBundle GetAssetBundle();//获取ＡＢ

    }
}
