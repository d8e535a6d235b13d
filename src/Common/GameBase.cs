using PureMVC.Patterns;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// 棋牌抽象基类
    /// </summary>
    public abstract class GameBase : Notifier
    {
        /// <summary>
        /// 游戏重连
        /// </summary>
        public virtual void Start()
        {
        }

        /// <summary>
        /// 游戏继续
        /// </summary>
        public virtual void Continue()
        {
        }

        /// <summary>
        /// 加载Game
        /// </summary>
        public abstract void Load();

        /// <summary>
        /// 初始化Game
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// 等待赢大局
        /// </summary>
        public abstract void Win();

        /// <summary>
        /// 游戏结束
        /// </summary>
        public abstract void End();

        /// <summary>
        /// 牌型
        /// </summary>
        /// <param name="cmd"></param>
        public abstract void CardShape(string cmd);

        /// <summary>
        /// 结算
        /// </summary>
        public abstract void Settlement(string str);

        /// <summary>
        /// 初始化玩家
        /// </summary>
        public abstract void InitPlayerInfo();

        /// <summary>
        /// Optional hook for rebuilding player info outside the first setup; unlike InitPlayerInfo
        /// it does nothing unless a table overrides it.
        /// </summary>
        public virtual void ReInitPlayerInfo()
        {
        }

        /// <summary>
        /// 等待玩家
        /// </summary>
        public abstract void WaitPeople();

        /// <summary>
        /// 根据指令发牌
        /// </summary>
        /// <param name="cmd"></param>
        public abstract void DealCards(string cmd);

        /// <summary>
        /// 更新手牌
        /// </summary>
        public abstract void UpdateCards(string cmd);

        /// <summary>
        /// 根据指令执行牌事件显示
        /// </summary>
        /// <param name="cmd"></param>
        public abstract void CardEvent(string cmd);

        /// <summary>
        /// 出牌
        /// </summary>
        public abstract void PlayCard(string cmd);

        /// <summary>
        /// 抓牌
        /// </summary>
        /// <param name="cmd"></param>
        public abstract void GetCard(string cmd);

        /// <summary>
        /// 进入自动打牌
        /// </summary>
        public abstract void AutoPlayState(string msg);

        /// <summary>
        /// 玩家发牌
        /// </summary>
        public virtual void GiveCards()
        {
        }

        /// <summary>
        /// 页面恢复
        /// </summary>
        /// <param name="cmd"></param>
        public abstract void Restitution(string cmd);

        /// <summary>
        /// 返回大厅
        /// </summary>
        public abstract void BackLobby();

        /// <summary>
        /// 退出加载页面
        /// </summary>
        public abstract void BackLoginUnLoad();

        /// <summary>
        /// 退出游戏
        /// </summary>
        public abstract void ExitGameTable();

        /// <summary>
        /// 断线重连
        /// </summary>
        public abstract void RecoveryGame();


        /// <summary>
        /// 清除牌桌
        /// </summary>
        public abstract void CleatTable();

        /// <summary>
        /// Called with the result of taking a seat at a table; err_code and err_msg carry the
        /// server's reply, and every table must handle failure itself.
        /// </summary>
        public abstract void TakeInCallBack(int tableid, int err_code, string err_msg);

        public abstract void NetWork(string msg);

        public abstract void NetWorkDelayNotify(string state);

        /// <summary>
        /// Reports the outcome of a reconnect attempt as an integer state; the values are defined
        /// by the caller, not here.
        /// </summary>
        public abstract void ReConnectCallBack(int state);

        #region 宝箱
        /// <summary>
        /// Reward box hooks are all abstract, so every table must provide them even if it shows no
        /// box.
        /// </summary>
        public abstract void LuckBoxCallBack();

        public abstract void LuckBoxCrabCallBack(int count);

        public abstract void LuckBoxAwardCallBack();
        #endregion

        /// <summary>
        /// 牌局变形
        /// </summary>
        public abstract void InterestingTranslate(string id);

        public abstract void InterestingPlay(string msg);

        public abstract void DisConnect();

        public abstract void GameEnd(List<string> list);

        /// <summary>
        /// Battery level arrives as a string; tables that show no battery can ignore it, so the
        /// default does nothing.
        /// </summary>
        public virtual void UpdateAndroidBattery(string value)
        {
        }

        /// <summary>
        /// Each single-letter command handler receives the raw command string unparsed, so parsing
        /// rules live in the table subclass.
        /// </summary>
        public abstract void DealCommandsH(String cmd);

        public abstract void DealCommandsI(String cmd);


        public abstract void DealCommandsY(String cmd);
        public abstract void DealCommandsP(String cmd);

        /// <summary>
        /// Restores a table whose round had already reached its end when the connection came back,
        /// so it needs the end-of-round data rather than a command string.
        /// </summary>
        public abstract void RecoveryGameAtEnd(ArrayList arrayList);
        public virtual void DaGuoDi(string cmd)
        {
        }

        /// <summary>
        /// Every table must track the play timer; the time is passed as a float.
        /// </summary>
        public abstract void UpdatePlayTime(float time);

        /// <summary>
        /// Optional; tables without tasks keep the empty default.
        /// </summary>
        public virtual void Task(string cmd)
        {
        }

        public virtual void ShowFirst(String msg)
        {
        }

        /// <summary>
        /// 匹配状态变化
        /// </summary>
        public virtual void MatchStateChange()
        {
        }
    }
}
