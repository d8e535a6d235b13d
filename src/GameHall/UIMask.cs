/*
 * Manages a shared dimming mask that many callers lock and unlock by key, each with its own depth.
 * While any key is held the mask stays visible, and the panel depth follows the highest depth
 * requested. Releasing the last key hides the mask. Load must run before Lock, UnLock or
 * SetMaskAlpha, because the panel and texture are set only there.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameHall
{
    public class UIMask
    {
        private static UIMask _instance;
        private GameObject _mask;
        private UIPanel _panel;
        private UITexture _texture;
        /// <summary>
        /// Maps each key to the depth it asked for.
        /// </summary>
        private Dictionary<string, int> _maskDict;
        private float _delay;
        public UIMask()
        {
            _maskDict = new Dictionary<string, int>();
        }

        public static UIMask Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UIMask();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 设置Mask透明度
        /// </summary>
        /// <param name="alpha"></param>
        public void SetMaskAlpha(byte alpha = 200)
        {
            // Alpha is on a 0–255 scale, with a default of 200.
            _texture.color = new Color32(255, 255, 255, alpha);
        }

        /// <summary>
        /// 锁定Mask
        /// </summary>
        /// <param name="key">唯一key</param>
        public void Lock(string key)
        {
            Lock(key, 5);
        }

        public void Lock(string key, int index)
        {
            // A repeated key keeps its first depth; only a new key records the index.
            if (_maskDict.ContainsKey(key))
            {
            }
            else
            {
                _maskDict.Add(key, index);
            }

            // The first key sets the depth outright, and later keys can only raise it: after
            // Lock("a",5), Lock("b",3) leaves the depth at 5, and UnLock("a") then drops it to 3.
            if (_panel.depth < index || _maskDict.Count == 1)
            {
                _panel.depth = index;
            }
            else
            {
            }

            _mask.SetActive(true);
        }

        /// <summary>
        /// 根据Key解除锁定Mask
        /// </summary>
        /// <param name="key">唯一key</param>
        public void UnLock(string key)
        {
            if (_maskDict.ContainsKey(key))
            {
                _maskDict.Remove(key);
            }
            else
            {
                return;
            }
            if (_maskDict.Count == 0)
            {
                _mask.SetActive(false);
            }
            else
            {
                // Recomputes the maximum, starting from 0, so if every remaining depth is negative
                // the panel goes to 0.
                int d = 0;
                foreach (var v in _maskDict.Values)
                {
                    if (v > d)
                    {
                        d = v;
                    }
                }
                if (_panel.depth != d)
                {
                    _panel.depth = d;
                }
            }
        }

        /// <summary>
        /// 强制解锁Mask
        /// </summary>
        public void ForceUnLock()
        {
            // Clears all keys without resetting the depth; the next Lock is the first key, so it
            // sets the depth outright.
            _mask.SetActive(false);
            _maskDict.Clear();
        }

        public void Load()
        {
            if (_mask == null)
            {
                _mask = GameObject.Instantiate(Resources.Load<GameObject>("mask/mask")) as GameObject;
                _mask.transform.parent = Main.instance.common.transform;
                _panel = _mask.GetComponent<UIPanel>();
                _texture = _mask.transform.Find("Texture").GetComponent<UITexture>();
                _mask.SetActive(false);
            }
        }

        private void UpdateMask()
        {

        }

        public void ShowLocks()
        {
            if (_maskDict.Count > 0)
            {
                foreach (string key in _maskDict.Keys)
                {
                }
            }
        }
    }
}
