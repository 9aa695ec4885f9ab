using System;
using System.Collections.Generic;
using System.Linq;

public partial class RMScript : RandomMap
{

    #region Objects

    /// <summary>
    /// Terrain definitions keyed by name.
    /// </summary>
    public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();
    public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();

    /// <summary>
    /// Class used to group player-side placements.
    /// </summary>
    Class playerGroupingClass = new Class("player Grouping");

    string m_PopupTextResourceBonus = "{61954}";
    /// <summary>
    /// Camp names embed this index and it is incremented after every camp, so each generated army,
    /// object and trigger name stays unique.
    /// </summary>
    private int m_CurrentCampIndex = 1001;              // index of where we stupidly started indexing everything
    private int m_CurrentGroupIndex = 1001;
    private int m_CurrentForceCompleteIndex = 1;
    private int m_CurrentObjectIndex = 1;
    private int m_CurrentAreaIndex = 1;
    private int m_MaxPopAllowed = 180;
    /// <summary>
    /// Appended to the custom quest-variable trigger names, then incremented, so enabling and
    /// disabling the same variable twice still yields distinct trigger names.
    /// </summary>
    private int m_CurrentTriggerIndex = 1001;
    private int m_CurrentCTTriggerIndex = 1001;
    private int m_CurrentCHTriggerIndex = 1001;
    int m_TechStatusActive = 2;
    int m_TechStatusObtainable = 1;
    /// <summary>
    /// One entry per tech line, in the same order as the rows of the age tables below.
    /// </summary>
    int[] m_TechData_Start = { 74, 113, 780, 833, 1916, 1420, 1576, 2364 };         // Find the base techs to because you imported from starting ages
                                                                                    // Normal AoE, TAoM, Clans, AsiaX, Asian Dynasties, Forgotten Empires, Lost Kigndoms, Chosen Leaders
    int[,] m_TechData_Age = { { 0, 1, 2 }, { 110, 111, 112 }, { 773, 774, 775 }, { 830, 831, 832 }, { 1917, 1918, 1919 }, { 1483, 1418, 1419 }, { 1573, 1574, 1575 }, { 2365, 2366, 2367 } };
    /// <summary>
    /// Same row order as the start table; a row is read by tech line and a column by age step.
    /// </summary>
    int[,] m_TechData_ChampionAge = { { 0, 1498, 1179 }, { 110, 111, 112 }, { 1777, 1499, 1181 }, { 1757, 1500, 1180 }, { 1917, 1992, 1993 }, { 1483, 1501, 1505 }, { 1744, 1646, 1648 }, { 2365, 2467, 2468 } };
    /// <summary>
    /// A -1 marks a line with no dummy tech for that age.
    /// </summary>
    int[,] m_TechData_DummyAge = { { -1, -1, -1 }, { 442, 443, 444 }, { -1, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 }, { 1484, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 } };

    int _gtCurrentTrackingIndex = 1001;
    /// <summary>
    /// With 5 levels per tier and a cap of 40, player levels span 8 tiers.
    /// </summary>
    readonly int _gtLevelsPerTier = 5;
    readonly int _gtMaxPlayerLevel = 40;
    /// <summary>
    /// The three nugget arrays are indexed together, one entry per tier, so they must keep the same
    /// length.
    /// </summary>
    readonly float[] _gtNuggetHp = { 150.0f, 180.0f, 225.0f, 450.0f, 700.0f };
    readonly float[] _gtNuggetMeleeDps = { 0.18f, 0.18f, 0.27f, 0.55f, 0.70f };
    readonly float[] _gtNuggetRangedDps = { 0.150f, 0.150f, 0.270f, 0.550f, 0.70f };
    readonly string _gtPlayerTier = "GT_PlayerTier";
    readonly int _gtStartingPlayerLevel = 20;
    #endregion

    #region Main
    // The function called externally by the DLL.
    public override void Main() {

        // Call the base pre init first, do not put script above this
        UtilsGT_PreInit();
        // Clears the status line before any loading message is shown.
        SetStatusText("", 0.01f);

        // Get script inputs
        string scenFilename = VariableGet("scenarioFile", "");
        // Without a scenario file nothing can be built, so setup stops here and reports the
        // failure.
        if (string.IsNullOrEmpty(scenFilename)) {
            SetStatusText("Failed to load. Invalid scenarioFile.", 1);
            return;
        }

        // Set world parameters
        GetTerrain("Greek Inland");      // set the terrain type before initializing
        // Load the scenario , get normal resources and setup teams
        InitializeFromScenario(scenFilename);
        //Set Active is done in InitializeFromScenario, need to override with skipbeautify 
        SetSkipBeautify(true);

        // object and areas
        Class questTargetClass = new Class("questTargets");
        // distance constraints
        ClassDistanceConstraint Quest_Constraint = new ClassDistanceConstraint("quest target constraint", questTargetClass, 30);

        //place the incoming boat drops from cortez
        PlaceExternalObjects(questTargetClass);
        // Runs after the scenario load and external placements, so it sees the final set of
        // objects.
        UtilsGT_Init();
        //final setup and incoming complications as loyal allies
        PostInitSetup(questTargetClass);
        // Reached only when the scenario file was present.
        SetStatusText("Done.", 1);
    }
    #endregion
    #region arc8_util_main-replacements

    void PostInitSetup(Class cSpawnerClass) {
        // Target location handed to both naval camps as their attack destination.
        string PlayerAntipode = "125,0,141";
        //set the initial naval camps
        FactoryDisabler("P5_NAVAL_DOCK1_ISDEAD");
        FactoryDisabler("P5_NAVAL_DOCK2_ISDEAD");

        // Each enabler sets its dock variable back to 0, but only when that variable is 2 and the
        // matching allow event is 1. Each dock is unlocked by its own event.
        FactoryEnabler("P5_NAVAL_DOCK1_ISDEAD", "P5_ALLOW_NAVAL_1");
        FactoryEnabler("P5_NAVAL_DOCK2_ISDEAD", "P5_ALLOW_NAVAL_2");

        // The two docks share a unit type and a target but spawn every 120 and 150 seconds, so
        // their waves are staggered.
        UtilsCA_MakeCampAtLoc(5, null, "No_Shp_Longship", 0, 120, PlayerAntipode, cSpawnerClass, XLoc(404), ZLoc(253), "P5_NAVAL_DOCK1_ISDEAD", 2);
        UtilsCA_MakeCampAtLoc(5, null, "No_Shp_Longship", 0, 150, PlayerAntipode, cSpawnerClass, XLoc(411), ZLoc(246), "P5_NAVAL_DOCK2_ISDEAD", 2);

        // Players 2 and 4 cannot build guard towers.
        UtilsCH_ForbidUnitTypeBySuffix(2,"Bldg_GuardTower");
        UtilsCH_ForbidUnitTypeBySuffix(4,"Bldg_GuardTower");

        //handle supressed game settings 
        int ResPackageSize = 0;
        // The wood ticker below pays out on this interval, in seconds.
        int ResFreq = 5;

        // The mode flags default to false, so a game with none of them set falls through to the
        // normal package.
        bool IsREPEAT = VariableGet("bIsREPEAT", false);
        bool IsELITE = VariableGet("bIsELITE", false);
        bool IsLEGENDARY = VariableGet("bIsLEGENDARY", false);

        string Beorix = "NPC_NorthernHero01";
        string Cortez = "NPC_NorthernHero02";
        //draw Beorix
        ObjectDef HeroPlayer1 = new ObjectDef("Player1Hero");
        HeroPlayer1.AddItem(Beorix, 1, 1);
        // The placement takes meter coordinates converted to map fractions.
        HeroPlayer1.PlaceAtLoc(1, XMetersToFraction(87), ZMetersToFraction(186));

        //deploy the boat staging area for each player
        string playerTransportStaging_1 = GetTriggerLocationString(464,470);
        string playerTransportStaging_2 = GetTriggerLocationString(502,518);
        string enemyDestination = GetTriggerLocationString(534,476);

        // Player 6 army that later patrols between the staging point and the enemy destination.
        int CortezArmyP6 = CreateArmy(6, "BeorixArmy");
        CreateTrigger("BeorixDeploy", true, true, false, 4, false, false);
        TriggerEffect_ArmyDeploy(6, CortezArmyP6, Cortez, playerTransportStaging_1, 1, "false");

        // These two triggers start inactive and hand control back and forth. The first sends the
        // army to staging 2 and then fires the second. The second sends it to the enemy
        // destination and then fires the first, so the patrol loops without end.
        int BeorixP6_trig_1 = CreateTrigger("BeorixPatrol_1_1", false, false, false, 2, false, false);
        int BeorixP6_trig_2 = CreateTrigger("BeorixPatrol_1_2", false, false, false, 2, false, false);

        // This start trigger kicks off the loop by issuing the first leg and arming the second
        // trigger.
        CreateTrigger("Beorix_InitPatrol", true, true, false, 4, false, false);
            TriggerEffect_ArmyMove(6, CortezArmyP6, playerTransportStaging_2, "true", BeorixP6_trig_2);

        SwitchToTrigger(BeorixP6_trig_1);
            TriggerEffect_ArmyMove(6, CortezArmyP6, playerTransportStaging_2, "true", BeorixP6_trig_2);
        SwitchToTrigger(BeorixP6_trig_2);
            TriggerEffect_ArmyMove(6, CortezArmyP6, enemyDestination, "true", BeorixP6_trig_1);

        //draw Cortez
        if (IsPlayerHuman(3))
        {
            // Placed only when player 3 is human, so the co-op rename acts only on a unit that
            // exists.
            ObjectDef HeroPlayer3 = new ObjectDef("Player3Hero");
            HeroPlayer3.AddItem(Beorix, 1, 1);
            HeroPlayer3.PlaceAtLoc(3, XMetersToFraction(146), ZMetersToFraction(78));

            // Index 0 is the single hero placed just above.
            int CortezID = HeroPlayer3.GetUnitPlaced(0);
            CreateTrigger("_CoopRename", true, true);
                TriggerEffect_ChangeName(CortezID, 67970);
        }

        // The checks run in order repeat, elite, legendary, so if several flags are set the first
        // match sets the package size. Legendary also buffs the nuggets and players 2, 4, 5 and 6.
        if (IsREPEAT)
        {
            ResPackageSize = 2000;
            //name Cortez to Cortez-Zoquipan
            CreateTrigger("_EnemyRename", true, true);
                TriggerEffect_ArmyChangeName(6, CortezArmyP6, 67969);
        }
        else if (IsELITE)
        {
            ResPackageSize = 2500;
            //name Cortez
            CreateTrigger("_EnemyRename", true, true);
                TriggerEffect_ArmyChangeName(6, CortezArmyP6, 67969);
        }
        else if (IsLEGENDARY) {
            ResPackageSize = 3000;
            makeNuggetsLegendary();
            UtilsCT_makePlayerLegendary(2);
            UtilsCT_makePlayerLegendary(4);
            UtilsCT_makePlayerLegendary(5);
            UtilsCT_makePlayerLegendary(6);
        }
        else
        {
            ResPackageSize = 1000;
        }

        //handle the Natives rewards choices
        CreateTrigger("EVENT_P4_GRANT_RES", true, false, false, 2, false, false);
            TriggerCondition_QuestVarCheck("P2_EVENT_NAVAL_ENABLE", "==", 1);
            TriggerEffect_GrantResources(4, "food", ResPackageSize);
            TriggerEffect_GrantResources(4, "gold", ResPackageSize);
            TriggerEffect_GrantResources(4, "stone", ResPackageSize);
            TriggerEffect_GrantResources(4, "wood", ResPackageSize);

        // A looping trigger: once the naval event is set, player 4 gains 100 wood every 5 seconds.
        CreateTrigger("P4_WOOD_TICKER", true, false, true, 2, false, false);
            TriggerCondition_QuestVarCheck("P2_EVENT_NAVAL_ENABLE", "==", 1);
            TriggerCondition_Timer(ResFreq);
                TriggerEffect_GrantResources(4, "wood", 100);

        //start the Transport Finale, passing game option info
        TransportFinale(IsREPEAT, IsELITE, IsLEGENDARY);
    }

    /// <summary>
    /// Re-arms a camp that FactoryDisabler parked at 2 once its event variable is set. It has no
    /// effect if the camp was never parked.
    /// </summary>
    public void FactoryEnabler(string strQV, string strEventQV) {
        // If event QV is active (player has built Navy in P2_Food_Quest),then set the Qest Var to 0 so the camp can be activated.
        RandomMap.CreateTrigger("CUSTOM_QV_ENABLE_" + strQV + "_" + m_CurrentTriggerIndex);
            TriggerCondition_QuestVarCheck(strEventQV, "==", 1);
            TriggerCondition_QuestVarCheck(strQV, "==", 2);
            TriggerEffect_QuestVarSet(strQV, 0);
        m_CurrentTriggerIndex += 1;
    }

    /// <summary>
    /// Fires once. It moves a variable from 0 to 2 so the camp's "== 0" spawn condition fails until
    /// the enabler resets it.
    /// </summary>
    public void FactoryDisabler(string strQV) {
        // set the QV to 2, Core_MakeCamp has an idle test at 0.
        CreateTrigger("CUSTOM_QV_DISABLE_" + strQV + "_" + m_CurrentTriggerIndex, true, true);
            TriggerCondition_QuestVarCheck(strQV, "==", 0);
            TriggerEffect_QuestVarSet(strQV, 2);
        m_CurrentTriggerIndex += 1;
    }

    /// <summary>
    /// Takes meters and returns a map fraction, the form the camp placement expects.
    /// </summary>
    float XLoc(int locationX) {
        return XMetersToFraction(locationX);
    }
    float ZLoc(int locationZ) {
        return ZMetersToFraction(locationZ);
    }

    void TransportFinale(bool bIsRepeatable, bool bIsElite, bool bIsLegendary) {

        // Twenty landing points. Entry i pairs with transport army i and troop army i, so the list
        // length must match the 20 armies created below.
        List<string> transportLocEnd = new List<string>();
        transportLocEnd.Add(GetTriggerLocationString(282,499));
        transportLocEnd.Add(GetTriggerLocationString(283,507));
        transportLocEnd.Add(GetTriggerLocationString(288,514));
        transportLocEnd.Add(GetTriggerLocationString(342,511));
        transportLocEnd.Add(GetTriggerLocationString(349,512));
        transportLocEnd.Add(GetTriggerLocationString(357,513));
        transportLocEnd.Add(GetTriggerLocationString(364,519));
        transportLocEnd.Add(GetTriggerLocationString(404,533));
        transportLocEnd.Add(GetTriggerLocationString(411,555));
        transportLocEnd.Add(GetTriggerLocationString(420,556));
        transportLocEnd.Add(GetTriggerLocationString(428,556));
        transportLocEnd.Add(GetTriggerLocationString(437,556));
        transportLocEnd.Add(GetTriggerLocationString(448,556));
        transportLocEnd.Add(GetTriggerLocationString(457,555));
        transportLocEnd.Add(GetTriggerLocationString(561,476));
        transportLocEnd.Add(GetTriggerLocationString(557,467));
        transportLocEnd.Add(GetTriggerLocationString(554,458));
        transportLocEnd.Add(GetTriggerLocationString(550,448));
        transportLocEnd.Add(GetTriggerLocationString(546,402));
        transportLocEnd.Add(GetTriggerLocationString(544,393));

        // Not referenced by any of the finale triggers below.
        string transportLocEndMid = GetTriggerLocationString(434,510);

        //get bldg and unit props for buildings and enemy units with county restrictions
        List<string> unitPropsP1 = UtilsCH_GetAllMilitaryUnits(1);

        List<string> transportDeploys = new List <string>();
        float transportLocX = 413;
        float transportLocZ = 612;
        List <int> TransportArmyGroups = new List <int>();
        List <int> TroopArmyGroups = new List <int>();
        List <string> enemyMilitary = UtilsCH_GetAllMilitaryUnits(6);

        // Builds 20 transport and troop armies with their start points. The first 15 start along z
        // = 609 with x = 413 + 13i, for example i = 14 gives x = 595. The last 5 start along x =
        // 609 with z = 612 - 15(i - 13), running from 582 at i = 15 down to 522 at i = 19.
        for (int i = 0; i < 20; i++) {
            TransportArmyGroups.Add(CreateArmy(6, "P6_Transport_Army_" + i));
            TroopArmyGroups.Add(CreateArmy(6, "P6_Land_Army_" + i));
            if (i <= 14) {
                transportDeploys.Add(GetTriggerLocationString(transportLocX + (13 * i), 609));
            } else {
                transportDeploys.Add(GetTriggerLocationString(609, transportLocZ - (15 * (i- 13))));
            }
        }

        // Fires once on DEPLOY_SHIPS. It spawns one utility boat per army, sends each to its
        // landing point, then raises BoatsComing for the revealers.
        CreateTrigger("P6_CreateTransport", true, true, false, 4, false, true);
            TriggerCondition_QuestVarCheck("DEPLOY_SHIPS", "==", 1);
            for (int i = 0; i < 20; i++)
            {
                TriggerEffect_ArmyDeploy(6, TransportArmyGroups[i], "No_Civ_UtilityBoat", transportDeploys[i], 1, "false");
                TriggerEffect_ArmyMove(6, TransportArmyGroups[i], transportLocEnd[i], "false");
            }
            TriggerEffect_QuestVarSet("BoatsComing", 1);

        //send Revealers
        CreateTrigger("RevealBoats_1", true, true, false, 3, false, false);
            for (int i = 0; i < 20; i++)
            {
                TriggerCondition_QuestVarCheck("BoatsComing", "==", 1);
                    TriggerCondition_Timer(29);
                TriggerEffect_UnitCreate(1, "Qst_RevealerSmall", transportLocEnd[i]);
            }
        CreateTrigger("RevealBoats_2", true, true, false, 3, false, false);
            for (int i = 0; i < 20; i++)
            {
                TriggerCondition_QuestVarCheck("BoatsComing", "==", 1);
                    TriggerCondition_Timer(35);
                TriggerEffect_UnitCreate(1, "Qst_RevealerSmall", transportLocEnd[i]);
            }

        //define leftover garrison emergency meeting points by moving garrison last 10 troops to it on garrison not garrisoned event
        string GarrisonMeetingSpot = GetTriggerLocationString(512,494);

        // Troops per boat rise with the mode. The checks do not use else, so the last matching
        // flag wins: legendary gives 5, elite 4, repeat 3, and the default is 2.
        int LastTroopVal = 2;
        if (bIsRepeatable) {
            LastTroopVal = 3;
        }
        if (bIsElite) {
            LastTroopVal = 4;
        }
        if (bIsLegendary) {
            LastTroopVal = 5;
        }

        //loop through transportLocEND which allows each location to act independently??
        for (int i = 0; i < transportLocEnd.Count; i++)
        {
            // One trigger per landing point, so each boat unloads on its own arrival, within 6 of
            // its point.
            CreateTrigger("P6_TransportDrop_" + i, true, true, false, 3, false, false);

            TriggerCondition_ArmyDistanceToPoint(6, TransportArmyGroups[i], transportLocEnd[i], "<=", 6);
                //select a unit from P6 land units to drop
                //then feed it the army move to offload
                int randomTroop = RandomMap.RandInt(0, enemyMilitary.Count-1);
                while (enemyMilitary[randomTroop].Contains("Shp") || enemyMilitary[randomTroop].Contains("Chief") || enemyMilitary[randomTroop].Contains("Sie"))
                {
                    randomTroop = RandomMap.RandInt(0, enemyMilitary.Count-1);
                }
                // Every boat lands LastTroopVal units of the same type.
                TriggerEffect_ArmyDeploy(6, TroopArmyGroups[i], enemyMilitary[randomTroop], transportLocEnd[i], LastTroopVal, "false");

                //add a chief in middle boat
                if (i == 3) {
                    // Only boat index 3 also carries one chief.
                    TriggerEffect_ArmyDeploy(6, TroopArmyGroups[i], "No_Inf_Chief", transportLocEnd[i], 1, "false");
                }
                // Landed troops attack-move to the shared meeting spot.
                TriggerEffect_ArmyMove(6, TroopArmyGroups[i], GarrisonMeetingSpot, "true");
        }

        //add a final nerf to P6 Military if not legendary by nerfing HP
        if (!bIsLegendary) {
            CreateTrigger("Finale_Nerf", true, true, false, 4, false, false);
                for (int i = 0; i < enemyMilitary.Count; i++)
                {
                    if (!enemyMilitary[i].Contains("Shp")) {
                        TriggerEffect_ModifyProtounit(6, enemyMilitary[i], ModifyProtoUnitFields.Hitpoints, 0.6f, "Percentage");
                    }
                }
        }
    }


    /// <summary>
    /// Builds a spawner camp at a random spot in an area. It returns the spawn trigger id, or -1
    /// when the area or factory unit is missing.
    /// </summary>
    int Core_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, int nPredefinedArmyID) {
        if (spawnArea == null || string.IsNullOrEmpty(strFactoryUnit))
        {
            return -1;
        }

        // Define Variables
        float campX;
        float campZ;
        string debugPrefix = "UtilsCA_CAMPA_";
        string bSetAttackMove = "true";
        string campTrigger;
        int moveTrigger = -1;
        // Set when bForceArmy is set; the move trigger below then chains into the loop trigger.
        int moveLoopTrigger = -1;
        int spawnTrigger = -1;
        // -1 means no predefined army was given, so a new deploy army is created.
        int deployArmyID = nPredefinedArmyID;

        // deployment army setup
        if (deployArmyID == -1)                  // added -1 return to create new army. should be a way to pass a new predefined army this way, or just use a conditional
        {
            deployArmyID = CreateArmy(playerID, debugPrefix + m_CurrentCampIndex + "_ARMY_DEPLOY");
        }

        // create and add factory object
        ObjectDef factoryObject = new ObjectDef(debugPrefix + m_CurrentCampIndex + "_FACTORY");
        factoryObject.AddItem(strFactoryUnit, 1, 0);
        factoryObject.AddToClass(cSpawnerClass);

        // if a distance to edge constraint is included, set to factory object
        if (nEdgeDist > 0) {
            // Create edge distance constraint.
            Constraint factoryEdgeConstraint = new EdgeDistanceConstraint(debugPrefix + m_CurrentCampIndex + "_EDGE", spawnArea, nEdgeDist);
            // below is basically what AddAreaConstraint in AOM does.
            factoryObject.AddConstraint(factoryEdgeConstraint);

        }

        // if the distance to spawner class is included, set to factory object
        if (nClassDist > 0) {
            // Create class distance constraint.
            Constraint factoryClassConstraint = new ClassDistanceConstraint(debugPrefix + m_CurrentCampIndex + "_CLASS", cSpawnerClass, nClassDist);
            factoryObject.AddConstraint(factoryClassConstraint);
        }

        // place the factory and get the location
        factoryObject.PlaceInArea(playerID, spawnArea, 1);
        // The camp location comes from the placed unit's actual position, because the area
        // placement picks the spot.
        GetUnitPosition(factoryObject.GetUnitPlacedOfPlayer(playerID), out campX, out campZ);         // this is probably the immportant one????
        campTrigger = GetTriggerLocationString(campX, campZ);
        // get army
        int spawnArmyID = CreateArmy(playerID, debugPrefix + m_CurrentCampIndex + "_ARMY_SPAWN");
        // load the spawn factory object into the army that will
        AddUnitsToArmy(playerID, spawnArmyID, factoryObject.mID);

        // Check grouping flag
        if (!string.IsNullOrEmpty(strCampGrouping)) {
            // add grouping to supporting class.. oddly this has nothing to do with the spawning.
            UtilsAH_AddGrouping(playerID, strCampGrouping, campX + offsetX, campZ + offsetZ, debugPrefix, m_CurrentCampIndex, bRotate);
        }
        //////////////////////////////////////////////////////////////////////////
        // =====  Attack-Move/Normal-Move Setup
        //////////////////////////////////////////////////////////////////////////

        // If target specified, add loop trigger so that attacking army always returns.
        if (!string.IsNullOrEmpty(strTargetLoc)) {
            // force army to attack, this also catches when the user sets to false but still wants to ensure a target... this ignores user wish and forces attack-move
            if (bForceArmy) {
                // create control trigger and set to run after 19 seconds
                moveLoopTrigger = CreateTrigger(debugPrefix + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
                TriggerCondition_Timer(19);
                // Update army. Send the new spawn units to go to the waypoint!
                TriggerEffect_ArmyMove(playerID, deployArmyID, strTargetLoc, "true");
            }

            // CREATE NEW TRIGGER FOR USER MOVE TO TARGET instead of reusing the same one with condition updates.
            moveTrigger = CreateTrigger(debugPrefix + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
            // Update army. Send the new spawned units to go to the waypoint!
            TriggerEffect_ArmyMove(playerID, deployArmyID, strTargetLoc, "true", moveLoopTrigger);
        }

        // Create and add spawn trigger to class
        spawnTrigger = CreateTrigger(debugPrefix + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);
        // Add timer test condition, spawn interval
        TriggerCondition_Timer(nSpawnInterval);

        // Check if we need to wait for army to return first, effect can --only-- filter down to the spawned army if you set an area at the spawn location. Otherwise doing some magic here to only get the new units.
        if (spawnArmyID > -1) {
            // Spawning waits until the army holding the factory is within 10 of the camp point.
            TriggerCondition_ArmyDistanceToPoint(playerID, spawnArmyID, campTrigger, "<", 10);
        }

        //Check player max unit count, in core_makecamp.
        if (MaintainCount > 0) {
            // Allows a spawn while the unit count is at or below MaintainCount, so the count can
            // reach MaintainCount + 1.
            TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<=", MaintainCount);
        }
        

        // Check if Deploy is disabled via Quest Var
        if (!string.IsNullOrEmpty(strReqQuestVar)) {
            // The camp pauses whenever its quest variable is not 0. This is what the disabler
            // relies on.
            TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
        }

        // Check max pop
        TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);

        //stops units from making in completed camps on resign
        TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

        // Finally... deploy the units
        TriggerEffect_ArmyDeploy(playerID, deployArmyID, strDeployUnit, campTrigger, 1, bSetAttackMove);

        // Fire user-specified trigger
        if (moveTrigger > -1) {
            TriggerEffect_FireEvent(moveTrigger);
        }

        // Handle delay with dummy trigger
        if (nStartDelay > 0) {
            // This deactivates the spawn trigger just created. The start trigger then fires it
            // after the delay.
            SetTriggerActive(false);
            CreateTrigger(debugPrefix + m_CurrentCampIndex + "_TRIGGER_START", true, false);
            TriggerCondition_Timer(nStartDelay);
            TriggerEffect_FireEvent(spawnTrigger);
        }

        //error correction for camp index
        m_CurrentCampIndex += 1;
        return spawnTrigger;
    }

    /// <summary>
    /// Variant that places the factory at a given location. If strFactoryUnit is empty, no factory
    /// is placed and the location is taken as given.
    /// </summary>
    int Core_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints, float minFactoryDistance, float maxFactoryDistance, float nLoopDelay, int nPredefinedArmyID)
    {
        // Define Variables
        float campX;
        float campZ;
        string debugPrefix = "UtilsCA_CAMPL_";
        string bSetAttackMove = "true";
        string campTrigger;
        int moveTrigger = -1;
        // Stays -1 unless bForceArmy is set. In that case the move trigger below chains into the
        // loop trigger.
        int moveLoopTrigger = -1;
        int spawnTrigger = -1;
        // Stays -1 without a factory, which also skips the return-to-camp condition.
        int spawnArmyID = -1;
        int deployArmyID = nPredefinedArmyID;

        // deployment army setup
        if (deployArmyID == -1)
        {
            deployArmyID = CreateArmy(playerID, debugPrefix + m_CurrentCampIndex + "_ARMY_DEPLOY");
        }

        // if a desired units is input, make an object containing the unit
        if (!string.IsNullOrEmpty(strFactoryUnit)) {
            // create and add factory object
            ObjectDef factoryObject = new ObjectDef(debugPrefix + m_CurrentCampIndex + "_FACTORY");
            factoryObject.AddItem(strFactoryUnit, 1, 0);           
            // add the factory to the objects class
            factoryObject.SetMinDistance(minFactoryDistance);
            factoryObject.SetMaxDistance(maxFactoryDistance);
            factoryObject.AddToClass(cSpawnerClass);

            // if any constraints provided then add them to the class as well
            if (factoryConstraints != null) {
                foreach (Constraint constraint in factoryConstraints) {
                    factoryObject.AddConstraint(constraint);
                }
            }

            // place the factory
            factoryObject.PlaceAtLoc(playerID, locX, locZ, 1);
            // Get the unit position from the placed unit (already converted to meters)
            GetUnitPosition(factoryObject.GetUnitPlacedOfPlayer(playerID), out campX, out campZ);
            campTrigger = GetTriggerLocationString(campX, campZ);

            // get army
            spawnArmyID = CreateArmy(playerID, debugPrefix + m_CurrentCampIndex + "_ARMY_SPAWN");
            // load the spawn factory object into the army that will be locked to the trigger point to see when it has been pumped out.
            AddUnitsToArmy(playerID, spawnArmyID, factoryObject.mID);
        }
        // if the factory unit is not specified, assume the location has been generated and defined
        else {
            // Converts the fractions to meters so both branches give campTrigger in meters.
            campX = XFractionToMeters(locX);
            campZ = ZFractionToMeters(locZ);
            campTrigger = GetTriggerLocationString(campX, campZ);
        }
        // Check grouping flag
        if (!string.IsNullOrEmpty(strCampGrouping)) {
            // add grouping to supporting class.. oddly this has nothing to do with the spawning.
            UtilsAH_AddGrouping(playerID, strCampGrouping, campX + offsetX, campZ + offsetZ, debugPrefix, m_CurrentCampIndex, bRotate);
        }
        //////////////////////////////////////////////////////////////////////////
        // =====  Attack-Move/Normal-Move Setup
        //////////////////////////////////////////////////////////////////////////

       // If target specified, add loop trigger so that attacking army always returns.
        if (!string.IsNullOrEmpty(strTargetLoc)) {
            // force army to attack, this also catches when the user sets to false but still wants to ensure a target... this ignores user wish and forces attack-move
            if (bForceArmy) {
                // create control trigger and set to run after specified sleep interval
                moveLoopTrigger = CreateTrigger(debugPrefix + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
                TriggerCondition_Timer(nLoopDelay);

                // Update army. Send the new spawn units to go to the waypoint!
                TriggerEffect_ArmyMove(playerID, deployArmyID, strTargetLoc, "true");
            }

            // CREATE NEW TRIGGER FOR USER MOVE TO TARGET instead of reusing the same one with condition updates.
            moveTrigger = CreateTrigger(debugPrefix + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
            // Update army. Send the new spawned units to go to the waypoint!
            TriggerEffect_ArmyMove(playerID, deployArmyID, strTargetLoc, "true", moveLoopTrigger);
        }

        // Create and add spawn trigger to class
        spawnTrigger = CreateTrigger(debugPrefix + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);

        // Spawn intervals of 5 seconds or less get trigger priority 4.
        if (nSpawnInterval <= 5) {
            // sets the priority set 4 when factory interval is below 5, this triggers sooner without packaging further seconds onto the camp. only alters execution when placed.
            RandomMap.SetTriggerPriority(4);
        }

        // Add timer test condition, spawn interval
        TriggerCondition_Timer(nSpawnInterval);

        // Check if we need to wait for army to return first, effect can --only-- filter down to the spawned army if you set an area at the spawn location. Otherwise doing some magic here to only get the new units.
        if (spawnArmyID > -1) {
            TriggerCondition_ArmyDistanceToPoint(playerID, spawnArmyID, campTrigger, "<", 10);
        }

        //Check player max unit count, in core_makecamp.
        if (MaintainCount > 0)
        {
            // Strictly below MaintainCount here, unlike the "<=" test in the area variant.
            TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
        }

        // Check if Deploy is disabled via Quest Var
        if (!string.IsNullOrEmpty(strReqQuestVar)) {
            TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
        }

        // Check max pop
        TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);

        TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

        // Finally... deploy the units
        TriggerEffect_ArmyDeploy(playerID, deployArmyID, strDeployUnit, campTrigger, 1, bSetAttackMove);

        // Fire user-specified move trigger once after deployment (aka first move)
        if (moveTrigger > -1) {
            TriggerEffect_FireEvent(moveTrigger);
        }

        // Handle delay with dummy trigger
        if (nStartDelay > 0) {
            // if there is a StartDelay, then deactivate the trigger and only fire it after the delay.
            SetTriggerActive(false);
            CreateTrigger(debugPrefix + m_CurrentCampIndex + "_TRIGGER_START", true, false);
            TriggerCondition_Timer(nStartDelay);
            TriggerEffect_FireEvent(spawnTrigger);
        }
        
        //error correction for camp index
        m_CurrentCampIndex += 1;
        return spawnTrigger;
    }
    #endregion

}
