/*
 * Singleton that registers its Tick on Main.updateEvent and holds a random seed that other code
 * can set and read.
 */
namespace GameHall
{
    public sealed class GametimeSystem
    {
        private GametimeSystem()
        {

        }

        private static readonly GametimeSystem _singleton = new GametimeSystem();

        private uint _randomGen = 0;
        /// <summary>
        /// 随机种子
        /// </summary>
        public uint randomGen
        {
            get
            {
                return _randomGen;
            }
            set
            {
                _randomGen = value;
            }
        }

        public static GametimeSystem instance
        {
            get
            {
                return _singleton;
            }
        }

        /// <summary>
        /// 初始化游戏战斗系统的时间计算系统
        /// </summary>
        public void InitGameTime()
        {
            // Removing before adding keeps a single subscription when InitGameTime runs more than
            // once; Tick itself has an empty body.
            Main.updateEvent -= Tick;
            Main.updateEvent += Tick;
        }

        private void Tick()
        {
        }
    }
}
