/*
 * Checks the card rules through PokerRules, with its last argument false for the Ddz tests and
 * true for the Jzd test, and the mahjong rules through MjRules on two-character tile strings; the
 * tests depend only on the card id layout described below.
 */
using System.Linq;
using PeldaVio.DdzClient;
using PeldaVio.HhMjClient;
using Xunit;

namespace Game.Tests
{
    /// Card ids: 1-13 spades, 14-26 hearts, 27-39 clubs, 40-52 diamonds (id % 13: 1 ace, 0 king), 53 and 54 jokers.
    public class CardRuleTests : IClassFixture<Stands>
    {
        [Fact]
        public void DdzShapesAndBeats()
        {
            Assert.True(PokerRules.CanPlay(new[] { 3, 4, 5, 6, 7 }, null, false));      // straight leads
            Assert.False(PokerRules.CanPlay(new[] { 3, 4 }, null, false));             // no shape
            Assert.True(PokerRules.CanPlay(new[] { 5, 18 }, new[] { 4, 17 }, false));  // higher pair
            Assert.False(PokerRules.CanPlay(new[] { 4, 17 }, new[] { 5, 18 }, false)); // lower pair
            Assert.False(PokerRules.CanPlay(new[] { 15 }, new[] { 4, 17 }, false));    // other shape
        }

        [Fact]
        public void DdzBombsBeatPlainPlaysAndEachOther()
        {
            // 3, 16, 29 and 42 are all 3 mod 13, so they make four 3s, which beat the pair of 2s
            // (2 and 15).
            Assert.True(PokerRules.CanPlay(new[] { 3, 16, 29, 42 }, new[] { 2, 15 }, false));
            Assert.True(PokerRules.CanPlay(new[] { 4, 17, 30, 43 }, new[] { 3, 16, 29, 42 }, false));
            Assert.False(PokerRules.CanPlay(new[] { 3, 16, 29, 42 }, new[] { 4, 17, 30, 43 }, false));
            // The two jokers, 53 and 54, beat the bomb of four 4s.
            Assert.True(PokerRules.CanPlay(new[] { 53, 54 }, new[] { 4, 17, 30, 43 }, false));
        }

        [Fact]
        public void DdzSuggestsTheSmallestPlayThatBeats()
        {
            int[] hand = { 3, 5, 18, 9, 22, 7, 20, 33, 46, 53 };
            // The results are sorted before comparing, so the order in which Suggest returns the
            // cards is not tested.
            Assert.Equal(new[] { 5, 18 }, PokerRules.Suggest(hand, new[] { 4, 17 }, 0, false).OrderBy(c => c));
            // Against a pair of 10s (10 and 23), the hand's pairs of 5s and 9s are too low, so the
            // four 7s (7, 20, 33 and 46) are played as a bomb.
            Assert.Equal(new[] { 7, 20, 33, 46 }, PokerRules.Suggest(hand, new[] { 10, 23 }, 0, false).OrderBy(c => c));
            // With nothing to beat, the lowest single card, the 3, is suggested.
            Assert.Equal(new[] { 3 }, PokerRules.Suggest(hand, null, 0, false));
        }

        [Fact]
        public void JzdHasNoTriplesAndItsRedFoursBeatABomb()
        {
            Assert.False(PokerRules.CanPlay(new[] { 3, 16, 29 }, null, true));
            // 17 and 43 are the heart and diamond 4s, which beat the bomb of 5s; the spade and
            // club 4s, 4 and 30, do not.
            Assert.True(PokerRules.CanPlay(new[] { 17, 43 }, new[] { 5, 18, 31, 44 }, true));
            Assert.False(PokerRules.CanPlay(new[] { 4, 30 }, new[] { 5, 18, 31, 44 }, true));
        }

        static readonly string[] Winning = { "00", "00", "00", "01", "02", "03", "14", "14", "14", "31", "31", "31", "06", "06" };

        [Fact]
        public void MahjongWinReadyAndNeither()
        {
            Assert.True(MjRules.IsWin(Winning));
            // The first 13 tiles of Winning wait on "06" alone, and adding it gives the 14-tile
            // win checked above.
            Assert.Equal(new[] { "06" }, MjRules.Waits(Winning.Take(13).ToList()));
            string[] neither = { "00", "02", "04", "06", "08", "11", "13", "15", "17", "20", "22", "31", "33" };
            Assert.Empty(MjRules.Waits(neither));
            Assert.False(MjRules.IsWin(neither.Concat(new[] { "33" }).ToList()));
        }

        [Fact]
        public void MahjongTingListNamesEachDiscardWithItsWinningTiles()
        {
            string[] hand = Winning.Take(13).Concat(new[] { "25" }).ToArray();
            var ting = MjRules.TingList(hand, new string[0][], new string[0]);
            // Each entry is formatted as discard:winning tiles; discarding 25 leaves the wait on
            // 06, and discarding 06 leaves a wait on 25.
            Assert.Equal(new[] { "06:25", "25:06" },
                ting.Select(t => t.playout_card.GetValue() + ":" + string.Join(",", t.hucard_list.Select(h => h.hu_card.GetValue()))).OrderBy(s => s));
        }
    }
}
