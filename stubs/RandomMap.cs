// Stand-in for the game engine's map host: not the engine. It gives a map script the members it
// calls and records what the script builds (status, terrain, units, armies, triggers) so that the
// host side can read a run. Nothing is drawn, simulated or checked by it.
//
// Scenario file read by InitializeFromScenario: plain text, one entry a line, words split by
// spaces, blank lines skipped.
//   size X Z                        the map size in meters
//   player N human|ai unitType ...  player N, human or computer, and the unit types it has
//   object N unitType X Z           an external object of player N at X,Z meters
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public class TerrainData { }
public class AnimalCollective { }
public enum TerrainPickerRegionType { }
public enum ModifyProtoUnitFields { Hitpoints, MeleeDamage, RangedDamage }

public class Class
{
    public string mName;
    public List<int> mUnits = new List<int>();
    public Class(string strName) { mName = strName; }
}

public class Area { }

// Constraints and placement distances are taken and not honoured: the stand-in places at the spot asked.
public class Constraint { }

public class ClassDistanceConstraint : Constraint
{
    public ClassDistanceConstraint(string strName, Class cClass, float nDistance) { }
}

public class EdgeDistanceConstraint : Constraint
{
    public EdgeDistanceConstraint(string strName, Area area, float nDistance) { }
}

public class PlacedUnit
{
    public int mID;
    public int mPlayer;
    public string mType;
    public float mX;
    public float mZ;
    public int mObjectDefID;
}

public class Army
{
    public int mPlayer;
    public string mName;
    public List<int> mUnits = new List<int>();
}

public class Trigger
{
    public string mName;
    public bool mActive;
    public bool mRunImmediately;
    public bool mLoop;
    public int mPriority;
    public bool mExtraFlag1;
    public bool mExtraFlag2;
    public List<string> mConditions = new List<string>();
    public List<string> mEffects = new List<string>();
}

public class ObjectDef
{
    public int mID;
    public string mName;
    List<KeyValuePair<string, int>> m_Items = new List<KeyValuePair<string, int>>();
    List<Class> m_Classes = new List<Class>();
    List<PlacedUnit> m_Placed = new List<PlacedUnit>();

    public ObjectDef(string strName) {
        mName = strName;
        mID = RandomMap.NextObjectDefID();
    }

    public void AddItem(string strUnitType, int nCount, float nClusterDistance) {
        m_Items.Add(new KeyValuePair<string, int>(strUnitType, nCount));
    }

    public void AddToClass(Class cClass) { m_Classes.Add(cClass); }
    public void AddConstraint(Constraint constraint) { }
    public void SetMinDistance(float nDistance) { }
    public void SetMaxDistance(float nDistance) { }

    public void PlaceAtLoc(int playerID, float xFraction, float zFraction, int nCount = 1) {
        for (int n = 0; n < nCount; n++) {
            foreach (KeyValuePair<string, int> item in m_Items) {
                for (int k = 0; k < item.Value; k++) {
                    PlacedUnit unit = RandomMap.PlaceUnit(playerID, item.Key, RandomMap.XFractionToMeters(xFraction), RandomMap.ZFractionToMeters(zFraction), mID);
                    m_Placed.Add(unit);
                    m_Classes.ForEach(c => c.mUnits.Add(unit.mID));
                }
            }
        }
    }

    // The stand-in's areas have no shape, so a spot on the map is drawn at random.
    public void PlaceInArea(int playerID, Area area, int nCount) {
        PlaceAtLoc(playerID, RandomMap.RandInt(0, 1000) / 1000.0f, RandomMap.RandInt(0, 1000) / 1000.0f, nCount);
    }

    public int GetUnitPlaced(int nIndex) { return m_Placed[nIndex].mID; }

    public int GetUnitPlacedOfPlayer(int playerID) {
        PlacedUnit unit = m_Placed.FirstOrDefault(u => u.mPlayer == playerID);
        return unit == null ? -1 : unit.mID;
    }
}

public abstract class RandomMap
{
    // Filled by the host side: script input name to its text.
    public static Dictionary<string, string> Inputs = new Dictionary<string, string>();

    public static string Status;
    public static float StatusProgress;
    public static string Terrain;
    public static bool SkipBeautify;
    public static List<PlacedUnit> Units = new List<PlacedUnit>();
    public static List<Army> Armies = new List<Army>();
    public static List<Trigger> Triggers = new List<Trigger>();

    static float m_SizeX;
    static float m_SizeZ;
    static Dictionary<int, bool> m_PlayerHuman = new Dictionary<int, bool>();
    static Dictionary<int, List<string>> m_PlayerUnitTypes = new Dictionary<int, List<string>>();
    static List<string[]> m_ExternalObjects = new List<string[]>();
    static int m_CurrentTrigger = -1;
    static int m_NextObjectDefID = 0;
    static Random m_Random = new Random();

    // A new script starts a new map: all that was recorded is forgotten, the inputs stay.
    protected RandomMap() {
        Status = null;
        StatusProgress = 0;
        Terrain = null;
        SkipBeautify = false;
        Units.Clear();
        Armies.Clear();
        Triggers.Clear();
        m_SizeX = 0;
        m_SizeZ = 0;
        m_PlayerHuman.Clear();
        m_PlayerUnitTypes.Clear();
        m_ExternalObjects.Clear();
        m_CurrentTrigger = -1;
        m_NextObjectDefID = 0;
    }

    public abstract void Main();

    public static T VariableGet<T>(string strName, T defaultValue) {
        string strValue;
        if (!Inputs.TryGetValue(strName, out strValue)) {
            return defaultValue;
        }
        return (T)Convert.ChangeType(strValue, typeof(T), CultureInfo.InvariantCulture);
    }

    public static void SetStatusText(string strText, float nProgress) {
        Status = strText;
        StatusProgress = nProgress;
    }

    public static void GetTerrain(string strName) { Terrain = strName; }
    public static void SetSkipBeautify(bool bSkip) { SkipBeautify = bSkip; }

    public static void InitializeFromScenario(string strFile) {
        foreach (string strLine in File.ReadAllLines(strFile)) {
            string[] words = strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) {
                continue;
            }
            switch (words[0]) {
                case "size":
                    m_SizeX = Number(words[1]);
                    m_SizeZ = Number(words[2]);
                    break;
                case "player":
                    m_PlayerHuman[int.Parse(words[1])] = words[2] == "human";
                    m_PlayerUnitTypes[int.Parse(words[1])] = words.Skip(3).ToList();
                    break;
                case "object":
                    m_ExternalObjects.Add(words);
                    break;
                default:
                    throw new FormatException("Unknown scenario line: " + strLine);
            }
        }
    }

    public static void PlaceExternalObjects(Class cClass) {
        foreach (string[] words in m_ExternalObjects) {
            PlacedUnit unit = PlaceUnit(int.Parse(words[1]), words[2], Number(words[3]), Number(words[4]), -1);
            cClass.mUnits.Add(unit.mID);
        }
    }

    public static bool IsPlayerHuman(int playerID) {
        return m_PlayerHuman.GetValueOrDefault(playerID);
    }

    public static List<string> GetPlayerUnitTypes(int playerID) {
        return new List<string>(m_PlayerUnitTypes.GetValueOrDefault(playerID, new List<string>()));
    }

    public static float XMetersToFraction(float nMeters) { return nMeters / m_SizeX; }
    public static float ZMetersToFraction(float nMeters) { return nMeters / m_SizeZ; }
    public static float XFractionToMeters(float nFraction) { return nFraction * m_SizeX; }
    public static float ZFractionToMeters(float nFraction) { return nFraction * m_SizeZ; }

    public static string GetTriggerLocationString(float x, float z) {
        return Show(x) + ",0," + Show(z);
    }

    public static int RandInt(int nMin, int nMax) { return m_Random.Next(nMin, nMax + 1); }

    public static int NextObjectDefID() { return m_NextObjectDefID++; }

    public static PlacedUnit PlaceUnit(int playerID, string strUnitType, float x, float z, int nObjectDefID) {
        PlacedUnit unit = new PlacedUnit { mID = Units.Count, mPlayer = playerID, mType = strUnitType, mX = x, mZ = z, mObjectDefID = nObjectDefID };
        Units.Add(unit);
        return unit;
    }

    public static void PlaceGrouping(string strName, int playerID, string strGrouping, float xFraction, float zFraction, Class cClass, bool bRotate) {
        PlacedUnit unit = PlaceUnit(playerID, strGrouping, XFractionToMeters(xFraction), ZFractionToMeters(zFraction), -1);
        cClass.mUnits.Add(unit.mID);
    }

    public static void GetUnitPosition(int unitID, out float x, out float z) {
        PlacedUnit unit = Units.First(u => u.mID == unitID);
        x = unit.mX;
        z = unit.mZ;
    }

    public static int CreateArmy(int playerID, string strName) {
        Armies.Add(new Army { mPlayer = playerID, mName = strName });
        return Armies.Count - 1;
    }

    public static void AddUnitsToArmy(int playerID, int armyID, int nObjectDefID) {
        Armies[armyID].mUnits.AddRange(Units.Where(u => u.mObjectDefID == nObjectDefID && u.mPlayer == playerID).Select(u => u.mID));
    }

    public static int CreateTrigger(string strName, bool bActive = true, bool bRunImmediately = false, bool bLoop = false, int nPriority = 3, bool bExtraFlag1 = false, bool bExtraFlag2 = false) {
        Triggers.Add(new Trigger { mName = strName, mActive = bActive, mRunImmediately = bRunImmediately, mLoop = bLoop, mPriority = nPriority, mExtraFlag1 = bExtraFlag1, mExtraFlag2 = bExtraFlag2 });
        m_CurrentTrigger = Triggers.Count - 1;
        return m_CurrentTrigger;
    }

    public static void SwitchToTrigger(int triggerID) { m_CurrentTrigger = triggerID; }
    public static void SetTriggerActive(bool bActive) { Triggers[m_CurrentTrigger].mActive = bActive; }
    public static void SetTriggerPriority(int nPriority) { Triggers[m_CurrentTrigger].mPriority = nPriority; }

    public static void TriggerCondition_QuestVarCheck(string strQV, string strOp, int nValue) { Condition("QuestVarCheck", strQV, strOp, nValue); }
    public static void TriggerCondition_Timer(float nSeconds) { Condition("Timer", nSeconds); }
    public static void TriggerCondition_ArmyDistanceToPoint(int playerID, int armyID, string strLoc, string strOp, float nDistance) { Condition("ArmyDistanceToPoint", playerID, armyID, strLoc, strOp, nDistance); }
    public static void TriggerCondition_PlayerUnitCount(int playerID, string strUnitType, string strOp, int nCount) { Condition("PlayerUnitCount", playerID, strUnitType, strOp, nCount); }
    public static void TriggerCondition_PlayerPopulation(int playerID, string strOp, int nCount) { Condition("PlayerPopulation", playerID, strOp, nCount); }

    public static void TriggerEffect_QuestVarSet(string strQV, int nValue) { Effect("QuestVarSet", strQV, nValue); }
    public static void TriggerEffect_ArmyDeploy(int playerID, int armyID, string strUnitType, string strLoc, int nCount, string strAttackMove) { Effect("ArmyDeploy", playerID, armyID, strUnitType, strLoc, nCount, strAttackMove); }
    public static void TriggerEffect_ArmyMove(int playerID, int armyID, string strLoc, string strAttackMove, int nArrivalTrigger = -1) { Effect("ArmyMove", playerID, armyID, strLoc, strAttackMove, nArrivalTrigger); }
    public static void TriggerEffect_ChangeName(int unitID, int nStringID) { Effect("ChangeName", unitID, nStringID); }
    public static void TriggerEffect_ArmyChangeName(int playerID, int armyID, int nStringID) { Effect("ArmyChangeName", playerID, armyID, nStringID); }
    public static void TriggerEffect_GrantResources(int playerID, string strResource, int nAmount) { Effect("GrantResources", playerID, strResource, nAmount); }
    public static void TriggerEffect_UnitCreate(int playerID, string strUnitType, string strLoc) { Effect("UnitCreate", playerID, strUnitType, strLoc); }
    public static void TriggerEffect_FireEvent(int triggerID) { Effect("FireEvent", triggerID); }
    public static void TriggerEffect_ModifyProtounit(int playerID, string strUnitType, ModifyProtoUnitFields field, float nValue, string strMode) { Effect("ModifyProtounit", playerID, strUnitType, field, nValue, strMode); }
    public static void TriggerEffect_ForbidUnit(int playerID, string strUnitType) { Effect("ForbidUnit", playerID, strUnitType); }
    public static void TriggerEffect_SetTechStatus(int playerID, int techID, int nStatus) { Effect("SetTechStatus", playerID, techID, nStatus); }

    static void Condition(string strName, params object[] args) { Triggers[m_CurrentTrigger].mConditions.Add(Line(strName, args)); }
    static void Effect(string strName, params object[] args) { Triggers[m_CurrentTrigger].mEffects.Add(Line(strName, args)); }

    static string Line(string strName, object[] args) {
        return strName + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a is float ? Show((float)a) : a.ToString())) + ")";
    }

    static string Show(float nValue) { return nValue.ToString("0.###", CultureInfo.InvariantCulture); }
    static float Number(string strText) { return float.Parse(strText, CultureInfo.InvariantCulture); }
}
