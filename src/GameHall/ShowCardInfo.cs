/*
 * Builds one on-table meld of mahjong tiles for a seat as a hidden GameObject. The constructor
 * parses "type,card,card,..." and picks a prefab and spacing by meld type. Init then paints the
 * tile and background materials, and InitShadow turns on the shadow matching the seat. The object
 * stays hidden, with its effect and animation off, until callers activate it through Down and call
 * PlayEffect. Destory removes it immediately.
 */
using UnityEngine;
using System.Collections.Generic;
using PeldaVio.GameHall;
using PeldaVio.Comm;

namespace GameHall
{
    public class ShowCardInfo : object
    {
        private ShowCardType _type;
        private List<string> _cards;
        private GameObject _go;
        private float _distance;
        private PlayerSite _site;
        private Transform _tEffect;
        private Animation _aEffect;

        public ShowCardInfo(string msg,PlayerSite site)
        {
            _site = site;
            string[] strs = msg.Split(new char[] { ',' });
            _type = (ShowCardType)System.Convert.ToInt32(strs[0]);

            _cards = new List<string>();

            // Every field after the first is kept as a card code, in message order.
            for (int i = 1; i < strs.Length; i++)
            {
                _cards.Add(strs[i]);
            }


            // A type outside these cases leaves _go null, so Init below throws
            // NullReferenceException.
            switch (_type)
            {
                case ShowCardType.ANGANG:
                    _go = Object.Instantiate(ModelManager.Instance.Mahjongs["angang"]) as GameObject;
                    _distance = Constant.THREE_DISTANCE;
                    break;

                case ShowCardType.MINGGANG:
                    _go = Object.Instantiate(ModelManager.Instance.Mahjongs["gang"]) as GameObject;
                    _distance = Constant.THREE_DISTANCE;
                    break;

                case ShowCardType.ZAANGANG:
                    _go = Object.Instantiate(ModelManager.Instance.Mahjongs["anzagang"]) as GameObject;
                    _distance = Constant.TWO_DISTANCE;
                    break;

                case ShowCardType.ZAGANG:
                    _go = Object.Instantiate(ModelManager.Instance.Mahjongs["zagang"]) as GameObject;
                    _distance = Constant.TWO_DISTANCE;
                    break;

                case ShowCardType.PENG:
                    _go = Object.Instantiate(ModelManager.Instance.Mahjongs["peng"]) as GameObject;
                    _distance = Constant.THREE_DISTANCE;
                    break;

                case ShowCardType.BIAN:
                    // If any of the codes "08", "18" or "28" is present, the card list is reversed
                    // before materials are applied, so Init paints the tiles in reverse order.
                    if (_cards.Contains("08") || _cards.Contains("18") || _cards.Contains("28"))
                    {
                        _cards.Reverse();
                    }

                    _go = Object.Instantiate(ModelManager.Instance.Mahjongs["bian"]) as GameObject;
                    _distance = Constant.TWO_DISTANCE;
                    break;

                // ZA and ZUAN share the same prefab and spacing.
                case ShowCardType.ZA:
                case ShowCardType.ZUAN:
                    _go = Object.Instantiate(ModelManager.Instance.Mahjongs["za"]) as GameObject;
                    _distance = Constant.TWO_DISTANCE;
                    break;
            }

            // Must run after the switch, because it needs both _go and _cards.
            Init();

            _aEffect = _go.GetComponent<Animation>();
            _aEffect.enabled = false;
            // Each prefab needs a child named "effect" and an Animation component, or these lines
            // throw.
            _tEffect = _go.transform.Find("effect");
            _tEffect.gameObject.SetActive(false);

            _go.SetActive(false);

            // The object is named with the raw message text, so its type and cards show in the
            // hierarchy.
            _go.name = msg;
        }

        public ShowCardType Type {
            get 
            {
                return _type;
            }
            set {
                _type = value;
            }
        }

        public void Destory() 
        {
            GameObject.DestroyImmediate(_go);
        }

        /// <summary>
        /// Set in the constructor: THREE_DISTANCE for ANGANG, MINGGANG and PENG, and TWO_DISTANCE
        /// for the other handled types.
        /// </summary>
        public float Distance 
        {
            get 
            {
                return _distance;
            }
        }

        public Transform Down
        {
            get
            {
                return _go.transform;
            }
        }

        public List<string> Cards 
        {
            get {
                return _cards;
            }
        }

        /// <summary>
        /// Walks the prefab's direct children in order. Each child whose name contains "Mahjong"
        /// takes the next card's material, so there must be at least as many cards as such
        /// children. Children whose names contain "Bg" get the right-side background for MySite and
        /// Right, and the left-side one for any other seat.
        /// </summary>
        public void Init()
        {
            int i = 0;
            foreach (Transform item in _go.transform)
            {
                if (item.name.Contains("Mahjong"))
                {
                    item.GetComponent<Renderer>().material = GameManage.Instance.GetNormalMaterial(_cards[i]);
                    i++;
                }

                if (item.name.Contains("Bg"))
                {
                    if (_site == PlayerSite.MySite || _site == PlayerSite.Right)
                    {
                        item.GetComponent<Renderer>().material = GameManage.Instance.GetNormalMaterial("bg_info_r");
                    }
                    else
                    {
                        item.GetComponent<Renderer>().material = GameManage.Instance.GetNormalMaterial("bg_info_l");
                    }
                }
            }

            InitShadow();

        }

        /// <summary>
        /// Turns on one of the four shadow children for MySite, Right, Opposite or Left, and none
        /// for any other value. The prefab must contain all four, or FindChild returns null and
        /// this throws.
        /// </summary>
        private void InitShadow() {
            switch (_site)
            {
                case PlayerSite.Left:
                    _go.transform.FindChild("Shadow_R").gameObject.SetActive(false);
                    _go.transform.FindChild("Shadow_T").gameObject.SetActive(false);
                    _go.transform.FindChild("Shadow_L").gameObject.SetActive(true);
                    _go.transform.FindChild("Shadow_D").gameObject.SetActive(false);
                    break;

                case PlayerSite.Opposite:
                    _go.transform.FindChild("Shadow_R").gameObject.SetActive(false);
                    _go.transform.FindChild("Shadow_T").gameObject.SetActive(true);
                    _go.transform.FindChild("Shadow_L").gameObject.SetActive(false);
                    _go.transform.FindChild("Shadow_D").gameObject.SetActive(false);
                    break;

                case PlayerSite.Right:
                    _go.transform.FindChild("Shadow_R").gameObject.SetActive(true);
                    _go.transform.FindChild("Shadow_T").gameObject.SetActive(false);
                    _go.transform.FindChild("Shadow_L").gameObject.SetActive(false);
                    _go.transform.FindChild("Shadow_D").gameObject.SetActive(false);
                    break;

                case PlayerSite.MySite:
                    _go.transform.FindChild("Shadow_R").gameObject.SetActive(false);
                    _go.transform.FindChild("Shadow_T").gameObject.SetActive(false);
                    _go.transform.FindChild("Shadow_L").gameObject.SetActive(false);
                    _go.transform.FindChild("Shadow_D").gameObject.SetActive(true);
                    break;

                default:
                    _go.transform.FindChild("Shadow_R").gameObject.SetActive(false);
                    _go.transform.FindChild("Shadow_T").gameObject.SetActive(false);
                    _go.transform.FindChild("Shadow_L").gameObject.SetActive(false);
                    _go.transform.FindChild("Shadow_D").gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Same result as the default case of InitShadow.
        /// </summary>
        public void HideShadow() {
            _go.transform.FindChild("Shadow_R").gameObject.SetActive(false);
            _go.transform.FindChild("Shadow_T").gameObject.SetActive(false);
            _go.transform.FindChild("Shadow_L").gameObject.SetActive(false);
            _go.transform.FindChild("Shadow_D").gameObject.SetActive(false);
        }

        /// <summary>
        /// Plays the drop sound, shows the effect child, and re-enables the Animation component
        /// switched off in the constructor.
        /// </summary>
        public void PlayEffect() {
            MahjongSoundPlay.Instance.PlayGameEffectSound(MahjongSoundPlay.EffectType.PengCardDown);
            _tEffect.gameObject.SetActive(true);
            _aEffect.enabled = true;
            
        }
    }
}
