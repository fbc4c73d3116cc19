/*
 * Hooks a settlement-building feature into the game's module lifecycle. Loading applies all
 * Harmony patches in the assembly. Campaign start registers the ZaltavoSettlementComponent object
 * type, adds the settlement behavior and clears IsZaltavoLoaded. The first application tick after
 * the campaign map scene exists then asks that behavior to load its settlement entities, once.
 * Ending a campaign replaces the behavior's settlement data with a new instance.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;

namespace SettlementSelfBuild
{
    public class SubModule : MBSubModuleBase
    {
        public static string DefaultTemplateVillageSettlement = "castle_village_EW3_1";
        public static string DefaultTemplateSettlement = "town_EW3";
        /// <summary>
        /// Cleared in OnGameStart and set after the first successful load in OnApplicationTick, so
        /// the load runs once per campaign.
        /// </summary>
        public static bool IsZaltavoLoaded = false;
        protected override void OnSubModuleLoad()
        {
            Harmony harmony = new Harmony("PritaRex.MB2.TheLandOfZaltavo");
            harmony.PatchAll();
        }
        protected override void OnApplicationTick(float dt)
        {
            // Loading waits until the map scene wrapper exists, since settlement entities belong
            // to the map scene.
            if (Campaign.Current != null && Campaign.Current.MapSceneWrapper != null && !IsZaltavoLoaded)
            {
                Campaign.Current.GetCampaignBehavior<Behaviors.ZaltavoSettlementBehavior>().loadZaltavoSettlementEntity();
                IsZaltavoLoaded = true;
            }
        }
        private void ConfirmbuildSettlementButton() {

            string defaultTemplateId = DefaultTemplateSettlement;

            string defaultTemplateIdVillage = DefaultTemplateVillageSettlement;
            Vec2 position = Campaign.Current.MainParty.Position2D;

            // Builds the settlement at the main party's map position from the village template,
            // then shows a quick notice with a character portrait and sound.
            Behaviors.ZaltavoSettlementBehavior.CreateAmbitionSettlement(position, defaultTemplateIdVillage);
            CharacterObject characterObject = CharacterObject.Find("slave_sally");
            TextObject textObject = new TextObject("{=strQuestSystem004}Congratulations, master. You have successfully established your own settlement!");
            MBInformationManager.AddQuickInformation(textObject, 100, characterObject, "event:/ui/mission/multiplayer/roundstart");

        }

        private void CancelbuildSettlementButton() { 
        }

        protected override void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
            base.OnGameStart(game, gameStarterObject);

            if (game.GameType is Campaign)
            {
                var campaignStarter = gameStarterObject as CampaignGameStarter;
                // Registering the type with the object manager comes before the behaviors are
                // added.
                MBObjectManager.Instance.RegisterType<Utils.ZaltavoSettlementComponent>("ZaltavoSettlementComponent", "ZaltavoSettlementComponents", 999U, true, false);
                this.AddBehaviors(campaignStarter);
                this.AddModels(campaignStarter);
                // Lets the next tick load settlement entities again for this new campaign.
                IsZaltavoLoaded = false;
            }
        }

        public override void OnGameEnd(Game game)
        {
            bool isCampaign = game.GameType is Campaign;
            if (isCampaign)
            {
                // Assigns a fresh data object so settlements from the ended campaign are not
                // carried into the next one.
                Campaign.Current.GetCampaignBehavior<Behaviors.ZaltavoSettlementBehavior>().NewSettlementsData = new SettlementData.ZaltavoSettlementData();
            }
        }

        private void AddBehaviors(CampaignGameStarter gameInitializer)
        {
            gameInitializer.AddBehavior(new Behaviors.ZaltavoSettlementBehavior());
        }

        private void AddModels(CampaignGameStarter campaignStarter)
        {
        }
    }
}
