/*
 * Plain holders group the Unity objects that make up each seat's table display. PersonUI collects
 * a seat's markers, labels, positions, character, chip cache and effects. CharacterUI holds the
 * avatar parts plus both poker layouts, and the effect and poker classes keep references for
 * individual visuals. ObjectCache is the one type with behaviour: it clones a template into a pool
 * of UISprite objects under a parent, shows and positions them by index on request, grows the pool
 * when needed and hides them again. Dictionary fields are created with their object; every other
 * reference stays null until assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace JinHuaBar
{
    public class PersonUI
    {
        public Sex sex;
        public int Number;
        public string HeadIcon;
        public GameObject mingPai;
        public GameObject connectBreak;
        public GameObject banker;
        public GameObject loseEffect;
        public SpriteAndLable betMoney;
        public Transform talkInfoTipPosition;
        public Transform timer;
        public GameObject btnBetterCard;
        public SpriteAndLable selfMoney;
        public SpriteAndLable selfCrab;
        public SpriteAndLable moneyStack;
        public SpriteAndLable awardTip;
        public SpriteAndLable personInfo;
        public Transform personInfoPosition;
        public Transform betPosition;
        public Transform betPotPosition;
        public Transform backPosition;

        public CharacterUI person;
        public ObjectCache objectCache;
        public Dictionary<int, ModelEffects> allInEffects = new Dictionary<int, ModelEffects>();

        /// <summary>
        /// Keyed by seat number. The comparison sequence switches the entry for the opposing seat
        /// on and off, so every seat that can be compared needs an entry.
        /// </summary>
        public Dictionary<int, GameObject> ligitnightDictionary = new Dictionary<int, GameObject>();
        public GameObject GuZhuYiZhi;
    }

    public class CharacterUI
    {
        public GameObject character;
        public UISprite headSprite;
        public GameObject body;
        public GameObject headBoomEffect;
        public GameObject headParent;

        public Dictionary<CharacterAction, GameObject> actions = new Dictionary<CharacterAction, GameObject>();
        public JinHuaBarPoker zjhPoker = new JinHuaBarPoker();
        public ShowhandPoker shPoker = new ShowhandPoker();
        public Dictionary<int, CardShapeEffects> cardShapes = new Dictionary<int, CardShapeEffects>();
    }
    public class ModelEffects
    {
        public GameObject target;
        public Material[] mats;
        public string[] colorProperty;
        public float[] Aplas;
    }
    public class CardShapeEffects
    {
        public GameObject target;
        public Material[] mats;
        public string[] colorProperty;
        public float[] Aplas;
    }
    public class JinHuaBarPoker
    {
        public GameObject poker;
        public GameObject selfFoldPoker;//自己弃牌的特殊UI效果

        public GameObject pokerParent;
        public UISprite[] mingSprites;
        public UISprite[] anSprites;
        public GameObject showCardLight;
    }

    public class ShowhandPoker
    {
        public Transform showCardTrans;//玩家摊牌时的位置
        public GameObject pokerParent;
        public GameObject selfPoker;
        public GameObject lookCardPoker;//看牌者的牌的UI
        public Transform[] selfPokerTrans;
        public UISprite[] selfPokerSprite;
        public Dictionary<int, Transform[]> pokerPositionDictionary = new Dictionary<int, Transform[]>();
        public GameObject[] showCardLights = null;
    }

    public class ObjectCache
    {
        private string _tag;
        private int maxcount;
        private int number;
        private int _Index;
        private GameObject _target;
        private Transform _parent;
        private List<UISprite> arrayObj;

        /// <summary>
        /// Leaves the pool list null, so the indexer returns null for every index.
        /// </summary>
        public ObjectCache() { }


        /// <summary>
        /// Creates count clones with disabled sprites straight away through Init; count is only the
        /// starting size, because SetObject adds more.
        /// </summary>
        public ObjectCache(GameObject target, int count, string tag, Transform parent)
        {
            _tag = tag;
            _target = target;
            maxcount = count;
            _parent = parent;
            arrayObj = new List<UISprite>();
            Init();
        }
        //多少金币展示多少个筹码
        public UISprite this[int index]
        {
            get
            {
                // Indexes at or beyond the pool size give null instead of throwing.
                if (arrayObj == null || index >= arrayObj.Count)
                {
                    return null;
                }
                return arrayObj[index];
            }
        }
        //创建筹码
        public void Init()
        {
            for (int i = 0; i < maxcount; i++)
            {
                GameObject gameObject = UnityEngine.GameObject.Instantiate(_target) as UnityEngine.GameObject;
                UISprite uiSprite = gameObject.GetComponent<UISprite>();
                // The running number keeps clone names unique across Init and SetObject, giving
                // tag_0, tag_1 and so on.
                gameObject.name = _tag + "_" + number++;
                gameObject.transform.parent = _parent;
                gameObject.SetActive(true);
                // Clones stay active with only the sprite disabled, so showing one later just
                // re-enables the sprite.
                uiSprite.enabled = false;
                arrayObj.Add(uiSprite);
            }
        }
        //设置筹码纹理
        public UISprite SetObject(string textureName, Vector3 position, int index)
        {
            UISprite sprite = null;
            // An index past the pool adds a single clone at the end and raises maxcount by one;
            // for example, calling with index 2 on a pool of two adds the third sprite.
            if (index < arrayObj.Count)
            {
                sprite = arrayObj[index];
            }
            else
            {
                //如果创建的游戏对象不够数的话，继续创建游戏对象
                Vector3 pos = Vector3.zero;
                Quaternion qua = Quaternion.identity;
                GameObject gameObject = GameObject.Instantiate(_target, pos, qua) as UnityEngine.GameObject;
                gameObject.transform.parent = _parent;
                sprite = gameObject.GetComponent<UISprite>();
                gameObject.SetActive(true);
                gameObject.name = _tag + "_" + number++;
                arrayObj.Add(sprite);
                maxcount += 1;
            }
            //给展示出来的筹码设置纹路
            sprite.enabled = true;
            sprite.transform.localPosition = position;
            sprite.spriteName = textureName;
            sprite.MakePixelPerfect();
            // Remembers the latest index; HideAll and GetLength both depend on it.
            _Index = index;
            return sprite;
        }
        //重置所有对象，隐藏显示
        public void HideAll()
        {
            Vector3 pos = Vector3.zero;
            // Hides indexes 0 through the index of the latest SetObject call. After showing
            // indexes 0 to 4 it resets five sprites, moving each back under the parent at the
            // origin.
            for (int i = 0; i <= _Index; i++)
            {
                arrayObj[i].transform.localPosition = pos;
                arrayObj[i].transform.parent = _parent;
                arrayObj[i].enabled = false;
            }
            // After a reset, GetLength reports 1, not 0.
            _Index = 0;
        }
        //游戏物体总数
        public int GetLength
        {
            get { return _Index + 1; }
        }
    }
}
