using System;

public partial class RMScript : RandomMap
{
    /// <summary>
    /// Places a grouping for the player at a point in meters, in the player grouping class.
    /// </summary>
    void UtilsAH_AddGrouping(int playerID, string strGrouping, float x, float z, string debugPrefix, int campIndex, bool bRotate) {
        PlaceGrouping(debugPrefix + campIndex + "_GROUPING", playerID, strGrouping, XMetersToFraction(x), ZMetersToFraction(z), playerGroupingClass, bRotate);
    }
}
