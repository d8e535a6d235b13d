/*
 * Uses the same mask prefab as UIMask, renamed and made almost fully transparent, as a single
 * overlay with no keys. The constructor loads it, so the first access to Instance instantiates it
 * under Main.instance.common. Lock sets the depth and shows it, and UnLock hides it for every
 * caller.
 */
using UnityEngine;

namespace GameHall
{
    public class UIMaskTransparent
    {
        private GameObject _mask;
        private UIPanel _panel;
        private UITexture _texture;

        private static UIMaskTransparent _instance;
        public UIMaskTransparent()
        {
            this.Load();
        }

        public static UIMaskTransparent Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UIMaskTransparent();
                }
                return _instance;
            }
        }

        public void Load()
        {
            if (_mask == null)
            {
                _mask = GameObject.Instantiate(Resources.Load<GameObject>("mask/mask")) as GameObject;
                _mask.name = "MaskTransparent";
                _mask.transform.parent = Main.instance.common.transform;
                _panel = _mask.GetComponent<UIPanel>();
                _texture = _mask.transform.Find("Texture").GetComponent<UITexture>();
                // Leaves the mask almost fully transparent.
                _texture.alpha = 0.003f;
                _mask.SetActive(false);
            }
        }


        public void Lock(int depth)
        {
            // Sets the depth unconditionally, replacing any earlier value.
            _panel.depth = depth;
            _mask.SetActive(true);
        }


        public void UnLock()
        {
            _mask.SetActive(false);
        }
    }
}
