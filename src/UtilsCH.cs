using System;
using System.Collections.Generic;
using System.Linq;

public partial class RMScript : RandomMap
{
    /// <summary>
    /// Unit type names read Civ_Part_Name; these second parts mark the military types.
    /// </summary>
    static readonly string[] m_MilitaryParts = { "Inf", "Cav", "Arc", "Sie", "Shp" };

    List<string> UtilsCH_GetAllMilitaryUnits(int playerID) {
        return GetPlayerUnitTypes(playerID).Where(strUnit => m_MilitaryParts.Contains(strUnit.Split('_').ElementAtOrDefault(1))).ToList();
    }

    /// <summary>
    /// Fires once at start and forbids the player every unit type whose name ends with the suffix.
    /// </summary>
    void UtilsCH_ForbidUnitTypeBySuffix(int playerID, string strSuffix) {
        CreateTrigger("UtilsCH_FORBID_" + strSuffix + "_" + m_CurrentCHTriggerIndex, true, true);
            foreach (string strUnit in GetPlayerUnitTypes(playerID).Where(strUnit => strUnit.EndsWith(strSuffix))) {
                TriggerEffect_ForbidUnit(playerID, strUnit);
            }
        m_CurrentCHTriggerIndex += 1;
    }
}
