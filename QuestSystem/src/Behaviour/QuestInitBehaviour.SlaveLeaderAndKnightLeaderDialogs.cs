/*
 * Registers the conversation trees for three story characters. Each tree's opening line is chosen
 * at the "start" token by the conversation character's StringId and, for two of the three, by the
 * save-slaves quest's QuestState. Talking to the slave leader at state 3 moves the quest to 4 and
 * starts a field encounter with a randomly picked party whose id carries the slaver-leader prefix;
 * at state 4 the same character opens the ambush menu instead. The knight leader talks only at
 * state 7, and his tree ends by removing one such party from the map. Openers use priority 120 and
 * replies use 101.
 */
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Core;

namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {

        /// <summary>
        /// The two openers are keyed on QuestState 3 and 4. The state-3 reply sets 4, so the next
        /// conversation with this character reaches the second opener instead of repeating the
        /// first.
        /// </summary>
        private void AddSlaveLeaderDialog(CampaignGameStarter campaignGameStarter)
        {

            campaignGameStarter.AddDialogLine("AddSlaveLeaderDialog_start_1", "start", "AddSlaveLeaderDialog_start_2", "{=strTalkSlaveLeader001}Outsider fool, how dare you are. You attacked us and try to free our cargo, we are everywhere, surrender now!", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_slave_leader" && QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 3, null, 120);
            campaignGameStarter.AddPlayerLine("AddSlaveLeaderDialog_start_2", "AddSlaveLeaderDialog_start_2", "close_window", "{=strTalkSlaveLeader002}Fight me if you can!", null, () => 
            {
                // The quest object is used here without its own null test. It is non-null only
                // because this reply follows the state-3 opener, whose condition already checked
                // it.
                QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState = 4;
                // Any party whose StringId merely contains the prefix qualifies, and one of the
                // matches is picked at random.
                MobileParty mobileParty4 = (from x in MobileParty.All
                                            where x.StringId.Contains("story_SlaveLeader_")
                                            select x).GetRandomElementInefficiently<MobileParty>();
                // When nothing is returned, no encounter starts, but the quest has already been
                // moved to state 4.
                if (mobileParty4 != null)
                {
                    EncounterManager.StartPartyEncounter(MobileParty.MainParty.Party, mobileParty4.Party);
                }
            }, 101, null, null);

            campaignGameStarter.AddDialogLine("AddSlaveLeaderDialog_second_1", "start", "AddSlaveLeaderDialog_second_2", "{=strTalkSlaveLeader003}Feel the wrath of the slavers!", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_slave_leader" && QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 4, null, 120);
            campaignGameStarter.AddPlayerLine("AddSlaveLeaderDialog_second_2", "AddSlaveLeaderDialog_second_2", "close_window", "{=strTalkSlaveLeader004}Fight!", null, () => 
            {
                // Unlike the state-3 branch, this reply starts no encounter itself; it only
                // switches to the game menu with this id.
                GameMenu.SwitchToMenu("SlaveLeaderAmbush");
            }, 101, null, null);


        }
       
        /// <summary>
        /// Matches on the character's StringId alone, with no quest-state test. Neither line has a
        /// consequence, so the talk ends with the window closing and nothing changed.
        /// </summary>
        private void AddSlaveSendCapDialog(CampaignGameStarter campaignGameStarter)
        {
            campaignGameStarter.AddDialogLine("AddSlaveSendCapDialog_1", "start", "AddSlaveSendCapDialog_2", "{=strTalkSlaveSendCap001}Looks like we have the fool dare to attack us.", new ConversationSentence.OnConditionDelegate(() => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_slave_send_cap"), null, 120);
            campaignGameStarter.AddPlayerLine("AddSlaveSendCapDialog_2", "AddSlaveSendCapDialog_2", "close_window", "{=strTalkSlaveSendCap002}Fight!", null, null, 101);

        }
        /// <summary>
        /// Offered only at QuestState 7. The chain is linear, since each line's output token is the
        /// next line's input, and only the final reply has a consequence.
        /// </summary>
        private void AddZaltavoKnightLeaderDialog(CampaignGameStarter campaignGameStarter)
        {

            campaignGameStarter.AddDialogLine("AddZaltavoKnightLeaderDialog_second_1", "start", "AddZaltavoKnightLeaderDialog_second_2", "{=strTalkZaltavoKnightLeader001}This is the first time I see someone dare to fight the slavers. stranger, you have earned my respect, and I must say thanks to you in the name of the knights of zaltavo, you will be an ally of our order.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_knight_leader" && QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 7, null, 120);
            campaignGameStarter.AddPlayerLine("AddZaltavoKnightLeaderDialog_second_2", "AddZaltavoKnightLeaderDialog_second_2", "AddZaltavoKnightLeaderDialog_second_3", "{=strTalkZaltavoKnightLeader002}Knights of zaltavo? (Sally told you the knights of zaltavo is the only faction dare to show hostility to the slavers in this continent, but most time they just attack bandits, because the slavers are too powerful.)", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoKnightLeaderDialog_second_3", "AddZaltavoKnightLeaderDialog_second_3", "AddZaltavoKnightLeaderDialog_second_4", "{=strTalkZaltavoKnightLeader003}Yes, looks like you are a sikan, we heard the slavers attacked your village, but we are too late to help them. When I saw the ruin of the village, I thought the most glorious sikan was destoryed forever. And you made a difference.", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoKnightLeaderDialog_second_4", "AddZaltavoKnightLeaderDialog_second_4", "AddZaltavoKnightLeaderDialog_second_5", "{=strTalkZaltavoKnightLeader004}The most glorious sikan?", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoKnightLeaderDialog_second_5", "AddZaltavoKnightLeaderDialog_second_5", "AddZaltavoKnightLeaderDialog_second_6", "{=strTalkZaltavoKnightLeader005}Ha, I heard the savior of the sikan is an outsider, and now I witness it in my own eyes. I just wonder who is dare to enrage the slavers except us in the continent. Then, the sikan are yours, we can't protect you forever, you must leave, and I must chase those slavers. I guess I'll see you soon.", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoKnightLeaderDialog_second_6", "AddZaltavoKnightLeaderDialog_second_6", "close_window", "{=strTalkZaltavoKnightLeader006}(Sally want to patch his wound, but he refused, insted he get on his horse) See you!", null, () =>
            {
                // Uses the same prefix search as the slave-leader encounter. With several matches
                // a random one is removed; with none, nothing happens.
                MobileParty mobileParty4 = (from x in MobileParty.All
                                            where x.StringId.Contains("story_SlaveLeader_")
                                            select x).GetRandomElementInefficiently<MobileParty>();
                if (mobileParty4 != null)
                {
                    mobileParty4.RemoveParty();
                }
                
                

            }, 101, null, null);


        }
    }
}
