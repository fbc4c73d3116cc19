/*
 * Overrides the settlement distance cache path getter to point at a file in the TheLandOfZaltavo
 * module's ModuleData folder; returning false skips the original getter.
 */
using HarmonyLib;
using SandBox;
using TaleWorlds.Library;
using TaleWorlds.ModuleManager;

namespace ZenneLin.Utils
{
    [HarmonyPatch(typeof(SandBox.SettlementPositionScript), "SettlementsDistanceCacheFilePath", MethodType.Getter)]
    public class HarmonyOnSceneSave
    {
        public static bool Prefix(ref string __result, SettlementPositionScript __instance)
        {
            __result = ModuleHelper.GetModuleFullPath("TheLandOfZaltavo") + "ModuleData/settlements_distance_cache.bin";
            return false;
        }
    }
}
