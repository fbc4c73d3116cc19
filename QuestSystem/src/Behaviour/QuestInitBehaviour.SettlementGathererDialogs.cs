/*
 * Registers the conversation tree for the NPC "story_zaltavo_gatherer", which leads the player
 * through a resource quest whose progress lives in QuestResourceTool.questResourceTool.QuestState.
 * Each stage opens from the "start" token with a priority-120 line that matches one state value
 * (0, 1, 2 or 3), so the dialog manager prefers it over the priority-101 generic greeting. Handing
 * resources in is gated by the totals in GameResourcesData.instance. The consequence delegates
 * then subtract those amounts, advance the state and notify the quest object. The last stage hands
 * off to the player-settlement quest and starts QuestBlueIce.
 */
using System;

using BaseOverhaul.GameData;

using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.ObjectSystem;
using TaleWorlds.Localization;
using TaleWorlds.Library;
using TaleWorlds.SaveSystem;
using Helpers;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.GameMenus;

using TaleWorlds.Core;

using System.Linq;
using System.Runtime.CompilerServices;
using TaleWorlds.Engine.GauntletUI;
using QuestSystem.QuestManager;

namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Only registers lines. Quest state changes later, inside the consequence delegates, when
        /// the player picks the matching option during a conversation.
        /// </summary>
        void AddSettlementGathererDialog(CampaignGameStarter campaignGameStarter)
        {
            // Fallback greeting for the gatherer. It needs only that the main party is in a
            // settlement whose StringId contains "MySettlement", with no quest-state check. Its
            // priority of 101 is below the stage lines' 120, so it is used only when no stage
            // condition holds, for example once QuestState reaches 5.
            campaignGameStarter.AddDialogLine(
                "AddSettlementGathererDialog_1",
                "start",
                "AddSettlementGathererDialog_2",
                "{=strTalkSettlementGatherer025}Hello, my master.",
                new ConversationSentence.OnConditionDelegate(
                    () =>
                    CharacterObject.OneToOneConversationCharacter != null
                    && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_gatherer"
                    && MobileParty.MainParty.CurrentSettlement != null
                    && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement"))
                , null, 101
            );
            // Single reply that ends the conversation without touching any state.
            campaignGameStarter.AddPlayerLine(
                "AddSettlementGathererDialog_2",
                "AddSettlementGathererDialog_2",
                "close_window",
                "{=strTalkSettlementGatherer026}Bye.",
                null, null, 101
            );

            // Stage 0 entry. The null check comes before the state read, so a missing quest object
            // makes the condition false instead of throwing.
            campaignGameStarter.AddDialogLine(
                "AddSettlementGathererDialog_first_1",
                "start",
                "AddSettlementGathererDialog_first_2",
                "{=strTalkSettlementGatherer001}Here comes my master! Master, lots of resource here, enough for the construction of our village.",
                new ConversationSentence.OnConditionDelegate(
                    () =>
                    CharacterObject.OneToOneConversationCharacter != null
                    && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_gatherer"
                    && QuestResourceTool.questResourceTool != null
                    && QuestResourceTool.questResourceTool.QuestState == 0)
                , null, 120
            );
            // No condition, so this is the only option and it always leads into the hardwood
            // request.
            campaignGameStarter.AddPlayerLine(
                "AddSettlementGathererDialog_first_2",
                "AddSettlementGathererDialog_first_2",
                "AddSettlementGathererDialog_first_3",
                "{=strTalkSettlementGatherer002}Something I can help?",
                null, null, 101
            );

            // Chained NPC lines have no condition; they are reached only through the output token
            // of the preceding player line.
            campaignGameStarter.AddDialogLine(
                "AddSettlementGathererDialog_first_3",
                "AddSettlementGathererDialog_first_3",
                "AddSettlementGathererDialog_first_4",
                "{=strTalkSettlementGatherer003}Ah, master offer help to Ardron, Ardron feel tired, Ardron hope master go to the forest ahead and bring 10 hardwood here.",
                null, null, 120
            );
            // Accepting is the only exit from stage 0. It moves the quest to state 1, so the next
            // conversation opens with the stage 1 line.
            campaignGameStarter.AddPlayerLine(
                "AddSettlementGathererDialog_first_4",
                "AddSettlementGathererDialog_first_4",
                "close_window",
                "{=strTalkSettlementGatherer004}Of course, I'll collect those hardwood for you.",
                null,
                delegate ()
                {
                    // The state is written before OnQuestResourceToolUpdated is called, so the
                    // update handler sees the new stage rather than the old value.
                    QuestResourceTool.questResourceTool.QuestState = 1;
                    QuestResourceTool.questResourceTool.OnQuestResourceToolUpdated();
                }
                , 101
            );

            // Stage 1 entry, using the same guard pattern but for QuestState == 1.
            campaignGameStarter.AddDialogLine(
                "AddSettlementGathererDialog_second_1",
                "start",
                "AddSettlementGathererDialog_second_2",
                "{=strTalkSettlementGatherer005}Ardron feel tired, have master already collected the hardwood?",
                new ConversationSentence.OnConditionDelegate(
                    () =>
                    CharacterObject.OneToOneConversationCharacter != null
                    && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_gatherer"
                    && QuestResourceTool.questResourceTool != null
                    && QuestResourceTool.questResourceTool.QuestState == 1)
                , null, 120
            );
            // Offered only when PlayerTree is at least 10. The check deducts nothing; the 10 units
            // are taken in the second_5 consequence. Priority 102 ranks it ahead of the 101 "not
            // finished" reply when both are offered.
            campaignGameStarter.AddPlayerLine(
                "AddSettlementGathererDialog_second_2",
                "AddSettlementGathererDialog_second_2",
                "AddSettlementGathererDialog_second_4",
                "{=strTalkSettlementGatherer006}Of course, here you are, anything else?",
                new ConversationSentence.OnConditionDelegate(
                    delegate
                    {
                        bool result = false;
                        if (GameResourcesData.instance.PlayerTree >= 10)
                            result = true;
                        return result;
                    }
                    )
                , null, 102
            );
            // Unconditional exit that leaves QuestState at 1, so the stage 1 greeting returns next
            // time.
            campaignGameStarter.AddPlayerLine(
                "AddSettlementGathererDialog_second_3",
                "AddSettlementGathererDialog_second_2",
                "close_window",
                "{=strTalkSettlementGatherer007}I haven't finished yet.",
                null, null, 101
            );

            // Reached only after the tree check passed, which the deduction in the following
            // consequence relies on.
            campaignGameStarter.AddDialogLine(
                "AddSettlementGathererDialog_second_4",
                "AddSettlementGathererDialog_second_4",
                "AddSettlementGathererDialog_second_5",
                "{=strTalkSettlementGatherer008}Perfect, and Ardron can tell master how to craft tools, with tools master can collect resource faster. Ardron want master to mine some stone, 20 unit. Master can use Ardron's pickaxe.",
                null, null, 120
            );
            // Consequence order: show the tutorial inquiry, give the pickaxe, take 10 PlayerTree,
            // then advance to state 2 and notify. Example: PlayerTree 14 drops to 4.
            campaignGameStarter.AddPlayerLine(
                "AddSettlementGathererDialog_second_5",
                "AddSettlementGathererDialog_second_5",
                "close_window",
                "{=strTalkSettlementGatherer009}Of course.",
                null,
                delegate ()
                {
                    // One-button inquiry. The affirmative button is shown and the negative one
                    // hidden (true, false), both labels use the Confirm text, and no callbacks are
                    // attached.
                    InquiryData data = new InquiryData(
                        new TextObject("{=strQuestWindow025}Resource And Tools").ToString(),
                        new TextObject("{=strQuestWindow026}You opened the resource and tools menu, you can open it by pressing 'q' key in scence and through camp menu in campaign map.").ToString(),
                        true,
                        false,
                        new TextObject("{=strQuestWindow027}Confirm").ToString(),
                        new TextObject("{=strQuestWindow027}Confirm").ToString(),
                        null,
                        null
                    );
                    // The second argument is ShowInquiry's pause flag.
                    InformationManager.ShowInquiry(data, true);

                    // Looks up the item by string id and adds one copy to the main party's item
                    // roster. The player still has to equip it, as the message below says.
                    ItemObject gatherPickaxe = MBObjectManager.Instance.GetObject<ItemObject>("fct_gather_pickaxe");
                    MobileParty.MainParty.ItemRoster.AddToCounts(gatherPickaxe, 1);
                    InformationManager.DisplayMessage(new InformationMessage(new TextObject("{=strZaltavoInformationMessage020}You pick up Ardron's pickaxe. Please press I to Equip it.").ToString(), Colors.Green));
                    // Deducts exactly the 10 that the second_2 condition required.
                    GameResourcesData.instance.PlayerTree -= 10;
                    // Stage 2 enables the third_1 greeting on the next conversation.
                    QuestResourceTool.questResourceTool.QuestState = 2;
                    QuestResourceTool.questResourceTool.OnQuestResourceToolUpdated();
                }
                , 101
            );

            // Stage 2 entry, guarded on QuestState == 2.
            campaignGameStarter.AddDialogLine(
                "AddSettlementGathererDialog_third_1",
                "start",
                "AddSettlementGathererDialog_third_2",
                "{=strTalkSettlementGatherer010}Have master finished yet?",
                new ConversationSentence.OnConditionDelegate(
                    () =>
                    CharacterObject.OneToOneConversationCharacter != null
                    && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_gatherer"
                    && QuestResourceTool.questResourceTool != null
                    && QuestResourceTool.questResourceTool.QuestState == 2)
                , null, 120
            );
            // Shown only when PlayerRock is at least 20. Example: with 19, only the "not finished"
            // reply remains.
            campaignGameStarter.AddPlayerLine(
                "AddSettlementGathererDialog_third_2",
                "AddSettlementGathererDialog_third_2",
                "AddSettlementGathererDialog_third_4",
                "{=strTalkSettlementGatherer011}I have collected 20 units of stone, anything else?",
                new ConversationSentence.OnConditionDelegate(
                    delegate
                    {
                        bool result = false;
                        if (GameResourcesData.instance.PlayerRock >= 20)
                            result = true;
                        return result;
                    }
                    )
                , null, 102
            );
            // Leaves QuestState at 2, so nothing is consumed and the stage repeats.
            campaignGameStarter.AddPlayerLine(
                "AddSettlementGathererDialog_third_3",
                "AddSettlementGathererDialog_third_2",
                "close_window",
                "{=strTalkSettlementGatherer012}I haven't finished it yet.",
                null, null, 101
            );

            campaignGameStarter.AddDialogLine(
                "AddSettlementGathererDialog_third_4",
                "AddSettlementGathererDialog_third_4",
                "AddSettlementGathererDialog_third_5",
                "{=strTalkSettlementGatherer013}Looks like master finished the his work, Ardron already feel hungry. Master, lots of boar live in the forest ahead, can master catch some for Ardron and village? Ardron need ten boars.",
                null, null, 120
            );
            // Takes the 20 stone checked in third_2 and advances to stage 3.
            campaignGameStarter.AddPlayerLine(
                "AddSettlementGathererDialog_third_5",
                "AddSettlementGathererDialog_third_5",
                "close_window",
                "{=strTalkSettlementGatherer014}No problem.",
                null,
                delegate ()
                {
                    GameResourcesData.instance.PlayerRock -= 20;
                    QuestResourceTool.questResourceTool.QuestState = 3;
                    QuestResourceTool.questResourceTool.OnQuestResourceToolUpdated();
                }
                , 101
            );

            // Stage 3 entry, guarded on QuestState == 3.
            campaignGameStarter.AddDialogLine(
                "AddSettlementGathererDialog_fourth_1",
                "start",
                "AddSettlementGathererDialog_fourth_2",
                "{=strTalkSettlementGatherer015}Have msater catched the boars?",
                new ConversationSentence.OnConditionDelegate(
                    () =>
                    CharacterObject.OneToOneConversationCharacter != null
                    && CharacterObject.OneToOneConversationCharacter.StringId == "story_zaltavo_gatherer"
                    && QuestResourceTool.questResourceTool != null
                    && QuestResourceTool.questResourceTool.QuestState == 3)
                , null, 120
            );
            // The gate reads PlayerFood rather than any boar count; 10 food units satisfy the "ten
            // boars" request.
            campaignGameStarter.AddPlayerLine(
                "AddSettlementGathererDialog_fourth_2",
                "AddSettlementGathererDialog_fourth_2",
                "AddSettlementGathererDialog_fourth_4",
                "{=strTalkSettlementGatherer016}Yes, we have enough food to feed your people, I think you should bring them to the village soon. And do you need anything else?",
                new ConversationSentence.OnConditionDelegate(
                    delegate
                    {
                        bool result = false;
                        if (GameResourcesData.instance.PlayerFood >= 10)
                            result = true;
                        return result;
                    }
                    )
                , null, 102
            );
            // Unconditional exit that keeps QuestState at 3.
            campaignGameStarter.AddPlayerLine(
                "AddSettlementGathererDialog_fourth_3",
                "AddSettlementGathererDialog_fourth_2",
                "close_window",
                "{=strTalkSettlementGatherer017}Not yet.",
                null, null, 101
            );

            campaignGameStarter.AddDialogLine(
                "AddSettlementGathererDialog_fourth_4",
                "AddSettlementGathererDialog_fourth_4",
                "AddSettlementGathererDialog_fourth_5",
                "{=strTalkSettlementGatherer018a}Now, Ardron can eat some pork, Ahh, master, Ardron means now we have pork to eat. Ardron want to say thank you to master, Ardron told the elder master's deed, Master punished Ardron, did Armstorng done something wrong? Oh, looks like we got everything needed, Ardron will took those supply to the village. And, master, Ardron want master do Ardron a favor. Little Icey looks wrong, can master pay her a visit?",
                null, null, 120
            );
            // Final consequence. It takes 10 food, closes the resource quest, advances the
            // settlement quest, pays 500 gold and starts QuestBlueIce. Example: PlayerFood 12
            // becomes 2.
            campaignGameStarter.AddPlayerLine(
                "AddSettlementGathererDialog_fourth_5",
                "AddSettlementGathererDialog_fourth_5",
                "close_window",
                "{=strTalkSettlementGatherer019}I know.",
                null,
                delegate ()
                {
                    GameResourcesData.instance.PlayerFood -= 10;
                    // State 5 matches none of the stage conditions (0 to 3). Afterwards, only the
                    // generic settlement greeting can open a conversation with the gatherer.
                    QuestResourceTool.questResourceTool.QuestState = 5;
                    // The settlement quest's state is set before its update callback, following
                    // the same order as the resource quest.
                    ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState = 1;
                    ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.OnPlayerSettlementQuestUpdated();
                    // Completion runs after both state writes, so anything reacting to it already
                    // sees state 5 and the settlement quest at 1.
                    QuestResourceTool.questResourceTool.ZaltavoCompleteQuest();
                    Hero.MainHero.ChangeHeroGold(500);
                    InformationManager.DisplayMessage(new InformationMessage(new TextObject("{=strZaltavoInformationMessage1101}Quest completed! You get 500 dinars.").ToString(), Colors.Green));
                    // Replaces whatever the static QuestBlueIce.questBlueIce holds with a new
                    // instance whose due time is 100 campaign years from now.
                    QuestBlueIce.questBlueIce = new QuestBlueIce("ZaltavoSandBoxQuestBlueIce1", null, CampaignTime.YearsFromNow(100f), 2000);
                    QuestBlueIce.questBlueIce.StartQuest();
                    // State 0 is written after StartQuest returns, so it is the value held when
                    // the conversation ends.
                    QuestBlueIce.questBlueIce.QuestState = 0;
                }
                , 101
            );
        }
        

        /// <summary>
        /// Stops the shared sound event stored in ZaltavoExtensionDataMethod, then clears it and
        /// TempTime. If no event is stored, it does nothing.
        /// </summary>
        private void stopvoice()
        {
            if (ZaltavoExtensionDataMethod.GlobalSoundEvent != null)
            {
                ZaltavoExtensionDataMethod.GlobalSoundEvent.Stop();
                // Because the field is nulled after Stop, a second call fails the null check and
                // does not stop the same event again.
                ZaltavoExtensionDataMethod.GlobalSoundEvent = null;
                ZaltavoExtensionDataMethod.TempTime = null;
            }
        }
    }
}
