/*
 * Registers two conversation chains: one for characters whose id contains story_zaltavo_envoy, and
 * one for those containing story_army_adviser_prisoner. Each chain has two kinds of start line.
 * There are generic greetings at priority 101 that close straight away, and a quest entry at
 * priority 121 that is gated on the QuestZaltavoLord state. From there the lines are chained by
 * matching each output token to the next input token, ending at close_window. The envoy chain
 * starts QuestZaltavoLord and moves the secret-letter quest to Completing. The prisoner chain
 * needs QuestZaltavoLord at Completing; it marks it Returned, then creates and accepts
 * QuestWiseSage.
 */
using QuestSystem.QuestManager;
using System;
using System.Linq;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ComponentInterfaces;
using TaleWorlds.Localization;
using TaleWorlds.Library;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using SandBox;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.MountAndBlade;



namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Every later line can only be reached through its input token, and here each token has
        /// the same string as the id of the line that consumes it. Renaming an id therefore also
        /// means renaming the output token of the line before it.
        /// </summary>
        void AddZaltavoEnvoyDialog(CampaignGameStarter campaignGameStarter)
        {
            // This fallback greeting matches the envoy in any quest state. Its only player reply
            // closes the window, so nothing changes.
            campaignGameStarter.AddDialogLine("AddZaltavoKnightEnvoyDialog_1", "start", "AddZaltavoKnightEnvoyDialog_2", "{=strTalkZaltavoKnightEnvoy013}Anything new?",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_zaltavo_envoy"),
                null, 101);

            campaignGameStarter.AddPlayerLine("AddZaltavoKnightEnvoyDialog_2", "AddZaltavoKnightEnvoyDialog_2","close_window",
                "{=strTalkZaltavoKnightEnvoy014}Nothing.", null, null, 101);

            // This is the quest entry point. At priority 121 it is preferred over the 101 greeting
            // whenever QuestZaltavoLord is Accepted. The quest object is checked for null before
            // its QuestState is read, and the enum is cast to int because QuestState is compared
            // as an int.
            campaignGameStarter.AddDialogLine("AddZaltavoKnightEnvoyDialog_3", "start", "AddZaltavoKnightEnvoyDialog_4", "{=strTalkZaltavoKnightEnvoy001}Do you have anything to do with me? Derian? How did you find here. (Derian went to talk to him, after some discussion the two walked back.)",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_zaltavo_envoy") && QuestManager.QuestZaltavoLord.questZaltavoLord != null && QuestManager.QuestZaltavoLord.questZaltavoLord.QuestState == (int)QuestState.Accepted,
                null, 121);

            // None of the following lines have conditions or alternative replies. Once the 121
            // line is chosen, the talk runs straight through to the final reply.
            campaignGameStarter.AddPlayerLine("AddZaltavoKnightEnvoyDialog_4", "AddZaltavoKnightEnvoyDialog_4", "AddZaltavoKnightEnvoyDialog_5",
               "{=strTalkZaltavoKnightEnvoy002}Will you help us (you gave him the letter)", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoKnightEnvoyDialog_5", "AddZaltavoKnightEnvoyDialog_5", "AddZaltavoKnightEnvoyDialog_6",
                "{=strTalkZaltavoKnightEnvoy003}(He return the letter to you after check it) Of course, whoever receive such letter can contact our order in every region. I know what happened, our order are watching what's going on with the sikans, We are pleased to help you.", null, null, 101);

            campaignGameStarter.AddPlayerLine("AddZaltavoKnightEnvoyDialog_6", "AddZaltavoKnightEnvoyDialog_6", "AddZaltavoKnightEnvoyDialog_7",
               "{=strTalkZaltavoKnightEnvoy004}Great, thanks for your help.", null, null, 101);
            // This NPC line and the ones after it only pass the story along. No state changes
            // until the consequence of the last reply.
            campaignGameStarter.AddDialogLine("AddZaltavoKnightEnvoyDialog_7", "AddZaltavoKnightEnvoyDialog_7", "AddZaltavoKnightEnvoyDialog_8",
                "{=strTalkZaltavoKnightEnvoy005}But we have some issue to slove before we can help you, sorry.", null, null, 101);

            campaignGameStarter.AddPlayerLine("AddZaltavoKnightEnvoyDialog_8", "AddZaltavoKnightEnvoyDialog_8", "AddZaltavoKnightEnvoyDialog_9",
                "{=strTalkZaltavoKnightEnvoy006}What issue?", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoKnightEnvoyDialog_9", "AddZaltavoKnightEnvoyDialog_9", "AddZaltavoKnightEnvoyDialog_10",
               "{=strTalkZaltavoKnightEnvoy007}We were, not the sworn enemy of the slavers, but seems like they are planning for something, they captured one of our friends, we must rescue him at first.", null, null, 101);

            campaignGameStarter.AddPlayerLine("AddZaltavoKnightEnvoyDialog_10", "AddZaltavoKnightEnvoyDialog_10", "AddZaltavoKnightEnvoyDialog_11",
               "{=strTalkZaltavoKnightEnvoy008}Can I help you? If I rescue your friend, will you ensure my settlement's safety?", null, null, 101);
            // Two string literals are joined into one line of text. The localization id at the
            // front covers the whole string.
            campaignGameStarter.AddDialogLine("AddZaltavoKnightEnvoyDialog_11", "AddZaltavoKnightEnvoyDialog_11", "AddZaltavoKnightEnvoyDialog_12",
              "{=strTalkZaltavoKnightEnvoy009}Yes, we will ensure you and your settlement's safety, that's for sure, we won't lie to those who guided by the god. " +
             "We can set an ambush, rescue our friend from the slavers's caravan, then we owe you once.", null, null, 101);

            campaignGameStarter.AddPlayerLine("AddZaltavoKnightEnvoyDialog_12", "AddZaltavoKnightEnvoyDialog_12", "AddZaltavoKnightEnvoyDialog_13",
              "{=strTalkZaltavoKnightEnvoy010}Of course.", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoKnightEnvoyDialog_13", "AddZaltavoKnightEnvoyDialog_13", "AddZaltavoKnightEnvoyDialog_14",
             "{=strTalkZaltavoKnightEnvoy011}Derian will aid you in the battle, and I will contact our order, I'm sure they will offer some extra help. Once you are ready, you can strike the slavers, just focus on rescuing our friend, the rest is for us. The slavers may rest near the village, that offer you good opportunity to strike.", null, null, 101);
            // The consequence runs only when this last reply is picked. It starts the lord quest
            // and moves the secret-letter quest to Completing, running each quest's update
            // notifier right after its state change. Once the lord quest has left Accepted, the
            // 121 line stops matching, so the next talk with the envoy shows the 101 greeting.
            campaignGameStarter.AddPlayerLine("AddZaltavoKnightEnvoyDialog_14", "AddZaltavoKnightEnvoyDialog_14","close_window",
                "{=strTalkZaltavoKnightEnvoy012}Okey.", null, new ConversationSentence.OnConsequenceDelegate(() =>
                {
                    QuestManager.QuestZaltavoLord.questZaltavoLord.QuestState = (int)QuestState.Started;
                    QuestManager.QuestZaltavoLord.questZaltavoLord.OnQuestZaltavoLordUpdated();
                    QuestManager.ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter.QuestState = (int)QuestState.Completing;
                    QuestManager.ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter.OnQuestSecretLetterUpdated();
                }), 101);
        }
        /// <summary>
        /// This follows the same pattern as the envoy chain, for the prisoner character. The quest
        /// branch opens only while QuestZaltavoLord is at Completing, and its end moves that quest
        /// on to Returned.
        /// </summary>
        void AddZaltavoWiseSagePrison(CampaignGameStarter campaignGameStarter)
        {
            // Generic greeting at priority 101. Its only reply closes the conversation.
            campaignGameStarter.AddDialogLine("AddZaltavoWiseSage_1", "start", "AddZaltavoWiseSage_2", "{=strTalkZaltavoVillageWiseSage060}Anything I can do for you?",
                 () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_army_adviser_prisoner"),
                null, 101);

            campaignGameStarter.AddPlayerLine("AddZaltavoWiseSage_2", "AddZaltavoWiseSage_2","close_window",
                "{=strTalkZaltavoVillageWiseSage061}Nothing.", null, null, 101);

            // At priority 121 this is preferred over both 101 start lines for the same character,
            // but only while QuestZaltavoLord is Completing.
            campaignGameStarter.AddDialogLine("AddZaltavoWiseSage_3", "start", "AddZaltavoWiseSage_4", "{=strTalkZaltavoVillageWiseSage001}Hello, stranger, I'm Lorin of the Cagie, thank you for saving us.",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_army_adviser_prisoner") && QuestManager.QuestZaltavoLord.questZaltavoLord != null && QuestManager.QuestZaltavoLord.questZaltavoLord.QuestState == (int)QuestState.Completing,
                null, 121);

            // From here to the final reply the lines have no conditions, so the talk runs
            // linearly.
            campaignGameStarter.AddPlayerLine("AddZaltavoWiseSage_4", "AddZaltavoWiseSage_4", "AddZaltavoWiseSage_5",
               "{=strTalkZaltavoVillageWiseSage002}You are welcome, It's my pleasure to reduce the number of those Slaver scum. Besides, The Knights of zaltavo asked me for help.", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoWiseSage_5", "AddZaltavoWiseSage_5", "AddZaltavoWiseSage_6",
                "{=strTalkZaltavoVillageWiseSage003}Knights of zaltavo? (There was a deep frown on his face) Indeed there's no faction dare to attack the Slavers except those knights. " +
                "Stranger, I must say we won't go with you.", null, null, 101);

            campaignGameStarter.AddPlayerLine("AddZaltavoWiseSage_6", "AddZaltavoWiseSage_6", "AddZaltavoWiseSage_7",
               "{=strTalkZaltavoVillageWiseSage004}No, I am not one of the Knights (you see Derian ride toward you).", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoWiseSage_7", "AddZaltavoWiseSage_7", "AddZaltavoWiseSage_8",
                "{=strTalkZaltavoVillageWiseSage005}Ha, Derian the wonder. I don't except the Knights can also do this.", null, null, 101);

            campaignGameStarter.AddPlayerLine("AddZaltavoWiseSage_8", "AddZaltavoWiseSage_8", "AddZaltavoWiseSage_9",
                "{=strTalkZaltavoVillageWiseSage006}(Derian:No, he is not one of us, we are just help the order to rescue you and you people) " +
                "Yes, I think we should leave.", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoWiseSage_9", "AddZaltavoWiseSage_9", "AddZaltavoWiseSage_10",
               "{=strTalkZaltavoVillageWiseSage007}Are you the outlander who save the Sikans? Why are you here? And now you are a friend of Knights of zaltavo?", null, null, 101);

            campaignGameStarter.AddPlayerLine("AddZaltavoWiseSage_10", "AddZaltavoWiseSage_10", "AddZaltavoWiseSage_11",
               "{=strTalkZaltavoVillageWiseSage008}(You brifely introduce your journey to him)", null, null, 101);
            // The text is two literals joined together. {PLAYER.NAME} is a text variable that is
            // resolved when the line is shown, not in this code.
            campaignGameStarter.AddDialogLine("AddZaltavoWiseSage_11", "AddZaltavoWiseSage_11", "AddZaltavoWiseSage_12",
              "{=strTalkZaltavoVillageWiseSage009}Ha, interesting journey. Derian, We are very grateful for the help of the zaltavo Knights, but we want to visit this stranger's village." +
             "{PLAYER.NAME}, will you accept?", null, null, 101);

            campaignGameStarter.AddPlayerLine("AddZaltavoWiseSage_12", "AddZaltavoWiseSage_12", "AddZaltavoWiseSage_13",
              "{=strTalkZaltavoVillageWiseSage010}Yes, but (you looked at Derian and he says: But we promised to rescue you and put you under their protection for the Knights of zaltavo.", null, null, 101);
            // This is one long line built from four joined literals. {PLAYER.NAME} sits in the
            // middle of it.
            campaignGameStarter.AddDialogLine("AddZaltavoWiseSage_13", "AddZaltavoWiseSage_13", "AddZaltavoWiseSage_14",
              "{=strTalkZaltavoVillageWiseSage011}Ha, Derian, seems like you even forgot your holy codex after been exiled from you order. " +
              "Let me help you, Codex of peace, volume CMXXXVII, paragraph CCCXXXIII,'You must respect the free will of the others and never enforce anyone, or you will doom yourself. " +
              "Your order can't save everyone, or we won't in such condition.{PLAYER.NAME}, If you want to survived in this continet, you must " +
              "strengthen your faith (Derian want to talk, but after some hesitation he choose to remain slient.)", null, null, 101);

            campaignGameStarter.AddPlayerLine("AddZaltavoWiseSage_14", "AddZaltavoWiseSage_14", "AddZaltavoWiseSage_15",
            "{=strTalkZaltavoVillageWiseSage012}I understand.", null, null, 101);
            campaignGameStarter.AddDialogLine("AddZaltavoWiseSage_15", "AddZaltavoWiseSage_15", "AddZaltavoWiseSage_16",
              "{=strTalkZaltavoVillageWiseSage013}Hurry up, I and my people were suffered, we need healing and rest.", null, null, 101);

            // The order is as follows. The lord quest is marked Returned, which keeps the 121
            // start line from matching again, and its notifier runs. Then the wise-sage quest is
            // created, started, set to Accepted, and a green message is shown.
            campaignGameStarter.AddPlayerLine("AddZaltavoWiseSage_16", "AddZaltavoWiseSage_16", "close_window",
               "{=strTalkZaltavoVillageWiseSage014}Okey.", null, new ConversationSentence.OnConsequenceDelegate(() =>
               {
                       QuestManager.QuestZaltavoLord.questZaltavoLord.QuestState = (int)QuestState.Returned;
                       QuestManager.QuestZaltavoLord.questZaltavoLord.OnQuestZaltavoLordUpdated();

                       // OneToOneConversationCharacter is read inside the consequence, while the
                       // prisoner is still the conversation partner. The new quest takes that
                       // character's HeroObject, a deadline a hundred years ahead, and 2000.
                       QuestManager.QuestWiseSage.questWiseSage = new QuestManager.QuestWiseSage("QuestWiseSage1", CharacterObject.OneToOneConversationCharacter.HeroObject,
                       CampaignTime.YearsFromNow(100),
                       2000);
                       QuestManager.QuestWiseSage.questWiseSage.StartQuest();
                       // StartQuest runs before the state is written. Whatever state the quest
                       // gives itself on start is therefore replaced by Accepted.
                       QuestManager.QuestWiseSage.questWiseSage.QuestState = (int)QuestState.Accepted;

                       TextObject textObject = new TextObject("{=strZaltavoInformationMessage045}Lorin of the Cagie wants you to take him and his people to your camp.");
                       InformationManager.DisplayMessage(new InformationMessage(textObject.ToString(), Colors.Green));

               }), 101);

                // This is a second start line at priority 101 with the same condition as the first
                // prisoner greeting. When both match, the choice between them is made by the
                // conversation manager, not by this code.
                campaignGameStarter.AddDialogLine("AddZaltavoWiseSage_adviser_1", "start", "AddZaltavoWiseSage_adviser_2", "{=strTalkZaltavoVillageWiseSage062}Can I help you?",
                 () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_army_adviser_prisoner"),
                null, 101);

            // The only reply closes the window without changing any state.
            campaignGameStarter.AddPlayerLine("AddZaltavoWiseSage_adviser_2", "AddZaltavoWiseSage_adviser_2","close_window",
                "{=strTalkZaltavoVillageWiseSage063}Nothing.", null, null, 101);
        }
    }
}
