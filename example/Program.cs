// Does the map host's part: each argument name=value becomes a script input, then the script is
// created and run, and what it built on the engine stand-in is printed.
using System;

foreach (string strArg in args) {
    int nSplit = strArg.IndexOf('=');
    RandomMap.Inputs[strArg.Substring(0, nSplit)] = strArg.Substring(nSplit + 1);
}

RMScript script = new RMScript();
script.Main();

Console.WriteLine("Status: " + RandomMap.Status);
Console.WriteLine("Terrain: " + RandomMap.Terrain);
Console.WriteLine("Units placed:");
foreach (PlacedUnit unit in RandomMap.Units) {
    Console.WriteLine("  " + unit.mID + " player " + unit.mPlayer + " " + unit.mType + " at " + RandomMap.GetTriggerLocationString(unit.mX, unit.mZ));
}
Console.WriteLine("Triggers:");
for (int i = 0; i < RandomMap.Triggers.Count; i++) {
    Trigger trigger = RandomMap.Triggers[i];
    Console.WriteLine("  " + i + " " + trigger.mName + " active=" + trigger.mActive + " runImmediately=" + trigger.mRunImmediately + " loop=" + trigger.mLoop + " priority=" + trigger.mPriority + " flags=" + trigger.mExtraFlag1 + "," + trigger.mExtraFlag2);
    trigger.mConditions.ForEach(strLine => Console.WriteLine("      if " + strLine));
    trigger.mEffects.ForEach(strLine => Console.WriteLine("      do " + strLine));
}
