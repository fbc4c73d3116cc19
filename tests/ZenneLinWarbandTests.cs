// Part 005 (ZenneLin), custom troop builder: each job through the module as the example starts it.
using System.Collections.Generic;
using System.Linq;
using BaseOverhaul.GameData;
using Example;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.Core;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using TaleWorlds.ScreenSystem;
using Xunit;
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using ZenneLin.NewCreateMyWarband.Screens;
using ZenneLin.NewCreateMyWarband.ViewModels;

namespace Tests
{
    /// <summary>
    /// Drives the custom troop builder through the town menu, its screen commands and its
    /// inquiries, checking troop stats, gold and saved data.
    /// </summary>
    public class ZenneLinWarbandTests
    {
        /// <summary>
        /// A wage model that gives 10 plus the tier, so the fallback wage can be told apart from
        /// the gear-based wage.
        /// </summary>
        private class TierWage : PartyWageModel { public override int GetCharacterWage(int tier) => 10 + tier; }

        /// <summary>
        /// Tier 1 to 6 maps to ids player_build_troops_01 to _06.
        /// </summary>
        private static CharacterObject Troop(int tier) => Game.Current.ObjectManager.GetObject<CharacterObject>("player_build_troops_0" + tier);

        /// <summary>
        /// The screen keeps its view model and movie in static fields, so they can be read once the
        /// builder is open.
        /// </summary>
        private static CreateMyWarbandBaseVM Vm => CreateMyWarbandBaseScreen._dataSource;

        /// <summary>
        /// Assert on ChooseOption fails the test when the town menu does not offer the builder.
        /// </summary>
        private static GauntletMovie OpenBuilder(Campaign campaign)
        {
            campaign.GameMenuManager.OpenMenu("town");
            Assert.True(campaign.GameMenuManager.ChooseOption("town_create_my_warband"));
            return CreateMyWarbandBaseScreen._movie;
        }

        /// <summary>
        /// The modifier is held only while the command runs, then released, and the input moves to
        /// the next frame so the key is not seen as held afterwards.
        /// </summary>
        private static void Click(GauntletMovie movie, string command, InputKey? held = null)
        {
            if (held != null) Input.Press(held.Value);
            movie.ExecuteCommand(command);
            if (held != null) Input.Release(held.Value);
            Input.NextFrame();
        }

        /// <summary>
        /// The behaviour's saved dictionary, keyed by troop id, read from a fresh save.
        /// </summary>
        private static Dictionary<string, SaveCharacterObject> Snapshots() =>
            (Dictionary<string, SaveCharacterObject>)Host.Module.SaveCampaign().BehaviorData["ZenneLin.NewCreateMyWarband.Behaviors.CreateMyWarbandBaseBehaviors"]["SaveCharacterObjects"];

        /// <summary>Runs the four inquiries of a slot change: all sets, the first item type, the item (null = "Nothing"), the confirmation.</summary>
        private static void ChangeSlot(GauntletMovie movie, string command, string itemId, bool? confirm = true)
        {
            Click(movie, command);
            MBInformationManager.AnswerMultiSelection(true, 0);
            Host.Module.ApplicationTick(0.1f);
            MBInformationManager.AnswerMultiSelection(true, 0);
            Host.Module.ApplicationTick(0.1f);
            var items = ((MultiSelectionInquiryData)InformationManager.ActiveInquiry).InquiryElements;
            // For a null id the match is the "Nothing" entry, whose identifier is not an item, so
            // its id compares as null.
            MBInformationManager.AnswerMultiSelection(true, items.FindIndex(e => (e.Identifier as ItemObject)?.StringId == itemId));
            Host.Module.ApplicationTick(0.1f);
            // A null confirm leaves the last inquiry unanswered; removing the helmet with it still
            // empties the slot.
            if (confirm != null) InformationManager.AnswerInquiry(confirm.Value);
        }

        private static ItemObject Helmet(string id, int value, bool notMerchandise = false)
        {
            ItemObject item = World.Item(id, ItemObject.ItemTypeEnum.HeadArmor);
            item.Value = value;
            item.NotMerchandise = notMerchandise;
            return item;
        }

        [Fact]
        public void SessionLaunchBuildsTheSixTiersAndANewCampaignResetsThem()
        {
            // A new campaign does not open the builder on its own but links the six troops into
            // one upgrade chain.
            Campaign campaign = Host.NewCampaign();
            Assert.IsNotType<CreateMyWarbandBaseScreen>(ScreenManager.TopScreen);
            Assert.Equal(new[] { "player_build_troops_02" }, Troop(1).UpgradeTargets.Select(t => t.StringId));
            Assert.Equal("player_build_troops_06", Troop(5).UpgradeTargets.Single().StringId);
            Assert.Empty(Troop(6).UpgradeTargets);
            Assert.Empty(Snapshots());

            GauntletMovie movie = OpenBuilder(campaign);
            // Shift adds 5, which a new campaign resets to 0 along with the saved troops and the
            // 100 skill points.
            Click(movie, "OneHandPlus", InputKey.LeftShift);
            Click(movie, "Close");
            Assert.Equal(5, Troop(1).GetSkillValue(DefaultSkills.OneHanded));

            campaign = Host.NewCampaign();
            Assert.Equal(0, Troop(1).GetSkillValue(DefaultSkills.OneHanded));
            Assert.Empty(Snapshots());
            OpenBuilder(campaign);
            Assert.Equal("100", Vm.SkillPoints);
        }

        [Fact]
        public void SaveAndLoadKeepEachTroopsCustomisation()
        {
            Campaign campaign = Host.NewCampaign();
            GauntletMovie movie = OpenBuilder(campaign);
            // Five Bow points, a new name and a bow in the first weapon slot make the troop ranged
            // once the builder closes.
            Click(movie, "BowPlus", InputKey.LeftShift);
            Click(movie, "ExecuteChangeClanName");
            InformationManager.AnswerInquiry(true, "Archers");
            Troop(1).Equipment[EquipmentIndex.Weapon0] = new EquipmentElement(World.Item("hunting_bow", ItemObject.ItemTypeEnum.Bow));
            Click(movie, "Close");
            Assert.Equal(FormationClass.Ranged, Troop(1).DefaultFormationClass);
            SavedCampaign save = Host.Module.SaveCampaign();

            movie = OpenBuilder(campaign);
            // Undoing everything after the save makes the troop infantry again, so the load has to
            // bring back every change.
            Click(movie, "BowMinus", InputKey.LeftShift);
            Click(movie, "ExecuteChangeClanName");
            InformationManager.AnswerInquiry(true, "Nobody");
            Troop(1).Equipment[EquipmentIndex.Weapon0] = default(EquipmentElement);
            Click(movie, "Close");
            Assert.Equal(FormationClass.Infantry, Troop(1).DefaultFormationClass);

            campaign = Host.Module.LoadCampaign(save);
            Assert.Equal(5, Troop(1).GetSkillValue(DefaultSkills.Bow));
            Assert.Equal("Archers", Troop(1).Name.ToString());
            Assert.Equal("hunting_bow", Troop(1).Equipment[EquipmentIndex.Weapon0].Item.StringId);
            Assert.Equal(FormationClass.Ranged, Troop(1).DefaultFormationClass);
            Assert.Equal(1, Troop(1).DefaultFormationGroup);
            OpenBuilder(campaign);
            // 100 points less the 5 that went into Bow.
            Assert.Equal("95", Vm.SkillPoints);
        }

        [Fact]
        public void TroopWageFollowsTheGearValueBracketWithTheArmyDiscountElseTheModel()
        {
            Host.NewCampaign();
            Campaign.Current.Models.All.Add(new TierWage());
            // With no gear the troop wage comes from the model, and a basic culture troop uses the
            // model too.
            Assert.Equal(10 + Troop(2).Tier, Troop(2).TroopWage);
            Assert.Equal(10 + World.Culture.BasicTroop.Tier, World.Culture.BasicTroop.TroopWage);
            // The main hero's wage is 2 plus twice his level.
            Assert.Equal(2 + 2 * Hero.MainHero.CharacterObject.Level, Hero.MainHero.CharacterObject.TroopWage);

            ItemObject helmet = Helmet("wage_helmet", 100);
            Troop(2).Equipment[EquipmentIndex.Head] = new EquipmentElement(helmet);
            // Gear worth 100 gives a wage of 2, 101 gives 4, 2000 gives 6 and 300001 gives 40.
            Assert.Equal(2, Troop(2).TroopWage);
            helmet.Value = 101;
            Assert.Equal(4, Troop(2).TroopWage);
            helmet.Value = 2000;
            Assert.Equal(6, Troop(2).TroopWage);
            helmet.Value = 300001;
            Assert.Equal(40, Troop(2).TroopWage);
            try
            {
                // At army level 5 the 40 wage drops to 36; the shared static level is reset in
                // finally so other tests see 0.
                GameSelfSettlementData.instance.PlayerSettlementArmyLevel = 5;
                Assert.Equal(36, Troop(2).TroopWage);
            }
            finally { GameSelfSettlementData.instance.PlayerSettlementArmyLevel = 0; }
        }

        [Fact]
        public void TheBuilderOpensFromTheTownMenuAndClosesSavingTheTroops()
        {
            Campaign campaign = Host.NewCampaign();
            // The party has to be in a town for the builder option to be visible.
            MobileParty.MainParty.CurrentSettlement = World.Town;
            campaign.GameMenuManager.OpenMenu("town");
            Assert.Contains(campaign.GameMenuManager.GetVisibleOptions(), o => o.IdString == "town_create_my_warband");
            GauntletMovie movie = OpenBuilder(campaign);
            Assert.IsType<CreateMyWarbandBaseScreen>(ScreenManager.TopScreen);
            Assert.Equal("CreateMyWarband", movie.MovieName);
            // Six troops can be picked, and the first is selected when the builder opens.
            Assert.Equal(6, Vm.CharacterObjectEnable.Count);
            Assert.Equal("player_build_troops_01", Vm.MyWarbandUnitBase.Id);

            Click(movie, "ExecuteChangeClanName");
            InformationManager.AnswerInquiry(true, "Spearmen");
            Assert.Equal("Spearmen", Vm.Name);
            // Closing the builder writes the name to the troop and into its saved snapshot.
            Click(movie, "Close");
            Assert.IsNotType<CreateMyWarbandBaseScreen>(ScreenManager.TopScreen);
            Assert.Equal("Spearmen", Troop(1).Name.ToString());
            Assert.Equal("Spearmen", Snapshots()["player_build_troops_01"].name.ToString());
        }

        [Fact]
        public void SkillsMoveBy1Shift5Ctrl100UnderTheCapsAndARefusedChangeDoesNothing()
        {
            GauntletMovie movie = OpenBuilder(Host.NewCampaign());
            CharacterObject troop = Troop(1);
            // A plain press adds 1 and takes 1 skill point; Shift adds 5; here Control moves
            // OneHanded only from 6 to 7 and back.
            Click(movie, "OneHandPlus");
            Assert.Equal(1, troop.GetSkillValue(DefaultSkills.OneHanded));
            Assert.Equal("99", Vm.SkillPoints);
            Click(movie, "OneHandPlus", InputKey.LeftShift);
            Assert.Equal(6, troop.GetSkillValue(DefaultSkills.OneHanded));
            Click(movie, "OneHandPlus", InputKey.LeftControl);
            Assert.Equal(7, troop.GetSkillValue(DefaultSkills.OneHanded));
            Click(movie, "OneHandMinus", InputKey.LeftControl);
            Assert.Equal(6, troop.GetSkillValue(DefaultSkills.OneHanded));
            Assert.Equal("94", Vm.SkillPoints);

            // Eight Shift presses bring TwoHanded to 40, and one more plain press leaves it there.
            for (int i = 0; i < 8; i++) Click(movie, "TwoHandPlus", InputKey.LeftShift);
            Click(movie, "TwoHandPlus");
            Assert.Equal(40, troop.GetSkillValue(DefaultSkills.TwoHanded));
            for (int i = 0; i < 8; i++) Click(movie, "PolearmPlus", InputKey.LeftShift);
            // 94 points less 40 and 40 for TwoHanded and Polearm leaves 14, which the fourteen Bow
            // presses spend.
            for (int i = 0; i < 14; i++) Click(movie, "BowPlus");
            Assert.Equal("0", Vm.SkillPoints);
            // With no points left a raise is refused, and lowering a skill already at 0 does
            // nothing.
            Click(movie, "CrossbowPlus");
            Assert.Equal(0, troop.GetSkillValue(DefaultSkills.Crossbow));
            Assert.Equal("0", Vm.SkillPoints);
            Click(movie, "CrossbowMinus");
            Assert.Equal(0, troop.GetSkillValue(DefaultSkills.Crossbow));

            // Lowering Bow gives its point back.
            Click(movie, "BowMinus");
            Assert.Equal(13, troop.GetSkillValue(DefaultSkills.Bow));
            Assert.Equal("1", Vm.SkillPoints);
            // Picking another troop entry loads that troop and its name into the view model.
            movie.ExecuteCommandOn(Vm.CharacterObjectEnable[4], "ExchangeUnit");
            Assert.Equal("player_build_troops_02", Vm.MyWarbandUnitBase.Id);
            Assert.Equal(Troop(2).Name.ToString(), Vm.Name);
        }

        [Fact]
        public void ASlotChangeOffersItemsUnderThePriceLimitAndChargesOrRefundsThePartysTroops()
        {
            Campaign campaign = Host.NewCampaign();
            Helmet("helm_cheap", 300);
            // Worth 1001, this helmet is over the price limit, and the cheap one's worth of 200 is
            // beside the point for the rare one, which is kept out as not merchandise.
            Helmet("helm_dear", 1001);
            Helmet("helm_rare", 200, true);
            // Two troop-1 men in the party, so each slot change is charged for both.
            MobileParty.MainParty.AddElementToMemberRoster(Troop(1), 2);
            Hero.MainHero.Gold = 1000;
            GauntletMovie movie = OpenBuilder(campaign);

            Click(movie, "ChangeHelmet");
            MBInformationManager.AnswerMultiSelection(true, 0);
            Host.Module.ApplicationTick(0.1f);
            MBInformationManager.AnswerMultiSelection(true, 0);
            Host.Module.ApplicationTick(0.1f);
            var offered = ((MultiSelectionInquiryData)InformationManager.ActiveInquiry).InquiryElements.Select(e => (e.Identifier as ItemObject)?.StringId).ToList();
            // The first offer is the "Nothing" entry; items over the limit or marked not
            // merchandise are left out.
            Assert.Null(offered[0]);
            Assert.Contains("helm_cheap", offered);
            Assert.DoesNotContain("helm_dear", offered);
            Assert.DoesNotContain("helm_rare", offered);
            // Clears the open inquiry so that ChangeSlot starts from none.
            InformationManager.Inquiries.Clear();

            ChangeSlot(movie, "ChangeHelmet", "helm_cheap");
            Assert.Equal("helm_cheap", Troop(1).Equipment[EquipmentIndex.Head].Item.StringId);
            // The 300 helmet costs 3 for each of the two troops, 6 in all.
            Assert.Equal(1000 - 2 * 3, Hero.MainHero.Gold);
            Assert.Equal("helm_cheap", Vm.Helmet[0].Item.StringId);
            // Changing a slot raises a change notice for Weapon4 in the movie.
            Assert.Contains("Weapon4", movie.PropertyChanges);

            ChangeSlot(movie, "ChangeHelmet", null, null);
            Assert.True(Troop(1).Equipment[EquipmentIndex.Head].IsEmpty);
            // Taking the helmet off leaves the gold at 994.
            Assert.Equal(994, Hero.MainHero.Gold);

            Hero.MainHero.Gold = 5;
            // With 5 gold the change is refused and the slot stays empty.
            ChangeSlot(movie, "ChangeHelmet", "helm_cheap");
            Assert.True(Troop(1).Equipment[EquipmentIndex.Head].IsEmpty);
            Assert.StartsWith("You don't have enough money", MBInformationManager.QuickInformations.Last());

            Hero.MainHero.Gold = 1000;
            // Declining the confirmation leaves slot and gold unchanged and shows a message.
            ChangeSlot(movie, "ChangeHelmet", "helm_cheap", false);
            Assert.True(Troop(1).Equipment[EquipmentIndex.Head].IsEmpty);
            Assert.Equal("Stop Replace Equipment", MBInformationManager.QuickInformations.Last());
            Assert.Equal(1000, Hero.MainHero.Gold);
        }

        [Fact]
        public void RecruitingTakesThePricePerTroopAndRefusesWhatCannotBeDone()
        {
            GauntletMovie movie = OpenBuilder(Host.NewCampaign());
            TroopRoster roster = MobileParty.MainParty.MemberRoster;
            Hero.MainHero.Gold = 1000;
            Click(movie, "Recruit");
            // Three recruits cost 300 out of 1000, so 100 each.
            InformationManager.AnswerInquiry(true, "3");
            Assert.Equal(3, roster.GetTroopCount(Troop(1)));
            Assert.Equal(700, Hero.MainHero.Gold);

            Click(movie, "Recruit");
            // Input that is not a number, 800 gold asked of 700, and one man over the party limit
            // are each refused with their own message and recruit nobody.
            InformationManager.AnswerInquiry(true, "many");
            Assert.Equal("Please type in a number", MBInformationManager.QuickInformations.Last());
            Click(movie, "Recruit");
            InformationManager.AnswerInquiry(true, "8");
            Assert.StartsWith("Money is too little", MBInformationManager.QuickInformations.Last());
            Hero.MainHero.Gold = 100000;
            Click(movie, "Recruit");
            InformationManager.AnswerInquiry(true, (MobileParty.MainParty.LimitedPartySize - roster.TotalManCount + 1).ToString());
            Assert.StartsWith("The number of conscripts", MBInformationManager.QuickInformations.Last());
            Assert.Equal(3, roster.GetTroopCount(Troop(1)));

            // Fills the party to its limit, after which Recruit opens no inquiry at all and takes
            // no gold.
            MobileParty.MainParty.AddElementToMemberRoster(Troop(2), MobileParty.MainParty.LimitedPartySize - roster.TotalManCount);
            Click(movie, "Recruit");
            Assert.Empty(InformationManager.Inquiries);
            Assert.StartsWith("Your troops have reached", MBInformationManager.QuickInformations.Last());
            Assert.Equal(100000, Hero.MainHero.Gold);
        }

        [Fact]
        public void CampaignEndClearsTheSavedTroops()
        {
            Campaign campaign = Host.NewCampaign();
            // Closing the builder stores all six troops; ending the game clears them.
            Click(OpenBuilder(campaign), "Close");
            Assert.Equal(6, Snapshots().Count);
            Host.Module.EndGame();
            Assert.Empty(Snapshots());
        }
    }
}
