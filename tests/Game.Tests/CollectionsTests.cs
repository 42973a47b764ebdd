/*
 * Unit tests pin down the expected behaviour of the list-like helpers and of achievement ranks;
 * each test builds its own instance and checks its contents, so the tests share no state and can
 * run in any order.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CollectionsTests
    {
        [Fact]
        public void VectorSpliceRemovesTheCountFromTheStartAndInserts()
        {
            var v = new Vector<string>("a", "b", "c", "d", "e");
            // Start 1, count 2 removes b and c, and x goes in their place: a, x, d, e.
            v.splice(1, 2u, "x");
            Assert.Equal(new[] { "a", "x", "d", "e" }, v.args);

            // Count equal to the whole length from 0 empties it, with nothing inserted.
            v.splice(0, (uint)v.length);
            Assert.Empty(v.args);
        }

        [Fact]
        public void VectorNegativeStartCountsFromTheEnd()
        {
            var v = new Vector<int>(1, 2, 3);
            // Start -1 is the last item, so 3 is removed.
            v.splice(-1, 1u);
            Assert.Equal(new[] { 1, 2 }, v.args);
        }

        [Fact]
        public void VectorNumericSortIsNatural()
        {
            var sorted = new Vector<string>("item10", "item2", "item1").sort(16);
            // Digits compare as numbers, so item2 precedes item10.
            Assert.Equal(new[] { "item1", "item2", "item10" }, sorted.args);
        }

        [Fact]
        public void VectorSearchesFromTheStartIndex()
        {
            var v = new Vector<string>("a", "b", "a", "b");
            // Starting at index 1 skips the a at 0, so the one at 2 is found.
            Assert.Equal(2, v.indexOf("a", 1));
            Assert.Equal(3, v.lastIndexOf("b"));
            // Searching back from index 2 finds the b at 1.
            Assert.Equal(1, v.lastIndexOf("b", 2));
        }

        [Fact]
        public void AchievementRanksAreOrderedByTheirMaxValue()
        {
            var achievement = new com.evvidor.achievements.Achievement();
            // Ranks are added out of order; index 0 then holds the smallest maximum.
            achievement.addRank("gold", "", 30, "", "", "");
            achievement.addRank("bronze", "", 10, "", "", "");
            Assert.Equal(10, achievement.getRankMaximumValue(0));
            Assert.Equal(30, achievement.getRankMaximumValue(1));
        }

        [Fact]
        public void ArrayIndexesFromOneAndSplitsKeepingEmptyParts()
        {
            // The two commas give three parts, the middle one empty.
            var a = Array.Split("a,,b", ",");
            Assert.Equal(3u, a.length);
            Assert.Equal("a", a.getObjectFromIndex(1));
            // Splice is one-based too: start 1, count 2 removes a and the empty part, leaving b.
            a.splice(1, 2u);
            Assert.Equal(new object[] { "b" }, a.args);
        }
    }
}
