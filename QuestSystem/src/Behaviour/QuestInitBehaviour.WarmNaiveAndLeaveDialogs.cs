/*
 * Registers the conversation lines that move the shared QuestBlueIce.questBlueIce quest forward,
 * plus one unrelated exchange, all for characters met inside the player's own settlement. Each
 * chain starts at the engine's "start" token and passes through its own intermediate tokens, NPC
 * line and player reply in turn, until "close_window". Entry conditions match the speaking
 * character's StringId and the current settlement's StringId by substring, and the quest entries
 * also require one QuestState value. Player-line consequences then raise that state from 2 to 3,
 * from 4 to 5 and from 5 to 6, so each quest conversation opens only at its own step.
 */
using System;
using System.Linq;
using QuestSystem.Behaviour;
using QuestSystem.QuestManager;
using SandBox;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;


namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Builds four trees for two character ids: a plain greeting, the state-2 request that ends
        /// at state 3, the state-4 follow-up that ends at state 5, and a night tree for a second id
        /// whose quest branch ends at state 6.
        /// </summary>
        private void AddZaltavoSettlementWarmNaiveDialog(CampaignGameStarter campaignGameStarter)
        {
            // Plain greeting at priority 111. It matches the boy whenever he is spoken to in the
            // settlement. The quest openers below use 121, so when their quest state also matches
            // they take precedence, and at any other state this line is used and the player can
            // only close.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_1", "start", "AddZaltavoSettlementWarmNaiveDialog_2", "{=strTalkZaltavoSettlementWarmNaive027}Hello, do you want to play with me?", new ConversationSentence.OnConditionDelegate(delegate ()
            {
                // The null checks come first because && short-circuits.
                // OneToOneConversationCharacter is null outside one-on-one talks, and
                // CurrentSettlement is null when the party is not inside a settlement. Contains is
                // a substring test, so an id such as story_zaltavo_villager_boy_2 would also
                // match.
                return CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_zaltavo_villager_boy") && MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement");
            }), null, 111, null);

            // Has no condition, so it is always offered as the only reply. It ends the talk and
            // leaves the quest state as it is.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_2", "AddZaltavoSettlementWarmNaiveDialog_2", "close_window", "{=strTalkZaltavoSettlementWarmNaive028}Maybe next time.", null, null, 101, null, null);

            // Quest opener: the same character and settlement checks plus QuestState == 2. The
            // questBlueIce null check guards the state read that follows it.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_quest_1", "start", "AddZaltavoSettlementWarmNaiveDialog_quest_2", "{=strTalkZaltavoSettlementWarmNaive001}Anything I can do for you? master.", new ConversationSentence.OnConditionDelegate(delegate ()
            {
                return CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_zaltavo_villager_boy") && MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement") && QuestSystem.QuestManager.QuestBlueIce.questBlueIce != null && QuestSystem.QuestManager.QuestBlueIce.questBlueIce.QuestState == 2;
            }), null, 121, null);

            // From here the tokens chain one to one (quest_2, quest_3 … quest_18). None of the
            // player lines has a condition, so the dialogue runs straight through to close_window
            // without branching.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_quest_2", "AddZaltavoSettlementWarmNaiveDialog_quest_2", "AddZaltavoSettlementWarmNaiveDialog_quest_3", "{=strTalkZaltavoSettlementWarmNaive002}Hi little Navi, master need your help.", null, null, 101, null, null);

            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_quest_3", "AddZaltavoSettlementWarmNaiveDialog_quest_3", "AddZaltavoSettlementWarmNaiveDialog_quest_4", "{=strTalkZaltavoSettlementWarmNaive003}No, little Navi can't help anyone.", null, null, 121, null);

            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_quest_4", "AddZaltavoSettlementWarmNaiveDialog_quest_4", "AddZaltavoSettlementWarmNaiveDialog_quest_5", "{=strTalkZaltavoSettlementWarmNaive004}I heard that little Navi is the oracle of the village, And I am the lord of the village, so, can our little Navi offer his lord some help?", null, null, 101, null, null);

            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_quest_5", "AddZaltavoSettlementWarmNaiveDialog_quest_5", "AddZaltavoSettlementWarmNaiveDialog_quest_6", "{=strTalkZaltavoSettlementWarmNaive005}Are you the person who saved us? I know it. I am pleasd to help you.", null, null, 121, null);

            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_quest_6", "AddZaltavoSettlementWarmNaiveDialog_quest_6", "AddZaltavoSettlementWarmNaiveDialog_quest_7", "{=strTalkZaltavoSettlementWarmNaive006}Great! do you know Icey? Sally told me her parents were returned to the gods and she looks very sad, and sally also told me you can help Icey.", null, null, 101, null, null);

            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_quest_7", "AddZaltavoSettlementWarmNaiveDialog_quest_7", "AddZaltavoSettlementWarmNaiveDialog_quest_8", "{=strTalkZaltavoSettlementWarmNaive007}I can help you, but Icey's parents are not returned nor dead.", null, null, 121, null);

            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_quest_8", "AddZaltavoSettlementWarmNaiveDialog_quest_8", "AddZaltavoSettlementWarmNaiveDialog_quest_9", "{=strTalkZaltavoSettlementWarmNaive008}What?", null, null, 101, null, null);

            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_quest_9", "AddZaltavoSettlementWarmNaiveDialog_quest_9", "AddZaltavoSettlementWarmNaiveDialog_quest_10", "{=strTalkZaltavoSettlementWarmNaive009}Elder Monnai told me don't tell Icey the truth. But if Icey don't believe her parents are not returned, I can't do anything for her.", null, null, 121, null);

            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_quest_10", "AddZaltavoSettlementWarmNaiveDialog_quest_10", "AddZaltavoSettlementWarmNaiveDialog_quest_11", "{=strTalkZaltavoSettlementWarmNaive010}Do you mean they are not dead? What if Icey believes it? They are all gone, aren't they?", null, null, 101, null, null);

            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_quest_11", "AddZaltavoSettlementWarmNaiveDialog_quest_11", "AddZaltavoSettlementWarmNaiveDialog_quest_12", "{=strTalkZaltavoSettlementWarmNaive011}Yes, they are not, they will live forever in our heart. Because they can't return, so they won't meet their true death.", null, null, 121, null);

            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_quest_12", "AddZaltavoSettlementWarmNaiveDialog_quest_12", "AddZaltavoSettlementWarmNaiveDialog_quest_13", "{=strTalkZaltavoSettlementWarmNaive012}So, you mean we should make Icey believe her parents will live forever in her heart?", null, null, 101, null, null);

            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_quest_13", "AddZaltavoSettlementWarmNaiveDialog_quest_13", "AddZaltavoSettlementWarmNaiveDialog_quest_14", "{=strTalkZaltavoSettlementWarmNaive013}No, I mean, I will summon them, and make Icey believe they are still alive.", null, null, 121, null);

            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_quest_14", "AddZaltavoSettlementWarmNaiveDialog_quest_14", "AddZaltavoSettlementWarmNaiveDialog_quest_15", "{=strTalkZaltavoSettlementWarmNaive014}You want to revive them?", null, null, 101, null, null);


            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_quest_15", "AddZaltavoSettlementWarmNaiveDialog_quest_15", "AddZaltavoSettlementWarmNaiveDialog_quest_16", "{=strTalkZaltavoSettlementWarmNaive015}No, just summon them. But But now I've lost an important relic my father gave me. I need to find it first.", null, null, 121, null);

            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_quest_16", "AddZaltavoSettlementWarmNaiveDialog_quest_16", "AddZaltavoSettlementWarmNaiveDialog_quest_17", "{=strTalkZaltavoSettlementWarmNaive016}If only I could help you find it, right? So where can I find it?", null, null, 101, null, null);


            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_quest_17", "AddZaltavoSettlementWarmNaiveDialog_quest_17", "AddZaltavoSettlementWarmNaiveDialog_quest_18", "{=strTalkZaltavoSettlementWarmNaive017}I can sense the relic escaped to the waterside, it's trying to hiding from me. That is a statue, with it I can help Icey.", null, null, 121, null);

            // Last reply of the first quest chain; its consequence runs when the player picks it.
            // questBlueIce is read here without a null check, because this line can only be
            // reached through the opener, which required it to be non-null.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_quest_18", "AddZaltavoSettlementWarmNaiveDialog_quest_18", "close_window", "{=strTalkZaltavoSettlementWarmNaive018}(Escaped? a statue escaped?)Okey, I'll find it.", null, delegate ()
            {
                // With the state at 3, the state-2 opener stops matching and so does the state-4
                // one. Talking to the boy again falls back to the 111 greeting until the state
                // reaches 4.
                QuestSystem.QuestManager.QuestBlueIce.questBlueIce.QuestState = 3;
                // Runs after the assignment, so the update handler sees state 3 rather than 2.
                // AddSpawnItem3 is called after that, once the state is already 3.
                QuestSystem.QuestManager.QuestBlueIce.questBlueIce.OnBlueIceQuestUpdated();
                QuestSystem.QuestMissionLogic.SelfSettlementMission.AddSpawnItem3();
            }, 101, null, null);

            // Follow-up opener, matched only at state 4. At priority 121 it outranks the plain
            // greeting, and it cannot clash with the state-2 opener because the required states
            // differ.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_quest_continue_1", "start", "AddZaltavoSettlementWarmNaiveDialog_quest_continue_2", "{=strTalkZaltavoSettlementWarmNaive019}Have you found my statue?", new ConversationSentence.OnConditionDelegate(delegate ()
            {
                return CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_zaltavo_villager_boy") && MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement") && QuestSystem.QuestManager.QuestBlueIce.questBlueIce != null && QuestSystem.QuestManager.QuestBlueIce.questBlueIce.QuestState == 4;
            }), null, 121, null);

            // The opener's QuestState 4 check is the only gate for this chain; these lines check
            // no item.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_quest_continue_2", "AddZaltavoSettlementWarmNaiveDialog_quest_continue_2", "AddZaltavoSettlementWarmNaiveDialog_quest_continue_3", "{=strTalkZaltavoSettlementWarmNaive020}(You show the statue found in the river) Is this the statue you looking for.", null, null, 101, null, null);

            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_quest_continue_3", "AddZaltavoSettlementWarmNaiveDialog_quest_continue_3", "AddZaltavoSettlementWarmNaiveDialog_quest_continue_4", "{=strTalkZaltavoSettlementWarmNaive021}Yes it is, I think you should keep it, it will help you in the future.", null, null, 121, null);

            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_quest_continue_4", "AddZaltavoSettlementWarmNaiveDialog_quest_continue_4", "AddZaltavoSettlementWarmNaiveDialog_quest_continue_5", "{=strTalkZaltavoSettlementWarmNaive022}Help me in the future? but, you just told me we will use it to summon Icey's parents.", null, null, 101, null, null);

            campaignGameStarter.AddDialogLine("AddZaltavoSettlementWarmNaiveDialog_quest_continue_5", "AddZaltavoSettlementWarmNaiveDialog_quest_continue_5", "AddZaltavoSettlementWarmNaiveDialog_quest_continue_6", "{=strTalkZaltavoSettlementWarmNaive023}Yes, just bring it to me at night, Icey and I will wait you near the campfire you found the statue.", null, null, 121, null);

            // Ends the follow-up chain; as before, questBlueIce is dereferenced without a check
            // because the state-4 opener already required it.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementWarmNaiveDialog_quest_continue_6", "AddZaltavoSettlementWarmNaiveDialog_quest_continue_6", "close_window", "{=strTalkZaltavoSettlementWarmNaive024}Understood.", null, delegate ()
            {
                // At 5 this chain no longer matches (it needs 4), and the night opener for the
                // second character id becomes available.
                QuestSystem.QuestManager.QuestBlueIce.questBlueIce.QuestState = 5;
                QuestSystem.QuestManager.QuestBlueIce.questBlueIce.OnBlueIceQuestUpdated();
                // The {=id} prefix is the localization key; ToString gives the translated text, or
                // the English text after the key when there is no translation. Format with an
                // empty argument array adds nothing to that text.
                TextObject txt = new TextObject("{=strZaltavoInformationMessage054}Navi asked you to bring the statue over at night, and it seems that the summoning ceremony can only be held at night.");
                InformationManager.DisplayMessage(new InformationMessage(string.Format(txt.ToString(), Array.Empty<object>()), Colors.Green));
            }, 101, null, null);

            // --------------------------night-----------------------
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementNightNaiveDialog_1", "start", "AddZaltavoSettlementNightNaiveDialog_2", "{=strTalkZaltavoSettlementWarmNaive025}I think we can leave.", new ConversationSentence.OnConditionDelegate(delegate ()
            {
                // Night lines key on a different id, story_questnight_boy, so they never compete
                // with the daytime lines at the start token. This is the 111 fallback for that
                // character and changes no state.
                return CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_questnight_boy") && MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement");
            }), null, 111, null);

            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementNightNaiveDialog_2", "AddZaltavoSettlementNightNaiveDialog_2", "close_window", "{=strTalkZaltavoSettlementWarmNaive026}Okey.", null, null, 101, null, null);

            // Night quest opener. It requires state 5, the value set at the end of the follow-up
            // chain, and at 121 it outranks the night greeting.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementNightNaiveDialog_quest_1", "start", "AddZaltavoSettlementNightNaiveDialog_quest_2", "{=strTalkZaltavoSettlementWarmNaive029}Finally you come, give me the statue, I'll perform the ritual for Icey.", new ConversationSentence.OnConditionDelegate(delegate ()
            {
                return CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_questnight_boy") && MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement") && QuestSystem.QuestManager.QuestBlueIce.questBlueIce != null && QuestSystem.QuestManager.QuestBlueIce.questBlueIce.QuestState == 5;
            }), null, 121, null);

            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementNightNaiveDialog_quest_2", "AddZaltavoSettlementNightNaiveDialog_quest_2", "close_window", "{=strTalkZaltavoSettlementWarmNaive030}Okey.(Navi took the statue, he cut Icey's hand with a knife, and dropped her blood on the statue.", null, delegate ()
            {
                // Last transition in this file. At 6 no quest opener here matches, so both
                // characters show only their plain greetings. Unlike the steps to 3 and 5, no
                // update call or message follows this assignment.
                QuestSystem.QuestManager.QuestBlueIce.questBlueIce.QuestState = 6;
            }, 101, null, null);
        }
        /// <summary>
        /// Registers one exchange of two lines for the character whose id contains
        /// story_zaltavo_villager_betray while in the settlement. It neither reads nor changes any
        /// quest state.
        /// </summary>
        private void AddZaltavoSettlementZaltavoLeaveDialog(CampaignGameStarter campaignGameStarter)
        {
            // Priority 111 like the other plain greetings. It has no quest-state check, so it
            // shows every time this character is spoken to in the settlement.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementZaltavoLeaveDialog_1", "start", "AddZaltavoSettlementZaltavoLeaveDialog_2", "{=strTalkZaltavoSettlementZaltavoLeave001}Nobody can protect us except ourselves.", new ConversationSentence.OnConditionDelegate(delegate ()
            {
                return CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_zaltavo_villager_betray") && MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement");
            }), null, 111, null);
            // The only reply, with no condition or consequence; it closes the window straight
            // away.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementZaltavoLeaveDialog_2", "AddZaltavoSettlementZaltavoLeaveDialog_2", "close_window", "{=strTalkZaltavoSettlementZaltavoLeave002}Yes.", null, null, 101, null, null);
        }
    }
}
