/*
 * Static helpers build numeric sound IDs as strings, parse them to uint and pass them to the game
 * hall's AudioClipManager for background, per-person and effect sounds.
 */
using UnityEngine;
using System;
using PeldaVio.GameHall;

namespace JinHuaBar
{
    public class JinHuaBarSoundPlay
    {
        private const string GAMETYPE = "022";
        private const string BACKGROUNDSOUND = "02";
        private const string ENVIRONMENTALSOUND = "03";
        private const string PERSONSOUND = "04";
        private const string EFFECTSOUND = "05";
        private static System.Random random = new System.Random();
        public enum PersonAction
        {
            Better, Call, Rise, Look, Lose, Fold,Bet
        }

        public static void PlayBackgroundSoundInTable()
        {
            string id = "022020000";
            GameHall.AudioClipManager.Instance.PlayBKSoundStart(uint.Parse(id), true);
        }

        /// <summary>
        /// Starts the background track only if nothing is playing, whereas
        /// PlayBackgroundSoundInTable restarts it every time.
        /// </summary>
        public static void PlayBackgroundSound()
        {
            string id = "022020000";
            bool result = GameHall.AudioClipManager.Instance.BkSoundIsPlay();
            if (!result)
                GameHall.AudioClipManager.Instance.PlayBKSoundStart(uint.Parse(id), true);
        }

        public static void StopBackgroundSound()
        {
            GameHall.AudioClipManager.Instance.StopBKSound();
        }

        public static void PlayEnvironmentalSound()
        {
            string id = "022030000";
        }

        public static void PlayPersonSound(int personNumber, Sex sex, PersonAction personAction)
        {
            int maxCount = 0;
            switch (personAction)
            {
                case PersonAction.Better:
                case PersonAction.Call:
                case PersonAction.Rise:
                case PersonAction.Look:
                case PersonAction.Fold:
                case PersonAction.Bet:
                    maxCount = 5;
                    break;
                case PersonAction.Lose:
                    maxCount = 3;
                    break;

            }
            // Lose picks from 3 variants and every other action from 5; Random.Next excludes its
            // upper bound, so the result runs 0 to 2 or 0 to 4.
            int myRandom = random.Next(0, maxCount);
            // The digits are simply joined: sex value 1, person 2, Call (1) and variant 3 give
            // "022041213", and a person number with more digits makes the ID longer.
            string id = "02204" + System.Convert.ToInt32(sex) + personNumber + System.Convert.ToInt32(personAction) + myRandom;
            GameHall.AudioClipManager.Instance.PlaySoundStart(uint.Parse(id), false);
        }
        /*
        * 游戏特效
        * 1.动画类型
        * 2.动画编号
        * 3.在不同游戏中的播放频率和顺序，为以后扩展做准备
        * 4.在合集内的变化，暂无用
        * Effect 05 为现阶段特效，01发牌动画，02看牌动画，03选定动画，
        * 04宝箱动画，05宝箱开牌动画，06比牌动画
        */
        public static void PlayEffectSound(string effectType)
        {
            // An effect type of "06" yields "022050600".
            string id = "02205" + effectType + "00";
            GameHall.AudioClipManager.Instance.PlaySoundStart(uint.Parse(id), false);
        }
    }

    public class SoundInfo
    {
        public int seat;
        public string soundId;
    }
}
