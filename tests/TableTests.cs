/*
 * Checks the level and rank tables that Play.Fresh loads: their sizes, the level lookup from exp,
 * the cap a worn costume sets and how the rank table stays at its top.
 */
using UnityEngine;
using Xunit;

public class TableTests
{
    [Fact]
    public void TablesReadTheShippedJson()
    {
        Play.Fresh();
        Assert.Equal(20, MasterTable<LevelTable>.instance.levels.Count);
        Assert.Equal(5, MasterTable<RankTable>.instance.ranks.Count);
        Assert.Equal(1, MasterTable<LevelTable>.instance.getLevelData(0).level);
    }

    [Fact]
    public void LevelIsCappedByTheWornCostume()
    {
        Play.Fresh();
        var levels = MasterTable<LevelTable>.instance;
        var top = levels.levels[levels.levels.Count - 1].exp;
        // A worn costume marked 3 caps the level at 12, even at the top exp.
        Play.Data.avatarList[Play.Data.avaterId] = 3;
        Assert.Equal(12, levels.getLevelData(top).level);
        var capped = levels.getLevelData(top);
        // At the cap, the next level is the same object, not a higher one.
        Assert.Same(capped, levels.getNextLevelData(capped.exp));
        Assert.Equal(2, levels.getNextLevelData(0).level);
    }

    [Fact]
    public void RankGoesToTheNextAndStaysAtTheTop()
    {
        var ranks = MasterTable<RankTable>.instance;
        Assert.Equal(2, ranks.getNextRankData(0).rank);
        var top = ranks.ranks[ranks.ranks.Count - 1];
        // Exp past the last rank stays at the top rank, and the next rank from the top is the top
        // itself.
        Assert.Equal(top.rank, ranks.getRankData(top.exp + 1000).rank);
        Assert.Equal(top.rank, ranks.getNextRankData(top.exp).rank);
    }
}
