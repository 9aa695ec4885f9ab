using System;

public partial class RMScript : RandomMap
{
    /// <summary>
    /// Fires once at start and makes every champion age tech of every tech line active for the
    /// player.
    /// </summary>
    void UtilsCT_makePlayerLegendary(int playerID) {
        CreateTrigger("UtilsCT_LEGENDARY_P" + playerID + "_" + m_CurrentCTTriggerIndex, true, true);
            for (int nLine = 0; nLine < m_TechData_ChampionAge.GetLength(0); nLine++) {
                for (int nAge = 0; nAge < m_TechData_ChampionAge.GetLength(1); nAge++) {
                    TriggerEffect_SetTechStatus(playerID, m_TechData_ChampionAge[nLine, nAge], m_TechStatusActive);
                }
            }
        m_CurrentCTTriggerIndex += 1;
    }
}
