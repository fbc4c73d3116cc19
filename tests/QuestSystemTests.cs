// Part 003 (QuestSystem): each job through the module as the example starts it, on a world with the quests' towns, castle and hideout.
using System.Linq;
using Example;
using QuestSystem;
using QuestSystem.Behaviour;
using QuestSystem.GameModels;
using QuestSystem.QuestManager;
using QuestSystem.QuestMissionLogic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using TaleWorlds.ScreenSystem;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds a campaign and sets one or more story quests to a chosen state through
    /// their static instances. It then drives the game as the player does, with ticks, keys, menu
    /// options, conversations, missions and dialog boxes. Finally it checks the quest states,
    /// menus, parties and messages that follow. Quest states are plain ints, and the tests set and
    /// compare them directly.
    /// </summary>
    public class QuestSystemTests
    {
        /// <summary>A new campaign on the example's world plus the quests' places; unless kept, the first-night mission (opened by
        /// part 005 at the start) is played out and its opening left unanswered.</summary>
        private static Campaign NewCampaign(bool keepFirstNight = false)
        {
            // With keepFirstNight set, the opening mission is still running, which the tests that
            // end the first night themselves rely on.
            Campaign campaign = keepFirstNight ? Host.NewCampaign() : Host.NewCampaignOnTheMap();
            // Town is the quests' town for this campaign, alongside the castle and hideout the
            // quests use. The static is replaced on every call, so no quest receives a town from
            // an earlier campaign.
            Town = World.NewSettlement("town_EW6", new Town(), Clan.PlayerClan, new Vec2(140, 100));
            World.NewSettlement("castle_EW1", new Town { IsCastleComponent = true }, Clan.PlayerClan, new Vec2(90, 90));
            World.NewSettlement("hideout_1", new Hideout(), null, new Vec2(60, 60));
            // The town gets a centre and a house; the alley fight in Derian's test runs in the
            // centre's scene, "empire_town_l".
            Town.LocationComplex = new TaleWorlds.CampaignSystem.Settlements.Locations.LocationComplex();
            Town.LocationComplex.Locations.Add(new TaleWorlds.CampaignSystem.Settlements.Locations.Location("center", "empire_town_l"));
            Town.LocationComplex.Locations.Add(new TaleWorlds.CampaignSystem.Settlements.Locations.Location("house_1", "empire_house_a"));
            return campaign;
        }

        /// <summary>
        /// Set by NewCampaign and passed to quest constructors as their settlement.
        /// </summary>
        private static Settlement Town;

        /// <summary>
        /// Ends the first night whether or not the campaign is still running it. A running mission
        /// with that scene is reused; otherwise one is started. Either way, the mission's end is
        /// what the story reacts to.
        /// </summary>
        private static void EndFirstNight()
        {
            Mission night = Mission.Current != null && Mission.Current.SceneName == "zaltavo_first_night" ? Mission.Current : Mission.StartMission("zaltavo_first_night", Mission.MissionCombatType.NoCombat);
            night.EndMission();
        }
        /// <summary>
        /// A new view on each read, so Partner and InProgress always come from the live
        /// conversation manager.
        /// </summary>
        private static ConversationView Talk => new ConversationView();
        private static CharacterObject Char(string id) => CharacterObject.Find(id);
        private static bool Said(string text) => InformationManager.Messages.Any(m => m.Information.StartsWith(text));
        /// <summary>
        /// The first pending inquiry, or null when none is open.
        /// </summary>
        private static InquiryData Inquiry => InformationManager.Inquiries.OfType<InquiryData>().FirstOrDefault();
        /// <summary>
        /// Matches a mission behaviour by its type name alone.
        /// </summary>
        private static bool Has(Mission mission, string logic) => mission.MissionBehaviors.Any(b => b.GetType().Name == logic);
        /// <summary>
        /// The first party whose id contains the prefix; a null result is how tests see that a
        /// party was removed.
        /// </summary>
        private static MobileParty Party(string prefix) => MobileParty.All.FirstOrDefault(p => p.StringId.Contains(prefix));

        /// <summary>Starts a talk with the character and answers with the first offered line until it closes; returns the lines said.</summary>
        private static System.Collections.Generic.List<string> TalkThrough(string characterId, bool start = true)
        {
            // With start false, the talk must already be open, started by the game. The loop
            // always picks the first player option and stops when the talk closes or after 60
            // choices, so a looping talk cannot hang the test.
            var manager = Campaign.Current.ConversationManager;
            if (start) manager.StartConversation(Char(characterId));
            for (int i = 0; i < 60 && manager.IsConversationInProgress; i++) manager.ChoosePlayerOption(manager.CurrentPlayerOptions[0].Id);
            return manager.SpokenLines.ToList();
        }

        /// <summary>
        /// One press as the player makes it: H is held for a single 0.1 s application tick, then
        /// released and the input advanced a frame.
        /// </summary>
        private static void PressH()
        {
            Input.Press(InputKey.H);
            Host.Module.ApplicationTick(0.1f);
            Input.Release(InputKey.H);
            Input.NextFrame();
        }

        /// <summary>
        /// Reads the live conversation state; tests compare the partner's StringId to see whose
        /// talk the game opened.
        /// </summary>
        private sealed class ConversationView
        {
            public CharacterObject Partner => Campaign.Current.ConversationManager.OneToOneConversationCharacter;
            public bool InProgress => Campaign.Current.ConversationManager.IsConversationInProgress;
        }

        /// <summary>
        /// Puts the slave quest at state 8 with Town and starts it. One tick raises the "New
        /// Settlement" inquiry, and accepting it moves the slave quest to 9 (checked in the H-key
        /// test). The settlement quest this returns is then set.
        /// </summary>
        private static ZaltavoQuestPlayerSettlement SettlementQuestAtZero()
        {
            ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves = new ZaltavoQuestSaveSlaves("ZaltavoSaveSlavesQuestFirst1", Char("slave_sally").HeroObject, CampaignTime.YearsFromNow(100f), 2000, Town);
            ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.StartQuest();
            ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState = 8;
            // This tick lets the quest behaviour notice state 8 and raise the inquiry.
            Campaign.Current.Tick(0.1f);
            Assert.Equal("New Settlement", Inquiry.TitleText);
            InformationManager.AnswerInquiry(true);
            return ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement;
        }


        /// <summary>
        /// The dialog box movie lives in a global layer, not on the top screen.
        /// </summary>
        private static TaleWorlds.GauntletUI.Data.GauntletMovie DialogBox => ScreenManager.GlobalLayers.Select(g => g.Layer).OfType<TaleWorlds.Engine.GauntletUI.GauntletLayer>().SelectMany(l => l.Movies).FirstOrDefault(m => m.MovieName == "DialogBox");

        /// <summary>Lets the dialog boxes show one by one and clicks each on, as the player does; returns how many were shown.</summary>
        private static int ClickThroughDialogBoxes()
        {
            // Up to 40 rounds. Each round ticks the application once so the next box can appear,
            // stops at the first tick with no visible box, and otherwise continues the box. The
            // count lets tests check how many boxes a sequence shows, such as 14 for the valley
            // ambush.
            int shown = 0;
            for (int i = 0; i < 40; i++)
            {
                Host.Module.ApplicationTick(0.1f);
                var movie = DialogBox;
                // A movie that exists but reports IsVisible false also ends the loop.
                if (movie == null || !(bool)movie.DataSource.GetType().GetProperty("IsVisible").GetValue(movie.DataSource)) break;
                movie.ExecuteCommand("ExecuteContinue");
                shown++;
            }
            return shown;
        }

        /// <summary>Enters the settlement from the map and goes to one of its places through its menu, as the player does.</summary>
        private static Mission Visit(Settlement settlement, string place)
        {
            // The encounter opens the settlement's menu, and choosing the place's option starts
            // its mission, which is returned.
            EncounterManager.StartSettlementEncounter(MobileParty.MainParty, settlement);
            Campaign.Current.GameMenuManager.ChooseOption(place);
            return Mission.Current;
        }

        /// <summary>Builds the own settlement with the H key at settlement quest state 0 and enters it: its presettlement menu
        /// opens. The gathering scene holds two trees and a rock, as its engine scene would.</summary>
        internal static Campaign AtThePresettlementMenu()
        {
            // The scene loader is registered before any mission starts, so the gathering scene has
            // its tagged trees and rock when it loads. The template village must exist before H
            // builds from it. After the build, Sally's talk is walked through and the new
            // settlement is entered.
            Campaign campaign = NewCampaign();
            TaleWorlds.Engine.Scene.Loaders["zaltavo_scene_gather"] = scene => { foreach (string tag in new[] { "Zaltavo_tree_000", "Zaltavo_tree_000", "Zaltavo_rock_000" }) TaleWorlds.Engine.GameEntity.CreateEmpty(scene).AddTag(tag); };
            World.NewSettlement("castle_village_EW3_1", new Village { Bound = Town }, Clan.PlayerClan, new Vec2(130, 100));
            SettlementQuestAtZero();
            PressH();
            InformationManager.AnswerInquiry(true);
            TalkThrough("slave_sally", false);
            // Entering the built settlement at this quest state opens the presettlement menu, not
            // the settlement menu.
            EncounterManager.StartSettlementEncounter(MobileParty.MainParty, Settlement.Find("MySettlement_0"));
            Assert.Equal("Zaltavo_presettlement_menu", campaign.GameMenuManager.CurrentMenuId);
            return campaign;
        }

        /// <summary>The own settlement, built by part 004 from its template village as the H key builds it.</summary>
        private static Settlement OwnSettlement()
        {
            // Builds the settlement directly at the party's position, with no H-key inquiry; the
            // result is then found under the id "MySettlement_0".
            World.NewSettlement("castle_village_EW3_1", new Village { Bound = Town }, Clan.PlayerClan, new Vec2(130, 100));
            SettlementSelfBuild.Behaviors.ZaltavoSettlementBehavior.CreateAmbitionSettlement(MobileParty.MainParty.Position2D, "castle_village_EW3_1");
            return Settlement.Find("MySettlement_0");
        }

        /// <summary>
        /// Checks the encounter model's type, the three quest behaviours, and that every listed
        /// menu id is registered.
        /// </summary>
        [Fact]
        public void CampaignStartRegistersTheEncounterModelTheThreeBehavioursAndTheModMenus()
        {
            Campaign campaign = NewCampaign();
            Assert.IsType<ZaltavoEncounterGameMenuModel>(campaign.Models.EncounterGameMenuModel);
            Assert.NotNull(campaign.GetCampaignBehavior<QuestInitBehaviour>());
            Assert.NotNull(campaign.GetCampaignBehavior<QuestMainBehaviour>());
            Assert.NotNull(campaign.GetCampaignBehavior<QuestUpdateBehaviour>());
            foreach (string menu in new[] { "ZaltavoBanditParty", "SlaveLeaderAmbush", "Zaltavo_settlement_menu", "Zaltavo_elfsettlement_menu", "Zaltavo_witchsettlement_menu", "Zaltavo_presettlement_menu", "SpecialClanEncounterMenu" })
                Assert.True(campaign.GameMenuManager.Menus.ContainsKey(menu), menu);
        }

        /// <summary>
        /// Ending the night and ticking raises "After the night attack". Vilken's party, holding
        /// the caravan master, appears at the stored begin position, and accepting starts the first
        /// quest at 0. A later first-night mission ending raises no inquiry, so this start happens
        /// once.
        /// </summary>
        [Fact]
        public void FirstNightEndLeadsToVilkensPartyAndTheFirstQuest()
        {
            Campaign campaign = NewCampaign(true);
            EndFirstNight();
            campaign.Tick(0.1f);
            Assert.Equal("After the night attack", Inquiry.TitleText);
            MobileParty vilken = Party("ZaltavoStartParty_");
            Assert.True(vilken.MemberRoster.Contains(Char("story_caravan_master")));
            Assert.Equal(vilken.Position2D, QuestMainBehaviour.playerBeginPosition);
            InformationManager.AnswerInquiry(true);
            Assert.Equal(0, ZaltavoQuestFirst.zaltavoQuestFirst.QuestState);
            Assert.True(ZaltavoQuestFirst.zaltavoQuestFirst.IsOngoing);
            Mission.StartMission("zaltavo_first_night", Mission.MissionCombatType.NoCombat).EndMission();
            campaign.Tick(0.1f);
            Assert.Empty(InformationManager.Inquiries);
        }

        /// <summary>
        /// While the slave quest's state 2 inquiry is open, 48 hours of ticking leave CampaignHours
        /// unchanged and no second inquiry appears. After the answer, the next tick spawns exactly
        /// one slave leader party and raises nothing new.
        /// </summary>
        [Fact]
        public void APausingQuestInquiryStaysOneWhileDaysPassAndItsAnswerRunsOnce()
        {
            Campaign campaign = NewCampaign();
            ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves = new ZaltavoQuestSaveSlaves("ZaltavoSaveSlavesQuestFirst1", Char("slave_sally").HeroObject, CampaignTime.YearsFromNow(100f), 2000, Town) { QuestState = 2 };
            campaign.Tick(0.1f);
            // Comparing CampaignHours before and after shows whether map time ran while the
            // inquiry was open.
            double hours = campaign.CampaignHours;
            campaign.Tick(48f);
            Assert.Equal(hours, campaign.CampaignHours);
            Assert.Equal("Monnai, the Elder of the sikans.", Assert.IsType<InquiryData>(Assert.Single(InformationManager.Inquiries)).TitleText);
            InformationManager.AnswerInquiry(true);
            campaign.Tick(0.1f);
            Assert.Single(MobileParty.All, p => p.StringId.Contains("story_SlaveLeader_"));
            Assert.Empty(InformationManager.Inquiries);
        }

        /// <summary>
        /// At state 3, with the slave leader's party on the map, a tick raises the siege inquiry.
        /// Accepting opens the leader's talk, which speaks exactly two lines, sets state 4 and ends
        /// at the ambush menu.
        /// </summary>
        [Fact]
        public void TheSlaveLeadersChallengeStartsTheMeetingWhoseTalkRunsOnToTheAmbushMenu()
        {
            Campaign campaign = NewCampaign();
            ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves = new ZaltavoQuestSaveSlaves("ZaltavoSaveSlavesQuestFirst1", Char("slave_sally").HeroObject, CampaignTime.YearsFromNow(100f), 2000, Town) { QuestState = 3 };
            MobileParty leader = BaseOverhaul.Utils.ZaltavoPartyComponent.CreateZaltavoParty("story_SlaveLeader_", Clan.All.First(c => c.StringId == "slave_clan_mnr_01"));
            leader.Party.AddMember(Char("story_slave_leader"), 1);
            campaign.Tick(0.1f);
            Assert.Equal("Seiged By The Slavers", Inquiry.TitleText);
            InformationManager.AnswerInquiry(true);
            Assert.Equal(new[] { "AddSlaveLeaderDialog_second_1", "AddSlaveLeaderDialog_second_2" }, TalkThrough("story_slave_leader", false));
            Assert.Equal(4, ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState);
            Assert.Equal("SlaveLeaderAmbush", campaign.GameMenuManager.CurrentMenuId);
        }

        /// <summary>
        /// Vilken's first talk pays 1000 once, with no 2000 message, removes his party and puts the
        /// caravan master in the player's party at state 1. Ten troops plus the size event give
        /// state 2. The next talk gives state 4 and three distinct bandit parties.
        /// </summary>
        [Fact]
        public void VilkensFirstTalkPaysAThousandWithItsOwnMessageAndTheBanditHuntRunsToTheLeader()
        {
            Campaign campaign = NewCampaign(true);
            EndFirstNight();
            campaign.Tick(0.1f);
            InformationManager.AnswerInquiry(true);
            int gold = Hero.MainHero.Gold;
            EncounterManager.StartPartyEncounter(PartyBase.MainParty, Party("ZaltavoStartParty_").Party);
            TalkThrough("story_caravan_master", false);
            Assert.Equal(gold + 1000, Hero.MainHero.Gold);
            Assert.True(Said("Vilken the merchant master gave you 1000 dinars"));
            Assert.False(Said("Vilken the merchant master gave you 2000 dinars"));
            Assert.Null(Party("ZaltavoStartParty_"));
            Assert.True(MobileParty.MainParty.MemberRoster.Contains(Char("story_caravan_master")));
            Assert.Equal(1, ZaltavoQuestFirst.zaltavoQuestFirst.QuestState);

            MobileParty.MainParty.MemberRoster.AddToCounts(World.Culture.BasicTroop, 10);
            // The quest reacts to the party-size event, so that event is raised after the troops
            // are added.
            CampaignEvents.OnPartySizeChangedEvent.Invoke(PartyBase.MainParty);
            Assert.Equal(2, ZaltavoQuestFirst.zaltavoQuestFirst.QuestState);
            TalkThrough("story_caravan_master", false);
            Assert.Equal(4, ZaltavoQuestFirst.zaltavoQuestFirst.QuestState);
            var bandits = MobileParty.All.Where(p => p.StringId.Contains("ZaltavoBanditParty_")).ToList();
            Assert.Equal(3, bandits.Select(p => p.StringId).Distinct().Count());
            MobileParty lordParty = MobileParty.CreateParty("lord_party_1", null, p => p.ActualClan = World.LordClan);
            // A bandit party beaten by a lord's party leaves three bandit parties on the map and
            // the state at 4, so only the player's wins move the hunt on.
            DestroyPartyAction.Apply(lordParty.Party, bandits[0]);
            Assert.Equal(3, MobileParty.All.Count(p => p.StringId.Contains("ZaltavoBanditParty_")));
            Assert.Equal(4, ZaltavoQuestFirst.zaltavoQuestFirst.QuestState);
            // ToList takes a copy first, since each destroy changes MobileParty.All.
            foreach (MobileParty bandit in MobileParty.All.Where(p => p.StringId.Contains("ZaltavoBanditParty_")).ToList()) DestroyPartyAction.Apply(PartyBase.MainParty, bandit);
            Assert.Equal(6, ZaltavoQuestFirst.zaltavoQuestFirst.QuestState);
            // Beating every bandit gives state 6, and the leader gives 8 and opens the caravan
            // master's talk. That talk hands over 10 grain and takes him out of the party. The
            // next tick ends the quest at 10 and raises the "Slave Girl" inquiry, which leads to
            // Sally.
            DestroyPartyAction.Apply(PartyBase.MainParty, Party("ZaltavoBanditLeaderParty_"));
            Assert.Equal(8, ZaltavoQuestFirst.zaltavoQuestFirst.QuestState);
            Assert.Equal("story_caravan_master", Talk.Partner.StringId);
            TalkThrough("story_caravan_master", false);
            Assert.Equal(10, MobileParty.MainParty.ItemRoster.GetItemNumber(DefaultItems.Grain));
            Assert.False(MobileParty.MainParty.MemberRoster.Contains(Char("story_caravan_master")));
            campaign.Tick(0.1f);
            Assert.Equal(10, ZaltavoQuestFirst.zaltavoQuestFirst.QuestState);
            Assert.False(ZaltavoQuestFirst.zaltavoQuestFirst.IsOngoing);
            Assert.Equal("Slave Girl", Inquiry.TitleText);
            InformationManager.AnswerInquiry(true);
            Assert.Equal("slave_sally", Talk.Partner.StringId);
        }

        /// <summary>
        /// H does nothing before the settlement quest exists. At state 0, H asks first: refusing
        /// builds nothing, while accepting builds the quest's settlement, posts a quick message and
        /// opens Sally's talk. That talk starts the resource quest at 0, after which H raises
        /// nothing.
        /// </summary>
        [Fact]
        public void HKeyAtSettlementQuestZeroAsksThenBuildsThroughPart004AndOpensSallysTalk()
        {
            Campaign campaign = NewCampaign();
            PressH();
            Assert.Empty(InformationManager.Inquiries);
            World.NewSettlement("castle_village_EW3_1", new Village { Bound = Town }, Clan.PlayerClan, new Vec2(130, 100));
            ZaltavoQuestPlayerSettlement quest = SettlementQuestAtZero();
            Assert.Equal(9, ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState);
            PressH();
            Assert.Equal("Confirm Building New Settlement", Inquiry.TitleText);
            InformationManager.AnswerInquiry(false);
            Assert.Null(Settlement.Find("MySettlement_0"));
            PressH();
            InformationManager.AnswerInquiry(true);
            Assert.Same(Settlement.Find("MySettlement_0"), quest.PlayerSettlment);
            Assert.Contains(MBInformationManager.QuickInformations, q => q.Contains("successfully established"));
            Assert.Equal("slave_sally", Talk.Partner.StringId);
            TalkThrough("slave_sally", false);
            Assert.Equal(0, QuestResourceTool.questResourceTool.QuestState);
            PressH();
            Assert.Empty(InformationManager.Inquiries);
        }

        /// <summary>
        /// The presettlement menu's resource option starts the gathering scene with the gatherer
        /// present; talking him through moves the resource quest from 0 to 1.
        /// </summary>
        [Fact]
        public void PresettlementMenuLeadsToTheGatheringPlaceWhereArdronsTalkMovesTheResourceQuestOn()
        {
            Campaign campaign = AtThePresettlementMenu();
            Assert.Equal(0, QuestResourceTool.questResourceTool.QuestState);
            campaign.GameMenuManager.ChooseOption("player_settlement_resource");
            Assert.Equal("zaltavo_scene_gather", Mission.Current.SceneName);
            Assert.Contains(Mission.Current.Agents, a => a.Character?.StringId == "story_zaltavo_gatherer");
            TalkThrough("story_zaltavo_gatherer");
            Assert.Equal(1, QuestResourceTool.questResourceTool.QuestState);
        }

        [Fact]
        public void EncountersAreRoutedToTheModMenusByPartyAndSettlement()
        {
            Campaign campaign = NewCampaign();
            // Closes any talk the encounter opened so the menu can be read, then finishes the
            // encounter so the next call starts a new one.
            string Menu(MobileParty other)
            {
                EncounterManager.StartPartyEncounter(PartyBase.MainParty, other.Party);
                campaign.ConversationManager.EndConversation();
                string menu = campaign.GameMenuManager.CurrentMenuId;
                PlayerEncounter.Finish();
                return menu;
            }
            Clan slavers = Clan.All.First(c => c.StringId == "slave_clan_mnr_01");
            // Each test party gets three looters; the id prefix picks the menu, except for
            // "wanderers_", where the dark-wave clan decides.
            MobileParty Make(string prefix, Clan clan) { MobileParty p = BaseOverhaul.Utils.ZaltavoPartyComponent.CreateZaltavoParty(prefix, clan); p.Party.AddMember(Char("story_looter"), 3); return p; }
            Assert.Equal("ZaltavoBanditParty", Menu(Make("ZaltavoBanditParty_", slavers)));
            Assert.Equal("ZaltavoBanditLeaderParty", Menu(Make("ZaltavoBanditLeaderParty_", slavers)));
            Assert.Equal("SlaveBanditFighter", Menu(Make("story_slave_bandit_fighter_", slavers)));
            Assert.Equal("SlaveLeaderAmbush", Menu(Make("story_SlaveLeader_", slavers)));
            Assert.Equal("TraderSlaveChaser", Menu(Make("story_villager_trader_chaser", slavers)));
            Assert.Equal("SaveElinDaughterMenu", Menu(Make("mobileparty_save_elin", slavers)));
            Assert.Equal("SpecialClanEncounterMenu", Menu(Make("wanderers_", Clan.All.First(c => c.StringId == "dark_wave_knight"))));
            // A party with the bandit prefix but no members does not get the bandit menu.
            Assert.NotEqual("ZaltavoBanditParty", Menu(BaseOverhaul.Utils.ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoBanditParty_", slavers)));

            // The "elf" and "witch" settlements open their own menus, and leave takes the party
            // out of the settlement. The witch house option starts its scene with both the
            // witch-house logic and the spawn logic.
            EncounterManager.StartSettlementEncounter(MobileParty.MainParty, Settlement.Find("elf"));
            Assert.Equal("Zaltavo_elfsettlement_menu", campaign.GameMenuManager.CurrentMenuId);
            campaign.GameMenuManager.ChooseOption("leave");
            Assert.Null(MobileParty.MainParty.CurrentSettlement);
            EncounterManager.StartSettlementEncounter(MobileParty.MainParty, Settlement.Find("witch"));
            Assert.Equal("Zaltavo_witchsettlement_menu", campaign.GameMenuManager.CurrentMenuId);
            campaign.GameMenuManager.ChooseOption("settlment_witch_house");
            Assert.Equal("witch_house", Mission.Current.SceneName);
            Assert.NotNull(Mission.Current.GetMissionBehavior<QuestWitchHouseLogic>());
            Assert.True(Has(Mission.Current, "QuestSpawnNPCMission"));
        }

        /// <summary>
        /// The weekly tick refills the bracelet's energy at banish-land state 3 but not at state 2,
        /// and posts a message when it does.
        /// </summary>
        [Fact]
        public void WeeklyTickRechargesTheBraceletOnlyAfterTheBanishLandIsReached()
        {
            Campaign campaign = NewCampaign();
            var setting = BaseOverhaul.GameData.CustomGameSetting.customGameSetting;
            setting.IsAbleBanishLand = false;
            QuestBanishLand.questBanishLand = new QuestBanishLand("QuestBanishLand1", Char("story_elin_leader").HeroObject, CampaignTime.YearsFromNow(100f), 2000);
            QuestBanishLand.questBanishLand.QuestState = 2;
            campaign.Tick(24 * 7);
            Assert.False(setting.IsAbleBanishLand);
            QuestBanishLand.questBanishLand.QuestState = 3;
            campaign.Tick(24 * 7);
            Assert.True(setting.IsAbleBanishLand);
            Assert.True(Said("The power of Bracelet has recovered"));
        }

        /// <summary>
        /// Once the quests are set, their statics are cleared and the begin position is zeroed
        /// before loading. Every asserted value must therefore come from the save, and QuestBlueIce
        /// must be a registered saveable type.
        /// </summary>
        [Fact]
        public void SaveAndLoadGiveBackEveryQuestAndItsState()
        {
            Campaign campaign = NewCampaign(true);
            EndFirstNight();
            campaign.Tick(0.1f);
            InformationManager.AnswerInquiry(true);
            QuestMeetZaltavoKnight.questMeetZaltavoKnight = new QuestMeetZaltavoKnight("QuestMeetZaltavoKnight1", Char("story_zaltavo_leader").HeroObject, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 3, QuestSettlement = Town };
            QuestBlueIce.questBlueIce = new QuestBlueIce("ZaltavoSandBoxQuestBlueIce1", null, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 13 };
            Vec2 begin = QuestMainBehaviour.playerBeginPosition;
            var save = Host.Module.SaveCampaign();
            QuestMeetZaltavoKnight.questMeetZaltavoKnight = null; QuestBlueIce.questBlueIce = null; ZaltavoQuestFirst.zaltavoQuestFirst = null;
            QuestMainBehaviour.playerBeginPosition = Vec2.Zero;
            Host.Module.LoadCampaign(save);
            Assert.Equal(3, QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState);
            Assert.Same(Town, QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestSettlement);
            Assert.Equal(13, QuestBlueIce.questBlueIce.QuestState);
            Assert.Equal(0, ZaltavoQuestFirst.zaltavoQuestFirst.QuestState);
            Assert.Equal(begin, QuestMainBehaviour.playerBeginPosition);
            Assert.Contains(typeof(QuestBlueIce), TaleWorlds.SaveSystem.SaveableTypeDefiner.Definitions.Keys);
        }
            /// <summary>
            /// With the settlement quest at 14 and Blue Ice at 15, Sally's talk moves the
            /// settlement quest to 15 and raises "Spiritual Beasts". Accepting gives a "Dog" pet
            /// that the pet behaviour lists. PlayerPet is nulled first, so the dog can only come
            /// from this choice.
            /// </summary>
            [Fact]
        public void SallysPetChoiceGivesTheSpiritDogThroughPart002()
        {
            Campaign campaign = NewCampaign();
            OwnSettlement();
            ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement = new ZaltavoQuestPlayerSettlement("ZaltavoQuestPlayerSettlement1", Char("story_zaltavo_leader").HeroObject, CampaignTime.YearsFromNow(100f), 2000, Town) { QuestState = 14 };
            QuestBlueIce.questBlueIce = new QuestBlueIce("ZaltavoSandBoxQuestBlueIce1", null, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 15 };
            PetSystem.PetManagment.PetsData.PlayerPet = null;
            Visit(Settlement.Find("MySettlement_0"), "player_settlement_center");
            TalkThrough("slave_sally");
            Assert.Equal(15, ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState);
            Assert.Equal("Spiritual Beasts", Inquiry.TitleText);
            InformationManager.AnswerInquiry(true);
            Assert.Equal("Dog", PetSystem.PetManagment.PetsData.PlayerPet.Name);
            Assert.Contains(PetSystem.PetManagment.PetsData.PlayerPet, campaign.GetCampaignBehavior<PetSystem.Behaviour.PetBehaiour>().NewPetsData.AllPets);
        }

        /// <summary>
        /// Derian's talk in Town sets state 1 and opens the accident menu. The first attack option
        /// leads to the ambush menu, and the second halves the hero's hit points with integer
        /// division (75 becomes 37). It starts the fight in the centre scene at state 2, with
        /// Derian in the party for it. A win removes Derian and opens the after-ambush menu. His
        /// next talk sets state 3 and the killing menu, which has no leave option.
        /// </summary>
        [Fact]
        public void DeriansStreetAmbushRunsFromHisTalkThroughTheAlleyFightToTheKillingHouse()
        {
            Campaign campaign = NewCampaign();
            campaign.ClansList.Add(MBObjectManager.Instance.RegisterObject(new Clan { StringId = "looters", IsBanditFaction = true }));
            QuestMeetZaltavoKnight.questMeetZaltavoKnight = new QuestMeetZaltavoKnight("QuestMeetZaltavoKnight1", Char("story_zaltavo_leader").HeroObject, CampaignTime.YearsFromNow(100f), 2000) { QuestSettlement = Town };
            // Placing the main party in Town lets Derian's talk run as though the player were
            // there.
            MobileParty.MainParty.CurrentSettlement = Town;
            TalkThrough("zaltavo_knight_derian");
            Assert.Equal(1, QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState);
            Assert.Equal("ZaltavoKnightAccident", campaign.GameMenuManager.CurrentMenuId);
            campaign.GameMenuManager.ChooseOption("attack1");
            Assert.Equal("ZaltavoKnightAmbush1", campaign.GameMenuManager.CurrentMenuId);
            int hitPoints = Hero.MainHero.HitPoints;
            campaign.GameMenuManager.ChooseOption("attack");
            Assert.Equal(hitPoints / 2, Hero.MainHero.HitPoints);
            Assert.Equal("empire_town_l", Mission.Current.SceneName);
            Assert.Equal(2, QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState);
            Assert.True(PartyBase.MainParty.MemberRoster.Contains(Char("zaltavo_knight_derian")));
            // A winner is set before the mission ends, so it ends as a win; in the dream boss
            // test, no winner gives the lose branch.
            PlayerEncounter.Battle.SetOverrideWinner(PlayerEncounter.Battle.PlayerSide);
            Mission.Current.EndMission();
            Assert.Equal("ZaltavoKnightAfterAmbush1", campaign.GameMenuManager.CurrentMenuId);
            Assert.False(PartyBase.MainParty.MemberRoster.Contains(Char("zaltavo_knight_derian")));
            campaign.GameMenuManager.ChooseOption("continue");
            TalkThrough("zaltavo_knight_derian", false);
            Assert.Equal(3, QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState);
            Assert.Equal("ZaltavoKnightKilling", campaign.GameMenuManager.CurrentMenuId);
            Assert.DoesNotContain(campaign.GameMenuManager.GetVisibleOptions(), o => o.IdString == "leave");
            campaign.GameMenuManager.ChooseOption("continue");
            Assert.Equal("Zaltavo_accident", Mission.Current.SceneName);
        }

        /// <summary>
        /// At state 2, beating the escort party on the map opens the prisoner's talk. That talk
        /// ends on "AddZaltavoWiseSage_16", sets the lord quest to 3 and starts the wise sage quest
        /// at 0.
        /// </summary>
        [Fact]
        public void BeatingTheLordQuestsEscortOnTheMapOpensThePrisonersTalkWhichRunsToItsEnd()
        {
            Campaign campaign = NewCampaign();
            QuestZaltavoLord.questZaltavoLord = new QuestZaltavoLord("QuestZaltavoLord1", Char("story_zaltavo_leader").HeroObject, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 2 };
            MobileParty escort = BaseOverhaul.Utils.ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoSlaveSend001", Clan.All.First(c => c.StringId == "slave_clan_mnr_01"));
            DestroyPartyAction.Apply(PartyBase.MainParty, escort);
            Assert.Equal("story_army_adviser_prisoner", Talk.Partner.StringId);
            Assert.Equal("AddZaltavoWiseSage_16", TalkThrough("story_army_adviser_prisoner", false).Last());
            Assert.False(Talk.InProgress);
            Assert.Equal(3, QuestZaltavoLord.questZaltavoLord.QuestState);
            Assert.Equal(0, QuestWiseSage.questWiseSage.QuestState);
        }

        /// <summary>
        /// Both rounds re-enter the boss menu: a won fight leads to the win menu and an unset
        /// winner to the lose menu. Either branch's continue sets state 4 and starts the witch
        /// house, whose end returns to the witch settlement menu.
        /// </summary>
        [Fact]
        public void DreamBossFightComesBackToItsMenuWhichTakesTheWinOrTheLoseBranch()
        {
            Campaign campaign = NewCampaign();
            QuestMysteriousWitch.questMysteriousWitch = new QuestMysteriousWitch("QuestMysteriousWitch1", Char("story_army_adviser").HeroObject, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 3 };
            EncounterManager.StartSettlementEncounter(MobileParty.MainParty, Settlement.Find("witch"));
            foreach (bool win in new[] { true, false })
            {
                GameMenu.ActivateGameMenu("ZaltavoDreamBoss001");
                campaign.GameMenuManager.ChooseOption("attack");
                Assert.Equal("empire_town_g", Mission.Current.SceneName);
                Assert.NotNull(Agent.Main);
                if (win) PlayerEncounter.Battle.SetOverrideWinner(PlayerEncounter.Battle.PlayerSide);
                Mission.Current.EndMission();
                Assert.Equal(win ? "ZaltavoDreamBossWin" : "ZaltavoDreamBossLose", campaign.GameMenuManager.CurrentMenuId);
                campaign.GameMenuManager.ChooseOption("continue");
                Assert.Equal(4, QuestMysteriousWitch.questMysteriousWitch.QuestState);
                Assert.Equal("witch_house", Mission.Current.SceneName);
                Mission.Current.EndMission();
                Assert.Equal("Zaltavo_witchsettlement_menu", campaign.GameMenuManager.CurrentMenuId);
            }
        }

        /// <summary>
        /// Each wrong tactic costs 1000 gold: option 1 returns to the same menu, and the 2, 2_1,
        /// 3_2 path costs a second 1000 (5000 to 3000). Option 3_4 leads to the stop event and the
        /// valley inquiry, whose 14 boxes set state 4. Xiang's talk then ends the quest at 5, pays
        /// 2000, moves the wise sage quest to 3, closes the menu and removes his party.
        /// </summary>
        [Fact]
        public void XiangsValleyTacticsChargeWrongChoicesAndLeadTheRightPathToTheAmbushAndHisSurrender()
        {
            Campaign campaign = NewCampaign();
            QuestWiseSage.questWiseSage = new QuestWiseSage("QuestWiseSage1", Char("story_army_adviser").HeroObject, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 2 };
            QuestBanditXiang.questBanditXiang = new QuestBanditXiang("QuestBanditXiang", Char("story_army_adviser").HeroObject, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 3 };
            MobileParty xiang = BaseOverhaul.Utils.ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoBanditXiangFirst01", null);
            xiang.Party.AddMember(Char("story_village_protecter"), 1);
            xiang.Party.AddMember(Char("jdy_bdt_04"), 20);
            EncounterManager.StartPartyEncounter(PartyBase.MainParty, xiang.Party);
            TalkThrough("story_village_protecter", false);
            Assert.Equal("ZaltavoVillageProtecterMenu", campaign.GameMenuManager.CurrentMenuId);
            Hero.MainHero.Gold = 5000;
            int gold = Hero.MainHero.Gold;
            campaign.GameMenuManager.ChooseOption("ZaltavoVillageProtecterMenu_1");
            Assert.Equal(gold - 1000, Hero.MainHero.Gold);
            Assert.Equal("ZaltavoVillageProtecterMenu", campaign.GameMenuManager.CurrentMenuId);
            campaign.GameMenuManager.ChooseOption("ZaltavoVillageProtecterMenu_2");
            campaign.GameMenuManager.ChooseOption("ZaltavoVillageProtecterMenu2_1");
            campaign.GameMenuManager.ChooseOption("ZaltavoVillageProtecterMenu3_2");
            Assert.Equal(gold - 2000, Hero.MainHero.Gold);
            campaign.GameMenuManager.ChooseOption("ZaltavoVillageProtecterMenu3_4");
            Assert.Equal("ZaltavoStopEvent", campaign.GameMenuManager.CurrentMenuId);
            Assert.Equal("Ambush In the Valley", Inquiry.TitleText);
            InformationManager.AnswerInquiry(true);
            Assert.Equal(14, ClickThroughDialogBoxes());
            Assert.Equal(4, QuestBanditXiang.questBanditXiang.QuestState);
            gold = Hero.MainHero.Gold;
            TalkThrough("story_village_protecter", false);
            Assert.Equal(5, QuestBanditXiang.questBanditXiang.QuestState);
            Assert.False(QuestBanditXiang.questBanditXiang.IsOngoing);
            Assert.Equal(gold + 2000, Hero.MainHero.Gold);
            Assert.Equal(3, QuestWiseSage.questWiseSage.QuestState);
            Assert.Null(campaign.GameMenuManager.CurrentMenuId);
            Assert.Null(Party("ZaltavoBanditXiangFirst01"));
        }

        /// <summary>
        /// A tick far from the elf village leaves the Elin quest at 1. A tick three units away sets
        /// 2 and opens the scout stop event, which has no options. Its 20 boxes leave Xiang's
        /// finished quest at 5 and open the scout's talk, which sets 3, closes the menu and places
        /// the save-Elin party at (212, 747).
        /// </summary>
        [Fact]
        public void ElinScoutCampLeadsOnThroughTheScoutsTalkAndLeavesXiangsFinishedQuestAlone()
        {
            Campaign campaign = NewCampaign();
            QuestBanditXiang.questBanditXiang = new QuestBanditXiang("QuestBanditXiang", Char("story_army_adviser").HeroObject, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 5 };
            QuestElinVillage.questElinVillage = new QuestElinVillage("QuestElinVillage1", Char("story_witch_apprentice").HeroObject, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 1 };
            MobileParty.MainParty.Position2D = new Vec2(150, 150);
            campaign.Tick(1);
            Assert.Equal(1, QuestElinVillage.questElinVillage.QuestState);
            MobileParty.MainParty.Position2D = Settlement.Find("elf").Position2D + new Vec2(3, 0);
            campaign.Tick(1);
            Assert.Equal(2, QuestElinVillage.questElinVillage.QuestState);
            Assert.Equal("ZaltavoElinScoutStopEvent", campaign.GameMenuManager.CurrentMenuId);
            Assert.Empty(campaign.GameMenuManager.GetVisibleOptions());
            Assert.Equal(20, ClickThroughDialogBoxes());
            Assert.Equal(5, QuestBanditXiang.questBanditXiang.QuestState);
            Assert.Equal("story_elin_scout", Talk.Partner.StringId);
            TalkThrough("story_elin_scout", false);
            Assert.Equal(3, QuestElinVillage.questElinVillage.QuestState);
            Assert.Null(campaign.GameMenuManager.CurrentMenuId);
            Assert.Equal(new Vec2(212f, 747f), Party("mobileparty_save_elin").Position2D);
        }

        /// <summary>
        /// The boy's talk sets Blue Ice to 7 and hands the main agent to the AI. Six boxes later
        /// the quest is at 13 and the agent is back under player control. Talking to the Zaltavo
        /// leader after the mission then sets 14.
        /// </summary>
        [Fact]
        public void NightRitualAfterNavisTalkHandsControlBackOnceAndMovesBlueIceToMonnai()
        {
            Campaign campaign = NewCampaign();
            OwnSettlement();
            QuestBlueIce.questBlueIce = new QuestBlueIce("ZaltavoSandBoxQuestBlueIce1", null, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 5 };
            Mission mission = Visit(Settlement.Find("MySettlement_0"), "player_settlement_center");
            TalkThrough("story_questnight_boy");
            Assert.Equal(7, QuestBlueIce.questBlueIce.QuestState);
            Assert.Equal(Agent.ControllerType.AI, Agent.Main.Controller);
            Assert.Equal(6, ClickThroughDialogBoxes());
            Assert.Equal(13, QuestBlueIce.questBlueIce.QuestState);
            Assert.Equal(Agent.ControllerType.Player, Agent.Main.Controller);
            mission.EndMission();
            TalkThrough("story_zaltavo_leader");
            Assert.Equal(14, QuestBlueIce.questBlueIce.QuestState);
        }

        /// <summary>
        /// The town menu hides the banished-land option until that quest reaches state 3. Without
        /// energy the option only warns; with energy it uses the charge up.
        /// </summary>
        [Fact]
        public void TownOptionEntersTheBanishedLandOnlyWithTheBraceletsEnergy()
        {
            Campaign campaign = NewCampaign();
            var setting = BaseOverhaul.GameData.CustomGameSetting.customGameSetting;
            MobileParty.MainParty.CurrentSettlement = World.Town;
            campaign.GameMenuManager.OpenMenu("town");
            Assert.DoesNotContain(campaign.GameMenuManager.GetVisibleOptions(), o => o.IdString == "recruit_custom_volunteers");
            QuestBanishLand.questBanishLand = new QuestBanishLand("QuestBanishLand1", Char("story_elin_leader").HeroObject, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 3 };
            setting.IsAbleBanishLand = false;
            campaign.GameMenuManager.ChooseOption("recruit_custom_volunteers");
            Assert.True(Said("Not enough energy in the Bracelet"));
            setting.IsAbleBanishLand = true;
            campaign.GameMenuManager.ChooseOption("recruit_custom_volunteers");
            Assert.False(setting.IsAbleBanishLand);
        }
            /// <summary>
            /// A single application tick at state 6, with the leader's party present, moves the
            /// quest to 7 and shows the scene UI. The following tick removes that layer, opens the
            /// knight leader's talk, and the slave leader's party is gone. The talk is then ended
            /// and any remaining boxes cleared without counting them.
            /// </summary>
            [Fact]
        public void FreedSlavesShowTheKnightsSceneThenTheSlaveLeaderLeavesAndTheKnightLeaderTalks()
        {
            Campaign campaign = NewCampaign();
            ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves = new ZaltavoQuestSaveSlaves("ZaltavoSaveSlavesQuestFirst1", Char("slave_sally").HeroObject, CampaignTime.YearsFromNow(100f), 2000, Town) { QuestState = 6 };
            MobileParty leader = BaseOverhaul.Utils.ZaltavoPartyComponent.CreateZaltavoParty("story_SlaveLeader_", Clan.All.First(c => c.StringId == "slave_clan_mnr_01"));
            leader.Party.AddMember(Char("story_slave_leader"), 1);
            Host.Module.ApplicationTick(0.1f);
            Assert.Equal(7, ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState);
            GlobalLayer intro = ScreenManager.GlobalLayers.Single(g => g.GetType().Name == "SceneUIManager");
            object view = ((TaleWorlds.Engine.GauntletUI.GauntletLayer)intro.Layer).Movies.Single(m => m.MovieName == "SceneUI").DataSource;
            // Skip is reached by reflection on the scene view model; the layer only leaves on the
            // next tick.
            view.GetType().GetMethod("Skip").Invoke(view, null);
            Host.Module.ApplicationTick(0.05f);
            Assert.DoesNotContain(intro, ScreenManager.GlobalLayers);
            Assert.Equal("story_zaltavo_knight_leader", Talk.Partner.StringId);
            Assert.Null(Party("story_SlaveLeader_"));
            Campaign.Current.ConversationManager.EndConversation();
            ClickThroughDialogBoxes();
        }

        /// <summary>
        /// In the own settlement at state 3 there are five grain spots, and using one gives a
        /// grain, state 4, a disabled sack and one carving. In the elf village at state 5, six
        /// boxes set state 6 and return control. In the witch house at state 4, the mission refuses
        /// to end until two boxes set state 5. The apprentice's talk sets 6 and puts the Elin quest
        /// back to 1.
        /// </summary>
        [Fact]
        public void MissionLogicsJoinByPlaceAndSceneSpawnTheirPeopleAndRunTheirSteps()
        {
            Campaign campaign = NewCampaign();
            Settlement own = OwnSettlement();
            ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement = new ZaltavoQuestPlayerSettlement("ZaltavoQuestPlayerSettlement1", Char("story_zaltavo_leader").HeroObject, CampaignTime.YearsFromNow(100f), 2000, Town) { QuestState = 3 };
            QuestBlueIce.questBlueIce = new QuestBlueIce("ZaltavoSandBoxQuestBlueIce1", null, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 3 };
            Mission mission = Visit(own, "player_settlement_center");
            Assert.True(Has(mission, "SelfSettlementMission"));
            Assert.Contains(mission.Agents, a => a.Character?.StringId == "slave_sally");
            var grain = mission.Scene.FindEntitiesWithTag("perfab_custom_grain").ToList();
            Assert.Equal(5, grain.Count);
            var sack = new UsableMissionObject();
            // Scene entities carry no usable object here, so one is attached before the main agent
            // uses it; each clue below is handled the same way.
            grain[0].AddScriptComponent(sack);
            Agent.Main.UseGameObject(sack);
            Assert.Equal(1, MobileParty.MainParty.ItemRoster.GetItemNumber(DefaultItems.Grain));
            Assert.Equal(4, ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState);
            Assert.True(sack.IsDisabledForPlayers);
            Assert.Single(mission.Scene.FindEntitiesWithTag("perfab_custom_carving"));
            mission.EndMission();
            campaign.GameMenuManager.ChooseOption("leave");

            QuestElinVillage.questElinVillage = new QuestElinVillage("QuestElinVillage1", Char("story_witch_apprentice").HeroObject, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 5 };
            mission = Visit(Settlement.Find("elf"), "settlment_elf_village");
            Assert.Equal("Levente_Theloserin", mission.SceneName);
            Assert.False(Has(mission, "SelfSettlementMission"));
            foreach (string id in new[] { "story_elin_leader_daughter", "story_elin_scout", "elin_villager_001" })
                Assert.Contains(mission.Agents, a => a.Character?.StringId == id);
            Assert.Equal(6, ClickThroughDialogBoxes());
            Assert.Equal(6, QuestElinVillage.questElinVillage.QuestState);
            Assert.Equal(Agent.ControllerType.Player, Agent.Main.Controller);
            mission.EndMission();
            campaign.GameMenuManager.ChooseOption("leave");

            QuestMysteriousWitch.questMysteriousWitch = new QuestMysteriousWitch("QuestMysteriousWitch1", Char("story_army_adviser").HeroObject, CampaignTime.YearsFromNow(100f), 2000) { QuestState = 4 };
            mission = Visit(Settlement.Find("witch"), "settlment_witch_house");
            Assert.Contains(mission.Agents, a => a.Character?.StringId == "story_witch_apprentice");
            // A false result from RequestEndMission means the mission refused to close.
            Assert.False(mission.RequestEndMission());
            Assert.Contains("Find out what happened first.", MBInformationManager.QuickInformations);
            Assert.Equal(2, ClickThroughDialogBoxes());
            Assert.Equal(5, QuestMysteriousWitch.questMysteriousWitch.QuestState);
            TalkThrough("story_witch_apprentice");
            Assert.Equal(6, QuestMysteriousWitch.questMysteriousWitch.QuestState);
            Assert.Equal(1, QuestElinVillage.questElinVillage.QuestState);
            Assert.True(mission.RequestEndMission());
        }

        /// <summary>
        /// Each of the seven clues is used and its inquiry accepted, and before each use the
        /// mission refuses to end. After the last clue, the knight quest reaches 5 and says so.
        /// </summary>
        [Fact]
        public void ClueSearchInTheAccidentHouseKeepsThePlayerUntilEveryClueIsFound()
        {
            Campaign campaign = NewCampaign();
            QuestMeetZaltavoKnight.questMeetZaltavoKnight = new QuestMeetZaltavoKnight("QuestMeetZaltavoKnight1", Char("story_zaltavo_leader").HeroObject, CampaignTime.YearsFromNow(100f), 2000) { QuestSettlement = Town, QuestState = 4 };
            EncounterManager.StartSettlementEncounter(MobileParty.MainParty, Town);
            GameMenu.ActivateGameMenu("ZaltavoKnightKilling");
            campaign.GameMenuManager.ChooseOption("continue");
            Mission mission = Mission.Current;
            Assert.Equal("Zaltavo_accident", mission.SceneName);
            Assert.Equal(Agent.ControllerType.Player, Agent.Main.Controller);
            Assert.Contains(mission.Agents, a => a.Character?.StringId == "zaltavo_knight_derian");
            string[] clues = { "zaltavo_book_000", "zaltavo_food_000", "zaltavo_barrel_000", "zaltavo_cloth_000", "zaltavo_fabric_000", "zaltavo_pot_000", "zaltavo_deadanimal_000" };
            foreach (string clue in clues)
            {
                Assert.False(mission.RequestEndMission());
                var item = new UsableMissionObject();
                mission.Scene.FindEntityWithTag(clue).AddScriptComponent(item);
                Agent.Main.UseGameObject(item);
                InformationManager.AnswerInquiry(true);
            }
            Assert.Equal(5, QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState);
            Assert.True(Said("Seems like that's all for now"));
        }
    }
}
