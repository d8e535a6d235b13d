/*
 * Keeps two registries of audio resources keyed by numeric id: a lobby set built from the music
 * config, and a current set built per key. Each registry is filled by an Init method that parses
 * comma-separated config lines and returns the update entries to fetch. The matching StartLoading
 * call then starts download on every registered clip and counts completion callbacks against the
 * count recorded at init, so Init must run before StartLoading and InitCur before StartLoadingCur.
 * Playback calls resolve an id in the lobby set first, then the current set.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameHall
{
    public class AudioClipManager
    {
        /// <summary>
        /// Each enum names None, Move, Scale and Rotate at consecutive uint values from its own
        /// base (150, 250, 0, 300, 200), so ids from different enums do not collide.
        /// </summary>
        public enum UiClick: uint
        {
            None = 150,
            Move = 151,
            Scale = 152,
            Rotate = 153,
        }
        public enum SystemSound : uint
        {
            None = 250,
            Move = 251,
            Scale = 252,
            Rotate = 253,
        }
        public enum Funny : uint
        {
            None = 0,
            Move = 1,
            Scale = 2,
            Rotate = 3,
        }
        public enum SceneSound : uint
        {
            None = 300,
            Move = 301,
            Scale = 302,
            Rotate = 303,
        }
        public enum BackgroundSound : uint
        {
            None = 200,
            Move = 201,
            Scale = 202,
            Rotate = 203,
        }
        /// <summary>
        /// Lobby registry filled by Init; it is searched before _curSoundDict, so an id present in
        /// both resolves here.
        /// </summary>
        public Dictionary<uint, ResAudioClip> _allsoundtag;
        public AudioClipManager()
        {
            _allsoundtag = new Dictionary<uint, ResAudioClip>();
            _curSoundDict = new Dictionary<uint, ResAudioClip>();
        }
        /// <summary>
        /// Completion counter for StartLoading, compared against _staticCount, which Init sets to
        /// the number of parsed config lines.
        /// </summary>
        private int _iCurrtindex;
        private int _staticCount;


        /// <summary>
        /// Current registry filled by InitCur and cleared on each call; _curSoundIndex and
        /// _curSoundCount play the same roles as the lobby counters.
        /// </summary>
        public Dictionary<uint, ResAudioClip> _curSoundDict;
        int _curSoundIndex;
        int _curSoundCount;
        private static AudioClipManager _instance;
        public static AudioClipManager Instance
        {
            get
            {
                // Created on first access; every later caller gets the same instance and shares
                // both registries.
                if (_instance == null) { _instance = new AudioClipManager(); }
                return _instance;
            }
        }
        public event Action<bool> finish;
        public void StartLoading(Action<bool> callBack)
        {
            // Assigning replaces any handler added earlier, so only the latest callback runs when
            // loading completes.
            finish = callBack;
            _iCurrtindex = 0;
            DownloadManager.instance.block = true;
            // With an empty registry this loop requests no callbacks, so finish is not called from
            // this method.
            foreach (var item in _allsoundtag.Values)
            {
                item.StartDownload(AudioLoadFinish);
            }
            DownloadManager.instance.block = false;
        }
        void AudioLoadFinish(string name)
        {
            _iCurrtindex++;
            // Equality fires once: with three clips, the third callback makes the counter 3 and
            // triggers the unload and finish, while a fourth would pass 4 and do nothing.
            if (_iCurrtindex == _staticCount)
            {
                UnloadLobby(false);
                if (finish != null) { finish(true); }
            }
        }
        public void UnloadLobby(bool val)
        {
            if (_allsoundtag.Count > 0)
            {
                // Only the first entry in the dictionary's enumeration order is unloaded, and the
                // flag is passed through unchanged.
                _allsoundtag.ElementAt(0).Value.Unload(val);
            }
        }

        public List<UpdateAsset> Init()
        {
            // Clearing the registry and the count lets a second Init rebuild from the config
            // instead of adding the same ids again.
            _allsoundtag.Clear();
            _staticCount = 0;
            List<UpdateAsset> mwlist = new List<UpdateAsset>();
            List<string> temp = ConfigManager.instance.Parse(ConfigManager.ConfigLib.music);
            foreach (var item in temp)
            {
                // Each line needs at least four comma fields: id, file name, crc, size, for
                // example "7,name,123,456". Fewer fields throw IndexOutOfRangeException, and a
                // non-numeric id, crc or size throws FormatException.
                string[] str = item.Split(',');
                int id = Convert.ToInt32(str[0]);
                _staticCount++;
                string gagmentname = str[1].Trim();//碎片资源口名称
                int crc = Convert.ToInt32(str[2]);//碎片资源口crc
                int size = Convert.ToInt32(str[3]);
                ResAudioClip bg = new ResAudioClip(id, id.ToString(), Entry.getpath + gagmentname, crc);///全碎片资源口
                // The key is the id converted through its string, so a negative id throws
                // OverflowException, and a repeated id makes Add throw ArgumentException.
                _allsoundtag.Add(Convert.ToUInt32(id.ToString()), bg);
                //大纲资源碎片数据包更新
                if (CachingMng.nUpdateVersion(Entry.getpath + gagmentname, crc) && mwlist.Count == 0)
                {
                    // Because of the Count check, at most one entry is returned: the one for the
                    // first line whose path and crc CachingMng.nUpdateVersion reports true for.
                    mwlist.Add(new UpdateAsset(EnumType.UPDATETYPE.AUDIO, Entry.getpath + gagmentname, crc, id.ToString(), size));
                }
            }
            return mwlist;
        }
        public List<UpdateAsset> InitCur(uint key)
        {
            // Same parsing rules and exceptions as Init, but the lines come from ParseCur for the
            // given key and fill the current registry.
            _curSoundDict.Clear();
            _curSoundCount = 0;
            List<UpdateAsset> mwlist = new List<UpdateAsset>();
            List<string> temp = ConfigManager.instance.ParseCur((uint)key);
            foreach (var item in temp)
            {
                string[] str = item.Split(',');
                int id = Convert.ToInt32(str[0]);
                _curSoundCount++;
                string gagmentname = str[1].Trim();//碎片资源口名称
                int crc = Convert.ToInt32(str[2]);//碎片资源口crc
                int size = Convert.ToInt32(str[3]);
                ResAudioClip bg = new ResAudioClip(id, id.ToString(), Entry.getpath + gagmentname, crc);///全碎片资源口
                _curSoundDict.Add(Convert.ToUInt32(id.ToString()), bg);
                //大纲资源碎片数据包更新
                if (CachingMng.nUpdateVersion(Entry.getpath + gagmentname, crc) && mwlist.Count == 0)
                {
                    mwlist.Add(new UpdateAsset(EnumType.UPDATETYPE.AUDIO, Entry.getpath + gagmentname, crc, id.ToString(), size));
                }
            }
            return mwlist;
        }
        public void StartLoadingCur(Action<bool> callBack)
        {
            // Same handshake as StartLoading, but it stores curFinish and resets the current-set
            // counter instead of the lobby one.
            curFinish = callBack;
            _curSoundIndex = 0;
            DownloadManager.instance.block = true;
            foreach (var item in _curSoundDict.Values)
            {
                item.StartDownload(AudioLoadCurFinish);
            }
            DownloadManager.instance.block = false;
        }
        public event Action<bool> curFinish;
        void AudioLoadCurFinish(string name)
        {
            _curSoundIndex++;
            if (_curSoundIndex == _curSoundCount)
            {
                UnloadCur(false);
                if (curFinish != null) { curFinish(true); }
            }
        }
        public void UnloadCur(bool val)
        {
            if (_curSoundDict.Count > 0)
            { 
                  _curSoundDict.ElementAt(0).Value.Unload(val);
            }
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="id">id</param>
        public void PlaySoundStart(uint id, bool isloop = false)
        {
            // An id found in neither registry is ignored without error.
            ResAudioClip temp = GetReaAudioClip(id);
            if (temp != null)
            {
                temp.PlaySoundStart(isloop);
            }
        }
        public void PlayBKSoundStart(uint id, bool isloop = true)
        {
            ResAudioClip temp = GetReaAudioClip(id);
            if (temp != null)
            {
                temp.PlayBKSoundStart(true);
            }
        }
        /// <summary>
        /// 停止声音
        /// </summary>
        /// <param name="id">id</param>
        public void StopSound(uint id)
        {
            ResAudioClip temp = GetReaAudioClip(id);
            if (temp != null)
            {
                temp.PlaySoundStop();
            }
        }
        public void PauseSound(uint id)
        {
            ResAudioClip temp = GetReaAudioClip(id);
            if (temp != null)
            {
                temp.PlaySoundPause();
            }
        }
        public void StopBKSound()
        {
            // Background-music control bypasses both registries and acts on UnitySound directly.
            UnitySound.AudioStopBkSound();
        }
        public AudioSource GetBKAudioSource()
        {
            return UnitySound.GetBKAudioSource();
        }
        public bool BkSoundIsPlay()
        {
            return UnitySound.BkSoundIsPlay();
        }
        //播放背景音乐
        public void AudioPlaytLoadPageSound()
        {
            UnitySound.AudioPlaytLoadPageSound(false);
        }
        //暂停播放背景音乐
        public void AudioPauseBkSound()
        {
            UnitySound.AudioPauseBkSound();
        }
        /// <summary>
        /// 设置声音音量
        /// </summary>
        public void SetSoundVal(float speed)
        {
            UnitySound.SetSoundVal(speed);
        }
        /// <summary>
        /// 设置背景音量
        /// </summary>
        public void SetBKSoundVal(float speed)
        {
            UnitySound.SetBKSoundVal(speed);
        }
        //设置震动
        public void SetVibrateVal(bool vibrate)
        {
            UnitySound.isVibrate = vibrate;
        }
        //震动手机
        public void Vibrate()
        {
            UnitySound.Vibrate();
        }
        public float GetEfVolume
        {
            // Reads the effect volume from the UnitySound instance, while the setters above go
            // through static UnitySound methods.
            get { return UnitySound.instance.EfVolume; }
        }
        public float GetBkVolume
        {
            get { return UnitySound.instance.BkVolume; }
        }
        private AudioClip GetAudioClilip(uint id)
        {
            if (!_allsoundtag.ContainsKey(id))
            {
                if (_curSoundDict.ContainsKey(id))
                {
                    return _curSoundDict[id]._audioClip;
                }
                else
                {
                    return null;
                }
            }
            return _allsoundtag[id]._audioClip;

        }
        private ResAudioClip GetReaAudioClip(uint id)
        {
            // The lobby set is checked first and the current set only as a fallback; the result is
            // null when neither holds the id.
            if (!_allsoundtag.ContainsKey(id))
            {
                if (_curSoundDict.ContainsKey(id))
                {
                    return _curSoundDict[id];
                }
                else
                {
                    return null;
                }
            }
            return _allsoundtag[id];
        }
        public float GetAudioTimes(uint id)
        {
            // Stays 0 when the id is unknown, when the clip is not loaded, or when any exception
            // is thrown; otherwise it is the AudioClip length in seconds.
            float playTimes = 0;
            try
            {
                var rea = GetReaAudioClip(id);
                if (rea != null)
                {
                    if (rea._audioClip != null)
                    {
                        playTimes = rea._audioClip.length;
                    }
                }
            }
            catch (Exception) { }
            return playTimes;
        }

    }
}
