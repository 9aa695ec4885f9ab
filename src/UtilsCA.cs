using System;
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
    /// <summary>
    /// Camp at a given location that always sends its army on to the target, re-sending it on the
    /// 19 second loop of Core_MakeCampInArea. It returns the spawn trigger id.
    /// </summary>
    int UtilsCA_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ, string strReqQuestVar, int MaintainCount) {
        return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, true, cSpawnerClass, locX, locZ, null, 0, 0, false, strReqQuestVar, MaintainCount, null, 0, 0, 19, -1);
    }
}
