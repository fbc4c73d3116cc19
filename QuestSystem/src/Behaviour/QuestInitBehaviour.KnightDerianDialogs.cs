/*
 * Registers the full conversation tree for any character whose string id contains
 * "zaltavo_knight_derian". It covers fallback greetings, the staged meeting quest, and a later
 * talk tied to the wise-sage quest. Entries are dialog lines (spoken by Derian) and player lines,
 * chained by input and output tokens. Every conversation enters at "start", and the branch taken
 * there depends on the QuestState of static quest objects and on where the player is. Consequence
 * lambdas move QuestMeetZaltavoKnight to states 1, 3, 4 and 6, open game menus, bring Derian into
 * the player's party and clan, pay gold, start QuestZaltavoLord, and finally advance QuestWiseSage
 * and QuestZaltavoHistoryKajer.
 */
namespace QuestSystem.Behaviour
{
    using Helpers;
    using QuestSystem.QuestManager;
    using TaleWorlds.CampaignSystem;
    using TaleWorlds.CampaignSystem.Actions;
    using TaleWorlds.CampaignSystem.Conversation;
    using TaleWorlds.CampaignSystem.GameMenus;
    using TaleWorlds.CampaignSystem.Party;
    using TaleWorlds.CampaignSystem.Settlements;
    using TaleWorlds.Library;
    using TaleWorlds.Localization;

    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Only registers lines. Conditions and consequences run later, when a conversation with
        /// Derian reaches the matching token. A line's id is just its label and routing follows the
        /// tokens, so the id "AddZaltavoKnightDerianDialog_luolin_7" actually listens on token
        /// "AddZaltavoKnightDerianDialog_luolin_5". All conditions use Contains on StringId, so any
        /// character id that includes the substring is treated as Derian.
        /// </summary>
        private void AddZaltavoKnightDerianDialog(CampaignGameStarter campaignGameStarter)
        {
            // normal
            campaignGameStarter.AddDialogLine(
               "AddZaltavoKnightDerianDialog_common_1",
               "start",
               "AddZaltavoKnightDerianDialog_common_2",
                "{=strTalkZaltavoKnightDerian052}Don't distrub me if you don't have anything important.",
               () => CharacterObject.OneToOneConversationCharacter is not null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("zaltavo_knight_derian"),
               null, 99, null);
            // This is the only reply to the priority-99 greeting and it closes the window. That
            // greeting has the lowest priority among the "start" lines here, so it only shows when
            // no other Derian "start" condition holds. For example, it shows after the quest
            // reaches state 6 while the party is outside any settlement.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_common_2",
                "AddZaltavoKnightDerianDialog_common_2",
                "close_window",
                "{=strTalkZaltavoKnightDerian053}Okey.",
                null, null, 101);

            // This middle fallback has priority 110, below the 121 story lines and above the 101
            // and 99 greetings. It wins when the quest exists with a state below 6 but no story
            // line matches. That happens at state 1 or state 4, where no 121 line is gated.
            campaignGameStarter.AddDialogLine(
               "AddZaltavoKnightDerianDialog_common_3",
               "start",
               "AddZaltavoKnightDerianDialog_common_4",
                "{=strTalkZaltavoKnightDerian052}Don't distrub me if you don't have anything important.",
               () => CharacterObject.OneToOneConversationCharacter is not null
               && CharacterObject.OneToOneConversationCharacter.StringId.Contains("zaltavo_knight_derian") && QuestMeetZaltavoKnight.questMeetZaltavoKnight is not null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState < 6,
               null, 110, null);
            // Ends the state-1/state-4 holding greeting without changing any quest state. A later
            // talk at the same state therefore shows the same greeting again.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_common_4",
                "AddZaltavoKnightDerianDialog_common_4",
                "close_window",
                "{=strTalkZaltavoKnightDerian053}Okey.",
                null, null, 101);

            // This fallback is gated on the main party being inside a settlement. At priority 101
            // it only matters once the 110 line fails, for instance with the quest at state 6 or
            // null while the player is in a town.
            campaignGameStarter.AddDialogLine(
               "AddZaltavoKnightDerianDialog_common_5",
               "start",
               "AddZaltavoKnightDerianDialog_common_6",
                "{=strTalkZaltavoKnightDerian052}Don't distrub me if you don't have anything important.",
               () => CharacterObject.OneToOneConversationCharacter is not null
               && CharacterObject.OneToOneConversationCharacter.StringId.Contains("zaltavo_knight_derian") && MobileParty.MainParty.CurrentSettlement is not null,
               null, 101, null);
            // Closes the settlement greeting with no consequence.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_common_6",
                "AddZaltavoKnightDerianDialog_common_6",
                "close_window",
                "{=strTalkZaltavoKnightDerian053}Okey.",
                null, null, 101);

            // meet
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_3",
                "start",
                "AddZaltavoKnightDerianDialog_4",
                 "{=strTalkZaltavoKnightDerian001}What's up, son?",
                () => CharacterObject.OneToOneConversationCharacter is not null
                && CharacterObject.OneToOneConversationCharacter.StringId.Contains("zaltavo_knight_derian") && QuestMeetZaltavoKnight.questMeetZaltavoKnight is not null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == 0,
                null, 121, null);

            // Entry of the state-0 story. The priority 121 outranks every fallback above, so at
            // state 0 this line is always the greeting chosen.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_4",
                "AddZaltavoKnightDerianDialog_4",
                "AddZaltavoKnightDerianDialog_5",
                 "{=strTalkZaltavoKnightDerian002}I am searching for the knights of the zaltavo.",
                null, null, 101);

            // The dialog line listens on token _5, which is the output of the single player reply
            // before it, so the exchange alternates strictly.
            campaignGameStarter.AddDialogLine(
                  "AddZaltavoKnightDerianDialog_5",
                  "AddZaltavoKnightDerianDialog_5",
                  "AddZaltavoKnightDerianDialog_6",
                  "{=strTalkZaltavoKnightDerian003}(He frown with doubt) Why?",
                  null, null, 101);

            // Together with the next line, this offers two player choices on token _6. Both lead
            // to _8, so the wording picked changes nothing in the outcome.
            campaignGameStarter.AddPlayerLine(
                  "AddZaltavoKnightDerianDialog_6",
                  "AddZaltavoKnightDerianDialog_6",
                  "AddZaltavoKnightDerianDialog_8",
                  "{=strTalkZaltavoKnightDerian004}I come here in the name of the sikans.",
                  null, null, 101);

            // The id _7 is only a label. This choice is offered on token _6 next to the previous
            // one.
            campaignGameStarter.AddPlayerLine(
                  "AddZaltavoKnightDerianDialog_7",
                  "AddZaltavoKnightDerianDialog_6",
                  "AddZaltavoKnightDerianDialog_8",
                  "{=strTalkZaltavoKnightDerian005}I come here with the letter from the knights of the zaltavo.",
                  null, null, 101);
            // Shared reply for both _6 choices, leading to the single closing option at _9.
            campaignGameStarter.AddDialogLine(
                    "AddZaltavoKnightDerianDialog_8",
                    "AddZaltavoKnightDerianDialog_8",
                    "AddZaltavoKnightDerianDialog_9",
                    "{=strTalkZaltavoKnightDerian006}Then Derian the wander will show you the way, but, let's go out and deal with those rats at first, stay with me!",
                    null, null, 101);

            // The consequence runs when the player picks this line. It applies the hit-point
            // floor, advances the quest to 1, then opens the accident menu.
            campaignGameStarter.AddPlayerLine(
                 "AddZaltavoKnightDerianDialog_9",
                 "AddZaltavoKnightDerianDialog_9",
                 "close_window",
                 "{=strTalkZaltavoKnightDerian007}Okey.",
                 null, () =>
                 {
                     // The player's hit points get a floor before the menu opens. A hero at 15 HP
                     // is raised to 21, while one at 30 keeps 30.
                     if (Hero.MainHero.HitPoints < 21)
                     {
                         Hero.MainHero.HitPoints = 21;
                     }
                     // The state is written before the update call and menu activation. No state-1
                     // story line exists here, so the next talk with Derian falls to the 110
                     // greeting.
                     QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState = 1;
                     // Runs after the assignment above, so it sees state 1 already in place.
                     QuestMeetZaltavoKnight.questMeetZaltavoKnight.OnMeetZaltavoKnightQuestUpdated();
                     // The menu is opened by string id, so a menu must exist under exactly
                     // "ZaltavoKnightAccident" for this step to lead anywhere.
                     GameMenu.ActivateGameMenu("ZaltavoKnightAccident");
                 }, 101, null);

            // Second story stage, gated on state 2. No consequence in this method assigns 2, so
            // this line opens only once the quest state has been set to 2.
            campaignGameStarter.AddDialogLine(
               "AddZaltavoKnightDerianDialog_10",
               "start",
               "AddZaltavoKnightDerianDialog_11",
               "{=strTalkZaltavoKnightDerian008}What we have here? A person with a letter from the knights of zaltavo, and he is also the spokeman and protector of the sikans, interesting.",
               () => CharacterObject.OneToOneConversationCharacter is not null
               && CharacterObject.OneToOneConversationCharacter.StringId.Contains("zaltavo_knight_derian") && QuestMeetZaltavoKnight.questMeetZaltavoKnight is not null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == 2,
               null, 121, null);

            // A single player reply, so the state-2 talk is linear from here to the close at _16.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_11",
                "AddZaltavoKnightDerianDialog_11",
                "AddZaltavoKnightDerianDialog_12",
                "{=strTalkZaltavoKnightDerian009}What do you mean?",
                null, null, 101);

            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_12",
                "AddZaltavoKnightDerianDialog_12",
                "AddZaltavoKnightDerianDialog_13",
                "{=strTalkZaltavoKnightDerian010}Because I have never heard these two factions seeking help from the same person, at the same time.",
                null, null, 101);

            // Leads to _14, whose only follower is another dialog line. Derian therefore speaks
            // twice in a row (_14 then _15) before the player answers.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_13",
                "AddZaltavoKnightDerianDialog_13",
                "AddZaltavoKnightDerianDialog_14",
                "{=strTalkZaltavoKnightDerian011}So, the sikans and the knights of the zaltavo, there are actually no interaction between them?",
                null, null, 101);

            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_14",
                "AddZaltavoKnightDerianDialog_14",
                "AddZaltavoKnightDerianDialog_15",
                "{=strTalkZaltavoKnightDerian012}Hmm, looks like you are not a native of this continent, that brings me more question, that means now we got two ancient factions of this continent seeking help from an outsider?",
                null, null, 101);

            // Chained from _14 with no player line in between. It outputs _16, where the only
            // player option closes the talk and fires the state-3 consequence.
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_15",
                "AddZaltavoKnightDerianDialog_15",
                "AddZaltavoKnightDerianDialog_16",
                "{=strTalkZaltavoKnightDerian013}Let's make it simple, the sikan is the first race of the continent, They lived here for many centuries before any other races comes here. And the Knights of zaltavo is an knightly order founded after the war of the gods, they claim they are the protector of this continent. You will know more in your journey, now, enough talking, we must find another one and see if he can offer us some help.",
                null, null, 101);

            // Closing line of the state-2 talk. Picking it runs the consequence that sets state 3
            // and opens the killing menu.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_16",
                "AddZaltavoKnightDerianDialog_16",
                "close_window",
                "{=strTalkZaltavoKnightDerian014}Okey.",
                null, () =>
                {
                    // Moving from 2 to 3 makes the next Derian greeting the "seek" line, which is
                    // gated on state 3.
                    QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState = 3;
                    // Called after the state write, so it runs with state 3 in place.
                    QuestMeetZaltavoKnight.questMeetZaltavoKnight.OnMeetZaltavoKnightQuestUpdated();
                    // Opens the game menu registered as "ZaltavoKnightKilling" once the
                    // conversation window closes on this line.
                    GameMenu.ActivateGameMenu("ZaltavoKnightKilling");

                }, 101);

            // seek
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_seek_1",
                "start",
                "AddZaltavoKnightDerianDialog_seek_2",
                "{=strTalkZaltavoKnightDerian015}Damn! looks like we are too late. someone found here before us.",
                () => CharacterObject.OneToOneConversationCharacter is not null
                && CharacterObject.OneToOneConversationCharacter.StringId.Contains("zaltavo_knight_derian") && QuestMeetZaltavoKnight.questMeetZaltavoKnight is not null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == 3,
                null, 121, null);

            // State-3 branch. The alternating lines _seek_2 to _seek_7 form one path with no
            // choices.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_seek_2",
                "AddZaltavoKnightDerianDialog_seek_2",
                "AddZaltavoKnightDerianDialog_seek_3",
                "{=strTalkZaltavoKnightDerian016}The slavers?",
                null, null, 101);

            // Single dialog reply on _seek_3. The path stays linear up to _seek_7.
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_seek_3",
                "AddZaltavoKnightDerianDialog_seek_3",
                "AddZaltavoKnightDerianDialog_seek_4",
                "{=strTalkZaltavoKnightDerian017}Maybe. I didn' expect them act so fast.",
                null, null, 101);

            // The only player option at this point.
            campaignGameStarter.AddPlayerLine(
                  "AddZaltavoKnightDerianDialog_seek_4",
                  "AddZaltavoKnightDerianDialog_seek_4",
                  "AddZaltavoKnightDerianDialog_seek_5",
                  "{=strTalkZaltavoKnightDerian018}Because we came here?",
                  null, null, 101);

            // Followed directly by another dialog line on _seek_6, so Derian speaks twice before
            // the final choice.
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_seek_5",
                "AddZaltavoKnightDerianDialog_seek_5",
                "AddZaltavoKnightDerianDialog_seek_6",
                "{=strTalkZaltavoKnightDerian019}No need to feel guilty, the slavers have a long rivalry with knights of zaltavo, they are just not our first prority.",
                null, null, 101);

            // Outputs _seek_7, the closing player line.
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_seek_6",
                "AddZaltavoKnightDerianDialog_seek_6",
                "AddZaltavoKnightDerianDialog_seek_7",
                "{=strTalkZaltavoKnightDerian020}I think we should search here and see what we can find.",
                null, null, 101);

            // The consequence sets state 4 and opens no menu. The player stays where they are, and
            // the next Derian talk shows the 110 greeting until the state reaches 5.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_seek_7",
                "AddZaltavoKnightDerianDialog_seek_7",
                "close_window",
                "{=strTalkZaltavoKnightDerian021}Okey.",
                null, () =>
                {
                    // From 3 to 4. No 121 line is gated on 4, which is why the 110 fallback takes
                    // over.
                    QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState = 4;
                    // Runs with state 4 already assigned.
                    QuestMeetZaltavoKnight.questMeetZaltavoKnight.OnMeetZaltavoKnightQuestUpdated();
                }, 101);

            // judge
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_1",
                "start",
                "AddZaltavoKnightDerianDialog_judge_2",
                "{=strTalkZaltavoKnightDerian022}So, have you find anything about what happened?",
                () => CharacterObject.OneToOneConversationCharacter is not null
                && CharacterObject.OneToOneConversationCharacter.StringId.Contains("zaltavo_knight_derian") && QuestMeetZaltavoKnight.questMeetZaltavoKnight is not null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == 5,
                null, 121, null);

            // State-5 "judge" branch. Derian grades each answer, but every path converges on
            // _judge_13, then _judge_21, then _judge_29. No answer changes quest state or reward.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_judge_2",
                "AddZaltavoKnightDerianDialog_judge_2",
                "AddZaltavoKnightDerianDialog_judge_3",
                "{=strTalkZaltavoKnightDerian023}Yes, I found something.",
                null, null, 101);

            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_3",
                "AddZaltavoKnightDerianDialog_judge_3",
                "AddZaltavoKnightDerianDialog_judge_4",
                "{=strTalkZaltavoKnightDerian024}So what did you find? has he left? reason?",
                null, null, 101);

            // Single player option. The first real choice comes at _judge_6.
            campaignGameStarter.AddPlayerLine(
               "AddZaltavoKnightDerianDialog_judge_4",
               "AddZaltavoKnightDerianDialog_judge_4",
               "AddZaltavoKnightDerianDialog_judge_5",
               "{=strTalkZaltavoKnightDerian025}Hmm, looks strange.",
               null, null, 101);

            campaignGameStarter.AddDialogLine(
               "AddZaltavoKnightDerianDialog_judge_5",
               "AddZaltavoKnightDerianDialog_judge_5",
               "AddZaltavoKnightDerianDialog_judge_6",
               "{=strTalkZaltavoKnightDerian026}So, who forced him to leave, what is your opinion?",
               null, null, 101);

            // Four choices share token _judge_6 and split into three replies. This one goes to
            // _judge_10.
            campaignGameStarter.AddPlayerLine(
               "AddZaltavoKnightDerianDialog_judge_6",
               "AddZaltavoKnightDerianDialog_judge_6",
               "AddZaltavoKnightDerianDialog_judge_10",
               "{=strTalkZaltavoKnightDerian027}The slavers?",
               null, null, 101);

            // Shares reply _judge_11 with the "Garrsion?" choice.
            campaignGameStarter.AddPlayerLine(
               "AddZaltavoKnightDerianDialog_judge_7",
               "AddZaltavoKnightDerianDialog_judge_6",
               "AddZaltavoKnightDerianDialog_judge_11",
               "{=strTalkZaltavoKnightDerian028}An enemy of the knights of zaltavo?",
               null, null, 101);

            // Same target as the previous choice. The next line's reply is the one on _judge_11.
            campaignGameStarter.AddPlayerLine(
               "AddZaltavoKnightDerianDialog_judge_8",
               "AddZaltavoKnightDerianDialog_judge_6",
               "AddZaltavoKnightDerianDialog_judge_11",
               "{=strTalkZaltavoKnightDerian029}Garrsion?",
               null, null, 101);

            // Leads to the short agreeing reply on _judge_12.
            campaignGameStarter.AddPlayerLine(
               "AddZaltavoKnightDerianDialog_judge_9",
               "AddZaltavoKnightDerianDialog_judge_6",
               "AddZaltavoKnightDerianDialog_judge_12",
               "{=strTalkZaltavoKnightDerian030}Other reasons?",
               null, null, 101);

            // Every reply to the _judge_6 choices (this and the next two) outputs _judge_13, so
            // the branches rejoin there.
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_10",
                "AddZaltavoKnightDerianDialog_judge_10",
                "AddZaltavoKnightDerianDialog_judge_13",
                "{=strTalkZaltavoKnightDerian031}Possible, but no signs of fighting. maybe there's another reason.",
                null, null, 101);

            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_11",
                "AddZaltavoKnightDerianDialog_judge_11",
                "AddZaltavoKnightDerianDialog_judge_13",
                "{=strTalkZaltavoKnightDerian032}I don't think so, no one know who we are, they won't follow our trail here.",
                null, null, 101);

            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_12",
                "AddZaltavoKnightDerianDialog_judge_12",
                "AddZaltavoKnightDerianDialog_judge_13",
                "{=strTalkZaltavoKnightDerian033}Agree.",
                null, null, 101);

            // Rejoin point for the first question. Its output _judge_14 offers the second set of
            // four choices.
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_13",
                "AddZaltavoKnightDerianDialog_judge_13",
                "AddZaltavoKnightDerianDialog_judge_14",
                "{=strTalkZaltavoKnightDerian034}Any other clues?",
                null, null, 101);

            // Only this choice reaches the praising reply on _judge_18. The plan and forced
            // answers share _judge_19, and the unsure answer goes to _judge_20.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_judge_14",
                "AddZaltavoKnightDerianDialog_judge_14",
                "AddZaltavoKnightDerianDialog_judge_18",
                "{=strTalkZaltavoKnightDerian035}He left in a hurry.",
                null, null, 101);

            // Same target as the next choice.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_judge_15",
                "AddZaltavoKnightDerianDialog_judge_14",
                "AddZaltavoKnightDerianDialog_judge_19",
                "{=strTalkZaltavoKnightDerian036}He left based on a plan.",
                null, null, 101);

            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_judge_16",
                "AddZaltavoKnightDerianDialog_judge_14",
                "AddZaltavoKnightDerianDialog_judge_19",
                "{=strTalkZaltavoKnightDerian037}He was forced to leave.",
                null, null, 101);
            // Leads to the agreeing reply on _judge_20.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_judge_17",
                "AddZaltavoKnightDerianDialog_judge_14",
                "AddZaltavoKnightDerianDialog_judge_20",
                "{=strTalkZaltavoKnightDerian038}There are conflict between the clues, I'm not sure.",
                null, null, 101);

            // All three replies (_judge_18, _judge_19, _judge_20) continue to _judge_21.
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_18",
                "AddZaltavoKnightDerianDialog_judge_18",
                "AddZaltavoKnightDerianDialog_judge_21",
                "{=strTalkZaltavoKnightDerian039}You observed well and have a good judgement.",
                null, null, 101);

            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_19",
                "AddZaltavoKnightDerianDialog_judge_19",
                "AddZaltavoKnightDerianDialog_judge_21",
                "{=strTalkZaltavoKnightDerian040}I don't think this is the full picture.",
                null, null, 101);

            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_20",
                "AddZaltavoKnightDerianDialog_judge_20",
                "AddZaltavoKnightDerianDialog_judge_21",
                "{=strTalkZaltavoKnightDerian041}Agree, maybe we missed something.",
                null, null, 101);

            // Second rejoin point. It opens the third question at _judge_22.
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_21",
                "AddZaltavoKnightDerianDialog_judge_21",
                "AddZaltavoKnightDerianDialog_judge_22",
                "{=strTalkZaltavoKnightDerian042}Looks like he was gone, what did he bring out?",
                null, null, 101);

            // This choice and "Some ration." share reply _judge_27. "Some important things." goes
            // to _judge_26, and "Some equipment." goes to _judge_28.
            campaignGameStarter.AddPlayerLine(
                 "AddZaltavoKnightDerianDialog_judge_22",
                 "AddZaltavoKnightDerianDialog_judge_22",
                 "AddZaltavoKnightDerianDialog_judge_27",
                 "{=strTalkZaltavoKnightDerian043}Something valuable.",
                 null, null, 101);

            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_judge_23",
                "AddZaltavoKnightDerianDialog_judge_22",
                "AddZaltavoKnightDerianDialog_judge_27",
                "{=strTalkZaltavoKnightDerian044}Some ration.",
                null, null, 101);
            // The only answer routed to the reply on _judge_26.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_judge_24",
                "AddZaltavoKnightDerianDialog_judge_22",
                "AddZaltavoKnightDerianDialog_judge_26",
                "{=strTalkZaltavoKnightDerian045}Some important things.",
                null, null, 101);
            // Leads to the reply on _judge_28.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_judge_25",
                "AddZaltavoKnightDerianDialog_judge_22",
                "AddZaltavoKnightDerianDialog_judge_28",
                "{=strTalkZaltavoKnightDerian046}Some equipment.",
                null, null, 101);

            // All three replies output _judge_29, the closing statement.
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_26",
                "AddZaltavoKnightDerianDialog_judge_26",
                "AddZaltavoKnightDerianDialog_judge_29",
                "{=strTalkZaltavoKnightDerian047}Yes, looks like he brought some important files with him.",
                null, null, 101);

            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_27",
                "AddZaltavoKnightDerianDialog_judge_27",
                "AddZaltavoKnightDerianDialog_judge_29",
                "{=strTalkZaltavoKnightDerian048}I think he wouldn't bring these items.",
                null, null, 101);

            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_28",
                "AddZaltavoKnightDerianDialog_judge_28",
                "AddZaltavoKnightDerianDialog_judge_29",
                "{=strTalkZaltavoKnightDerian049}He probably brought some , but that's not his highest priority.",
                null, null, 101);

            // Final convergence. Whatever was chosen above, this line leads to the single
            // rewarding player line.
            campaignGameStarter.AddDialogLine(
                "AddZaltavoKnightDerianDialog_judge_29",
                "AddZaltavoKnightDerianDialog_judge_29",
                "AddZaltavoKnightDerianDialog_judge_30",
                "{=strTalkZaltavoKnightDerian050}That's all for now, he must left in a hurry, for a reason, he bring something important with him. I found the clue that will lead us to him.",
                null, null, 101);

            // Picking this line closes the talk and runs the quest-completion consequence, which
            // has several effects and no conditions.
            campaignGameStarter.AddPlayerLine(
                "AddZaltavoKnightDerianDialog_judge_30",
                "AddZaltavoKnightDerianDialog_judge_30",
                "close_window",
                "{=strTalkZaltavoKnightDerian051}Then we must hurry!",
                null, () =>
                {
                    // Looks Derian up by exact id here, unlike the Contains checks in the
                    // conditions.
                    CharacterObject character = CharacterObject.Find("zaltavo_knight_derian");
                    // The occupation is changed only when it differs, so a hero already set as
                    // Wanderer is left as is.
                    if (character.HeroObject.Occupation != Occupation.Wanderer)
                    {
                        character.HeroObject.SetNewOccupation(Occupation.Wanderer);
                    }
                    // The hero is set Active before being added to the main party on the next
                    // line.
                    character.HeroObject.ChangeState(Hero.CharacterStates.Active);
                    // Adds Derian to the main party.
                    AddHeroToPartyAction.Apply(character.HeroObject, MobileParty.MainParty, true);
                    // Assigns the player's clan after the hero is in the party.
                    character.HeroObject.Clan = Clan.PlayerClan;
                    var message = new TextObject("{=strZaltavoInformationMessage042}Derian the wander has joined your party. Now you should seek help from the knights of zaltavo.");
                    // The colour is passed as a packed uint through Color.FromUint. The text is
                    // resolved through the TextObject before display.
                    InformationManager.DisplayMessage(new InformationMessage(message.ToString(), Color.FromUint(4278255360u)));
                    // State 6 is written before ZaltavoCompleteQuest runs. Every story and 110
                    // greeting needs a state below 6, so afterwards only the 101 and 99 fallbacks
                    // can greet.
                    QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState = 6;
                    // Called with state 6 in place.
                    QuestMeetZaltavoKnight.questMeetZaltavoKnight.ZaltavoCompleteQuest();

                    // Adds 1000 gold to the player hero, matching the amount named in the next
                    // message.
                    Hero.MainHero.ChangeHeroGold(1000);
                    TextObject message2 = new TextObject("{=strZaltavoInformationMessage1102}Quest completed! You get 1000 dinars.");
                    InformationManager.DisplayMessage(new InformationMessage(message2.ToString(), Colors.Green));

                    // Creates the follow-up quest with Derian as the quest giver hero, a due time
                    // 100 years ahead and the value 2000. The new instance replaces whatever the
                    // static field held.
                    QuestManager.QuestZaltavoLord.questZaltavoLord = new QuestZaltavoLord("QuestZaltavoLord1", character.HeroObject, CampaignTime.YearsFromNow(100f), 2000);
                    // The quest is started first, and then its state is set to 0 on the next line.
                    QuestManager.QuestZaltavoLord.questZaltavoLord.StartQuest();
                    // Applied after StartQuest, so the state is 0 once this consequence finishes.
                    QuestManager.QuestZaltavoLord.questZaltavoLord.QuestState = 0;

                    // Looks up the nearest village with both optional arguments passed as null.
                    Settlement settlement = SettlementHelper.FindNearestVillage(null, null);
                    // Stores the village on the new quest so that its Name can be appended to the
                    // next message.
                    QuestManager.QuestZaltavoLord.questZaltavoLord.QuestVillage = settlement;
                    TextObject message3 = new TextObject("{=strZaltavoInformationMessage043}Derian the wander found some track in the house, which points to the nearest village: ");
                    // Builds the message by concatenating the resolved text with the village name.
                    InformationManager.DisplayMessage(new InformationMessage(message3.ToString() + QuestManager.QuestZaltavoLord.questZaltavoLord.QuestVillage.Name, Colors.Green));

                }, 101);

            // Later branch, independent of the meeting quest. It is shown only inside a running
            // mission whose scene is named "player_test_lordshall" and while QuestWiseSage is at
            // state 5. Its priority of 121 lets it win over the fallback greetings there.
            campaignGameStarter.AddDialogLine(
              "AddZaltavoKnightDerianDialog_luolin_1",
              "start",
              "AddZaltavoKnightDerianDialog_luolin_2",
              "{=strTalkZaltavoKnightDerian1001}I know what you want to ask. If you are willing to hand Lorin over to the Zaltavo knight for protection, I can continue to persuade them to protect your village.",
              () =>
              CharacterObject.OneToOneConversationCharacter is not null
              && CharacterObject.OneToOneConversationCharacter.StringId.Contains("zaltavo_knight_derian")
              && TaleWorlds.MountAndBlade.Mission.Current is not null && TaleWorlds.MountAndBlade.Mission.Current.Scene != null && TaleWorlds.MountAndBlade.Mission.Current.Scene.GetName() == "player_test_lordshall"
              && QuestManager.QuestWiseSage.questWiseSage is not null && QuestManager.QuestWiseSage.questWiseSage.QuestState == 5, null, 121, null);

            // A single player answer, after which the talk reaches its only choice at _luolin_4.
            campaignGameStarter.AddPlayerLine(
                 "AddZaltavoKnightDerianDialog_luolin_2",
                 "AddZaltavoKnightDerianDialog_luolin_2",
                 "AddZaltavoKnightDerianDialog_luolin_3",
                 "{=strTalkZaltavoKnightDerian1002}It's impossible. I can't give up a person who has sworn allegiance to me.",
                 null, null, 101);

            campaignGameStarter.AddDialogLine(
                 "AddZaltavoKnightDerianDialog_luolin_3",
                 "AddZaltavoKnightDerianDialog_luolin_3",
                 "AddZaltavoKnightDerianDialog_luolin_4",
                 "{=strTalkZaltavoKnightDerian1003}Hahaha, maybe that's why they chose you. (he suddenly looks at you with a dignified expression) but do you really understand the price behind this? Kind without thinking is often more cruel than evil.",
                 null, null, 101);

            // Three choices on token _luolin_4 all output _luolin_5, so Derian gives the same
            // reply whichever is picked.
            campaignGameStarter.AddPlayerLine(
                 "AddZaltavoKnightDerianDialog_luolin_4",
                 "AddZaltavoKnightDerianDialog_luolin_4",
                 "AddZaltavoKnightDerianDialog_luolin_5",
                 "{=strTalkZaltavoKnightDerian1004}To be honest, I don't know what I'm going to face, but if I don't try, I can't give them up!",
                 null, null, 101);

            // Same target as the other two choices.
            campaignGameStarter.AddPlayerLine(
                 "AddZaltavoKnightDerianDialog_luolin_5",
                 "AddZaltavoKnightDerianDialog_luolin_4",
                 "AddZaltavoKnightDerianDialog_luolin_5",
                 "{=strTalkZaltavoKnightDerian1005}Is it acceptable to think about the evil of weighing the pros and cons! I would rather choose the kindness of dying!",
                 null, null, 101);

            // Third choice on _luolin_4, also routed to _luolin_5.
            campaignGameStarter.AddPlayerLine(
                 "AddZaltavoKnightDerianDialog_luolin_6",
                 "AddZaltavoKnightDerianDialog_luolin_4",
                 "AddZaltavoKnightDerianDialog_luolin_5",
                 "{=strTalkZaltavoKnightDerian1006}The result is unknown. All the results are shaped by people. We just need to be responsible for our choices.",
                 null, null, 101);

            // The id reads _luolin_7, but this line listens on _luolin_5, the shared target of the
            // three choices above, and continues to _luolin_8.
            campaignGameStarter.AddDialogLine(
                 "AddZaltavoKnightDerianDialog_luolin_7",
                 "AddZaltavoKnightDerianDialog_luolin_5",
                 "AddZaltavoKnightDerianDialog_luolin_8",
                 "{=strTalkZaltavoKnightDerian1007}Hahaha, maybe you can really do something that no one can do. Unfortunately, the church's biggest concession is not to be hostile to you for some reasons, but they can't help you again.",
                 null, null, 101);

            // Linear from here: each line's output is the next line's input until _luolin_12
            // closes the window.
            campaignGameStarter.AddPlayerLine(
                 "AddZaltavoKnightDerianDialog_luolin_8",
                 "AddZaltavoKnightDerianDialog_luolin_8",
                 "AddZaltavoKnightDerianDialog_luolin_9",
                 "{=strTalkZaltavoKnightDerian1008}I'm confused. I heard that Zaltavo Knights protect this continent, including Sikans.",
                 null, null, 101);

            campaignGameStarter.AddDialogLine(
                 "AddZaltavoKnightDerianDialog_luolin_9",
                 "AddZaltavoKnightDerianDialog_luolin_9",
                 "AddZaltavoKnightDerianDialog_luolin_10",
                 "{=strTalkZaltavoKnightDerian1009}Yes, so they support you to establish a stronghold and guard the Zaltavo clan. But it seems that things are not so simple, and they did not explicitly say that they would not help you, but it is obvious that they did not send anyone to come.",
                 null, null, 101);

            campaignGameStarter.AddPlayerLine(
                 "AddZaltavoKnightDerianDialog_luolin_10",
                 "AddZaltavoKnightDerianDialog_luolin_10",
                 "AddZaltavoKnightDerianDialog_luolin_11",
                 "{=strTalkZaltavoKnightDerian1010}I see, so what's the grudge between the Cagie and the Zaltavo knight? And what grudges do they have with the slave group.",
                 null, null, 101);

            // Last dialog line of the branch. It outputs the single closing player option.
            campaignGameStarter.AddDialogLine(
                 "AddZaltavoKnightDerianDialog_luolin_11",
                 "AddZaltavoKnightDerianDialog_luolin_11",
                 "AddZaltavoKnightDerianDialog_luolin_12",
                 "{=strTalkZaltavoKnightDerian1011}The relationship between the Cagie and the Zaltavo knights is hard to say, but I can assure you that the Zaltavo Knights have absolutely no intention of hurting them, otherwise I will not agree to let them protect Lorin and his people. As for the grievances between the Cagie nationality and the slaver group, people on the mainland have spread, but the vast majority of people do not know the Cagie nationality. You can ask the head of Monnai. It is said that the relationship between the Zaltavo nationality and the Cagie nationality has a long history.",
                 null, null, 101);

            // The consequence advances two quests: the wise-sage quest from 5 to 6, and the
            // history quest to state 2.
            campaignGameStarter.AddPlayerLine(
                 "AddZaltavoKnightDerianDialog_luolin_12",
                 "AddZaltavoKnightDerianDialog_luolin_12",
                 "close_window",
                 "{=strTalkZaltavoKnightDerian1012}I see. I'll ask chief Monnai.",
                 null, () =>
                 {
                     // Once the state leaves 5, the _luolin_1 greeting no longer matches, so this
                     // talk cannot repeat.
                     QuestManager.QuestWiseSage.questWiseSage.QuestState = 6;
                     // Called right after the state write, so it runs with state 6 in place.
                     QuestManager.QuestWiseSage.questWiseSage.OnQuestZaltavoLordUpdated();
                     // Sets the history quest's state and then runs its update callback on the
                     // next line.
                     QuestManager.QuestZaltavoHistoryKajer.questZaltavoHistoryKajer.QuestState = 2;
                     QuestManager.QuestZaltavoHistoryKajer.questZaltavoHistoryKajer.OnZaltavoQuestUpdated();
                 }, 101);
        }
    }
}
