/*
 * Keeps one lazily created instance holding two material lookups keyed by id, one opaque and one
 * transparent, which are assigned from outside. Both lookups must be set before their getters are
 * called, and an unknown id returns null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
    public class GameManage
    {
        private static GameManage _instance;

        public GameManage()
        {
        }

        public static GameManage Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameManage();
                }

                return _instance;
            }
        }

        /// <summary>
        /// 不透明材质
        /// </summary>
        private Dictionary<string, Material> _materialMJs;
        public Dictionary<string, Material> MaterialMJs
        {
            get { return _materialMJs; }
            set { _materialMJs = value; }
        }

        public Material GetNormalMaterial(string id)
        {
            if(!_materialMJs.ContainsKey(id))
            {
                return null;
            }

            // Puts the shared material into render queue 1700, ahead of Unity's default opaque
            // queue of 2000; every user of that material sees the change.
            _materialMJs[id].renderQueue = 1700;
            return _materialMJs[id];
        }

        /// <summary>
        /// 透明材质
        /// </summary>
        private Dictionary<string, Material> _alphaMJs;
        public Dictionary<string, Material> AlphaMJs
        {
            get { return _alphaMJs; }
            set { _alphaMJs = value; }
        }

        public Material GetAlphaMaterial(string id)
        {
            if (!_alphaMJs.ContainsKey(id))
            {
                return null;
            }

            // Transparent materials keep whatever render queue they already have.
            return _alphaMJs[id];
        }
    }
}
