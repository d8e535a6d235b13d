using UnityEngine;

namespace GameHall
{
    public class CachingMng
    {
        /// <summary>
        /// Deletes every PlayerPrefs key, not only the cache versions.
        /// </summary>
        public static void CleanCache()
        {
            PlayerPrefs.DeleteAll();
            FileHelper.DeleteFolder(Entry.getCachePath);
        }

        public static void CleanFileCache()
        {
            FileHelper.DeleteFolder(Entry.getCachePath);
        }

        /// <summary>
        /// Removes the entry only when the given version is the one on record.
        /// </summary>
        public static void CleanFileCache(string url, int version)
        {
            if (IsVersionCached(url, version))
            {
                string cache = CacheUrl(url);
                if (PlayerPrefs.HasKey(cache))
                {
                    PlayerPrefs.DeleteKey(cache);
                }
                if (FileHelper.IsFileExist(cache))
                {
                    FileHelper.DeleteFile(cache);
                }
            }
        }

        /// <summary>
        /// Example: stored 3 and asked 3 with the file present gives true; asked 4 gives false;
        /// asked -1 returns false without reading PlayerPrefs.
        /// </summary>
        public static bool IsVersionCached(string url, int version)
        {
            bool b = false;
            if (version == -1)
            {
                return b;
            }
            if (version == PlayerPrefs.GetInt(CacheUrl(url), -1))
            {
                b = FileHelper.IsFileExist(CacheUrl(url));
            }

            return b;
        }

        /// <summary>
        /// True when a real version is asked for and that version is not on disk.
        /// </summary>
        public static bool nUpdateVersion(string url, int version)
        {
            return !IsVersionCached(url, version) && version != -1;
        }

        /// <summary>
        /// Stores the version even when it is -1, and returns true in that case.
        /// </summary>
        public static bool MarkAsUsed(string url, int version)
        {
            PlayerPrefs.SetInt(CacheUrl(url), version);
            PlayerPrefs.Save();
            if (version != -1)
            {
                bool b = IsVersionCached(CacheUrl(url), version);
                return b;
            }
            return true;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string url2 = url;
            if (IsVersionCached(CacheUrl(url), version))
            {
                url2 = "file:///" + CacheUrl(url);
            }
            else if (version >= 0 && IsFileUrl(url))
            {
                url2 = url.Replace(Entry.getpath, Entry.getFileServer);
            }
            WWW www = new WWW(url2);
            return www;
        }

        public static void CacheFile(string url, byte[] info, int version)
        {
            if (version == -1)
            {
                return;
            }
            if (!IsVersionCached(CacheUrl(url), version))
            {
                bool b = FileHelper.CreateFile(CacheUrl(url), info);
                MarkAsUsed(CacheUrl(url), version);
            }
        }

        /// <summary>
        /// True when no prefix rule changes the URL.
        /// </summary>
        public static bool IsCacheUrl(string url)
        {
            return url.Equals(CacheUrl(url));
        }

        public static bool IsFileUrl(string url)
        {
            return url.Contains(Entry.getpath);
        }
        
        public static bool IsIconUrl(string url)
        {
            return url.Contains(Entry.getIconPath);
        }

        public static bool IsFileServerUrl(string url)
        {
            return url.Contains(Entry.getFileServer);
        }

        /// <summary>
        /// Rules are tried in order and only the first match applies; Replace swaps every
        /// occurrence of that prefix.
        /// </summary>
        public static string CacheUrl(string url)
        {
            string newUrl = url;
            if (IsFileUrl(url))
            {
                newUrl = url.Replace(Entry.getpath, Entry.getCachePath);
            }
            else if (IsIconUrl(url))
            {
                newUrl = url.Replace(Entry.getIconPath, Entry.getCachePath);
            }
            else if (IsFileServerUrl(url))
            {
                newUrl = url.Replace(Entry.getFileServer, Entry.getCachePath);
            }

            else if (url.StartsWith("file:///"))
            {
                newUrl = url.Replace("file:///", string.Empty);
            }
            return newUrl;
        }
    }
}
