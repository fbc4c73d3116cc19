/*
 * Replaces campaign scene setup so that battle scenes come from the TheLandOfZaltavo module, while
 * conversation and meeting scenes still come from Sandbox.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ModuleManager;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;

namespace BaseOverhaul.HarmonyChanges
{
    [HarmonyPatch(typeof(TaleWorlds.CampaignSystem.Campaign))]
    public class HarmonyBattleScene
    {
        [HarmonyPrefix]
        [HarmonyPatch("InitializeScenes")]
        private static bool Postfix(Campaign __instance)
        {
            TaleWorlds.CampaignSystem.GameSceneDataManager.Instance.LoadSPBattleScenes(ModuleHelper.GetModuleFullPath("TheLandOfZaltavo") + "ModuleData/Zaltavo_battle_scenes.xml");
            TaleWorlds.CampaignSystem.GameSceneDataManager.Instance.LoadConversationScenes(ModuleHelper.GetModuleFullPath("Sandbox") + "ModuleData/conversation_scenes.xml");
            TaleWorlds.CampaignSystem.GameSceneDataManager.Instance.LoadMeetingScenes(ModuleHelper.GetModuleFullPath("Sandbox") + "ModuleData/meeting_scenes.xml");
            // Returning false from this Harmony prefix skips the original InitializeScenes, so
            // only these three loads run. Each path is built from the module's full path plus a
            // ModuleData file.
            return false;
        }

    }
}
