/*
 * Registers two branching conversations with the campaign's dialog system, one for the character
 * whose string id is "story_witch" and one for "story_witch_apprentice", and uses the QuestState
 * of the shared static QuestMysteriousWitch.questMysteriousWitch instance both to pick which
 * branch opens and to record progress. Each character has a plain greeting that closes the window
 * and a priority-200 story branch that outranks it only at one quest state. The witch's story
 * branch runs at state 2 and its last line moves the quest to 3. The apprentice's runs at state 5
 * and its last line moves the quest to 6, recruits her into the player's clan and party, pays
 * gold, closes the witch quest and creates and starts QuestElinVillage at state 1. Nothing in
 * these methods moves the state from 3 to 5.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.GameState;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.SaveSystem;
using QuestSystem.QuestManager;
using TaleWorlds.Library;

namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Adds the witch's lines as a chain of tokens: each line's output token is the input token
        /// of the next one, starting at "start" and ending at "close_window". Lines that share an
        /// input token are ranked by their priority argument, and the first one whose condition
        /// passes is used.
        /// </summary>
        private void AddZaltavoSpecialWitchDialog(CampaignGameStarter campaignGameStarter)
        {
            // Fallback greeting with priority 101, checking only the character id. At state 2 the
            // meeting line at priority 200 also passes and outranks it, so this line opens the
            // talk at every other state, for example 3 after the vision.
            campaignGameStarter.AddDialogLine("AddZaltavoWitchDialog_common_1", "start", "AddZaltavoWitchDialog_common_2",
                "{=strTalkZaltavoWitch1001}Outlander, you have got the answer you looking for.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_witch", null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchDialog_common_2", "AddZaltavoWitchDialog_common_2", "close_window",
                "{=strTalkZaltavoWitch1002}Okey.", null, null, 101, null, null);

            // The instance is checked for null before QuestState is read, so the condition
            // evaluates to false instead of throwing when the witch quest has not been created.
            // Priority 200 puts it ahead of the priority-101 greeting.
            campaignGameStarter.AddDialogLine("AddZaltavoWitchDialog_meeting_1", "start", "AddZaltavoWitchDialog_meeting_2",
                "{=strTalkZaltavoWitch1101}It's been a long time since last time some one came here, so why are you here?", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_witch" && QuestSystem.QuestManager.QuestMysteriousWitch.questMysteriousWitch != null && QuestSystem.QuestManager.QuestMysteriousWitch.questMysteriousWitch.QuestState == 2, null, 200, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchDialog_meeting_2", "AddZaltavoWitchDialog_meeting_2", "AddZaltavoWitchDialog_meeting_3",
                "{=strTalkZaltavoWitch1102}Hello, I heard that you have the ability to foresee the future, so I'm here to learn about my future.", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoWitchDialog_meeting_3", "AddZaltavoWitchDialog_meeting_3", "AddZaltavoWitchDialog_meeting_4", 
                "{=strTalkZaltavoWitch1103}Hahaha, everyone come here to see their future. But, let an dim-sighted old hag to decide you future, don't you think this is not a good idea?", null, null, 101, null);
            // This reply and the next one share input token meeting_4 and output token meeting_6,
            // and neither has a consequence. The player sees both as choices, but the path and the
            // quest state stay the same whichever is picked.
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchDialog_meeting_4", "AddZaltavoWitchDialog_meeting_4", "AddZaltavoWitchDialog_meeting_6",
                "{=strTalkZaltavoWitch1104}I hope I can hear your guidance.", null, null, 101, null, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchDialog_meeting_5", "AddZaltavoWitchDialog_meeting_4", "AddZaltavoWitchDialog_meeting_6",
                "{=strTalkZaltavoWitch1105}No matter what happen, I will have my own choice.", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoWitchDialog_meeting_6", "AddZaltavoWitchDialog_meeting_6", "AddZaltavoWitchDialog_meeting_7",
                "{=strTalkZaltavoWitch1106}Let's see, Sikan? interesting. wait, you, you are the outlander! Seems like the time of change has come. Tell me, outlander? why are you here, in this land, your answer will decide your future.", null, null, 101, null);
            // First of four replies on input token meeting_7. All four lead to meeting_11 and have
            // no consequence, so the stated purpose is shown to the player but never stored.
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchDialog_meeting_7", "AddZaltavoWitchDialog_meeting_7", "AddZaltavoWitchDialog_meeting_11",
                "{=strTalkZaltavoWitch1107}I'm here to dominate this world!", null, null, 101, null, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchDialog_meeting_8", "AddZaltavoWitchDialog_meeting_7", "AddZaltavoWitchDialog_meeting_11",
                "{=strTalkZaltavoWitch1108}I'm to save this world!", null, null, 101, null, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchDialog_meeting_9", "AddZaltavoWitchDialog_meeting_7", "AddZaltavoWitchDialog_meeting_11",
                "{=strTalkZaltavoWitch1109}I'm here to have fun in this world.", null, null, 101, null, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchDialog_meeting_10", "AddZaltavoWitchDialog_meeting_7", "AddZaltavoWitchDialog_meeting_11",
                "{=strTalkZaltavoWitch1110}I'm to bring destruction to this world.", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoWitchDialog_meeting_11", "AddZaltavoWitchDialog_meeting_11", "AddZaltavoWitchDialog_meeting_12",
                "{=strTalkZaltavoWitch1111}Hahaha, I know. Outlander, have you prepared to face your future?", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchDialog_meeting_12", "AddZaltavoWitchDialog_meeting_12", "AddZaltavoWitchDialog_meeting_13",
                "{=strTalkZaltavoWitch1112}I'm ready.", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoWitchDialog_meeting_13", "AddZaltavoWitchDialog_meeting_13", "AddZaltavoWitchDialog_meeting_14",
                "{=strTalkZaltavoWitch1113}Close your eyes, the goddess of fate will lead you reveal your future!", null, null, 101, null);
            // The only line in the witch's tree with a consequence. It runs when the player picks
            // this reply, just before the window closes.
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchDialog_meeting_14", "AddZaltavoWitchDialog_meeting_14", "close_window",
                "{=strTalkZaltavoWitch1114}(You close your eyes, suddenly you can't feel the weight of your body, and your consciousness faded)", null,
                () =>
                {
                    // Setting the state to 3 makes the meeting line's "== 2" test fail, so later
                    // talks with the witch fall back to the common greeting. The state is assigned
                    // before OnZaltavoQuestUpdated is called, so that call already sees the new
                    // value.
                    QuestManager.QuestMysteriousWitch.questMysteriousWitch.QuestState = 3;
                    QuestManager.QuestMysteriousWitch.questMysteriousWitch.OnZaltavoQuestUpdated();
                }, 101, null, null);
        }

        /// <summary>
        /// Adds the apprentice's lines. It has three interchangeable greetings with the same text,
        /// each closing the window, plus the priority-200 meeting branch that runs at quest state
        /// 5.
        /// </summary>
        private void AddZaltavoWitchStudentDialog(CampaignGameStarter campaignGameStarter)
        {
            // Lowest-ranked greeting at priority 99, checking only the character id. It is reached
            // only when both other greetings fail, for example after the quest reaches state 6
            // while the main party is outside any settlement.
            campaignGameStarter.AddDialogLine("AddZaltavoWitchStudentDialog_common_1", "start", "AddZaltavoWitchStudentDialog_common_2",
                "{=strTalkWitchStudent1001}Then, let us begin our journey!", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_witch_apprentice", null, 99, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchStudentDialog_common_2", "AddZaltavoWitchStudentDialog_common_2", "close_window",
                "{=strTalkWitchStudent1002}Okey.", null, null, 101, null, null);
            // Priority 110, used while the witch quest exists and its state is below 6, except at
            // state 5, where the 200 meeting line wins. Example: at state 3 this line opens the
            // talk. At state 6 the "< 6" test fails and selection drops to the 101 or 99 line.
            campaignGameStarter.AddDialogLine("AddZaltavoWitchStudentDialog_common_3", "start", "AddZaltavoWitchStudentDialog_common_4",
                "{=strTalkWitchStudent1001}Then, let us begin our journey!", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_witch_apprentice" && QuestSystem.QuestManager.QuestMysteriousWitch.questMysteriousWitch != null && QuestSystem.QuestManager.QuestMysteriousWitch.questMysteriousWitch.QuestState < 6, null, 110, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchStudentDialog_common_4", "AddZaltavoWitchStudentDialog_common_4", "close_window",
                "{=strTalkWitchStudent1002}Okey.", null, null, 101, null, null);
            // Priority 101, used when the main party is inside a settlement and the 110 and 200
            // lines both fail, for example at state 6 in a town.
            campaignGameStarter.AddDialogLine("AddZaltavoWitchStudentDialog_common_5", "start", "AddZaltavoWitchStudentDialog_common_6",
                "{=strTalkWitchStudent1001}Then, let us begin our journey!", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_witch_apprentice" && MobileParty.MainParty.CurrentSettlement != null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchStudentDialog_common_6", "AddZaltavoWitchStudentDialog_common_6", "close_window",
                "{=strTalkWitchStudent1002}Okey.", null, null, 101, null, null);
            // Story branch at state 5, with the same null guard as the witch's meeting line before
            // QuestState is read.
            campaignGameStarter.AddDialogLine("AddZaltavoWitchStudentDialog_meeting_1", "start", "AddZaltavoWitchStudentDialog_meeting_2",
                "{=strTalkWitchStudent1101}You're awake! How are you? Is the enemy in the dream super handsome and powerful ?!", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_witch_apprentice" && QuestSystem.QuestManager.QuestMysteriousWitch.questMysteriousWitch != null && QuestSystem.QuestManager.QuestMysteriousWitch.questMysteriousWitch.QuestState == 5, null, 200, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchStudentDialog_meeting_2", "AddZaltavoWitchStudentDialog_meeting_2", "AddZaltavoWitchStudentDialog_meeting_3",
                "{=strTalkWitchStudent1102}...in a dream? Did I just sleeping?", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoWitchStudentDialog_meeting_3", "AddZaltavoWitchStudentDialog_meeting_3", "AddZaltavoWitchStudentDialog_meeting_4",
                "{=strTalkWitchStudent1103}Ah, I forgot to explain to you. Not sleeping, but experiencing what will happen in the future.", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchStudentDialog_meeting_4", "AddZaltavoWitchStudentDialog_meeting_4", "AddZaltavoWitchStudentDialog_meeting_5",
                "{=strTalkWitchStudent1104}...what will happen in the future.", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoWitchStudentDialog_meeting_5", "AddZaltavoWitchStudentDialog_meeting_5", "AddZaltavoWitchStudentDialog_meeting_6",
                "{=strTalkWitchStudent1105}Yes, the teacher said that your future will be very complex. and the enemy you meet should be the most powerful so far. So what, is he super strong, and how tall is he?", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchStudentDialog_meeting_6", "AddZaltavoWitchStudentDialog_meeting_6", "AddZaltavoWitchStudentDialog_meeting_7",
                "{=strTalkWitchStudent1106}So, are these things inevitable?", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoWitchStudentDialog_meeting_7", "AddZaltavoWitchStudentDialog_meeting_7", "AddZaltavoWitchStudentDialog_meeting_8",
                "{=strTalkWitchStudent1107}The teacher's ability is to take you to experience what may happen. The teacher said that the gear of fate rolls with the law of time, everything is possible, nothing is possible. So, what does he look like?", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchStudentDialog_meeting_8", "AddZaltavoWitchStudentDialog_meeting_8", "AddZaltavoWitchStudentDialog_meeting_9",
                "{=strTalkWitchStudent1108}I can't remember it very well… a set of blace armor? and who are you?", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoWitchStudentDialog_meeting_9", "AddZaltavoWitchStudentDialog_meeting_9", "AddZaltavoWitchStudentDialog_meeting_10",
                "{=strTalkWitchStudent1109}Full body black armor, sounds cool! Ah, I forgot to introduce myself, hello, my name is Lotas, I am very happy to be your companion.", null, null, 101, null);
            // This reply and the next lead to meeting_12 and have no consequence. Turning her down
            // still continues to the same closing line, which recruits her.
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchStudentDialog_meeting_10", "AddZaltavoWitchStudentDialog_meeting_10", "AddZaltavoWitchStudentDialog_meeting_12",
                "{=strTalkWitchStudent1110}Companion? I'm glad you can join me.", null, null, 101, null, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchStudentDialog_meeting_11", "AddZaltavoWitchStudentDialog_meeting_10", "AddZaltavoWitchStudentDialog_meeting_12",
                "{=strTalkWitchStudent1111}Companion? I don't want a woman who worships the enemy to be my companion.", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoWitchStudentDialog_meeting_12", "AddZaltavoWitchStudentDialog_meeting_12", "AddZaltavoWitchStudentDialog_meeting_13",
                "{=strTalkWitchStudent1112}Be sure to take me with you. My teacher said that if you want to change the future and find your own way, you will definitely need my help. Moreover, I tell you, I know a lot of things. I have studied with my teacher for many years.", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchStudentDialog_meeting_13", "AddZaltavoWitchStudentDialog_meeting_13", "AddZaltavoWitchStudentDialog_meeting_14",
                "{=strTalkWitchStudent1113}So can you also predict?", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoWitchStudentDialog_meeting_14", "AddZaltavoWitchStudentDialog_meeting_14", "AddZaltavoWitchStudentDialog_meeting_15",
                "{=strTalkWitchStudent1114}.. I know how to treat wounds with herbs. Alas, let's start quickly. The teacher said that we should hurry to the territory of the Elin's nationality!", null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchStudentDialog_meeting_15", "AddZaltavoWitchStudentDialog_meeting_15", "AddZaltavoWitchStudentDialog_meeting_16",
                "{=strTalkWitchStudent1115}The Elin's nationality?", null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoWitchStudentDialog_meeting_16", "AddZaltavoWitchStudentDialog_meeting_16", "AddZaltavoWitchStudentDialog_meeting_17",
                "{=strTalkWitchStudent1116}Well, this thing is for you (she handed you a Bracelet), the teacher said that you will need this thing later. The teacher also said that if you want to get help to solve the immediate difficulties, you must go to the territory of the Elin's nationality. Now let's go on an adventure. The territory of the Elin's nationality is deep in the northwest forest of the mainland.", null, null, 101, null);
            // Final line of the apprentice branch. Its consequence does all of the quest's
            // hand-over work in one step when the player picks it.
            campaignGameStarter.AddPlayerLine("AddZaltavoWitchStudentDialog_meeting_17", "AddZaltavoWitchStudentDialog_meeting_17", "close_window",
                "{=strTalkWitchStudent1117}OK, let's go. (northwest? I remember that the far north of the continent is an area covered with snow all the year round...)", null,
                () =>
                {
                    // Looks the apprentice up by string id again rather than using the current
                    // conversation character. The steps below all go through her HeroObject.
                    var witchStudent = CharacterObject.Find("story_witch_apprentice");
                    // Her occupation is changed to Lord only when it is something else, so a hero
                    // who is already a Lord is left as she is.
                    if (witchStudent.HeroObject.Occupation != Occupation.Lord)
                    {
                        witchStudent.HeroObject.SetNewOccupation(Occupation.Lord);
                    }
                    // Her state is set to Active before she is added to the main party. The clan
                    // is assigned afterwards.
                    witchStudent.HeroObject.ChangeState(Hero.CharacterStates.Active);
                    AddHeroToPartyAction.Apply(witchStudent.HeroObject, MobileParty.MainParty, true);
                    // Putting her in Clan.PlayerClan makes her a member of the player's own clan,
                    // not just someone travelling with the party.
                    witchStudent.HeroObject.Clan = Clan.PlayerClan;

                    TextObject informationMessage = new TextObject("{=strZaltavoInformationMessage056}You see many scenes, although you don't understand their significance, but the last enemy in that dream is unforgettable. Elin? Another strange race. Now you have no other choice, you look at the Bracelet in your hand and think. You can only go to the forests in the northwest of the mainland to find the territory of the Elin race. Maybe you can get some answers there.");
                    // The TextObject is resolved with ToString and then passed to string.Format
                    // with an empty argument array, so no values are put into the message. It is
                    // shown in green, like the completion message below.
                    InformationManager.DisplayMessage(new InformationMessage(string.Format(informationMessage.ToString(), new object[0]), Colors.Green));

                    // Order matters in these three calls. State 6 is set first, so
                    // OnZaltavoQuestUpdated sees the final value. ZaltavoCompleteQuest then runs
                    // last. Reaching 6 also makes the apprentice's 110 greeting condition fail
                    // from now on.
                    QuestMysteriousWitch.questMysteriousWitch.QuestState = 6;
                    QuestMysteriousWitch.questMysteriousWitch.OnZaltavoQuestUpdated();
                    QuestMysteriousWitch.questMysteriousWitch.ZaltavoCompleteQuest();
                    // The 1000 gold given here matches the amount named in the completion message
                    // shown right after it.
                    Hero.MainHero.ChangeHeroGold(1000);
                    TextObject completeInformation = new TextObject("{=strZaltavoInformationMessage1106}Quest completed! You get 1000 dinars.");
                    InformationManager.DisplayMessage(new InformationMessage(completeInformation.ToString(), Colors.Green));

                    // The follow-up quest is stored in the static
                    // QuestElinVillage.questElinVillage field, and any earlier instance there is
                    // replaced. The quest giver is the hero of the current one-to-one conversation
                    // partner, which here is the apprentice. Its time limit is 100 years from the
                    // current campaign time, and the last argument is 2000.
                    QuestManager.QuestElinVillage.questElinVillage = new QuestElinVillage("QuestElinVillage1", CharacterObject.OneToOneConversationCharacter.HeroObject,
                        CampaignTime.YearsFromNow(100f), 2000);
                    // The quest is started first and its QuestState is set to 1 right after, so
                    // state 1 is the value it holds once this dialog closes.
                    QuestManager.QuestElinVillage.questElinVillage.StartQuest();
                    QuestManager.QuestElinVillage.questElinVillage.QuestState = 1;
                }, 101, null, null);
        }
    }
}
