/*
 * Empty internal class with only a parameterless constructor; it holds no state and has no
 * behavior.
 */
using HarmonyLib;
using ZenneLin.RandomEvents.Behaviors;
using ZenneLin.RandomEvents.RandomEventModule;
using ZenneLin.RandomEvents.RandomEventPoolModule;
using TaleWorlds.CampaignSystem;

namespace ZenneLin.RandomEvents.Harmony
{
    internal class HarmonyOnGameStart
    { 
        public HarmonyOnGameStart() { }
    }
}
