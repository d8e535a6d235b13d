/*
 * Loads the keyframe records from a config section and groups the ActionScript entries by clip
 * name, because one clip can hold several segments.
 */
using System.Collections.Generic;
using PeldaVio.Comm;
using UnityEngine;
using PureMVC.Patterns;

namespace GameHall
{
    /// <summary>
    /// 动作关键帧数据
    /// </summary>
    public class ActionScriptProxy : Proxy
    {
        public const string NAME = "ActionScriptProxy";
        // 每一个动作可能包含多段动作
        Dictionary<string, List<ActionScript>> _typeAnis; // 动作类别,对每一帧
        public ActionScriptProxy()
            : base(NAME)
        {
            _typeAnis = new Dictionary<string, List<ActionScript>>();
        }

        /// <summary>
        /// Each config line becomes an ActionScript measured against this animation's clips.
        /// Nothing is cleared first, so a second call appends another copy of every segment.
        /// </summary>
        public void InitData(Animation animation)
        {
            List<string> lstrs = ConfigManager.instance.ParseCur(101000016u);
            foreach (var item in lstrs)
            {
                ActionScript a = new ActionScript(item, animation);
                if (_typeAnis.ContainsKey(a.Name))
                {
                    _typeAnis[a.Name].Add(a);
                }
                else
                {
                    _typeAnis.Add(a.Name, new List<ActionScript>());
                    _typeAnis[a.Name].Add(a);
                }
            }
        }

        public Dictionary<string, List<ActionScript>> TypeAnis
        {
            get { return _typeAnis; }
        }
    }
}
