/*
 * Advances several story quests by watching campaign events and moving each quest's numeric
 * QuestState forward when a trigger is met. Hourly and daily ticks check how close the main party
 * is to a quest place; once it is under 10 away, they spawn scripted parties or queue dialog
 * boxes. The per-frame tick shows the inquiry for the current story state, whose button then opens
 * a map conversation or spawns a party. Party-destroyed events advance a quest when the main party
 * made the kill, and otherwise respawn the lost quest party under the same string-id text so the
 * step can still be reached. Quest progress lives in static singleton fields on the quest classes,
 * read and written here; this behaviour holds only one inquiry flag.
 */
using System;
using System.Linq;
using Helpers;
using ZenneLin.DialogBox.Core;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using BaseOverhaul.Utils;
using QuestSystem.QuestManager;

namespace QuestSystem.Behaviour
{
    /// <summary>
    /// Campaign behaviour whose handlers act only on the quest singletons that are non-null and in
    /// the expected state, so it does nothing until a quest has been created elsewhere.
    /// </summary>
    public class QuestUpdateBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Set when the post-rescue inquiry is first shown, so the tick handler does not reopen it
        /// on every frame while the save-slaves quest stays in state 2. SyncData does not store it,
        /// so a new instance of this behaviour starts with it false.
        /// </summary>
        private bool _afterSaveSlavesInquiryShown;

        /// <summary>
        /// All five listeners are non-serialized, so nothing about them goes into the save; they
        /// are added again each time the behaviour registers its events.
        /// </summary>
        public override void RegisterEvents()
        {
            CampaignEvents.OnPartySizeChangedEvent.AddNonSerializedListener(this, OnPartySizeChanged);
            CampaignEvents.TickEvent.AddNonSerializedListener(this, TickEvent);
            CampaignEvents.MobilePartyDestroyed.AddNonSerializedListener(this, OnMobilePartyDestroyed);
            CampaignEvents.DailyTickEvent.AddNonSerializedListener(this, Daily);
            CampaignEvents.HourlyTickEvent.AddNonSerializedListener(this, HourlyEvent);
        }

        /// <summary>
        /// Stores nothing. Quest progress is kept on the quest objects, and
        /// _afterSaveSlavesInquiryShown is not persisted.
        /// </summary>
        public override void SyncData(IDataStore dataStore)
        {
        }

        /// <summary>
        /// Runs two independent checks, so both can fire in the same hour. Each one sets its
        /// quest's new state before doing any work, which stops the next hourly tick from repeating
        /// the spawn or dialog.
        /// </summary>
        private void HourlyEvent()
        {
            // Fires only in state 9 of the player-settlement quest; the block moves it to state
            // 10, which TickEvent and OnMobilePartyDestroyed then look for.
            if (ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 9)
            {
                // Searches from the position of the quest's player settlement, not from the main
                // party, for the nearest town that is active and visible; the null test in the
                // filter skips empty entries.
                Settlement nearestTown = SettlementHelper.FindNearestSettlementToPoint(ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.PlayerSettlment.Position2D, x => x != null && x.IsActive && x.IsVisible && x.IsTown);

                // The trigger is the town's distance from the main party as measured by
                // GetTrackDistanceToMainAgent. For example, 9.5 passes and 10 does not.
                if (nearestTown.GetTrackDistanceToMainAgent() < 10f)
                {
                    // Set before spawning, so the next hour sees state 10 and this block does not
                    // create a second trader party.
                    ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState = 10;

                    CharacterObject merchantMaster = CharacterObject.Find("story_village_trader");
                    Settlement questSettlement = QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestSettlement;
                    // Where selects every clan whose id is "player_faction", and one of them is
                    // picked at random; the spawned party belongs to that clan.
                    Clan randomClan = Clan.All.Where(x => x.StringId == "player_faction").GetRandomElementInefficiently();
                    // The template comes from the culture of a random kingdom. It only seeds the
                    // party's creation, because the roster is cleared right after.
                    PartyTemplateObject randomPartyTemplate = Campaign.Current.Kingdoms.ToList().GetRandomElement().Culture.DefaultPartyTemplate;
                    // TickEvent and OnMobilePartyDestroyed find this party by the id text
                    // "ZaltavoTrader_", so the prefix must stay in step with those checks.
                    MobileParty zaltavoTraderParty = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoTrader_", randomClan);
                    zaltavoTraderParty.InitializeMobilePartyAroundPosition(randomPartyTemplate, questSettlement.GatePosition, 1f);
                    // Clearing the template's troops leaves the story trader character as the
                    // party's only member.
                    zaltavoTraderParty.Party.MemberRoster.Clear();
                    zaltavoTraderParty.Party.AddMember(merchantMaster, 1);
                    zaltavoTraderParty.SetCustomName(new TextObject("{=strQuestPartyName003}Grode The Adventure Merchant"));
                    // With new AI decisions turned off, the engage order on the next line stays in
                    // force, so the trader keeps heading for the main party; TickEvent opens the
                    // talk once it is within 1.
                    zaltavoTraderParty.Ai.SetDoNotMakeNewDecisions(true);
                    zaltavoTraderParty.SetMoveEngageParty(MobileParty.MainParty);
                    zaltavoTraderParty.SetPartyUsedByQuest(true);
                }
            }

            // Elin village trigger, checked in state 1 only, against the fixed settlement with id
            // "elf".
            if (QuestElinVillage.questElinVillage != null && QuestElinVillage.questElinVillage.QuestState == 1)
            {
                Settlement elinSettlement = Settlement.Find("elf");

                if (elinSettlement.GetTrackDistanceToMainAgent() < 10f)
                {
                    // Moves to state 2 before the dialog is queued, so later hourly ticks skip
                    // this block while the boxes are still being read.
                    QuestElinVillage.questElinVillage.QuestState = 2;

                    // Opens the game menu with this id before the dialog lines are added.
                    GameMenu.ActivateGameMenu("ZaltavoElinScoutStopEvent");

                    CharacterObject knightDerian = CharacterObject.Find("zaltavo_knight_derian");
                    CharacterObject witchApprentice = CharacterObject.Find("story_witch_apprentice");
                    CharacterObject elinScoutChar = CharacterObject.Find("story_elin_scout");

                    // Adds the camp conversation one line per call, each with its speaker (the
                    // player, the knight, the apprentice or the scout). The lines are added in
                    // conversation order, and every call passes 0, an empty string and, except for
                    // the last, a null callback.
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1101}Why should we camp here?"), 0, CharacterObject.PlayerCharacter, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1102}It's not far from the forest here, and the stronghold of the Elin clan should be near here."), 0, knightDerian, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1103}So why don't we hurry?"), 0, CharacterObject.PlayerCharacter, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1104}The settlement of the Elin clan does not welcome outsiders. If there is no correct way, we will just get lost in this forest."), 0, knightDerian, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1105}Didn't your teacher tell you how to find the Elin's settlement?"), 0, CharacterObject.PlayerCharacter, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1106}Don't worry, since the teacher asked us to come here, she must know that we can find a way to get in."), 0, witchApprentice, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1107}I don't know the meaning of your coming here so far. Except for Zaltavo knight, these weak forces can't help you resist the slaver group at all."), 0, knightDerian, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1108}So you think I should give Lorin to you?"), 0, CharacterObject.PlayerCharacter, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1109}To be honest, I don't know. Maybe your choice is right, but it is difficult to resist the slaver group by these weak forces. Besides, the ailing clan can't help you at all."), 0, knightDerian, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1110}Why?"), 0, CharacterObject.PlayerCharacter, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1111}It is said that they declined in ancient times for some special reasons. Since then, they have been in this forest. Many people on the mainland have no idea of their existence."), 0, knightDerian, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1112}If so, why did your teacher let me come here?"), 0, CharacterObject.PlayerCharacter, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1113}Well... I don't know, but I believe in teachers. There must be a reason why she asked you to come."), 0, witchApprentice, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1114}... I really shouldn't come here."), 0, knightDerian, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1115}So why are you still here? I remember you are also one of Zaltavo knight. If they refuse to help me, why don't you leave?"), 0, CharacterObject.PlayerCharacter, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1116}Foreigner, I was indeed a member of Zaltavo knight, but now I am not. We are wandering knights, just following the creed of Zaltavo knights."), 0, knightDerian, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1117}Even so, you have no reason to continue to help me by my side."), 0, CharacterObject.PlayerCharacter, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1118}Maybe I'm just curious to see how far you can go. But don't worry, in the doctrine of Zaltavo knight, we won't abandon our teammates. Now let's think about how to find a way to enter the Elin's Settlement."), 0, knightDerian, "", null);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1119}Look at that! Something is approaching."), 0, witchApprentice, "", null);
                    // The last box is the only one with a callback, dialogBoxBeforeElinEnds, which
                    // opens the map conversation with the scout character named as this box's
                    // speaker.
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoKnightDerian1120}(there is a horse in the distance. It seems that a man fell on the back of the horse. The horse slowly approached you. Suddenly, the man on the horse fell down. Lotas hurriedly ran to pick her up. You took her into the camp and gave her some water. She recovered some strength and said to you...)"), 0, elinScoutChar, "", dialogBoxBeforeElinEnds);
                }
            }
        }

        /// <summary>
        /// Checked once a day, so the escort party spawns on the first daily tick after the main
        /// party comes within 10 of the quest village, not the moment it arrives.
        /// </summary>
        private void Daily()
        {
            if (QuestZaltavoLord.questZaltavoLord != null && QuestZaltavoLord.questZaltavoLord.QuestState == 1)
            {
                Settlement questVillage = QuestZaltavoLord.questZaltavoLord.QuestVillage;

                // Straight-line distance between the main party's position and the village's
                // position, worked out directly here rather than through the tracking helper the
                // hourly checks use.
                float distance = MobileParty.MainParty.GetPosition().Distance(questVillage.GetPosition());

                if (distance < 10f)
                {
                    // State 2 keeps this block from running again, and it is also the state in
                    // which OnMobilePartyDestroyed reacts to this escort party being destroyed.
                    QuestZaltavoLord.questZaltavoLord.QuestState = 2;

                    TextObject knightMessage = new("{=strZaltavoInformationMessage044}A knight of zaltavo come to your camp, he told you the slavers are on the way, prepare for battle!");

                    // The color components are red 0, green 1, blue 0, alpha 1, so the log message
                    // shows in opaque green.
                    InformationManager.DisplayMessage(new InformationMessage(knightMessage.ToString(), new Color(0f, 1f, 0f, 1f)));

                    CharacterObject slaveCap = CharacterObject.Find("story_slave_send_cap");

                    CharacterObject slaveRider = CharacterObject.Find("story_slave_bandit_rider");

                    CharacterObject slaveFight = CharacterObject.Find("story_slave_bandit_fighter");

                    // The escort belongs to a clan with the id "slave_clan_mnr_01", picked at
                    // random from the matches.
                    Clan randomClan = Clan.All.Where(x => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();

                    PartyTemplateObject slaveSoldierTemplate = Campaign.Current.Kingdoms.ToList().GetRandomElement().Culture.DefaultPartyTemplate;

                    // The fixed id "ZaltavoSlaveSend001" is what OnMobilePartyDestroyed looks for
                    // in order to respond when this party dies.
                    MobileParty zaltavoSendBanditParty = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoSlaveSend001", randomClan);

                    TextObject slaverSendName = new("{=strQuestPartyName011}Slaver Escort Party");

                    // Spawns within 2 of the gate of the settlement stored on
                    // QuestMeetZaltavoKnight, so that singleton must already exist. The roster
                    // filled below totals 1 + 20 + 30 = 51 members.
                    zaltavoSendBanditParty.InitializeMobilePartyAroundPosition(slaveSoldierTemplate, QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestSettlement.GatePosition, 2f, 2f);
                    zaltavoSendBanditParty.Party.MemberRoster.Clear();
                    zaltavoSendBanditParty.Party.AddMember(slaveCap, 1);
                    zaltavoSendBanditParty.Party.AddMember(slaveRider, 20);
                    zaltavoSendBanditParty.Party.AddMember(slaveFight, 30);
                    zaltavoSendBanditParty.SetCustomName(slaverSendName);
                    zaltavoSendBanditParty.Ai.SetDoNotMakeNewDecisions(true);
                    // Sent to the quest village's position rather than told to engage the player,
                    // so the player has to catch it on the way.
                    zaltavoSendBanditParty.SetMoveGoToPoint(questVillage.Position2D);
                    zaltavoSendBanditParty.SetPartyUsedByQuest(true);
                }
            }
        }

        /// <summary>
        /// Reacts only to changes in the main party's own size while the first quest is in state 1;
        /// what happens next is left to OnFirstZaltavoQuestUpdated.
        /// </summary>
        private void OnPartySizeChanged(PartyBase partyBase)
        {
            if (partyBase == MobileParty.MainParty.Party && ZaltavoQuestFirst.zaltavoQuestFirst != null && ZaltavoQuestFirst.zaltavoQuestFirst.QuestState == 1)
            {
                ZaltavoQuestFirst.zaltavoQuestFirst.OnFirstZaltavoQuestUpdated();
            }
        }

        /// <summary>
        /// Called every frame. The else-if chain lets at most one branch run per call, tested in
        /// this order: first quest state 9, save-slaves states 2, 3, 7 and 8, then
        /// player-settlement state 10. An earlier match hides every later one.
        /// </summary>
        private void TickEvent(float dt)
        {
            // These text objects are built on every tick, whether or not any branch below uses
            // them.
            TextObject textObjectFirst = new("{=strQuestWindow001}Slave Girl");
            TextObject textObjectFirst2 = new("{=strQuestWindow002}You clear and loot the battlefield, seems like these bandits are not normal bandits but slavers, the only thing they have is Vilken's cargo, and you free a girl from their chains.");
            TextObject textObjectFirst3 = new("{=strQuestWindow003}Ask Her Some Question");

            TextObject textObjectSecond = new("{=strQuestWindow004}Monnai, the Elder of the sikans.");
            TextObject textObjectSecond2 = new("{=strQuestWindow005}Your soldiers released all the captives. All of them were in rags and their body covered with scars. Sally helped an old man to walk over. When they were about to approach you, the old man asked Sally to let go of her hand. Sally stood aside respectfully, and the old man walked torward you slowly.");
            TextObject textObjectSecond3 = new("{=strQuestWindow006}Talk With The Old Man");

            TextObject textObjectThird = new("{=strQuestWindow007}Seiged By The Slavers");
            TextObject textObjectThird2 = new("{=strQuestWindow008}Before Elder Monnai finished his words, suddenly a shower of arrows hit in the distance. The soldiers who were pacifying and treating the rescued prisoners and the rescued prisoners were attacked by the arrow rain. You also have a large number of arrows here.Elder Monnai protected you behind him and soon took an arrow in his right shoulder! You quickly lowered your body, dragged Monnai behind a rock. The Slavers completely surrounded you. A leader with full armor rode to you on a horse and asked to talk to you.");
            TextObject textObjectThird3 = new("{=strQuestWindow009}Talk To Their Leader");

            TextObject textObjectFourth = new("{=strQuestWindow010}After The Battle");
            TextObject textObjectFourth2 = new("{=strQuestWindow011}The tide of battle turned for several time between two sides, you can't imagine that you are still alive. Your soldiers start to loot and clean the battlefield. The sikans are starting to patch them up. Monnai, with his wound pathced. Looking for you with Sally.");
            TextObject textObjectFourth3 = new("{=strQuestWindow012}Talk To Monnai");

            TextObject textObjectFifth = new("{=strQuestWindow013}New Settlement");
            TextObject textObjectFifth2 = new("{=strQuestWindow014}Monnai the Elder suggest that you should build a new settlement before discuss your future plan. Factions like Knights of Zaltavo may offer you some help, but the powerful slavers still enshadow you, you must press ahead. (press 'H' to issue the command to build settlement).");
            TextObject textObjectFifth4 = new("{=strQuestWindow015}Leave.");

            // The state moves from 9 to 10 before the inquiry opens, so this branch matches on one
            // tick only.
            if (ZaltavoQuestFirst.zaltavoQuestFirst != null && ZaltavoQuestFirst.zaltavoQuestFirst.QuestState == 9)
            {
                // Holds the main party in place on the map before the quest completes and the
                // inquiry opens.
                MobileParty.MainParty.SetMoveModeHold();

                ZaltavoQuestFirst.zaltavoQuestFirst.QuestState = 10;

                ZaltavoQuestFirst.zaltavoQuestFirst.ZaltavoCompleteQuest();

                // Arguments are title, body, affirmative button shown, negative button hidden,
                // then both button texts and both actions set to the same value, so the one
                // visible button runs AskSlaveGirlButton.
                InquiryData slaveOptionOne = new(textObjectFirst.ToString(), textObjectFirst2.ToString(), true, false, textObjectFirst3.ToString(), textObjectFirst3.ToString(), AskSlaveGirlButton, AskSlaveGirlButton);

                // The true argument is the pause flag of ShowInquiry, asking for the game to be
                // paused while the window is open.
                InformationManager.ShowInquiry(slaveOptionOne, true);
            }
            else if (ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 2 && !_afterSaveSlavesInquiryShown)
            {
                // The flag is set before the inquiry is shown, so later frames skip this branch
                // even while the window is still open.
                _afterSaveSlavesInquiryShown = true;
                InquiryData afterSaveSlavesFirst = new(textObjectSecond.ToString(), textObjectSecond2.ToString(), true, false, textObjectSecond3.ToString(), textObjectSecond3.ToString(), AfterSaveSlavesButton, AfterSaveSlavesButton);

                InformationManager.ShowInquiry(afterSaveSlavesFirst, true);
            }
            else if (ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 3)
            {
                // Shown while the save-slaves quest is in state 3. This branch changes no state or
                // flag; its button only opens a conversation with the slaver leader.
                InquiryData slaveArmyAmbushFirst = new(textObjectThird.ToString(), textObjectThird2.ToString(), true, false, textObjectThird3.ToString(), textObjectThird3.ToString(), SlaveArmyAmbushButton, SlaveArmyAmbushButton);

                InformationManager.ShowInquiry(slaveArmyAmbushFirst, true);
            }
            else if (ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 7)
            {
                // Shown in state 7. Its button opens a conversation with the Zaltavo leader
                // character and changes no state.
                InquiryData afterZaltavoKnightFirst = new(textObjectFourth.ToString(), textObjectFourth2.ToString(), true, false, textObjectFourth3.ToString(), textObjectFourth3.ToString(), AfterZaltavoKnightButton, AfterZaltavoKnightButton);

                InformationManager.ShowInquiry(afterZaltavoKnightFirst, true);
            }
            else if (ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 8)
            {
                // Shown in state 8. Its button, BuildSettlementButton, sets the quest to state 9,
                // which ends this branch's match.
                InquiryData buildSettlementFirst = new(textObjectFifth.ToString(), textObjectFifth2.ToString(), true, false, textObjectFifth4.ToString(), textObjectFifth4.ToString(), BuildSettlementButton, BuildSettlementButton);

                InformationManager.ShowInquiry(buildSettlementFirst, true);
            }
            else if (ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 10 && MobileParty.MainParty.CurrentSettlement == null && PlayerEncounter.Current == null)
            {
                // Picks at random among all parties whose string id contains "ZaltavoTrader_"; the
                // result is null when none exists, which the next check handles.
                MobileParty traderParty = MobileParty.All.Where(x => x.StringId.Contains("ZaltavoTrader_")).GetRandomElementInefficiently();

                // The talk opens only once the trader is within 1 of the main party, as measured
                // by the same tracking helper used in HourlyEvent.
                if (traderParty != null && traderParty.GetTrackDistanceToMainAgent() < 1f)
                {
                    CharacterObject heroFirst = Hero.MainHero.CharacterObject;

                    CharacterObject merchantChar = CharacterObject.Find("story_village_trader");

                    ConversationCharacterData characterDataFirst = new(heroFirst);

                    ConversationCharacterData characterDataSec = new(merchantChar);

                    CampaignMapConversation.OpenConversation(characterDataFirst, characterDataSec);
                }
            }
        }

        /// <summary>
        /// Dresses the character before opening the talk, so the conversation shows the character
        /// wearing the new item.
        /// </summary>
        private void AskSlaveGirlButton()
        {
            CharacterObject heroFirst = Hero.MainHero.CharacterObject;
            CharacterObject sallyChar = CharacterObject.Find("slave_sally");

            // Loads the item with id "burlap_sack_dress" from the game's object manager and wraps
            // it as an equipment element.
            EquipmentElement burlap_sack_dress = new(Game.Current.ObjectManager.GetObject<ItemObject>("burlap_sack_dress"));

            // Writes into the Body slot of the character object's own equipment, not that of a
            // spawned agent, so the change applies wherever that character object is used.
            sallyChar.Equipment.AddEquipmentToSlotWithoutAgent(EquipmentIndex.Body, burlap_sack_dress);

            ConversationCharacterData characterDataFirst = new(heroFirst);

            ConversationCharacterData characterDataSec = new(sallyChar);

            CampaignMapConversation.OpenConversation(characterDataFirst, characterDataSec);
        }

        /// <summary>
        /// Spawns a slaver party of 1 leader + 500 riders = 501 members on top of the main party
        /// and sets it to engage. It then opens a conversation, so the talk comes before that
        /// fight.
        /// </summary>
        private void AfterSaveSlavesButton()
        {
            CharacterObject slaveLeader = CharacterObject.Find("story_slave_leader");

            CharacterObject slaveSoldier = CharacterObject.Find("story_slave_bandit_rider");

            // The party goes to a clan picked at random from those with the id
            // "slave_clan_mnr_01".
            Clan randomClanSecond = Clan.All.Where(x => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();

            PartyTemplateObject slaveLeaderTemplate = Campaign.Current.Kingdoms.ToList().GetRandomElement().Culture.DefaultPartyTemplate;

            MobileParty slaveLeaderParty = ZaltavoPartyComponent.CreateZaltavoParty("story_SlaveLeader_", randomClanSecond);

            // A radius of 0 places the party at the main party's own position.
            slaveLeaderParty.InitializeMobilePartyAroundPosition(slaveLeaderTemplate, MobileParty.MainParty.Position2D, 0f);
            slaveLeaderParty.Party.MemberRoster.Clear();
            slaveLeaderParty.Party.AddMember(slaveLeader, 1);
            slaveLeaderParty.Party.AddMember(slaveSoldier, 500);
            slaveLeaderParty.SetCustomName(new TextObject("{=strQuestPartyName004}Slaver Warriors"));
            // AI decisions are switched off so the engage order on the next line is not replaced.
            slaveLeaderParty.Ai.SetDoNotMakeNewDecisions(true);
            slaveLeaderParty.SetMoveEngageParty(MobileParty.MainParty);

            CharacterObject heroFirst = Hero.MainHero.CharacterObject;

            // The conversation partner is the Zaltavo leader character, not the slaver leader just
            // added to the spawned party.
            CharacterObject leaderChar = CharacterObject.Find("story_zaltavo_leader");

            ConversationCharacterData characterDataFirst = new(heroFirst);

            ConversationCharacterData characterDataSec = new(leaderChar);

            CampaignMapConversation.OpenConversation(characterDataFirst, characterDataSec);
        }

        /// <summary>
        /// Opens the map conversation between the player hero and the slaver leader character; it
        /// spawns no party and changes no quest state.
        /// </summary>
        private void SlaveArmyAmbushButton()
        {
            CharacterObject heroFirst = Hero.MainHero.CharacterObject;

            CharacterObject slaveLeader = CharacterObject.Find("story_slave_leader");

            ConversationCharacterData characterDataFirst = new(heroFirst);

            ConversationCharacterData characterDataSec = new(slaveLeader);

            CampaignMapConversation.OpenConversation(characterDataFirst, characterDataSec);
        }

        /// <summary>
        /// Opens the map conversation with the Zaltavo leader character; it changes no quest state.
        /// </summary>
        private void AfterZaltavoKnightButton()
        {
            CharacterObject heroFirst = Hero.MainHero.CharacterObject;

            CharacterObject leaderChar = CharacterObject.Find("story_zaltavo_leader");

            ConversationCharacterData characterDataFirst = new(heroFirst);

            ConversationCharacterData characterDataSec = new(leaderChar);

            CampaignMapConversation.OpenConversation(characterDataFirst, characterDataSec);
        }

        /// <summary>
        /// Closes the save-slaves quest and starts the player-settlement quest, in that order, and
        /// overwrites the static singleton with the new quest.
        /// </summary>
        private void BuildSettlementButton()
        {
            // State 9 matches none of TickEvent's save-slaves branches, so the build-settlement
            // inquiry stops showing after this click.
            ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState = 9;

            ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.ZaltavoCompleteQuest();

            CharacterObject knightChar = CharacterObject.Find("story_zaltavo_leader");

            // Filters every settlement down to those with id "town_EW6" and takes a random one. If
            // none matches, the list is empty and no settlement is found.
            Settlement randomSettlementFirst = Settlement.All.Where(x => x != null && x.StringId == "town_EW6").ToList().GetRandomElement();

            // The quest giver is the hero object of the Zaltavo leader character, and the due time
            // is 100 years ahead. The value 2000 and the chosen settlement are passed on as they
            // are.
            ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement = new ZaltavoQuestPlayerSettlement(
                "ZaltavoQuestPlayerSettlement1",
                knightChar.HeroObject,
                CampaignTime.YearsFromNow(100f),
                2000,
                randomSettlementFirst);

            ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.StartQuest();

            // Set after StartQuest so the new quest begins in state 0, whatever StartQuest leaves
            // behind. HourlyEvent waits for state 9 of this quest.
            ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState = 0;
        }

        /// <summary>
        /// Called when the last dialog box queued in HourlyEvent is done. IsComplete is not read.
        /// State 2 is written again (HourlyEvent already set it) before the scout conversation
        /// opens.
        /// </summary>
        private void dialogBoxBeforeElinEnds(bool IsComplete)
        {
            QuestElinVillage.questElinVillage.QuestState = 2;

            CharacterObject heroFirst = Hero.MainHero.CharacterObject;

            CharacterObject ElinScoutChar = CharacterObject.Find("story_elin_scout");

            ConversationCharacterData characterDataFirst = new(heroFirst);

            ConversationCharacterData characterDataSec = new(ElinScoutChar);

            CampaignMapConversation.OpenConversation(characterDataFirst, characterDataSec);
        }

        /// <summary>
        /// Runs a set of independent checks, so one destroyed party could match more than one. Each
        /// check pairs a quest state with text in the party's string id. If the main party
        /// destroyed the party, the quest advances or a conversation opens; otherwise a replacement
        /// is spawned under the same id text.
        /// </summary>
        private void OnMobilePartyDestroyed(MobileParty mobileParty, PartyBase destroyerParty)
        {
            // During state 0 of the first quest, any lost party whose id contains
            // "ZaltavoStartParty_" is replaced by a new one next to the main party that holds
            // still, so the opening step can still be reached.
            if (ZaltavoQuestFirst.zaltavoQuestFirst != null && ZaltavoQuestFirst.zaltavoQuestFirst.QuestState == 0 && mobileParty.StringId.Contains("ZaltavoStartParty_"))
            {
                CharacterObject merchantMaster = CharacterObject.Find("story_caravan_master");
                Clan randomClan = Clan.All.Where(x => x.StringId == "player_faction").GetRandomElementInefficiently();
                PartyTemplateObject bannerKingsParty = Campaign.Current.Kingdoms.ToList().GetRandomElement().Culture.DefaultPartyTemplate;
                MobileParty zaltavoStartBanditParty = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoStartParty_", randomClan);

                // Spawned within 1 of the main party's current position rather than where the lost
                // party was.
                zaltavoStartBanditParty.InitializeMobilePartyAroundPosition(bannerKingsParty, MobileParty.MainParty.GetPosition2D, 1f, 1f);
                zaltavoStartBanditParty.Party.MemberRoster.Clear();
                zaltavoStartBanditParty.Party.AddMember(merchantMaster, 1);
                zaltavoStartBanditParty.SetCustomName(new TextObject("{=strQuestMainBehaviour003}Caravan Leader Vilken"));
                zaltavoStartBanditParty.Ai.SetDoNotMakeNewDecisions(true);
                zaltavoStartBanditParty.SetMoveModeHold();
            }

            // Matches in states 4 and 5, so a looter party that respawned after the main party's
            // first win can still be fought.
            if (ZaltavoQuestFirst.zaltavoQuestFirst != null && (ZaltavoQuestFirst.zaltavoQuestFirst.QuestState == 4 || ZaltavoQuestFirst.zaltavoQuestFirst.QuestState == 5) && mobileParty.StringId.Contains("ZaltavoBanditParty"))
            {
                // The null-conditional here sends a destroyed party with no destroyer into the
                // respawn branch instead of failing.
                if (destroyerParty?.MobileParty == MobileParty.MainParty)
                {
                    // Written as 5 whether the state was 4 or already 5, and the quest is told to
                    // update each time.
                    ZaltavoQuestFirst.zaltavoQuestFirst.QuestState = 5;
                    ZaltavoQuestFirst.zaltavoQuestFirst.OnFirstZaltavoQuestUpdated();
                }
                else
                {
                    // Replacements appear within 5 of the village nearest the player's recorded
                    // start position, not near where the party died.
                    Settlement nearestSettlement = SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition, x => x != null && x.IsActive && x.IsVisible && x.IsVillage);
                    CharacterObject slaveLooter = CharacterObject.Find("story_looter");
                    Clan randomClan = Clan.All.Where(x => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();
                    PartyTemplateObject zaltavoBanditTemplate = Campaign.Current.Kingdoms.ToList().GetRandomElement().Culture.DefaultPartyTemplate;
                    // The new id "ZaltavoBanditParty_" contains the text "ZaltavoBanditParty"
                    // checked above, so this replacement is also caught when it dies.
                    MobileParty zaltavoBanditParty = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoBanditParty_", randomClan);
                    zaltavoBanditParty.InitializeMobilePartyAroundPosition(zaltavoBanditTemplate, nearestSettlement.GetPosition2D, 5f, 5f);
                    zaltavoBanditParty.Party.MemberRoster.Clear();
                    zaltavoBanditParty.Party.AddMember(slaveLooter, 5);
                    zaltavoBanditParty.SetCustomName(new TextObject("{=strQuestPartyName005}Slaver Looters"));
                    zaltavoBanditParty.Ai.SetDoNotMakeNewDecisions(true);
                    zaltavoBanditParty.SetMoveModeHold();
                }
            }

            // In state 6 a win over the leader party moves the quest to 7; any other loss spawns 5
            // raiders within 2 of the nearest village to the start position.
            if (ZaltavoQuestFirst.zaltavoQuestFirst != null && ZaltavoQuestFirst.zaltavoQuestFirst.QuestState == 6 && mobileParty.StringId.Contains("ZaltavoBanditLeaderParty"))
            {
                if (destroyerParty.MobileParty == MobileParty.MainParty)
                {
                    ZaltavoQuestFirst.zaltavoQuestFirst.QuestState = 7;
                    ZaltavoQuestFirst.zaltavoQuestFirst.OnFirstZaltavoQuestUpdated();
                }
                else
                {
                    Settlement nearestSettlement = SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition, x => x != null && x.IsActive && x.IsVisible && x.IsVillage);
                    CharacterObject slaveDesertBandit = CharacterObject.Find("story_desert_bandits_bandit");
                    Clan randomClan = Clan.All.Where(x => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();
                    PartyTemplateObject zaltavoBanditTemplate = Campaign.Current.Kingdoms.ToList().GetRandomElement().Culture.DefaultPartyTemplate;
                    MobileParty zaltavoBanditParty = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoBanditLeaderParty_", randomClan);
                    zaltavoBanditParty.InitializeMobilePartyAroundPosition(zaltavoBanditTemplate, nearestSettlement.GetPosition2D, 2f, 2f);
                    zaltavoBanditParty.Party.MemberRoster.Clear();
                    zaltavoBanditParty.Party.AddMember(slaveDesertBandit, 5);
                    zaltavoBanditParty.SetCustomName(new TextObject("{=strQuestPartyName006}Slaver Raiders"));
                    zaltavoBanditParty.Ai.SetDoNotMakeNewDecisions(true);
                    zaltavoBanditParty.SetMoveModeHold();
                }
            }

            // Matches ids containing "story_slave_bandit_fighter"; the replacement's id
            // "story_slave_bandit_fighter_" contains that text, so it keeps matching while the
            // quest stays in state 0.
            if (ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 0 && mobileParty.StringId.Contains("story_slave_bandit_fighter"))
            {
                if (destroyerParty.MobileParty == MobileParty.MainParty)
                {
                    ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState = 1;

                    ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.OnSaveSlavesQuestUpdated();
                }
                else
                {
                    // The replacement goes near the gate of the castle nearest the player's start
                    // position, within 8.
                    Settlement nearestCastleSecond = SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition, x => x != null && x.IsActive && x.IsVisible && x.IsCastle);
                    CharacterObject slaveFight = CharacterObject.Find("story_slave_bandit_fighter");
                    Clan randomClan = Clan.All.Where(x => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();
                    PartyTemplateObject zaltavoBanditTemplate = Campaign.Current.Kingdoms.ToList().GetRandomElement().Culture.DefaultPartyTemplate;
                    MobileParty zaltavoBaditFighterParty = ZaltavoPartyComponent.CreateZaltavoParty("story_slave_bandit_fighter_", randomClan);
                    zaltavoBaditFighterParty.InitializeMobilePartyAroundPosition(zaltavoBanditTemplate, nearestCastleSecond.GatePosition, 8f, 8f, -1); ;
                    zaltavoBaditFighterParty.Party.MemberRoster.Clear();
                    zaltavoBaditFighterParty.Party.AddMember(slaveFight, 30);
                    zaltavoBaditFighterParty.SetCustomName(new TextObject("{=strQuestPartyName007}Slaver Warriors"));
                    zaltavoBaditFighterParty.Ai.SetDoNotMakeNewDecisions(true);
                    zaltavoBaditFighterParty.SetMoveModeHold();
                }
            }

            // No quest state is checked here; any destruction of a party whose id contains
            // "story_villager_trader_chaser" counts once the player-settlement quest exists.
            if (ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null && mobileParty.StringId.Contains("story_villager_trader_chaser"))
            {
                if (destroyerParty.MobileParty == MobileParty.MainParty)
                {
                    // State 12 is set before the conversation with the trader character opens.
                    ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState = 12;

                    CharacterObject heroFirst = Hero.MainHero.CharacterObject;

                    CharacterObject merchantChar = CharacterObject.Find("story_village_trader");

                    ConversationCharacterData characterDataFirst = new(heroFirst);

                    ConversationCharacterData characterDataSec = new(merchantChar);

                    CampaignMapConversation.OpenConversation(characterDataFirst, characterDataSec);
                }
                else
                {
                    // The replacement of 20 fighters starts within 1 of the player settlement's
                    // gate and engages the main party at once.
                    Settlement playerSettlement = ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.PlayerSettlment;
                    CharacterObject slaveFight = CharacterObject.Find("story_slave_bandit_fighter");
                    Clan randomClan = Clan.All.Where(x => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();
                    PartyTemplateObject zaltavoBanditTemplate = Campaign.Current.Kingdoms.ToList().GetRandomElement().Culture.DefaultPartyTemplate;
                    MobileParty zaltavoBaditFighterParty = ZaltavoPartyComponent.CreateZaltavoParty("story_villager_trader_chaser", randomClan);
                    zaltavoBaditFighterParty.InitializeMobilePartyAroundPosition(zaltavoBanditTemplate, playerSettlement.GatePosition, 1f, 1f);
                    zaltavoBaditFighterParty.Party.MemberRoster.Clear();
                    zaltavoBaditFighterParty.Party.AddMember(slaveFight, 20);
                    zaltavoBaditFighterParty.SetCustomName(new TextObject("{=strQuestPartyName008}Slaver Scouts"));
                    zaltavoBaditFighterParty.Ai.SetDoNotMakeNewDecisions(true);
                    zaltavoBaditFighterParty.SetMoveEngageParty(MobileParty.MainParty);
                }
            }

            // In state 10 a destroyed trader party is replaced near the gate of the settlement
            // stored on QuestMeetZaltavoKnight, whoever destroyed it, and the new party again
            // heads for the main party.
            if (ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 10)
            {
                if (mobileParty.StringId.Contains("ZaltavoTrader_"))
                {
                    CharacterObject merchantMaster = CharacterObject.Find("story_village_trader");
                    Settlement randomPlayerSettlement = QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestSettlement;
                    Clan randomClan = Clan.All.Where(x => x.StringId == "player_faction").GetRandomElementInefficiently();
                    PartyTemplateObject randomPartyTemplate = Campaign.Current.Kingdoms.ToList().GetRandomElement().Culture.DefaultPartyTemplate;
                    MobileParty zaltavoStartGroceryParty = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoTrader_", randomClan);
                    zaltavoStartGroceryParty.InitializeMobilePartyAroundPosition(randomPartyTemplate, randomPlayerSettlement.GatePosition, 1f, 1f);
                    zaltavoStartGroceryParty.Party.MemberRoster.Clear();
                    zaltavoStartGroceryParty.Party.AddMember(merchantMaster, 1);
                    zaltavoStartGroceryParty.SetCustomName(new TextObject("{=strQuestPartyName009}Grode The Adventure Merchant"));
                    zaltavoStartGroceryParty.Ai.SetDoNotMakeNewDecisions(true);
                    zaltavoStartGroceryParty.SetMoveEngageParty(MobileParty.MainParty);
                }
            }

            // Handles the escort from Daily while the lord quest is in state 2; neither branch
            // changes the state.
            if (QuestZaltavoLord.questZaltavoLord != null && QuestZaltavoLord.questZaltavoLord.QuestState == 2 && mobileParty.StringId.Contains("ZaltavoSlaveSend001"))
            {
                // A win by the main party opens a talk with the prisoner adviser character; the
                // quest stays in state 2.
                if (destroyerParty.MobileParty == MobileParty.MainParty)
                {
                    CharacterObject heroFirst = Hero.MainHero.CharacterObject;

                    CharacterObject advisorPrisoner = CharacterObject.Find("story_army_adviser_prisoner");

                    ConversationCharacterData characterDataFirst = new(heroFirst);
                    ConversationCharacterData characterDataSec = new(advisorPrisoner);

                    CampaignMapConversation.OpenConversation(characterDataFirst, characterDataSec);
                }
                else
                {
                    // Rebuilds the same 51-member escort as Daily, from the same gate and with the
                    // same village as its target, under the same fixed id so this check keeps
                    // matching it.
                    CharacterObject slaveCap = CharacterObject.Find("story_slave_send_cap");

                    CharacterObject slaveRider = CharacterObject.Find("story_slave_bandit_rider");

                    CharacterObject slaveFight = CharacterObject.Find("story_slave_bandit_fighter");

                    Settlement questVillage = QuestZaltavoLord.questZaltavoLord.QuestVillage;

                    Clan randomClan = Clan.All.Where(x => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();

                    PartyTemplateObject slaveSoldierTemplate = Campaign.Current.Kingdoms.ToList().GetRandomElement().Culture.DefaultPartyTemplate;

                    MobileParty zaltavoSendBanditParty = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoSlaveSend001", randomClan);

                    TextObject slaverSendName = new("{=strQuestPartyName011}Slaver Escort Party");

                    zaltavoSendBanditParty.InitializeMobilePartyAroundPosition(slaveSoldierTemplate, QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestSettlement.GatePosition, 2f, 2f);
                    zaltavoSendBanditParty.Party.MemberRoster.Clear();
                    zaltavoSendBanditParty.Party.AddMember(slaveCap, 1);
                    zaltavoSendBanditParty.Party.AddMember(slaveRider, 20);
                    zaltavoSendBanditParty.Party.AddMember(slaveFight, 30);
                    zaltavoSendBanditParty.SetCustomName(slaverSendName);
                    zaltavoSendBanditParty.Ai.SetDoNotMakeNewDecisions(true);
                    zaltavoSendBanditParty.SetMoveGoToPoint(questVillage.Position2D);
                    zaltavoSendBanditParty.SetPartyUsedByQuest(true);
                }
            }

            // In state 0 of the bandit quest, a win moves it to state 1 and opens a talk with the
            // protector character; any other loss spawns a replacement party.
            if (QuestBanditXiang.questBanditXiang != null && QuestBanditXiang.questBanditXiang.QuestState == 0 && mobileParty.StringId.Contains("ZaltavoVillageProtecterFirst"))
            {
                if (destroyerParty.MobileParty == MobileParty.MainParty)
                {
                    QuestBanditXiang.questBanditXiang.QuestState = 1;

                    CharacterObject heroFirst = Hero.MainHero.CharacterObject;

                    CharacterObject protectorChar = CharacterObject.Find("story_village_protecter");

                    ConversationCharacterData characterDataFirst = new(heroFirst);

                    ConversationCharacterData characterDataSec = new(protectorChar);

                    CampaignMapConversation.OpenConversation(characterDataFirst, characterDataSec);
                }
                else
                {
                    CharacterObject elinLeaderSoldier = CharacterObject.Find("story_village_protecter");

                    CharacterObject banditSoldier = CharacterObject.Find("jdy_bdt_04");

                    CharacterObject banditBossSoldier = CharacterObject.Find("pru_bdt_07");

                    // Unlike the slaver parties, this replacement goes to a clan with the id
                    // "neutral".
                    Clan randomClan = Clan.All.Where(x => x.StringId == "neutral").GetRandomElementInefficiently();

                    PartyTemplateObject slaveSoldierTemplate = Campaign.Current.Kingdoms.ToList().GetRandomElement().Culture.DefaultPartyTemplate;

                    MobileParty zaltavoXiangsParty = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoVillageProtecterFirst", randomClan);

                    TextObject banditName = new("{=strQuestPartyName012}Xiang the Bandit");

                    // Placed using the player-settlement quest's settlement, so that singleton
                    // must exist; the two spread values are 20 and 30. The roster totals 1 + 10 +
                    // 20 = 31 members.
                    zaltavoXiangsParty.InitializeMobilePartyAroundPosition(slaveSoldierTemplate, ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.PlayerSettlment.Position2D, 20f, 30f, -1); ;
                    zaltavoXiangsParty.Party.MemberRoster.Clear();
                    zaltavoXiangsParty.Party.AddMember(elinLeaderSoldier, 1);
                    zaltavoXiangsParty.Party.AddMember(banditSoldier, 10);
                    zaltavoXiangsParty.Party.AddMember(banditBossSoldier, 20);
                    zaltavoXiangsParty.SetCustomName(banditName);
                    zaltavoXiangsParty.Ai.SetDoNotMakeNewDecisions(true);
                    zaltavoXiangsParty.SetMoveModeHold();
                    zaltavoXiangsParty.SetPartyUsedByQuest(true);
                }
            }

            // In state 3 of the Elin quest, a win moves it to 4 and opens a talk with the leader's
            // daughter character; any other loss spawns 40 invaders again.
            if (QuestElinVillage.questElinVillage != null && QuestElinVillage.questElinVillage.QuestState == 3 && mobileParty.StringId.Contains("mobileparty_save_elin"))
            {
                if (destroyerParty.MobileParty == MobileParty.MainParty)
                {
                    QuestElinVillage.questElinVillage.QuestState = 4;

                    CharacterObject heroFirst = Hero.MainHero.CharacterObject;

                    CharacterObject elinLeaderDaughter = CharacterObject.Find("story_elin_leader_daughter");

                    ConversationCharacterData characterDataFirst = new(heroFirst);

                    ConversationCharacterData characterDataSec = new(elinLeaderDaughter);

                    CampaignMapConversation.OpenConversation(characterDataFirst, characterDataSec);
                }
                else
                {
                    CharacterObject slaveFight = CharacterObject.Find("story_slave_bandit_fighter");
                    CharacterObject slaveRider = CharacterObject.Find("story_slave_bandit_rider");
                    Clan randomClan = Clan.All.Where(x => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();
                    PartyTemplateObject elinInvaderTemplate = Campaign.Current.Kingdoms.ToList().GetRandomElement().Culture.DefaultPartyTemplate;
                    MobileParty elinInvaderParty = ZaltavoPartyComponent.CreateZaltavoParty("mobileparty_save_elin", randomClan);
                    // Unlike the other replacements, this one is placed at a fixed map coordinate
                    // instead of around a settlement or party, so its spawn point does not follow
                    // the player.
                    elinInvaderParty.InitializeMobilePartyAtPosition(elinInvaderTemplate, new Vec2(212f, 747f));
                    elinInvaderParty.Party.MemberRoster.Clear();
                    elinInvaderParty.Party.AddMember(slaveFight, 20);
                    elinInvaderParty.Party.AddMember(slaveRider, 20);
                    elinInvaderParty.SetCustomName(new TextObject("{=strQuestPartyName014}Slaver Invaders"));
                    elinInvaderParty.Ai.SetDoNotMakeNewDecisions(true);
                    elinInvaderParty.SetMoveModeHold();
                }
            }
        }
    }
}
