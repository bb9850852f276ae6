// Harmony patches and the mods' settings are process-wide: every test is in this one class, so
// they run one at a time, and each disposes its host, which takes the plug-ins' patches out.
using System.Linq;
using Config;
using GameData.Domains;
using GameData.Domains.Item;
using Xunit;

public class PlugInTests
{
    /// <summary>
    /// This is the table entry in the colour slot. The tests below expect a drawn high entry or
    /// king there once the parts id is set to 0.
    /// </summary>
    private static CricketPartsItem Colour(UI_CatchCricket.CricketPlaceInfo spot) => CricketParts.Instance[spot.CricketColorId];

    [Fact]
    public void ShowCricketInfoPutsLabelsOnAndDisposeTakesThemOff()
    {
        using (Host off = new(new[] { "ShowCricketInfo=false" }, 0))
            Assert.All(off.Open("3:9", "1:0"), spot => Assert.Null(Host.Label(spot)));

        // This host is not in a using block because after Dispose the same host opens the screen
        // again. With the patches out, no spot gets a label, though the setting is still on.
        Host on = new(new[] { "ShowCricketInfo=true" }, 0);
        Assert.All(on.Open("3:9", "1:0"), spot => Assert.NotNull(Host.Label(spot)));
        on.Dispose();
        Assert.All(on.Open("3:9", "1:0"), spot => Assert.Null(Host.Label(spot)));
    }

    [Fact]
    public void TheLabelShowsTheSingingCricketInItsGradeColour()
    {
        using Host host = new(new[] { "ShowCricketInfo=true" }, 0);
        UI_CatchCricket.CricketPlaceInfo spot = host.Open("3:9")[0];

        // Spot 3:9 is Wing 3 (level 3) with Yellow. Open set five sings and the one sing left
        // four.
        Assert.Equal($"部位: Wing 3\n颜色: Yellow\n等级: 3\n音高: {spot.SingPitch}\n音量: {spot.SingLevel}\n剩余次数: 4", Host.Label(spot).text);
        Assert.Equal(Colors.Instance.GradeColors[3], Host.Label(spot).color);
    }

    [Fact]
    public void PickMinLevelBelowSevenGivesWingsAndKeepsAnExistingColour()
    {
        using Host host = new(new[] { "PickMinLevel=5" }, 0);
        var spots = host.Open("3:9", "1:0", "6:10");

        Assert.All(spots, spot => Assert.InRange(spot.CricketLevel, 5, 8));
        Assert.All(spots, spot => Assert.Equal(ECricketPartsType.Wing, CricketParts.Instance[spot.CricketPartsId].Type));
        Assert.Equal(9, spots[0].CricketColorId);
        // Spot 1:0 had no colour (id 0) and must get one of ids 11-14, levels 4-7. Spot 6:10 is
        // already level 6, above the minimum, and stays as rolled.
        Assert.InRange(Colour(spots[1]).Type, ECricketPartsType.Courler4, ECricketPartsType.Courler7);
        Assert.Equal((6, 10), (spots[2].CricketPartsId, spots[2].CricketColorId));
    }

    [Theory]
    [InlineData(7, "")]
    [InlineData(9, "1 2 3 4 5 6")]
    [InlineData(10, "1 3 4")]
    public void PickMinLevelFromSevenPutsTheDrawInTheColourSlotWithNoParts(int minLevel, string kingRates)
    {
        using Host host = new(new[] { $"PickMinLevel={minLevel}" }, 0);
        var spots = host.Open("3:9", "1:0");

        foreach (var spot in spots)
        {
            // With parts id 0 the level comes from the colour slot, as Cricket.LevelOf does. At
            // minimum 7 any entry of level 7 or more passes, so kingRates is empty and the type
            // goes unchecked.
            Assert.Equal(0, spot.CricketPartsId);
            Assert.Equal(Colour(spot).Level, spot.CricketLevel);
            Assert.True(spot.CricketLevel >= 7);
            if (kingRates != "")
            {
                Assert.Equal(ECricketPartsType.King, Colour(spot).Type);
                Assert.Contains(Colour(spot).Rate.ToString(), kingRates.Split(' '));
            }
        }
    }

    [Fact]
    public void PickMinLevelZeroLeavesTheSpotsAsRolled()
    {
        using Host host = new(new[] { "PickMinLevel=0" }, 0);
        var spots = host.Open("3:9", "1:0");

        // These levels are those of the parts entries, Wing 3 and Wing 1.
        Assert.Equal(new[] { (3, 9, 3), (1, 0, 1) }, spots.Select(s => ((int)s.CricketPartsId, (int)s.CricketColorId, (int)s.CricketLevel)));
    }

    [Fact]
    public void LevelNineCricketKingPutsAKingInTheLowestSpot()
    {
        using Host host = new(new[] { "LevelNineCricketKing=true" }, 4000);
        var spots = host.Open("3:9", "1:0", "5:0");

        // Spot 1 has the lowest of levels 3, 1 and 5. It must hold a king of level 9 with two
        // sings left, not the four that Open's five sings and one sing would leave.
        Assert.Equal(ECricketPartsType.King, Colour(spots[1]).Type);
        Assert.True(Colour(spots[1]).Rate < 7);
        Assert.Equal((0, 9, 2), (spots[1].CricketPartsId, spots[1].CricketLevel, spots[1].SingCount));
        Assert.Equal(3, spots[0].CricketLevel);
    }

    /// <summary>
    /// 3887 is one below the 3888 the king costs. In the second case 0:16 is King 2, level 9, at
    /// the highest spot.
    /// </summary>
    [Theory]
    [InlineData(3887, "3:9", "1:0")]
    [InlineData(4000, "0:16", "1:0")]
    public void NoKingWithoutTheLuckOrWhenTheHighestSpotHoldsOne(int luckPoint, string highest, string lowest)
    {
        using Host host = new(new[] { "LevelNineCricketKing=true" }, luckPoint);
        var spots = host.Open(highest, lowest);

        Assert.Equal((1, 0), (spots[1].CricketPartsId, spots[1].CricketColorId));
        host.Catch(1);
        Assert.Equal(luckPoint, DomainManager.Taiwu.GetCricketLuckPoint());
    }

    [Fact]
    public void CatchAllCertainlyGivesEverySpotHighestLevelFirst()
    {
        using Host host = new(new[] { "CatchAllCertainly=true" }, 100);
        host.Open("3:9", "8:0", "5:10");
        var caught = host.Catch(0);

        Assert.Equal(new[] { "none/Wing 8", "Black/Wing 5", "Yellow/Wing 3" }, caught.Select(d => d.Item.Name));
        // The new host reset the static domains, so these three crickets are the whole inventory.
        Assert.Equal(3, DomainManager.Taiwu.GetTaiwu().Inventory.Count);
        // The stub's catch luck is (level - 4) * 10: 40, 10 and -10, so 140. The legacy total is
        // expected to be 300 plus five times 60, with the level-3 cricket counted as +10.
        Assert.Equal(100 + 40 + 10 - 10, DomainManager.Taiwu.GetCricketLuckPoint());
        Assert.Equal(300 + (40 + 10 + 10) * 5, DomainManager.Taiwu.LegacyPoint);
    }

    [Fact]
    public void CatchAllCertainlyOffSendsACountOfZero()
    {
        using Host host = new(new[] { "CatchAllCertainly=false" }, 0);
        host.Open("3:9", "8:0");

        // By the time Open returns, the plug-ins must have stored an int count of 0 under the
        // Master mod id.
        Assert.True(DomainManager.Mod.GetSerializableModData(Host.MasterModId, "CricketPlaceInfo", false).Get("CatchCricketPlaceCount", out int count));
        Assert.Equal(0, count);
        // Here the stub's own even roll decides, giving one cricket or none.
        Assert.True(host.Catch(0).Count <= 1);
    }

    [Fact]
    public void KeepUselessItemsAddsUpToFourOfThePlace()
    {
        using Host host = new(new[] { "CatchAllCertainly=true", "KeepUselessItems=true" }, 0);
        host.Open("3:9", "8:0");
        int found = 0;
        // Catch passes the spot index as place id, and place 1 lists template ids 2, 3 and 4. The
        // items are random, so ten catches must find at least one between them.
        for (int i = 0; i < 10; i++)
        {
            var useless = host.Catch(1).Where(d => d.Item is not Cricket).ToList();
            Assert.InRange(useless.Count, 0, 4);
            Assert.All(useless, d => Assert.Contains(d.Item.Key.TemplateId, CricketPlace.Instance[1].UselessItemList));
            found += useless.Count;
        }
        Assert.True(found > 0);
    }

    [Fact]
    public void TheSummonedKingCosts3888LuckPointsAtTheCatch()
    {
        using Host host = new(new[] { "LevelNineCricketKing=true" }, 4000);
        host.Open("3:9", "1:0");
        // The king went to spot 1, yet catching at spot 0 still takes 3888, leaving 112.
        host.Catch(0);

        Assert.Equal(4000 - 3888, DomainManager.Taiwu.GetCricketLuckPoint());
    }

    [Fact]
    public void GetOneCertainlyAlwaysGivesTheAskedCricketOnce()
    {
        using Host host = new(new[] { "GetOneCertainly=true" }, 0);
        host.Open("3:9", "8:0");
        // The stub's roll fails half the time, so only the setting makes all ten catches give
        // exactly the asked cricket.
        for (int i = 0; i < 10; i++)
            Assert.Single(host.Catch(0), d => d.CricketPartId == 3 && d.CricketColorId == 9);
    }
}
