/*
 * Static state shared by the mod: current zone and exit flag.
 */
using ZenneLin.InstanceZonesSystem.Realization;

namespace ZenneLin.MistyForest.Globals
{
    class GlobalDatas
    {
        public static InstanceZones MistyForest;
        public static bool IsSignOut = false;
    }
}
