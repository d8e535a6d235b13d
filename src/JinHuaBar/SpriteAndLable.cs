/*
 * A serializable group of one UI parent object with its sprite, texture and two labels, so that
 * Unity can store it as a field.
 */
using UnityEngine;
using System;

namespace JinHuaBar
{
    [Serializable]
    public class SpriteAndLable
    {
        public GameObject parent;
        public UISprite sprite;
        public UITexture texture;
        public UILabel label;
        public UILabel label2;//仅属于所有玩家最大最小上下分移动金币
    }

}
