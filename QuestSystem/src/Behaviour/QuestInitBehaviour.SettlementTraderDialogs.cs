/*
 * Registers conversation lines for the trader matched by "story_village_trader" and for two kinds
 * of villager. The trader's story runs on
 * ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState. Priority-121 openers
 * require states 10, 12 and 13, and their consequences move the quest to 11, 13 and 14. A
 * priority-101 opener with no state check answers in every other state. Agreeing to fight the
 * slavers spawns a hostile party at the gate of QuestMeetZaltavoKnight's settlement and removes
 * the trader's party. Each villager method adds one fixed greeting, keyed on the character id and
 * the current settlement id.
 */
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.Core;
using QuestSystem;
using QuestSystem.QuestManager;
using TaleWorlds.Localization;
using TaleWorlds.Library;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Actions;
using SettlementSelfBuild.Utils;
using TaleWorlds.CampaignSystem.Conversation;
using BaseOverhaul.Utils;
using ZenneLin.Utils;

namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Four chains share the "start" token: the chase request (state 10), the thanks after the
        /// fight (12), the arrival (13) and a generic line. Character checks use Contains, so any
        /// StringId that includes "story_village_trader" qualifies.
        /// </summary>
        void AddZaltavoSettlementTraderDialog(CampaignGameStarter campaignGameStarter)
        {
            // Reads the static settlement quest instance directly, so it must be set before any
            // trader conversation begins. State 10 selects the chase chain.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_1",
                "start",
                "AddZaltavoSettlementTraderDialog_2",
                "{=strTalkZaltavoSettlementTrader001}Get out of my way!",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_village_trader") && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 10,
                null,
                121,
                null);
            // From here to _8 the chain is linear: each step has no condition and a single output
            // token, so the player sees exactly one option.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_2",
                "AddZaltavoSettlementTraderDialog_2",
                "AddZaltavoSettlementTraderDialog_3",
                "{=strTalkZaltavoSettlementTrader002}Wow, looks like you are in a hurry.",
                null,
                null,
                101,
                null,
                null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_3",
                "AddZaltavoSettlementTraderDialog_3",
                "AddZaltavoSettlementTraderDialog_4",
                "{=strTalkZaltavoSettlementTrader003}Yes, a band of slavers are chasing me, I won't go there to trade if I knew this eariler.",
                null,
                null,
                101,
                null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_4",
                "AddZaltavoSettlementTraderDialog_4",
                "AddZaltavoSettlementTraderDialog_5",
                "{=strTalkZaltavoSettlementTrader004}Trade? are you a merchant? I think I need your service.",
                null,
                null,
                101,
                null,
                null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_5",
                "AddZaltavoSettlementTraderDialog_5",
                "AddZaltavoSettlementTraderDialog_6",
                "{=strTalkZaltavoSettlementTrader005}No you are not, I'm a person under slavers's hunt, no more talking, I must go, they will be here soon.",
                null,
                null,
                101,
                null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_6",
                "AddZaltavoSettlementTraderDialog_6",
                "AddZaltavoSettlementTraderDialog_7",
                "{=strTalkZaltavoSettlementTrader006}In slavers's bounty list? they are chasing you? ok, I'll deal with the slavers, you, offer your service.",
                null,
                null,
                101,
                null,
                null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_7",
                "AddZaltavoSettlementTraderDialog_7",
                "AddZaltavoSettlementTraderDialog_8",
                "{=strTalkZaltavoSettlementTrader007}Deal with the slavers, for me? Are you, okey, that person really exist. I'll wait you nearby, If you can deal with the slavers, I'll offer my service to you for sure.",
                null,
                null,
                101,
                null);

            // The only choice that leaves state 10. Its consequence advances the quest, spawns the
            // chasers and removes the trader.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_8",
                "AddZaltavoSettlementTraderDialog_8",
                "close_window",
                "{=strTalkZaltavoSettlementTrader008}No problem.",
                null,
                delegate ()
                {
                    // No priority-121 opener matches state 11, so while the quest stays there the
                    // trader gets only the generic line.
                    ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState = 11;
                    ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.OnPlayerSettlementQuestUpdated();
                    // The spawn point comes from another quest's settlement, so
                    // QuestMeetZaltavoKnight.questMeetZaltavoKnight and its QuestSettlement must
                    // be set at this point.
                    Settlement ZaltavoQuestMeetZaltavoKnight = QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestSettlement;
                    // Troop type used to fill the chaser party below.
                    CharacterObject characterObject = CharacterObject.Find("story_slave_bandit_fighter");
                    // Filters all clans by exact StringId and picks one at random; if only one
                    // clan matches, that clan is used.
                    Clan slaveClan = Clan.All.Where(x => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();
                    // Takes the default party template of a random kingdom's culture. It only
                    // feeds the initialization call, since the roster it produces is cleared two
                    // lines later.
                    TaleWorlds.CampaignSystem.Party.PartyTemplateObject partyTemplate = Kingdom.All.ToList<Kingdom>().GetRandomElement<Kingdom>().Culture.DefaultPartyTemplate;
                    MobileParty zaltavoParty2 = ZaltavoPartyComponent.CreateZaltavoParty("story_villager_trader_chaser", slaveClan);
                    // Places the party at the settlement's gate, with spawn radius and minimum
                    // radius both 1 and no troop limit (-1).
                    zaltavoParty2.InitializeMobilePartyAroundPosition(partyTemplate, ZaltavoQuestMeetZaltavoKnight.GatePosition, 1f, 1f, -1);
                    // Clearing and then adding leaves exactly 20 story_slave_bandit_fighter
                    // troops, with none from the template.
                    zaltavoParty2.Party.MemberRoster.Clear();
                    zaltavoParty2.Party.AddMember(characterObject, 20, 0);
                    zaltavoParty2.SetCustomName(new TextObject("{=strQuestPartyName002}Slaver Searchers"));
                    // Stops the party AI from choosing new goals, so the engage order set next
                    // stays in force.
                    zaltavoParty2.Ai.SetDoNotMakeNewDecisions(true);
                    // Sends the chasers after the player's main party.
                    zaltavoParty2.SetMoveEngageParty(MobileParty.MainParty);
                    // Inside a map encounter, the encountered party is removed and the encounter
                    // is flagged to end. The return skips the fallback search below.
                    if (PlayerEncounter.EncounteredParty != null)
                    {
                        PlayerEncounter.EncounteredParty.MobileParty.RemoveParty();
                        PlayerEncounter.LeaveEncounter = true;
                        return;
                    }
                    else
                    {
                        // Without an encounter, one party whose StringId contains "ZaltavoTrader_"
                        // is picked at random and removed. If several match, only one is removed.
                        MobileParty traderParty = (from x in MobileParty.All
                                                   where x.StringId.Contains("ZaltavoTrader_")
                                                   select x).GetRandomElementInefficiently();
                        traderParty.RemoveParty();
                    }

                },
                101,
                null,
                null);


            // State 12 opener. This chain changes state only in its final player choice, which
            // sets 13.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_afterChase_1",
                "start",
                "AddZaltavoSettlementTraderDialog_afterChase_2",
                "{=strTalkZaltavoSettlementTrader009}Wow, that's a good fight, you really defeat those slavers, thanks a lot.",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_village_trader") && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 12,
                null,
                121,
                null);
            // _2 and _3 are alternative replies under the same token and both lead to _4, so the
            // choice changes only the wording.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_afterChase_2",
                "AddZaltavoSettlementTraderDialog_afterChase_2",
                "AddZaltavoSettlementTraderDialog_afterChase_4",
                "{=strTalkZaltavoSettlementTrader010}You are welcome, just offer me your service, I mean, buy some goods for me.",
                null,
                null,
                101,
                null,
                null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_afterChase_3",
                "AddZaltavoSettlementTraderDialog_afterChase_2",
                "AddZaltavoSettlementTraderDialog_afterChase_4",
                "{=strTalkZaltavoSettlementTrader011}Be happy to wipe out the slavers.",
                null,
                null,
                101,
                null,
                null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_afterChase_4",
                "AddZaltavoSettlementTraderDialog_afterChase_4",
                "AddZaltavoSettlementTraderDialog_afterChase_5",
                "{=strTalkZaltavoSettlementTrader012}You must be the person help the sikans.",
                null,
                null,
                101,
                null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_afterChase_5",
                "AddZaltavoSettlementTraderDialog_afterChase_5",
                "AddZaltavoSettlementTraderDialog_afterChase_6",
                "{=strTalkZaltavoSettlementTrader013}Yes.",
                null,
                null,
                101,
                null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_afterChase_6",
                "AddZaltavoSettlementTraderDialog_afterChase_6",
                "AddZaltavoSettlementTraderDialog_afterChase_7",
                "{=strTalkZaltavoSettlementTrader014}Really? I guess finally I have my lucky day.",
                null,
                null,
                101,
                null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_afterChase_7",
                "AddZaltavoSettlementTraderDialog_afterChase_7",
                "AddZaltavoSettlementTraderDialog_afterChase_8",
                "{=strTalkZaltavoSettlementTrader015}So, why the slavers hunting you?",
                null,
                null,
                101,
                null,
                null);
            // Plain NPC line reached only from _afterChase_9; it has no condition and no effect.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_afterChase_8",
                "AddZaltavoSettlementTraderDialog_afterChase_8",
                "AddZaltavoSettlementTraderDialog_afterChase_9",
                "{=strTalkZaltavoSettlementTrader016}The reason is I violated their 'rules', the slavers prohibited the trading activities between slaves without masters and merchants like me. I don't like slavers and offer help to those slaves, that's why I'm trying to escape from the slavers: Once I helped a slave and her daughter, then someone informed the slavers my violation.",
                null,
                null,
                101,
                null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_afterChase_9",
                "AddZaltavoSettlementTraderDialog_afterChase_9",
                "AddZaltavoSettlementTraderDialog_afterChase_10",
                "{=strTalkZaltavoSettlementTrader017}So they start hunting you? And you can help me buy supply?",
                null,
                null,
                101,
                null,
                null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_afterChase_10",
                "AddZaltavoSettlementTraderDialog_afterChase_10",
                "AddZaltavoSettlementTraderDialog_afterChase_11",
                "{=strTalkZaltavoSettlementTrader018}Of course I can, I know your problem. The slaves are not allowed to trade in market. I'll buy the supply you need, just tell me where you are then you will have your supply. Besides, I have a request.",
                null,
                null,
                101,
                null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_afterChase_11",
                "AddZaltavoSettlementTraderDialog_afterChase_11",
                "AddZaltavoSettlementTraderDialog_afterChase_12",
                "{=strTalkZaltavoSettlementTrader019}Tell me, I'm listening.",
                null,
                null,
                101,
                null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_afterChase_12",
                "AddZaltavoSettlementTraderDialog_afterChase_12",
                "AddZaltavoSettlementTraderDialog_afterChase_13",
                "{=strTalkZaltavoSettlementTrader020}As you see, since some jerk informed the slavers, the start to hunting me and looks like they won't give up easily. So, I guess I can join you, I can offer my service to you, and If you accept, some of my friend on the slaver's bounty list will join you too.",
                null,
                null,
                101,
                null);
            // Same pattern as _2/_3: both acceptances lead to _15.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_afterChase_13",
                "AddZaltavoSettlementTraderDialog_afterChase_13",
                "AddZaltavoSettlementTraderDialog_afterChase_15",
                "{=strTalkZaltavoSettlementTrader021}Glad to hear that, we welcome everyone who want to aid our cause.",
                null,
                null,
                101,
                null, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_afterChase_14",
                "AddZaltavoSettlementTraderDialog_afterChase_13",
                "AddZaltavoSettlementTraderDialog_afterChase_15",
                "{=strTalkZaltavoSettlementTrader022}I accept, for you can supply my settlement.",
                null,
                null,
                101,
                null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_afterChase_15",
                "AddZaltavoSettlementTraderDialog_afterChase_15",
                "AddZaltavoSettlementTraderDialog_afterChase_16",
                "{=strTalkZaltavoSettlementTrader023}Thank you, I'll prepare your supply as soon as possible.",
                null,
                null,
                101,
                null);
            // The only consequence in the state 12 chain. It moves the quest to state 13 and
            // notifies it, so the next trader greeting becomes the enter chain.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_afterChase_16",
                "AddZaltavoSettlementTraderDialog_afterChase_16",
                "close_window",
                "{=strTalkZaltavoSettlementTrader024}Okey, I'll meet you in the settlement.",
                null,
                delegate ()
                {
                    ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState = 13;
                    ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.OnPlayerSettlementQuestUpdated();
                },
                101,
                null,
                null);
            // State 13 opener. It checks only the character id and the state, not which settlement
            // the party is in.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_enter_1",
                "start",
                "AddZaltavoSettlementTraderDialog_enter_2",
                "{=strTalkZaltavoSettlementTrader025}Finally you come, I have been waiting for you for a long time.",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_village_trader") && ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 13,
                null,
                121,
                null);
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_enter_2",
                "AddZaltavoSettlementTraderDialog_enter_2",
                "AddZaltavoSettlementTraderDialog_enter_3",
                "{=strTalkZaltavoSettlementTrader026}Monnai told me you have start your business here.",
                null,
                null,
                101,
                null,
                null);
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_enter_3",
                "AddZaltavoSettlementTraderDialog_enter_3",
                "AddZaltavoSettlementTraderDialog_enter_4",
                "{=strTalkZaltavoSettlementTrader027}Yes, I have never seen such a good village. The sikans arranged a house for me. I delivered the supplies they need. I will help the trade here thereafter. If you need anything, you can also buy it from me. By the way, Sally seems to be looking for you.",
                null,
                null,
                101,
                null);
            // Last step of the trader story.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_enter_4",
                "AddZaltavoSettlementTraderDialog_enter_4",
                "close_window",
                "{=strTalkZaltavoSettlementTrader028}Ok, I see. Welcome to join us.",
                null,
                delegate ()
                {
                    // No priority-121 opener matches state 14, so after this the generic line
                    // answers. ZaltavoCompleteQuest runs after the state write.
                    ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState = 14;
                    ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.ZaltavoCompleteQuest();
                    // Adds 1000 gold to the main hero; the message below reports the same amount.
                    Hero.MainHero.ChangeHeroGold(1000);
                    TextObject textObject = new TextObject("{=strZaltavoInformationMessage1104}Quest completed! You get 1000 dinars.", null);
                    InformationManager.DisplayMessage(new InformationMessage(textObject.ToString(), Colors.Green));


                },
                101,
                null,
                null);
            // Catch-all opener at priority 101. In states 10, 12 and 13 the 121 lines outrank it;
            // in any other state, such as 11 or 14, this line is used.
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementTraderDialog_common_1",
                "start",
                "AddZaltavoSettlementTraderDialog_common_2",
                "{=strTalkZaltavoSettlementTrader029}If you need anything, trade with me in the village.",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_village_trader"),
                null,
                101,
                null);
            // Only exit from the generic line; it changes no state.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementTraderDialog_common_2",
                "AddZaltavoSettlementTraderDialog_common_2",
                "close_window",
                "{=strTalkZaltavoSettlementTrader030}I see. see you later.",
                null,
                null,
                101,
                null,
                null);

        }

        /// <summary>
        /// Single greeting for any character whose id contains "zaltavo_villager", used only while
        /// the main party is in a settlement whose id contains "MySettlement". No quest state is
        /// read.
        /// </summary>
        void AddZaltavoSettlementVillagerDialog(CampaignGameStarter campaignGameStarter)
        {
            campaignGameStarter.AddDialogLine("AddZaltavoSettlementVillagerDialog_1",
                    "start",
                    "AddZaltavoSettlementVillagerDialog_2",
                    "{=strTalkZaltavoSettlementVillager001}Dear master, thank you for saving us.",
                    () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("zaltavo_villager") && MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("MySettlement"),
                    null,
                    101,
                    null);
            // Closes the conversation without changes. The elin villager reply reuses the same
            // text id, strTalkZaltavoSettlementVillager002.
            campaignGameStarter.AddPlayerLine("AddZaltavoSettlementVillagerDialog_2",
                "AddZaltavoSettlementVillagerDialog_2",
                "close_window",
                "{=strTalkZaltavoSettlementVillager002}Okey.",
                null,
                null,
                101,
                null,
                null);

        }

        /// <summary>
        /// Same shape as the villager dialog, but keyed on "elin_villager" and a settlement id
        /// containing "elf".
        /// </summary>
        void AddZaltavoElinVillagerDialog(CampaignGameStarter campaignGameStarter)
        {
            // The settlement null check comes before the StringId read, so talking to such a
            // character outside any settlement simply fails the condition.
            campaignGameStarter.AddDialogLine("AddZaltavoElinVillagerDialog_1",
                    "start",
                    "AddZaltavoElinVillagerDialog_2",
                    "{=strTalkZaltavoSettlementVillager003}Don't come closer,foreigner.",
                    () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("elin_villager") && MobileParty.MainParty.CurrentSettlement != null && MobileParty.MainParty.CurrentSettlement.StringId.Contains("elf"),
                    null,
                    101,
                    null);
            // Only exit; it changes no state.
            campaignGameStarter.AddPlayerLine("AddZaltavoElinVillagerDialog_2",
                "AddZaltavoElinVillagerDialog_2",
                "close_window",
                "{=strTalkZaltavoSettlementVillager002}Okey.",
                null,
                null,
                101,
                null,
                null);

        }


    }

}
