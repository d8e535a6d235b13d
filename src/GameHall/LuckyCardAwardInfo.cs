/*
 * Pairs an award type with a count and grades the count into an AwardCountLevel. The grade is
 * worked out once, in the constructor. ToString joins type, count and level with two spaces
 * between each.
 */
namespace GameHall
{
    public class LuckyCardAwardInfo
    {
        public AwardType type;
        public int count;
        public AwardCountLevel level;
        public LuckyCardAwardInfo(AwardType type, int count)
        {
            this.type = type;
            this.count = count;
            // The level is computed only here. Since type and count are public fields, changing
            // them later does not update level.
            this.level = this.getAwardCountLevel();
            
        }

        /// <summary>
        /// Crab counts below 10 are Level1, 10 to 49 are Level2 and the rest are Level3; for
        /// example 10 gives Level2. PhoneFees below 50 is Level1, otherwise Level2. Bean uses the
        /// same three-band pattern with its two hex bounds. A negative count fails every "&gt;= 0"
        /// test and lands in the highest band, so Crab -1 gives Level3. Types without a case stay
        /// Null.
        /// </summary>
        private AwardCountLevel getAwardCountLevel()
        {
            AwardCountLevel countLevel = AwardCountLevel.Null;
            switch (this.type)
            {
                case AwardType.Bean:
                    if ((this.count >= 0) && (this.count < 0x1388))
                    {
                        countLevel = AwardCountLevel.Level1;
                        
                        break;
                    }
                    if ((this.count >= 0x1388) && (this.count < 0x4e20))
                    {
                        countLevel = AwardCountLevel.Level2;

                        break;
                    }
                    countLevel = AwardCountLevel.Level3;

                    break;

                case AwardType.Crab:
                    if ((this.count >= 0) && (this.count < 10))
                    {
                        countLevel = AwardCountLevel.Level1;

                        break;
                    }
                    if ((this.count >= 10) && (this.count < 50))
                    {
                        countLevel = AwardCountLevel.Level2;

                        break;
                    }
                    countLevel = AwardCountLevel.Level3;

                    break;

                case AwardType.PhoneFees:
                    if ((this.count >= 0) && (this.count < 50))
                    {
                        countLevel = AwardCountLevel.Level1;
                        break;
                    }
                    countLevel = AwardCountLevel.Level2;

                    break;
                default:
                    break;
            }
            return countLevel;
        }

        public override string ToString()
        {
            return (this.type.ToString() + "  " + this.count.ToString() + "  " + this.level.ToString());
        }
    }

    
}
