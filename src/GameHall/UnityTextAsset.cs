/*
 * Wraps downloads of text resources. UnityTextAsset gets a TextAsset downloader from
 * DownloadManager when it is built, and Load turns that asset's text into a list of non-empty
 * lines that GetContent returns. UpdateAsset is a downloadable resource whose URL is prefixed with
 * Entry.getpath unless the URL already contains it. Its Init creates the downloader, and
 * PostProcess unloads it and then reports the asset name through _finish.
 */
using System;
using System.Collections.Generic;


using UnityEngine;

namespace GameHall
{
    public class UnityTextAsset
    {
        /// <summary>
        /// Set in the constructor; Load must run before GetContent, which returns null until then.
        /// </summary>
        Downloader<TextAsset> _textDownloader;
        List<string> _content;

        public UnityTextAsset(string sId, string sPath)
        {
            _textDownloader = DownloadManager.instance.NewDownload<TextAsset>(DownloadManager.Pipe.P0, sId, sPath);
        }

        /// <summary>
        /// Uses the caching download path keyed by version instead of a plain download.
        /// </summary>
        public UnityTextAsset(string sId, string sPath, int nVersion)
        {

            _textDownloader = DownloadManager.instance.DownLoadAndCache<TextAsset>(DownloadManager.Pipe.P0, sId, sPath, nVersion);
        }
        static bool _bIsZip = false;
        public void Load()
        {
            if (_bIsZip)
            {
                LoadZip();
            }
            else
            {
                LoadText();
            }
        }

        void LoadText()
        {
            // Splits on '\n' only and drops empty entries, so "a\n\nb\n" gives ["a","b"]; a "\r"
            // before a newline stays on its line.
            _content = new List<string>(_textDownloader.Get().text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }
        bool LoadZip()
        {
            return true;
        }

        public List<string> GetContent()
        {
            return _content;
        }

        public bool GetCheckSum(UInt64 uCheckSum)
        {

            return true;
        }



    }

    public class UpdateAsset : AbstractDownloadableResources
    {
        public string _url;
        public int _version;
        public string _name;
        public int _size;// 文件大小
        public UpdateAsset(int id, string url, int version, string name)
            : base(id, name)
        {
            // The prefix is skipped when Entry.getpath appears anywhere in url; for example,
            // "x.bin" becomes Entry.getpath + "x.bin".
            if (!url.Contains(Entry.getpath))
            {
                _url = Entry.getpath + url;
            }
            else
            {
                _url = url;
            }
            _version = version;
            _name = name;
        }

        public UpdateAsset(int id, string url, int version, string name, int size)
            : base(id, name)
        {
            if (!url.Contains(Entry.getpath))
            {
                _url = Entry.getpath + url;
            }
            else
            {
                _url = url;
            }
            _version = version;
            _name = name;
            _size = size;
        }

        protected override void Init()
        {
            // PostProcess dereferences _downloader, so Init must have run first.
            _downloader = DownloadManager.instance.NewDownload(DownloadManager.Pipe.P0, _name, _url, _version);
        }

        protected override void ReInit()
        {
        }

        protected override void PostProcess()
        {
            // Unloads before notifying; _finish receives the asset name, not the URL.
            _downloader.Unload(true);
            if (_finish != null)
            {
                _finish(_name);
            }

        }
    }
}
