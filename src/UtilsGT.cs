using System;

public partial class RMScript : RandomMap
{
    /// <summary>
    /// The player's tier, the capped player level divided by the levels per tier.
    /// </summary>
    int _gtCurrentPlayerTier;

    void UtilsGT_PreInit() {
        int nPlayerLevel = Math.Min(VariableGet("playerLevel", _gtStartingPlayerLevel), _gtMaxPlayerLevel);
        _gtCurrentPlayerTier = nPlayerLevel / _gtLevelsPerTier;
    }

    /// <summary>
    /// Fires once at start: publishes the tier as a quest variable and sets the nugget guardians to
    /// the tier's row, counted from the starting level's tier.
    /// </summary>
    void UtilsGT_Init() {
        int nRow = Math.Clamp(_gtCurrentPlayerTier - _gtStartingPlayerLevel / _gtLevelsPerTier, 0, _gtNuggetHp.Length - 1);
        CreateTrigger("UtilsGT_PLAYER_TIER_" + _gtCurrentTrackingIndex, true, true);
            TriggerEffect_QuestVarSet(_gtPlayerTier, _gtCurrentPlayerTier);
            UtilsGT_SetNuggetStats(nRow);
        _gtCurrentTrackingIndex += 1;
    }

    void makeNuggetsLegendary() {
        CreateTrigger("UtilsGT_NUGGETS_LEGENDARY_" + _gtCurrentTrackingIndex, true, true);
            UtilsGT_SetNuggetStats(_gtNuggetHp.Length - 1);
        _gtCurrentTrackingIndex += 1;
    }

    /// <summary>
    /// Adds to the current trigger the row's stats for each of Gaia's military unit types.
    /// </summary>
    void UtilsGT_SetNuggetStats(int nRow) {
        foreach (string strUnit in UtilsCH_GetAllMilitaryUnits(0)) {
            TriggerEffect_ModifyProtounit(0, strUnit, ModifyProtoUnitFields.Hitpoints, _gtNuggetHp[nRow], "Absolute");
            TriggerEffect_ModifyProtounit(0, strUnit, ModifyProtoUnitFields.MeleeDamage, _gtNuggetMeleeDps[nRow], "Absolute");
            TriggerEffect_ModifyProtounit(0, strUnit, ModifyProtoUnitFields.RangedDamage, _gtNuggetRangedDps[nRow], "Absolute");
        }
    }
}
