using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The engine stand-in is static, so one map is built at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RMScriptTests
{
    /// <summary>
    /// At 640 by 640 meters, a fraction f of the map is f*640 meters on both axes. Player 0 has two
    /// military types, Ga_Inf_Bandit and Ga_Arc_Bandit, because Inf and Arc are military parts and
    /// Civ is not. Only players 2 and 4 have GuardTower types. Player 6 has the utility boat, the
    /// chief and the troops that the transport finale uses.
    /// </summary>
    const string Scenario = "size 640 640\n"
        + "player 0 ai Ga_Inf_Bandit Ga_Civ_Deer Ga_Arc_Bandit\n"
        + "player 1 human No_Inf_Axeman No_Civ_Villager\n"
        + "player 2 ai Gr_Bldg_GuardTower Gr_Bldg_House Gr_Inf_Spearman\n"
        + "player 3 human No_Inf_Axeman\n"
        + "player 4 ai Eg_Bldg_GuardTower Eg_Arc_Slinger\n"
        + "player 5 ai No_Shp_Longship\n"
        + "player 6 ai No_Inf_Axeman No_Inf_Chief No_Cav_Raider No_Shp_Longship No_Sie_Ram No_Civ_UtilityBoat\n"
        + "object 6 No_Bldg_Dock 600 600\n";

    /// <summary>
    /// Inputs is static, so it is cleared first. A null scenario sets no scenarioFile, which tests
    /// the failure path. Each input keeps only the text between the first and second '='. The
    /// returned list is the live static Triggers, so the next Run empties and refills it.
    /// </summary>
    static List<Trigger> Run(string strScenario, params string[] inputs) {
        RandomMap.Inputs.Clear();
        if (strScenario != null) {
            RandomMap.Inputs["scenarioFile"] = Path.GetTempFileName();
            File.WriteAllText(RandomMap.Inputs["scenarioFile"], strScenario);
        }
        foreach (string strInput in inputs) {
            RandomMap.Inputs[strInput.Split('=')[0]] = strInput.Split('=')[1];
        }
        new RMScript().Main();
        return RandomMap.Triggers;
    }

    /// <summary>
    /// Single throws when the name is missing or repeated, so every lookup also checks that the
    /// name is unique. Index is the id CreateTrigger returned, because that id is Triggers.Count -
    /// 1 at creation.
    /// </summary>
    static Trigger Named(string strName) { return RandomMap.Triggers.Single(t => t.mName == strName); }
    static int Index(string strName) { return RandomMap.Triggers.IndexOf(Named(strName)); }

    [Fact]
    public void StartsOnlyWithAScenarioFile() {
        // Without a scenario file nothing is recorded and the status holds the failure text. With
        // one, the run ends with "Done." and the Greek Inland terrain.
        Assert.Empty(Run(null));
        Assert.Equal("Failed to load. Invalid scenarioFile.", RandomMap.Status);

        Assert.NotEmpty(Run(Scenario));
        Assert.Equal("Done.", RandomMap.Status);
        Assert.Equal("Greek Inland", RandomMap.Terrain);
    }

    [Fact]
    public void NavalDocksAreParkedReArmedAndSpawnLongships() {
        List<Trigger> triggers = Run(Scenario);
        // Each dock's ISDEAD variable goes through three states. A trigger that runs at start sets
        // it to 2. It moves to 0 only when the dock's ALLOW variable is 1 and it is still 2. The
        // looping spawn trigger fires only while it is 0, every 120 s for dock 1 and every 150 s
        // for dock 2, and only while player 5 has fewer than 2 longships.
        foreach ((int nDock, int nInterval, string strLoc) in new[] { (1, 120, "404,0,253"), (2, 150, "411,0,246") }) {
            string strQV = "\"P5_NAVAL_DOCK" + nDock + "_ISDEAD\"";
            Trigger disabler = triggers.Single(t => t.mName.StartsWith("CUSTOM_QV_DISABLE_P5_NAVAL_DOCK" + nDock));
            Assert.True(disabler.mRunImmediately);
            Assert.Equal(new[] { "QuestVarSet(" + strQV + ", 2)" }, disabler.mEffects);
            Trigger enabler = triggers.Single(t => t.mName.StartsWith("CUSTOM_QV_ENABLE_P5_NAVAL_DOCK" + nDock));
            Assert.Equal(new[] { "QuestVarCheck(\"P5_ALLOW_NAVAL_" + nDock + "\", \"==\", 1)", "QuestVarCheck(" + strQV + ", \"==\", 2)" }, enabler.mConditions);
            Assert.Equal(new[] { "QuestVarSet(" + strQV + ", 0)" }, enabler.mEffects);

            Trigger spawn = triggers.Single(t => t.mName.EndsWith("_TRIGGER_SPAWN") && t.mConditions.Contains("QuestVarCheck(" + strQV + ", \"==\", 0)"));
            Assert.True(spawn.mActive && spawn.mLoop);
            Assert.Contains("Timer(" + nInterval + ")", spawn.mConditions);
            Assert.Contains("PlayerUnitCount(5, \"No_Shp_Longship\", \"<\", 2)", spawn.mConditions);
            Assert.Matches("^ArmyDeploy\\(5, \\d+, \"No_Shp_Longship\", \"" + strLoc + "\", 1, \"true\"\\)$", spawn.mEffects[0]);
            // The spawn's second effect is FireEvent(n). Here n is an index into Triggers, and the
            // test follows it to the move trigger, whose single effect sends the longship to
            // 125,0,141.
            int nMove = int.Parse(spawn.mEffects[1].Replace("FireEvent(", "").TrimEnd(')'));
            Assert.Contains("\"125,0,141\"", triggers[nMove].mEffects.Single());
        }
    }

    [Fact]
    public void OnlyGuardTowersOfPlayers2And4AreForbidden() {
        List<Trigger> triggers = Run(Scenario);
        // ForbidUnit effects appear in the order they were recorded, player 2 before player 4.
        // Players whose types have no GuardTower suffix add none.
        Assert.Equal(new[] { "ForbidUnit(2, \"Gr_Bldg_GuardTower\")", "ForbidUnit(4, \"Eg_Bldg_GuardTower\")" }, triggers.SelectMany(t => t.mEffects).Where(e => e.StartsWith("ForbidUnit")));
        Assert.True(triggers.Where(t => t.mEffects.Any(e => e.StartsWith("ForbidUnit"))).All(t => t.mRunImmediately));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void HeroesArePlacedAndThePlayer6ArmyPatrols(bool bPlayer3Human) {
        // Replace turns player 3 into a computer player, so the test runs with and without a
        // second human.
        Run(bPlayer3Human ? Scenario : Scenario.Replace("player 3 human", "player 3 ai"));
        PlacedUnit hero1 = RandomMap.Units.Single(u => u.mPlayer == 1);
        Assert.Equal("87,0,186", RandomMap.GetTriggerLocationString(hero1.mX, hero1.mZ));
        PlacedUnit hero3 = RandomMap.Units.SingleOrDefault(u => u.mPlayer == 3);
        Assert.Equal(bPlayer3Human, hero3 != null);
        // The lambda reads hero3.mID only after it finds a _CoopRename trigger. When there is no
        // hero 3, the test therefore also requires that no such trigger exists.
        Assert.Equal(bPlayer3Human, RandomMap.Triggers.Any(t => t.mName == "_CoopRename" && t.mEffects.Single() == "ChangeName(" + hero3.mID + ", 67970)"));

        int nArmy = RandomMap.Armies.FindIndex(a => a.mName == "BeorixArmy");
        Assert.Equal("ArmyDeploy(6, " + nArmy + ", \"NPC_NorthernHero02\", \"464,0,470\", 1, \"false\")", Named("BeorixDeploy").mEffects.Single());
        // The patrol is a loop between two points. The initial move and Patrol_1_1 go to 502,0,518
        // and fire Patrol_1_2 on arrival, and Patrol_1_2 goes to 534,0,476 and fires Patrol_1_1
        // again.
        Assert.Equal("ArmyMove(6, " + nArmy + ", \"502,0,518\", \"true\", " + Index("BeorixPatrol_1_2") + ")", Named("Beorix_InitPatrol").mEffects.Single());
        Assert.Equal("ArmyMove(6, " + nArmy + ", \"502,0,518\", \"true\", " + Index("BeorixPatrol_1_2") + ")", Named("BeorixPatrol_1_1").mEffects.Single());
        Assert.Equal("ArmyMove(6, " + nArmy + ", \"534,0,476\", \"true\", " + Index("BeorixPatrol_1_1") + ")", Named("BeorixPatrol_1_2").mEffects.Single());
    }

    [Theory]
    [InlineData("", 1000)]
    [InlineData("bIsREPEAT", 2000)]
    [InlineData("bIsELITE", 2500)]
    [InlineData("bIsLEGENDARY", 3000)]
    public void ModesSetTheGrantTheRenameAndLegendaryPlayers(string strFlag, int nGrant) {
        List<Trigger> triggers = Run(Scenario, strFlag == "" ? new string[0] : new[] { strFlag + "=true" });
        Assert.Equal(new[] { "food", "gold", "stone", "wood" }.Select(r => "GrantResources(4, \"" + r + "\", " + nGrant + ")"), Named("EVENT_P4_GRANT_RES").mEffects);
        Assert.True(Named("P4_WOOD_TICKER").mLoop);

        int nArmy = RandomMap.Armies.FindIndex(a => a.mName == "BeorixArmy");
        bool bRenamed = strFlag == "bIsREPEAT" || strFlag == "bIsELITE";
        Assert.Equal(bRenamed, triggers.Any(t => t.mName == "_EnemyRename" && t.mEffects.Single() == "ArmyChangeName(6, " + nArmy + ", 67969)"));

        bool bLegendary = strFlag == "bIsLEGENDARY";
        List<string> techs = triggers.SelectMany(t => t.mEffects).Where(e => e.StartsWith("SetTechStatus")).ToList();
        foreach (int nPlayer in new[] { 2, 4, 5, 6 }) {
            // In legendary mode each of players 2, 4, 5 and 6 gets 24 SetTechStatus effects with
            // status 2. The total of 96 = 4 × 24 leaves none for any other player.
            Assert.Equal(bLegendary ? 24 : 0, techs.Count(e => e.StartsWith("SetTechStatus(" + nPlayer + ", ") && e.EndsWith(", 2)")));
        }
        Assert.Equal(bLegendary ? 96 : 0, techs.Count);
        // Splitting on ", " puts the hitpoint value at index 3. Taking the last such effect means
        // the legendary nugget stats (700) are checked rather than the earlier tier row.
        Assert.Equal(bLegendary ? "700" : "150", triggers.SelectMany(t => t.mEffects).Last(e => e.StartsWith("ModifyProtounit(0, \"Ga_Inf_Bandit\", Hitpoints")).Split(", ")[3]);
    }

    [Theory]
    [InlineData("", 2)]
    [InlineData("bIsREPEAT", 3)]
    [InlineData("bIsELITE", 4)]
    [InlineData("bIsLEGENDARY", 5)]
    public void TransportFinaleLandsTroopsByMode(string strFlag, int nTroops) {
        List<Trigger> triggers = Run(Scenario, strFlag == "" ? new string[0] : new[] { strFlag + "=true" });
        Assert.Equal(20, Named("P6_CreateTransport").mEffects.Count(e => e.Contains("\"No_Civ_UtilityBoat\"")));
        List<Trigger> drops = triggers.Where(t => t.mName.StartsWith("P6_TransportDrop_")).ToList();
        Assert.Equal(20, drops.Count);
        for (int i = 0; i < drops.Count; i++) {
            Assert.Matches("^ArmyDeploy\\(6, \\d+, \"(No_Inf_Axeman|No_Cav_Raider)\", \"[0-9,]+\", " + nTroops + ", \"false\"\\)$", drops[i].mEffects[0]);
            // Only the fourth drop, index 3, also carries the chief.
            Assert.Equal(i == 3, drops[i].mEffects.Any(e => e.Contains("\"No_Inf_Chief\"")));
        }

        string[] nerfed = { "No_Inf_Axeman", "No_Inf_Chief", "No_Cav_Raider", "No_Sie_Ram" };
        IEnumerable<string> nerf = triggers.Where(t => t.mName == "Finale_Nerf").SelectMany(t => t.mEffects);
        // The nerf may span several Finale_Nerf triggers. In legendary mode there must be no nerf
        // effects at all, whether or not such a trigger exists.
        Assert.Equal(strFlag == "bIsLEGENDARY" ? new string[0] : nerfed.Select(u => "ModifyProtounit(6, \"" + u + "\", Hitpoints, 0.6, \"Percentage\")"), nerf);
    }

    [Theory]
    [InlineData(null, 4, "150", "0.18", "0.15")]
    [InlineData("32", 6, "225", "0.27", "0.27")]
    [InlineData("60", 8, "700", "0.7", "0.7")]
    public void PlayerLevelSetsTierAndNuggetRow(string strLevel, int nTier, string strHp, string strMelee, string strRanged) {
        // Without a playerLevel input the starting level is used, which gives tier 4 here. Levels
        // 32 and 60 give tiers 6 and 8. Each tier selects a deeper row of nugget stats, and values
        // print with up to three decimals.
        List<Trigger> triggers = Run(Scenario, strLevel == null ? new string[0] : new[] { "playerLevel=" + strLevel });
        Trigger tier = triggers.Single(t => t.mEffects.Any(e => e.StartsWith("QuestVarSet(\"GT_PlayerTier\"")));
        Assert.True(tier.mRunImmediately);
        Assert.Equal("QuestVarSet(\"GT_PlayerTier\", " + nTier + ")", tier.mEffects[0]);
        IEnumerable<string> stats = new[] { "Ga_Inf_Bandit", "Ga_Arc_Bandit" }.SelectMany(u => new[] {
            "ModifyProtounit(0, \"" + u + "\", Hitpoints, " + strHp + ", \"Absolute\")",
            "ModifyProtounit(0, \"" + u + "\", MeleeDamage, " + strMelee + ", \"Absolute\")",
            "ModifyProtounit(0, \"" + u + "\", RangedDamage, " + strRanged + ", \"Absolute\")" });
        // After the tier effect come three stat effects per military Gaia type, in the order
        // hitpoints, melee, ranged, for Ga_Inf_Bandit and then Ga_Arc_Bandit.
        Assert.Equal(stats, tier.mEffects.Skip(1));
    }
}
