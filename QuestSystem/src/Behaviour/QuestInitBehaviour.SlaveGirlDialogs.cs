/*
 * Builds the voiced conversation tree for the character with string id "slave_sally" by
 * registering dialog lines on the campaign starter. Entry lines hang off the engine's "start"
 * token, and each is gated on a quest's static instance and its QuestState; follow-up lines chain
 * by matching one line's output token to the next line's input token. Every NPC line starts a
 * sound event in the shared GlobalSoundEvent field and restarts the shared TempTime timer, and
 * every player reply calls stopvoice. Closing replies write quest state, start quests, take items
 * or open a choice box, which decides the opener the player meets on a later talk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuestSystem.QuestManager;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.Core;
using TaleWorlds.SaveSystem;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Engine;
using SandBox;
using Helpers;
using TaleWorlds.Localization;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using BaseOverhaul.GameData;
using static BaseOverhaul.GameData.ZaltavoExtensionDataMethod;
using Party = TaleWorlds.CampaignSystem.Party;

namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Only registers lines and runs nothing itself, so it has to be called with the starter
        /// before any conversation with "slave_sally" can open. All the real work happens later,
        /// when the conversation engine evaluates the condition lambdas and runs the consequence
        /// delegates. In each AddDialogLine or AddPlayerLine call the arguments are the line id,
        /// the input token, the output token, the localized text, the condition, the consequence,
        /// the priority and a last argument always passed as null.
        /// </summary>
        private void AddSlaveGirlDialog(CampaignGameStarter campaignGameStarter)
        {
            /*village model*/
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_MainVillage_1", "start", "AddSlaveGirlDialog_MainVillage_2", "{=strTalkSlaveGirl1001}My dear master, sally will be your servant forever.", () => ((CharacterObject.OneToOneConversationCharacter != null) && CharacterObject.OneToOneConversationCharacter.StringId == "slave_sally" && (Party.MobileParty.MainParty.CurrentSettlement != null) && Party.MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement")), delegate {
                // The opener above needs only the partner to be "slave_sally" and the main party's
                // current settlement id to contain "MySettlement", which is a substring test, with
                // no quest check. At priority 101 it is the fallback greeting in the settlement,
                // and the quest openers at 120, 130 and 210 are preferred when their states match.
                // Its voice uses Mission.Current.Scene and Agent.Main.Position, so it expects to
                // run inside a settlement mission with a player agent.
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1001");
                // GlobalSoundEvent is one field shared by every NPC line in this tree, so starting
                // a new clip replaces the reference to the previous one.
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, Mission.Current.Scene);
                // TempTime restarts at the current application time with the duration in seconds
                // given here. Across this method the value grows with the length of the spoken
                // text, from 2 s for "Yes, my master." up to 30 s for the long line about Navi.
                TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, true);
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 101, null);
            // Every player reply calls stopvoice before doing anything else, so in the closing
            // replies it always runs ahead of any quest change, item removal or inquiry in the
            // same delegate.
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_MainVillage_2", "AddSlaveGirlDialog_MainVillage_2", "close_window", "{=strTalkSlaveGirl1002}Okey.", null, delegate
            {
                stopvoice();
            }, 101, null);

            // This opener is for settlement quest state 0. The null test comes before QuestState
            // so that && stops before the property is read when the quest object does not exist
            // yet. It does not require "MySettlement", and its voice is placed on the campaign map
            // rather than in a mission scene.
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_VillageResource_1", "start", "AddSlaveGirlDialog_VillageResource_2", "{=strTalkSlaveGirl1101}Master, you choose a good place for us for sure! Our elder has begun to overseeing the construction of our village, just be patient, my master.", () => ((CharacterObject.OneToOneConversationCharacter != null) && CharacterObject.OneToOneConversationCharacter.StringId == "slave_sally" && (ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null) && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 0 && (QuestResourceTool.questResourceTool == null)), delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1101");
                MapScene source = new MapScene();
                // The scene is taken from Campaign.Current.MapSceneWrapper through an as-cast, so
                // this path relies on the wrapper being a MapScene. The clip is positioned at the
                // main party's map position, because no player agent is involved on the map.
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                // Ten seconds here matches the length of the opening line, which is longer than
                // the 3 s used for the "Thank you." line further on.
                TempTime = new Timer(MBCommon.GetApplicationTime(), 10f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 120, null);
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_VillageResource_2", "AddSlaveGirlDialog_VillageResource_2", "AddSlaveGirlDialog_VillageResource_4", "{=strTalkSlaveGirl1102}Glad to see that, and you could use my help.", null, delegate
            {
                stopvoice();
            }, 101, null);
            // Both player replies lead to the same output token, so the tone the player picks
            // changes only the reply text and not what follows.
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_VillageResource_3", "AddSlaveGirlDialog_VillageResource_2", "AddSlaveGirlDialog_VillageResource_4", "{=strTalkSlaveGirl1103}Then you should never foget my grace.", null, delegate
            {
                stopvoice();
            }, 101, null);

            // This NPC line and the next one are chained only by the "_4" and "_5" tokens;
            // renaming a token on one side without the other breaks the chain.
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_VillageResource_4", "AddSlaveGirlDialog_VillageResource_4", "AddSlaveGirlDialog_VillageResource_5", "{=strTalkSlaveGirl1104}Thank you.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1104");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 3f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 120, null);
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_VillageResource_5", "AddSlaveGirlDialog_VillageResource_5", "AddSlaveGirlDialog_VillageResource_6", "{=strTalkSlaveGirl1105}Can I help you? I wish we can finish the construciotn soon.", null, delegate
            {
                stopvoice();
            }, 101, null);

            // This line points the player to the nearby wilds. It is the last NPC line before the
            // resource quest starts.
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_VillageResource_6", "AddSlaveGirlDialog_VillageResource_6", "AddSlaveGirlDialog_VillageResource_7", "{=strTalkSlaveGirl1106}Don't worry, we will finish it for you as soon as possible. If you feel uncertain, you can go to the wilds nearby, my people are gathering resource there.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1106");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 10f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 120, null);
            // The closing reply starts the resource quest with Sally's hero as the quest giver.
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_VillageResource_7", "AddSlaveGirlDialog_VillageResource_7", "close_window", "{=strTalkSlaveGirl1107}Ok, I'll pay them a visit.", null, delegate
            {
                stopvoice();
                // CharacterObject.Find has to resolve "slave_sally" to a character with a
                // HeroObject, because that hero is passed straight into the quest constructor.
                var gbQuestSlaves20Target = CharacterObject.Find("slave_sally");
                // The quest gets a deadline 100 years ahead and 2000 as its fourth argument. The
                // new instance is stored in the static QuestResourceTool.questResourceTool, which
                // is where other code finds it.
                QuestResourceTool.questResourceTool = new QuestResourceTool("QuestResourceTool1", gbQuestSlaves20Target.HeroObject, CampaignTime.YearsFromNow(100.0f), 2000);
                QuestResourceTool.questResourceTool.StartQuest();
                // QuestState is set to 0 after StartQuest has run. Nothing in this delegate
                // touches the player settlement quest's state.
                QuestResourceTool.questResourceTool.QuestState = 0;
            }, 101, null);

            // This opener matches inside "MySettlement" at settlement quest state 2. At priority
            // 120 it beats the plain settlement greeting (101), which also matches there.
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_VillageSettlement_1", "start", "AddSlaveGirlDialog_VillageSettlement_2", "{=strTalkSlaveGirl1201}Master thank you for the settlement for us.", () => ((CharacterObject.OneToOneConversationCharacter != null) && CharacterObject.OneToOneConversationCharacter.StringId == "slave_sally" && (Party.MobileParty.MainParty.CurrentSettlement != null) && Party.MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement") && (ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null) && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 2), delegate
            {
                int gbQuestSlaves2 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1201");
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves2, Mission.Current.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 3f, true);
                // The settlement branch plays its voice at the player agent's position in the
                // mission scene, unlike the map-based resource and rescue chains.
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 120, null);
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_VillageSettlement_2", "AddSlaveGirlDialog_VillageSettlement_2", "AddSlaveGirlDialog_VillageSettlement_4", "{=strTalkSlaveGirl1202}You are welcome.", null, delegate
            {
                stopvoice();
            }, 101, null);
            // This is the harsher alternative to "You are welcome."; both replies lead into the
            // same "_4" line.
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_VillageSettlement_3", "AddSlaveGirlDialog_VillageSettlement_2", "AddSlaveGirlDialog_VillageSettlement_4", "{=strTalkSlaveGirl1203}So, get back to work and be quick.", null, delegate
            {
                stopvoice();
            }, 101, null);

            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_VillageSettlement_4", "AddSlaveGirlDialog_VillageSettlement_4", "AddSlaveGirlDialog_VillageSettlement_5", "{=strTalkSlaveGirl1204}Yes, master, are you come to help us?", null, delegate
            {
                int gbQuestSlaves2 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1204");
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves2, Mission.Current.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, true);
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 120, null);
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_VillageSettlement_5", "AddSlaveGirlDialog_VillageSettlement_5", "AddSlaveGirlDialog_VillageSettlement_6", "{=strTalkSlaveGirl1205}Yes, how can I help?", null, delegate
            {
                stopvoice();
            }, 101, null);

            // This is the hardwood request and the longest line in this branch, so its timer is
            // set to 17 s.
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_VillageSettlement_6", "AddSlaveGirlDialog_VillageSettlement_6", "AddSlaveGirlDialog_VillageSettlement_7", "{=strTalkSlaveGirl1206}Hmmm, let's see, we need hardwoods to bulid houses, but we can't trade in the market because we have the mark of slave, can you help us? you can bring some grains from those grain piles between me and our elder before you go, sorry, but that's all we have for now.", null, delegate
            {
                int gbQuestSlaves2 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1206");
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves2, Mission.Current.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 17f, true);
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 120, null);
            // The closing reply moves the settlement quest from state 2 to 3. The settlement-state
            // openers in this method match only states 0, 2, 8 and 14, so the next settlement
            // conversation falls back to the plain greeting until the quest reaches state 8.
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_VillageSettlement_7", "AddSlaveGirlDialog_VillageSettlement_7", "close_window", "{=strTalkSlaveGirl1207}Okey.", null, delegate
            {
                stopvoice();
                // The new state is written before OnPlayerSettlementQuestUpdated is called, the
                // same order used in the hardwood branch.
                ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState = 3;
                ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.OnPlayerSettlementQuestUpdated();
            }, 101, null);

            /*build zaltavo home*/
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_buildSettlmentHome_1", "start", "AddSlaveGirlDialog_buildSettlmentHome_2", "{=strTalkSlaveGirl1301}Master, have you got the hardwoods we need?", () => ((CharacterObject.OneToOneConversationCharacter != null) && CharacterObject.OneToOneConversationCharacter.StringId == "slave_sally" && (Party.MobileParty.MainParty.CurrentSettlement != null) && Party.MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement") && (ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null) && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 8), delegate
            {
                // The opener above matches inside "MySettlement" at settlement quest state 8, when
                // the player is expected to bring hardwood.
                int gbQuestSlaves2 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1301");
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves2, Mission.Current.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, true);
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 120, null);
            // The hand-in reply is offered only when its condition returns true. Its priority of
            // 102 is higher than the 101 of the "not yet" reply.
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_buildSettlmentHome_2", "AddSlaveGirlDialog_buildSettlmentHome_2", "AddSlaveGirlDialog_buildSettlmentHome_4", "{=strTalkSlaveGirl1302}Here you are, 10 unit of hardwoods, is that enough?", () =>
            {
                bool willGiveQuest = false;
                if (Party.MobileParty.MainParty.ItemRoster.GetItemNumber(DefaultItems.HardWood) > 9)
                {
                    willGiveQuest = true;
                }
                return willGiveQuest;

            }, delegate
            {
                stopvoice();
            }, 102, null);
            // The "not yet" reply has no condition, so it is always available. It closes the
            // window without changing state, and the state-8 opener greets the player again next
            // time.
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_buildSettlmentHome_3", "AddSlaveGirlDialog_buildSettlmentHome_2", "close_window", "{=strTalkSlaveGirl1303}I haven't finished it yet.", null, delegate
            {
                stopvoice();
            }, 101, null);

            // This line is reached only through the hand-in reply, so the path from here to the
            // closing reply assumes the player had at least 10 hardwood when the offer was shown.
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_buildSettlmentHome_4", "AddSlaveGirlDialog_buildSettlmentHome_4", "AddSlaveGirlDialog_buildSettlmentHome_5", "{=strTalkSlaveGirl1304}Of course, thank you my master.", null, delegate
            {
                int gbQuestSlaves2 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1304");
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves2, Mission.Current.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 3f, true);
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 120, null);
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_buildSettlmentHome_5", "AddSlaveGirlDialog_buildSettlmentHome_5", "AddSlaveGirlDialog_buildSettlmentHome_6", "{=strTalkSlaveGirl1305}Anything else I can help?", null, delegate
            {
                stopvoice();
            }, 101, null);

            // The NPC announces that the player's mansion is finished. The house level is actually
            // set in the closing reply that follows, not here.
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_buildSettlmentHome_6", "AddSlaveGirlDialog_buildSettlmentHome_6", "AddSlaveGirlDialog_buildSettlmentHome_7", "{=strTalkSlaveGirl1306}Yes, my master, we are slave, so we can't trade in towns, I hope you can buy some supply for us in the nearby market. Also, I want to tell you we have finish the construction of your mansion.", null, delegate
            {
                int gbQuestSlaves2 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1306");
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves2, Mission.Current.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 13f, true);
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 120, null);
            // The closing reply completes the hardwood step. Its order is: house level, message,
            // item removal, then quest state and its update call.
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_buildSettlmentHome_7", "AddSlaveGirlDialog_buildSettlmentHome_7", "close_window", "{=strTalkSlaveGirl1307}Okey. I know.", null, delegate
            {
                stopvoice();
                // PlayerSettlementPlayerHouseLevel goes to 1 on the shared GameSelfSettlementData
                // instance, and the message below tells the player that the home can now be
                // entered and upgraded.
                GameSelfSettlementData.instance.PlayerSettlementPlayerHouseLevel = 1;
                // The text inside "{=...}" is the localization id, and the English text after it
                // is what TextObject shows when there is no translation entry.
                TextObject textObject = new TextObject("{=strZaltavoInformationMessage053}You have your own home. You can enter your home in the Settlement menu; at the same time, the Settlement Construction 'Player Home' project starts. You can upgrade the 'Player Home' in the Settlement Construction menu.", null);
                InformationManager.DisplayMessage(new InformationMessage(textObject.ToString(), Colors.Green));
                // The element asks the main party roster to remove 10 HardWood with a null
                // modifier. The count was checked only when the hand-in reply was shown, two lines
                // earlier in this conversation.
                ItemRosterElement itemToRemove = new ItemRosterElement(DefaultItems.HardWood, 10, null);
                Party.MobileParty.MainParty.ItemRoster.Remove(itemToRemove);
                // State 9 replaces 8, so the hardwood opener stops matching.
                // OnPlayerSettlementQuestUpdated is called after the new value is stored.
                ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState = 9;
                ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.OnPlayerSettlementQuestUpdated();
            }, 101, null);

            /*save slaves*/
            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_start_1", "start", "AddSaveSlavesDialog_start_1", "{=strTalkSlaveGirl1401}Thank you for saving me, I am your servant, what is your order?", () => ((CharacterObject.OneToOneConversationCharacter != null) && CharacterObject.OneToOneConversationCharacter.StringId == "slave_sally" && (ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves == null)), delegate
            {
                // The rescue opener above matches whenever zaltavoQuestSaveSlaves is still null,
                // anywhere and in any settlement state. That static is assigned in the closing
                // "Let's go." reply, after which this opener no longer matches in the code shown.
                // Its voice is placed on the campaign map.
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1401");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 6f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 120, null);
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_2", "AddSaveSlavesDialog_start_1", "AddSaveSlavesDialog_start_2", "{=strTalkSlaveGirl1402}I am no slave master, don't call me master.", null, delegate
            {
                stopvoice();
            }, 101, null);

            // From here each NPC line has a unique input token, so the 101 priority used through
            // this chain is never weighed against another line.
            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_start_3", "AddSaveSlavesDialog_start_2", "AddSaveSlavesDialog_start_3", "{=strTalkSlaveGirl1403}You saved me, and you will be my master (one of your solider tell you prisoner like her will be marked with the 'mark of slave' on their hands, that means they are slave for life.) ", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1403");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 11f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 101, null);
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_4", "AddSaveSlavesDialog_start_3", "AddSaveSlavesDialog_start_4", "{=strTalkSlaveGirl1404}Do you have such mark ? ", null, delegate
            {
                stopvoice();
            }, 101, null);

            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_start_5", "AddSaveSlavesDialog_start_4", "AddSaveSlavesDialog_start_5", "{=strTalkSlaveGirl1405}Yes, my master.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1405");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 2f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 101, null);
            // The two replies, freeing her or asking about the mark, both lead to "_start_7", so
            // the story continues the same way.
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_7", "AddSaveSlavesDialog_start_5", "AddSaveSlavesDialog_start_7", "{=strTalkSlaveGirl1406}Forget about that 'mark', I set you free in the name of your master.", null, delegate
            {
                stopvoice();
            }, 101, null);
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_8", "AddSaveSlavesDialog_start_5", "AddSaveSlavesDialog_start_7", "{=strTalkSlaveGirl1407}Is that mark so powerful?", null, delegate
            {
                stopvoice();
            }, 101, null);

            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_start_9", "AddSaveSlavesDialog_start_7", "AddSaveSlavesDialog_start_8", "{=strTalkSlaveGirl1408}I am afraid you don't know the slavers at all.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1408");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 6f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 101, null);
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_10", "AddSaveSlavesDialog_start_8", "AddSaveSlavesDialog_start_9", "{=strTalkSlaveGirl1409}Well. What kind of force are they?", null, delegate
            {
                stopvoice();
            }, 101, null);

            // The slaver backstory uses a 13 s timer, and the next NPC line about the mark being
            // for life uses 16 s.
            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_start_11", "AddSaveSlavesDialog_start_9", "AddSaveSlavesDialog_start_10", "{=strTalkSlaveGirl1410}Those bastard, they are a group of slave trader, they trade slaves all across the land, even the great kingdoms don't want to enrage them, I guess you are not born in this continent, or you will know them.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1410");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 13f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 101, null);
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_12", "AddSaveSlavesDialog_start_10", "AddSaveSlavesDialog_start_11", "{=strTalkSlaveGirl1411}So, you are still a slave even if I saved you from those slavers?", null, delegate
            {
                stopvoice();
            }, 101, null);

            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_start_13", "AddSaveSlavesDialog_start_11", "AddSaveSlavesDialog_start_12", "{=strTalkSlaveGirl1412}Yes, I got the mark of slave on my hand and neck, that means I am a slave for life, and I must serve a master, or the slavers will hunt me down and sell me to a new master.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1412");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 16f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 101, null);
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_14", "AddSaveSlavesDialog_start_12", "AddSaveSlavesDialog_start_13", "{=strTalkSlaveGirl1413}No other solution?", null, delegate
            {
                stopvoice();
            }, 101, null);

            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_start_15", "AddSaveSlavesDialog_start_13", "AddSaveSlavesDialog_start_14", "{=strTalkSlaveGirl1414}Yes, we have an option, destory the slavers! (You can feel the anger in her eyes)", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1414");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 101, null);
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_16", "AddSaveSlavesDialog_start_14", "AddSaveSlavesDialog_start_15", "{=strTalkSlaveGirl1415}So, what's you story? why you become their slave?", null, delegate
            {
                stopvoice();
            }, 101, null);

            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_start_17", "AddSaveSlavesDialog_start_15", "AddSaveSlavesDialog_start_16", "{=strTalkSlaveGirl1416}They attacked our village, take us as slaves. My mother, father, grandfather and grandmother, All killed in the raid.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1416");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 10f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 101, null);
            // Offering to take her along and telling her to find a new master both lead to
            // "_start_17". Her answer is the same whichever the player picked.
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_18", "AddSaveSlavesDialog_start_16", "AddSaveSlavesDialog_start_17", "{=strTalkSlaveGirl1417}You can follow my party.", null, delegate
            {
                stopvoice();
            }, 101, null);
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_19", "AddSaveSlavesDialog_start_16", "AddSaveSlavesDialog_start_17", "{=strTalkSlaveGirl1418}I think you should find a new master.", null, delegate
            {
                stopvoice();
            }, 101, null);

            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_start_20", "AddSaveSlavesDialog_start_17", "AddSaveSlavesDialog_start_18", "{=strTalkSlaveGirl1419}You already make slavers your enemy, they won't let you go. My people, they are still hold by the slavers, but they know how to destory the slavers. If you save my people, we will be your servant.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1419");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 14f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 101, null);
            // Agreeing and doubting both lead to "_start_19", where she offers to lead the way to
            // the outpost.
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_21", "AddSaveSlavesDialog_start_18", "AddSaveSlavesDialog_start_19", "{=strTalkSlaveGirl1420}Where are they, I'll try.", null, delegate
            {
                stopvoice();
            }, 101, null);
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_22", "AddSaveSlavesDialog_start_18", "AddSaveSlavesDialog_start_19", "{=strTalkSlaveGirl1421}Wish your people won't let me down.", null, delegate
            {
                stopvoice();
            }, 101, null);

            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_start_23", "AddSaveSlavesDialog_start_19", "AddSaveSlavesDialog_start_20", "{=strTalkSlaveGirl1422}They are hold as prisoner in the slaver outpost nearby, If you are ready, I can lead the way.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1422");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 6f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 101, null);
            // The closing reply creates and starts two quests: the rescue quest given by Sally,
            // and the secret letter quest given by "story_caravan_master".
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_start_24", "AddSaveSlavesDialog_start_20", "close_window", "{=strTalkSlaveGirl1423}Let's go.", null, delegate
            {
                stopvoice();
                var gbQuestSlaves20 = CharacterObject.Find("slave_sally");
                // Settlement.All is filtered to the id "town_EW6" and copied to a list. If that id
                // names one settlement, GetRandomElement can only return that entry, so the pick
                // is fixed in practice.
                var gbQuestSlaves21Targets = Settlement.All.Where(x => x != null && x.StringId == "town_EW6").ToList();
                var targetSettlement = gbQuestSlaves21Targets.GetRandomElement();
                // The static is assigned before StartQuest, and from then on the rescue opener's
                // null test fails. The quest gets Sally's hero, a 100-year deadline, 2000 as its
                // fourth argument and the chosen settlement.
                ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves = new ZaltavoQuestSaveSlaves("ZaltavoSaveSlavesQuestFirst1", gbQuestSlaves20.HeroObject, CampaignTime.YearsFromNow(100.0f), 2000, targetSettlement);
                ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.StartQuest();
                ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState = 0;

                var gbQuestSlavesWeapon20 = CharacterObject.Find("story_caravan_master");
                // The letter quest is built with the same targetSettlement as the rescue quest and
                // has to be created before its QuestSettlement can be replaced below. Find must
                // resolve "story_caravan_master" to a character with a hero.
                ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter = new ZaltavoQuestSecretLetter("ZaltavoSaveSlavesSecretLetter1", gbQuestSlavesWeapon20.HeroObject, CampaignTime.YearsFromNow(100.0f), 2000, targetSettlement);
                ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter.StartQuest();
                ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter.QuestState = 0;

                // The search looks for the town nearest to QuestMainBehaviour.playerBeginPosition
                // among settlements that are non-null, active, visible and towns.
                var settlement = SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition, x => x != null && x.IsActive && x.IsVisible && x.IsTown);
                // This overwrites the letter quest's QuestSettlement, so after this delegate it
                // points to the nearest town rather than "town_EW6".
                ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter.QuestSettlement = settlement;
            }, 101, null);
            /*save slaves ending*/

            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_second_1", "start", "AddSaveSlavesDialog_second_2", "{=strTalkSlaveGirl1501}Thank you for saving my people, master.", () => ((CharacterObject.OneToOneConversationCharacter != null) && CharacterObject.OneToOneConversationCharacter.StringId == "slave_sally" && (ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null) && ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 1), delegate
            {
                // The opener above matches rescue quest state 1, after the player has saved her
                // people, whatever settlement the party is in. Priority 120 puts it ahead of the
                // 101 settlement greeting.
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1501");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 120, null);
            // The reply asks what comes next. The only path continues to her promise about the
            // elder.
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_second_2", "AddSaveSlavesDialog_second_2", "AddSaveSlavesDialog_second_3", "{=strTalkSlaveGirl1502}I told you no need to call me master, I have saved your people, so what shall we do next? we got some many slavers to fight.", null, delegate
            {
                stopvoice();
            }, 101, null);

            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_second_3", "AddSaveSlavesDialog_second_3", "AddSaveSlavesDialog_second_4", "{=strTalkSlaveGirl1503}Don't worry my master, the slavers destoryed my people's home. Master is our only hope, we will help you, I promise. Our elder know how to deal with the slavers.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1503");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 11f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
            }, 101, null);
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_second_4", "AddSaveSlavesDialog_second_4", "AddSaveSlavesDialog_second_5", "{=strTalkSlaveGirl1504}Where is the your elder?", null, delegate
            {
                stopvoice();
            }, 101, null);

            // This is the last NPC line of the chain, and it also closes the step, as explained
            // below.
            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_second_5", "AddSaveSlavesDialog_second_5", "AddSaveSlavesDialog_second_6", "{=strTalkSlaveGirl1505}I'll tell him come here, wait a minute.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1505");
                MapScene source = new MapScene();
                source = Campaign.Current.MapSceneWrapper as MapScene;
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, source.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, true);
                GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
                // The state moves from 1 to 2 inside the NPC line's consequence, before the player
                // answers. Even if the window is closed here, the "thank you" opener no longer
                // matches. No update method is called on this quest.
                ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState = 2;
            }, 101, null);

            // The final reply only calls stopvoice, because the state change already happened in
            // the NPC line before it.
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_second_6", "AddSaveSlavesDialog_second_6", "close_window", "{=strTalkSlaveGirl1506}Okey.", null, delegate
            {
                stopvoice();
            }, 101, null);

            /*pet dialog*/
            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_pet_1", "start", "AddSaveSlavesDialog_pet_2",
                "{=strTalkSlaveGirl1601}Welcome back, master.", () =>
                    ((CharacterObject.OneToOneConversationCharacter != null) &&
                     CharacterObject.OneToOneConversationCharacter.StringId == "slave_sally" &&
                     (ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null) &&
                     ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 14),
                delegate
                {
                    // The pet opener above matches settlement quest state 14, with no settlement
                    // test. Priority 210 is the highest in this tree, so it wins over every other
                    // opener that could match at the same time. Its voice is built from
                    // Mission.Current.Scene and played at Agent.Main.Position.
                    int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1601");
                    GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, Mission.Current.Scene);
                    TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, true);
                    GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
                }, 210, null);
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_pet_2", "AddSaveSlavesDialog_pet_2",
                "AddSaveSlavesDialog_pet_3", "{=strTalkSlaveGirl1602}Anything I can do for you? do you have enough supply now?",
                null, delegate
                {
                    stopvoice();
                }, 101, null);

            // The line introduces the two spiritual beasts, which lead to the choice box at the
            // end of this branch.
            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_pet_3", "AddSaveSlavesDialog_pet_3",
                "AddSaveSlavesDialog_pet_4", "{=strTalkSlaveGirl1603}Yes, we now have enough supply. Also, a man who claim he is a member of the knights of zaltavo offered his help, he give us two Spiritual beasts.",
                null, delegate
                {
                    int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1603");
                    GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, Mission.Current.Scene);
                    TempTime = new Timer(MBCommon.GetApplicationTime(), 10f, true);
                    GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
                }, 120, null);

            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_pet_4", "AddSaveSlavesDialog_pet_4", "AddSaveSlavesDialog_pet_5", "{=strTalkSlaveGirl1604}Spiritual beasts?", null, delegate
            {
                stopvoice();
            }, 101, null);

            // At 15 s this is the longest line in the pet branch. It sets up the choice between
            // the cat and the dog.
            campaignGameStarter.AddDialogLine("AddSaveSlavesDialog_pet_5", "AddSaveSlavesDialog_pet_5", "AddSaveSlavesDialog_pet_6", "{=strTalkSlaveGirl1605}Yes, master, those creatures was breed by the knights of zaltavo, they can help you party in the battle, the knight bring us a spiritual cat and spiritual dog, you can choose one.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1605");
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, Mission.Current.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 15f, true);
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 120, null);

            // The closing reply moves the quest to state 15 and opens a two-button choice box. It
            // sets only the state field and does not call OnPlayerSettlementQuestUpdated.
            campaignGameStarter.AddPlayerLine("AddSaveSlavesDialog_pet_6", "AddSaveSlavesDialog_pet_6", "close_window", "{=strTalkSlaveGirl1606}Okey, let me see.", null, delegate
            {
                stopvoice();
                // The state is written before the inquiry opens, so the pet greeting will not
                // match again whichever button the player presses.
                ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState = 15;
                var textObject1 = new TextObject("{=strQuestWindow028}Spiritual Beasts", null);
                var textObject2 = new TextObject("{=strQuestWindow029}The knights of zaltavo send you two spiritual beasts, It's said those beast can provide benefits for your party. You can choose one from spiritual dog and spiritual cat. Remember, The choice cannot be changed:", null);
                var textObject3 = new TextObject("{=strQuestWindow030}Choose Spiritual Dog", null);
                var textObject4 = new TextObject("{=strQuestWindow031}Choose Spiritual Cat", null);
                // In order the arguments are: title, body text, both buttons shown, affirmative
                // text "Choose Spiritual Dog", negative text "Choose Spiritual Cat", petChooseDog
                // and petChooseCat as the two actions, and an empty sound path. Either button
                // therefore runs one of the two pet methods.
                InquiryData data = new InquiryData(textObject1.ToString(), textObject2.ToString(), true, true, textObject3.ToString(), textObject4.ToString(), new Action(petChooseDog), new Action(petChooseCat), "");
                // The second argument to ShowInquiry is true, which asks for the game to be paused
                // while the box is open.
                InformationManager.ShowInquiry(data, true);
            }, 101, null);

            /*quest BlueIce*/
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_BlueIce_1", "start", "AddSlaveGirlDialog_BlueIce_2", "{=strTalkSlaveGirl1701}Master, something I can help?", () => ((CharacterObject.OneToOneConversationCharacter != null) && CharacterObject.OneToOneConversationCharacter.StringId == "slave_sally" && (Party.MobileParty.MainParty.CurrentSettlement != null) && Party.MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement") && (QuestBlueIce.questBlueIce != null) && QuestBlueIce.questBlueIce.QuestState == 1), delegate
            {
                // The opener above is for the BlueIce quest at state 1, inside "MySettlement".
                // Priority 130 puts it ahead of the settlement greeting and the 120 openers, but
                // behind the pet opener (210).
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1701");
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, Mission.Current.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, true);
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 130, null);
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_BlueIce_2", "AddSlaveGirlDialog_BlueIce_2", "AddSlaveGirlDialog_BlueIce_3", "{=strTalkSlaveGirl1702}Can you tell me what's wrong with Icey? Ardron asked me to look after her, but she just tell me she doesn't want to talk with anyone.", null, delegate
            {
                stopvoice();
            }, 101, null);

            // This line is the longest in the branch, and its timer of 26 s reflects that.
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_BlueIce_3", "AddSlaveGirlDialog_BlueIce_3", "AddSlaveGirlDialog_BlueIce_4", "{=strTalkSlaveGirl1703}That armstong, how dare is he, ask master to do such thing, I think our elder will punish him again. Master… you saved us from the slavers, but Icey… poor Icey, her parents and her brothers, they return to the arms of the gods. in front of her eyes, in the day the slavers attacked our village, I think that makes her sunk in the sea of sadness, but after we settled her, she looks better.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1703");
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, Mission.Current.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 26f, true);
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 120, null);
            // Unlike the earlier choices, the two replies here lead to different NPC lines, "_6"
            // and "_7". Both of those then output "_8", so the branch joins again.
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_BlueIce_4", "AddSlaveGirlDialog_BlueIce_4", "AddSlaveGirlDialog_BlueIce_6", "{=strTalkSlaveGirl1704}I understand, tell the elder don't punish him, I just want to help you.", null, delegate
            {
                stopvoice();
            }, 101, null);
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_BlueIce_5", "AddSlaveGirlDialog_BlueIce_4", "AddSlaveGirlDialog_BlueIce_7", "{=strTalkSlaveGirl1705}I know it, and I am your master, tell Ardron don't bother me with such matter again.", null, delegate
            {
                stopvoice();
            }, 101, null);

            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_BlueIce_6", "AddSlaveGirlDialog_BlueIce_6", "AddSlaveGirlDialog_BlueIce_8", "{=strTalkSlaveGirl1706}Yes, my master, as our elder say, you have a heart of gold.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1706");
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, Mission.Current.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 6f, true);
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 120, null);
            // The answer to the dismissive reply is shorter (5 s against 6 s) and leads to the
            // same "_8" question.
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_BlueIce_7", "AddSlaveGirlDialog_BlueIce_7", "AddSlaveGirlDialog_BlueIce_8", "{=strTalkSlaveGirl1707}Sorry, master. We won't bother you with such matter.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1707");
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, Mission.Current.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 5f, true);
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 120, null);

            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_BlueIce_8", "AddSlaveGirlDialog_BlueIce_8", "AddSlaveGirlDialog_BlueIce_9", "{=strTalkSlaveGirl1708}Do you think we can help her?", null, delegate
            {
                stopvoice();
            }, 101, null);

            // At 30 s this is the longest timer in the method. The line points the player to Navi.
            campaignGameStarter.AddDialogLine("AddSlaveGirlDialog_BlueIce_9", "AddSlaveGirlDialog_BlueIce_9", "AddSlaveGirlDialog_BlueIce_10", "{=strTalkSlaveGirl1709}Sorry, I don't know, but I think you can ask Navi, the bravest boy of the village, he is younger than Icey, and his parents returned to the gods too. He succeed his father's position as our oracle, other children say he possess the ability as an oracle, but he refuse to show it to others. His father failed to foreseen the attack of the slavers, so nobody believes the oracle after that. But I think he can help Icey.", null, delegate
            {
                int gbQuestSlaves1 = SoundEvent.GetEventIdFromString("zaltavo_talk_slavegirl_1709");
                GlobalSoundEvent = SoundEvent.CreateEvent(gbQuestSlaves1, Mission.Current.Scene);
                TempTime = new Timer(MBCommon.GetApplicationTime(), 30f, true);
                GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
            }, 120, null);
            // The closing reply moves BlueIce from state 1 to 2 and then calls
            // OnBlueIceQuestUpdated. The state is written first, and the opener's state-1 test
            // fails from then on.
            campaignGameStarter.AddPlayerLine("AddSlaveGirlDialog_BlueIce_10", "AddSlaveGirlDialog_BlueIce_10", "close_window", "{=strTalkSlaveGirl1710}Okey, I'll ask him.", null, delegate
            {
                stopvoice();
                QuestBlueIce.questBlueIce.QuestState = 2;
                QuestBlueIce.questBlueIce.OnBlueIceQuestUpdated();
            }, 101, null);
        }
    }
}
