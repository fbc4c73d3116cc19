/*
 * Campaign behaviour that subscribes to session launch and conversation end, and on launch
 * registers this class's dialog and menu setup methods with the game starter. SyncData stores
 * nothing, so the fields below start at their defaults after every load. Two helpers act on state
 * outside the class: one stops and clears a shared global sound event and its timer, the other
 * shows a scene notification for the main hero.
 */
using System;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.GameState;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;

namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// None of these fields pass through SyncData, so their values are lost when a save is
        /// loaded.
        /// </summary>
        private bool _isInitBattle;
        private MobileParty _tempEnermy;
        private string _tempString;
        private GameEntity gameEntity;
        private Agent agent;

        public override void RegisterEvents()
        {
            // Non-serialized listeners are not saved, so this registration has to run again in
            // every session, which RegisterEvents provides.
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, new Action<CampaignGameStarter>(OnSessionLaunched));
            CampaignEvents.ConversationEnded.AddNonSerializedListener(this, new Action<CharacterObject>(OnConversationEnded));
        }

        public override void SyncData(IDataStore dataStore)
        {

        }

        /// <summary>
        /// Runs at each session launch, so every dialog and menu below is added to the starter
        /// again for each new or loaded campaign.
        /// </summary>
        public void OnSessionLaunched(CampaignGameStarter campaignGameStarter)
        {
            AddTradeLeaderDialog(campaignGameStarter);
            AddSettlementGathererDialog(campaignGameStarter);
            AddSlaveGirlDialog(campaignGameStarter);
            AddZaltavoLeaderDialog(campaignGameStarter);
            AddSlaveLeaderDialog(campaignGameStarter);
            AddZaltavoKnightLeaderDialog(campaignGameStarter);
            AddZaltavoKnightDerianDialog(campaignGameStarter);
            AddZaltavoEnvoyDialog(campaignGameStarter);
            AddZaltavoSettlementTraderDialog(campaignGameStarter);
            AddZaltavoSettlementVillagerDialog(campaignGameStarter);
            AddSlaveLeaderAmbushMenu(campaignGameStarter);
            AddSlaveSendCapDialog(campaignGameStarter);
            AddZaltavoWiseSagePrison(campaignGameStarter);
            AddZaltavoWiseSage(campaignGameStarter);
            AddZaltavoSettlementBlueIceDialog(campaignGameStarter);
            AddZaltavoSettlementWarmNaiveDialog(campaignGameStarter);
            AddZaltavoSettlementZaltavoLeaveDialog(campaignGameStarter);
            AddZaltavoSettlementXiangDialog(campaignGameStarter);
            AddZaltavoSpecialWitchDialog(campaignGameStarter);
            AddZaltavoWitchStudentDialog(campaignGameStarter);
            AddZaltavoElinVillagerDialog(campaignGameStarter);
            AddSikastory_elin_scoutDialog(campaignGameStarter);
            AddZaltavo_elin_leader_daughter_Dialog(campaignGameStarter);
            AddZaltavo_elin_leaderDialog(campaignGameStarter);
            AddZaltavoNormalZaltavoLeaveDialog(campaignGameStarter);
        }

        private void missionvoicestop()
        {
            // The null check makes the call do nothing when no sound is held, so it can run more
            // than once.
            if (BaseOverhaul.GameData.ZaltavoExtensionDataMethod.GlobalSoundEvent != null)
            {
                // The sound is stopped before the reference is dropped, and the timer is cleared
                // with it so that neither outlives the other.
                BaseOverhaul.GameData.ZaltavoExtensionDataMethod.GlobalSoundEvent.Stop();
                BaseOverhaul.GameData.ZaltavoExtensionDataMethod.GlobalSoundEvent = null;
                BaseOverhaul.GameData.ZaltavoExtensionDataMethod.GlobalMissionTimer = null;

            }
        }



        private void showLetter()
        {
            // Shows the notification for the main hero, with null passed as the second constructor
            // argument.
            MBInformationManager.ShowSceneNotification(new BaseOverhaul.ZaltavoSceneNotificationData.FirstSceneNotificationData(Hero.MainHero, null));
        }
    }
}
