/*
 * Builds the adviser's conversation tree on a CampaignGameStarter. Every branch opens from the
 * engine's "start" token when the one-to-one conversation partner's StringId contains
 * "story_army_adviser". Branches are further gated by the state of static quest instances and,
 * from the second branch on, by the mission scene being "player_test_lordshall". Each branch
 * follows a fixed chain of tokens, alternating NPC and player lines, and ends at "close_window".
 * The closing player line's consequence advances a quest state, and may spawn bandit parties near
 * the player settlement or create and start follow-up quests, so each talk changes which branch
 * the next talk opens. Later consequences read quest objects created by earlier ones, so the
 * branches depend on being reached in state order.
 */
using BaseOverhaul.Utils;
using Helpers;
using QuestSystem.QuestManager;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Extensions;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.ComponentInterfaces;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using Helpers;
using SandBox;
using System.Data;
using TaleWorlds.Engine;
using TaleWorlds.Engine.Screens;
using TaleWorlds.Engine.GauntletUI;
using ZenneLin;
using TaleWorlds.SaveSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.MountAndBlade.View.MissionViews;
using TaleWorlds.InputSystem;



namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Registration only stores texts, tokens and delegates. The conditions run each time a
        /// conversation with the adviser reaches "start", and the consequences run when their line
        /// is chosen. At those moments the static quest fields they read may be null or in any
        /// state, which is why every opener tests them before reading QuestState.
        /// </summary>
        private void AddZaltavoWiseSage(CampaignGameStarter campaignGameStarter)
        {
            // Fallback opener. It checks only the character, at priority 101, so it shows when
            // none of the priority-121 openers below match. Examples are before QuestWiseSage
            // exists, or while QuestWiseSage is in state 1 outside the lords hall scene. Another
            // case is QuestWiseSage in state 2 with QuestBanditXiang not yet at state 2. When a
            // 121 opener also matches "start", it takes precedence over this line.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_1", "start", "AddZaltavoVillageWiseSage_2",
                "{=strTalkZaltavoVillageWiseSage064}Got any plan?",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_army_adviser"), null, 101, null);
            // This is the only reply to the fallback opener. It has no condition and no
            // consequence, so the conversation closes without changing any quest state.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_2", "AddZaltavoVillageWiseSage_2", "close_window",
                "{=strTalkZaltavoVillageWiseSage065}No.",
                null, null, 101, null, null);
            // First story branch. It needs the QuestWiseSage instance to exist and be in state 0.
            // The null test comes first, and && short-circuits, so QuestState is never read on a
            // null instance. Unlike the later openers, it has no scene check, so it can open in
            // any mission scene.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_3", "start", "AddZaltavoVillageWiseSage_4",
                "{=strTalkZaltavoVillageWiseSage015}This is a good place for sure.",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_army_adviser")
                && QuestWiseSage.questWiseSage != null && QuestWiseSage.questWiseSage.QuestState == 0, null, 121, null);
            // Lines from here to the branch's end have no condition. Each one appears as soon as
            // its input token is reached, so the chain _4 → _5 → … → _16 runs the same way every
            // time, apart from the choice at _8.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_4", "AddZaltavoVillageWiseSage_4", "AddZaltavoVillageWiseSage_5",
                "{=strTalkZaltavoVillageWiseSage016}What's about your people?",
                null, null, 101, null, null);
            // NPC lines use AddDialogLine with input and output tokens shaped like the player
            // lines. The two kinds interleave only through these token names, not through any
            // ordering of the calls.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_5", "AddZaltavoVillageWiseSage_5", "AddZaltavoVillageWiseSage_6",
                "{=strTalkZaltavoVillageWiseSage017}They almost recovered, the sikans are good medic.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_6", "AddZaltavoVillageWiseSage_6", "AddZaltavoVillageWiseSage_7",
                "{=strTalkZaltavoVillageWiseSage018}Why did you refuse the protection of Zaltavo knights and come to us?",
                null, null, 101, null, null);
            // {PLAYER.NAME} is a TextObject variable resolved when the line is displayed, not
            // literal text. Removing the braces would print the tag as written.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_7", "AddZaltavoVillageWiseSage_7", "AddZaltavoVillageWiseSage_8",
                "{=strTalkZaltavoVillageWiseSage019}{PLAYER.NAME}, outsider, I'm interested in why you are dared to attack the Slavers, they are powerful and merciless.",
                null, null, 101, null);
            // Three player options share input token _8 and output token _11. The choice therefore
            // changes only the spoken text: all three lead to the same reply, and none carries a
            // consequence.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_8", "AddZaltavoVillageWiseSage_8", "AddZaltavoVillageWiseSage_11",
                "{=strTalkZaltavoVillageWiseSage020}They attacked me first.",
                null, null, 101, null, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_9", "AddZaltavoVillageWiseSage_8", "AddZaltavoVillageWiseSage_11",
                "{=strTalkZaltavoVillageWiseSage021}This is an accident. I don't know who they are.",
                null, null, 101, null, null);
            // Any extra option for this choice needs input _8. Pointing it at an output other than
            // _11 would start a new sub-branch, which must reach "close_window" itself or the
            // conversation would have nowhere to go.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_10", "AddZaltavoVillageWiseSage_8", "AddZaltavoVillageWiseSage_11",
                "{=strTalkZaltavoVillageWiseSage022}Because I want to, those bastard deserve that.",
                null, null, 101, null, null);
            // The single NPC line on _11 is where the three options rejoin.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_11", "AddZaltavoVillageWiseSage_11", "AddZaltavoVillageWiseSage_12",
                "{=strTalkZaltavoVillageWiseSage023}I probably know. Monnai and I have talked a little. Then it's my turn, Let me answer your question. I don't believe Zaltavo knights. If Zaltavo knights can protect us, there will be no such fate befall on the sikans and us.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_12", "AddZaltavoVillageWiseSage_12", "AddZaltavoVillageWiseSage_13",
                "{=strTalkZaltavoVillageWiseSage024}Understood.",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_13", "AddZaltavoVillageWiseSage_13", "AddZaltavoVillageWiseSage_14",
                "{=strTalkZaltavoVillageWiseSage025}Sure, they also have their reasons. You will know more in the future. So I refused their protection.",
                null, null, 101, null);
            // From here the branch runs straight to its closing line with no further choices.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_14", "AddZaltavoVillageWiseSage_14", "AddZaltavoVillageWiseSage_15",
                "{=strTalkZaltavoVillageWiseSage026}So what's your plan?",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_15", "AddZaltavoVillageWiseSage_15", "AddZaltavoVillageWiseSage_16",
                "{=strTalkZaltavoVillageWiseSage027}Same question for you, stranger, I think this is not the place to talk about that. we'd better talk it in the village hall, with Monnai.",
                null, null, 101, null);
            // Closing line of the first branch. When the player picks it, its consequence moves
            // QuestWiseSage from state 0 to 1. That makes the opener at _3 false and the
            // lord-branch opener true, so this branch cannot replay and the next talk in the lords
            // hall opens the lord branch.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_16", "AddZaltavoVillageWiseSage_16", "close_window",
                "{=strTalkZaltavoVillageWiseSage028}Okey.",
                null, () =>
                {
                    // The instance is read without a test of its own. It relies on the opener's
                    // non-null check, since nothing between the opener and this line replaces the
                    // static.
                    QuestWiseSage.questWiseSage.QuestState = 1;
                    // The state is written before OnQuestZaltavoLordUpdated runs, so the callback
                    // sees the new value 1.
                    QuestWiseSage.questWiseSage.OnQuestZaltavoLordUpdated();
                    // The {=id} prefix lets the localization system substitute a translated string
                    // stored under that id; the text after the tag is the fallback. ToString
                    // yields the resolved text.
                    TextObject message = new TextObject("{=strZaltavoInformationMessage046}Lorin of the Cagie told you that Monnai of the zaltavo is waiting for you in the village hall.");
                    // A green entry in the game's message log. Together with the state change,
                    // this is the whole effect of the first branch.
                    InformationManager.DisplayMessage(new InformationMessage(message.ToString(), Colors.Green));
                }, 101, null, null);
            // Lord-branch opener: QuestWiseSage in state 1 and the current mission scene named
            // "player_test_lordshall". Outside that scene, state 1 matches no 121 opener here, so
            // the adviser offers only the fallback exchange.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_lord_1", "start", "AddZaltavoVillageWiseSage_lord_2",
                "{=strTalkZaltavoVillageWiseSage029}{PLAYER.NAME}, I just reached a consensus with Monnai. If we want to fight the Slavers, then we need power and influence.",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_army_adviser")
                && QuestWiseSage.questWiseSage != null && QuestWiseSage.questWiseSage.QuestState == 1
                && Mission.Current.Scene != null && Mission.Current.Scene.GetName() == "player_test_lordshall", null, 121, null);
            // Like the first branch, this one is a fixed chain, except for the two-way choice at
            // _6.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_lord_2", "AddZaltavoVillageWiseSage_lord_2", "AddZaltavoVillageWiseSage_lord_3",
                "{=strTalkZaltavoVillageWiseSage030}So, how can you increase your power and influence.",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_lord_3", "AddZaltavoVillageWiseSage_lord_3", "AddZaltavoVillageWiseSage_lord_4",
                "{=strTalkZaltavoVillageWiseSage031}HaHa, outsider, not our power and influence, but YOUR power and influence.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_lord_4", "AddZaltavoVillageWiseSage_lord_4", "AddZaltavoVillageWiseSage_lord_5",
                "{=strTalkZaltavoVillageWiseSage032}Help me? But why?",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_lord_5", "AddZaltavoVillageWiseSage_lord_5", "AddZaltavoVillageWiseSage_lord_6",
                "{=strTalkZaltavoVillageWiseSage033}Why? you saved us from the Slavers, we will never forgot that. The Slavers are powerful, we must fight together.",
                null, null, 101, null);
            // Two options share input _6 and output _8, so either one continues to the same NPC
            // line, just as with the earlier three-way choice.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_lord_6", "AddZaltavoVillageWiseSage_lord_6", "AddZaltavoVillageWiseSage_lord_8",
                "{=strTalkZaltavoVillageWiseSage034}Got it, then let's put an end to those bastard together.",
                null, null, 101, null, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_lord_7", "AddZaltavoVillageWiseSage_lord_6", "AddZaltavoVillageWiseSage_lord_8",
                "{=strTalkZaltavoVillageWiseSage035}Although this is not what I want, there is no other way now.",
                null, null, 101, null, null);
            // The single line on _8 is where both options rejoin.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_lord_8", "AddZaltavoVillageWiseSage_lord_8", "AddZaltavoVillageWiseSage_lord_9",
                "{=strTalkZaltavoVillageWiseSage036}There are still many people oppressed by the Slavers in this continent. These people is surely willing to help us. As long as we gather the strength of everyone, we have the hope to defeat the Slavers.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_lord_9", "AddZaltavoVillageWiseSage_lord_9", "AddZaltavoVillageWiseSage_lord_10",
                "{=strTalkZaltavoVillageWiseSage037}So, what is our first step.",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_lord_10", "AddZaltavoVillageWiseSage_lord_10", "AddZaltavoVillageWiseSage_lord_11",
                "{=strTalkZaltavoVillageWiseSage038}First we must set up our own faction, then we shall make this settlement a stronghold, then we will talk about deal with the slavers.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_lord_11", "AddZaltavoVillageWiseSage_lord_11", "AddZaltavoVillageWiseSage_lord_12",
                "{=strTalkZaltavoVillageWiseSage039}Then we can defeat them?",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_lord_12", "AddZaltavoVillageWiseSage_lord_12", "AddZaltavoVillageWiseSage_lord_13",
                "{=strTalkZaltavoVillageWiseSage040}Of course not, but we have already send messagers to every faction we have contact in the continent. the fate of sikan and us will count on you, outlander. So, please, accept our loyalty!",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_lord_13", "AddZaltavoVillageWiseSage_lord_13", "AddZaltavoVillageWiseSage_lord_14",
                "{=strTalkZaltavoVillageWiseSage041}I accept!",
                null, null, 101, null, null);
            // The last NPC line before the closing player line, whose consequence starts the
            // bandit quest.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_lord_14", "AddZaltavoVillageWiseSage_lord_14", "AddZaltavoVillageWiseSage_lord_15",
                "{=strTalkZaltavoVillageWiseSage042}Elder Monnai, {PLAYER.NAME}, We need to speed up the construction of village and prepare for defense. We need to find help from anyone they can, but first we need someone to protect this settlement. There is a famous Rogue named Xiang Chu Ba nearby. He is the largest bandit band nearby. The most important thing is that unlike ordinary bandits, he only robs the the rich, and distributes the looted goods and money to those in need. Such behavior attracted many people to join him. If we can find a way to persuade him join our cause, it will be of great help to us. My people heard that now his band is resting near our village. If you want to persuade him, you must defeat him first.",
                null, null, 101, null);
            // Closing line of the lord branch. It moves QuestWiseSage to 2, creates and starts
            // QuestBanditXiang, and places the first Xiang party on the map.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_lord_15", "AddZaltavoVillageWiseSage_lord_15", "close_window",
                "{=strTalkZaltavoVillageWiseSage043}OK, I see. Let me deal with him.",
                null, () =>
                {
                    // State 2 matches none of the QuestWiseSage openers in this method. Until
                    // QuestBanditXiang reaches state 2, the adviser answers with the fallback
                    // exchange.
                    QuestWiseSage.questWiseSage.QuestState = 2;
                    QuestWiseSage.questWiseSage.OnQuestZaltavoLordUpdated();
                    TextObject message = new TextObject("{=strZaltavoInformationMessage047}Monnai and Lorin swore they will loyal to you, but that doesn't mean anything to your problem. Lorin said you should defeat Xiang Chu Ba, a rogue nearby, and  try to persuade him to join you cause.");
                    InformationManager.DisplayMessage(new InformationMessage(string.Format(message.ToString()), Colors.Green));
                    // The adviser is looked up here by exact id, while the openers accept any
                    // StringId containing "story_army_adviser". The hero of the character found
                    // becomes QuestBanditXiang's quest giver.
                    CharacterObject adviser = CharacterObject.Find("story_army_adviser");
                    // The arguments follow the QuestBase constructor: quest id, giver hero,
                    // deadline and reward gold. The deadline here is 100 campaign years from now
                    // and the reward 2000.
                    QuestBanditXiang.questBanditXiang = new(
                "QuestBanditXiang", adviser.HeroObject, CampaignTime.YearsFromNow(100.0f), 2000);

                    // StartQuest runs before the state is set to 0. The afterbandit opener later
                    // waits for this same static instance to hold state 2.
                    QuestBanditXiang.questBanditXiang.StartQuest();
                    QuestBanditXiang.questBanditXiang.QuestState = 0;
                    // These three characters are looked up by id. The second, larger party at the
                    // end of the ambush branch uses the same three ids.
                    CharacterObject leader = CharacterObject.Find("story_village_protecter");
                    CharacterObject banditTroop = CharacterObject.Find("jdy_bdt_04");
                    CharacterObject banditVeteran = CharacterObject.Find("pru_bdt_07");
                    // The party's owner is the clan whose StringId is "looters". The filter keeps
                    // only clans with that id, and a random pick among them returns that clan when
                    // exactly one matches.
                    Clan looterClan = Clan.All.Where(x => x.StringId == "looters").GetRandomElementInefficiently();
                    // The template from a random kingdom's culture only seeds the roster during
                    // initialization. The member roster is cleared two steps later, so the chosen
                    // kingdom does not decide the final troops.
                    PartyTemplateObject partyTemplate = Kingdom.All.GetRandomElement().Culture.DefaultPartyTemplate;
                    MobileParty banditParty = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoVillageProtecterFirst", looterClan);
                    TextObject partyName = new TextObject("{=strQuestPartyName012}Xiang the Bandit");
                    // Places the party around the player settlement's map position with radii 20
                    // and 30, passing -1 as the troop limit. The second party uses 1 and 2, so
                    // this one starts much farther from the settlement.
                    banditParty.InitializeMobilePartyAroundPosition(partyTemplate, ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.PlayerSettlment.Position2D, 20f, 30f, -1);
                    // Clearing drops the troops the template added. The roster then holds exactly
                    // the members added below: 1 leader + 10 + 20 = 31 men.
                    banditParty.Party.MemberRoster.Clear();
                    // The third AddMember argument is the number of those members added as
                    // wounded, here none.
                    banditParty.Party.AddMember(leader, 1, 0);
                    banditParty.Party.AddMember(banditTroop, 10, 0);
                    banditParty.Party.AddMember(banditVeteran, 20, 0);
                    // The custom name replaces the party's default name on the map; both spawns
                    // use the same localized name id.
                    banditParty.SetCustomName(partyName);
                    // With no new AI decisions and move mode set to hold, the party stays where it
                    // spawned. SetPartyUsedByQuest flags it as belonging to a quest.
                    banditParty.Ai.SetDoNotMakeNewDecisions(true);
                    banditParty.SetMoveModeHold();
                    banditParty.SetPartyUsedByQuest(true);
                }, 101, null, null);
            // Afterbandit opener: lords hall scene and QuestBanditXiang in state 2. The null check
            // on the static keeps the condition valid before the lord branch creates the quest.
            // QuestWiseSage is not tested here.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_afterbandit_1", "start", "AddZaltavoVillageWiseSage_afterbandit_2",
                "{=strTalkZaltavoVillageWiseSage044}Come backed so soon? He must be very unconvinced.",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_army_adviser") && Mission.Current.Scene != null
                && Mission.Current.Scene.GetName() == "player_test_lordshall" && QuestBanditXiang.questBanditXiang != null && QuestBanditXiang.questBanditXiang.QuestState == 2, null, 121, null);
            // This branch, too, is a straight chain of single lines with no player choices, from
            // _2 to _16.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_afterbandit_2", "AddZaltavoVillageWiseSage_afterbandit_2", "AddZaltavoVillageWiseSage_afterbandit_3",
                "{=strTalkZaltavoVillageWiseSage045}Yes, what's next? I've let him go. And I told him that he'll have to join us the next time he loses.",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_afterbandit_3", "AddZaltavoVillageWiseSage_afterbandit_3", "AddZaltavoVillageWiseSage_afterbandit_4",
                "{=strTalkZaltavoVillageWiseSage046}That's it. prepare yourself. He will come soon.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_afterbandit_4", "AddZaltavoVillageWiseSage_afterbandit_4", "AddZaltavoVillageWiseSage_afterbandit_5",
                "{=strTalkZaltavoVillageWiseSage047}Will he come?",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_afterbandit_5", "AddZaltavoVillageWiseSage_afterbandit_5", "AddZaltavoVillageWiseSage_afterbandit_6",
                "{=strTalkZaltavoVillageWiseSage048}Don't worry, he will come as soon as possible. However, he has a large warband under his command. But I have got a plan for that, just follow my arrangement.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_afterbandit_6", "AddZaltavoVillageWiseSage_afterbandit_6", "AddZaltavoVillageWiseSage_afterbandit_7",
                "{=strTalkZaltavoVillageWiseSage049}Can I trust you? defeat a person with such a big warband is not a walk in the park.",
                null, null, 101, null, null);
            // Pure dialogue. The trap described here is not set up by any code in this branch; the
            // only game effects come from the closing consequence.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_afterbandit_7", "AddZaltavoVillageWiseSage_afterbandit_7", "AddZaltavoVillageWiseSage_afterbandit_8",
                "{=strTalkZaltavoVillageWiseSage050}Well, I've already thought of it. Listen to my arrangement. I've set a trap for him. After the battle started, he won't take your life. After fighting for a while, you can escape.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_afterbandit_8", "AddZaltavoVillageWiseSage_afterbandit_8", "AddZaltavoVillageWiseSage_afterbandit_9",
                "{=strTalkZaltavoVillageWiseSage051}Retreat?",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_afterbandit_9", "AddZaltavoVillageWiseSage_afterbandit_9", "AddZaltavoVillageWiseSage_afterbandit_10",
                "{=strTalkZaltavoVillageWiseSage052}Yes, but a fake one, you can lure to our ambush.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_afterbandit_10", "AddZaltavoVillageWiseSage_afterbandit_10", "AddZaltavoVillageWiseSage_afterbandit_11",
                "{=strTalkZaltavoVillageWiseSage053}Then?",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_afterbandit_11", "AddZaltavoVillageWiseSage_afterbandit_11", "AddZaltavoVillageWiseSage_afterbandit_12",
                "{=strTalkZaltavoVillageWiseSage054}Remember when you retreat, head to the vally in the far side, we are outnumbered, so we must choose the best advantage point to set our ambush and traps.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_afterbandit_12", "AddZaltavoVillageWiseSage_afterbandit_12", "AddZaltavoVillageWiseSage_afterbandit_13",
                "{=strTalkZaltavoVillageWiseSage055}Understood.",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_afterbandit_13", "AddZaltavoVillageWiseSage_afterbandit_13", "AddZaltavoVillageWiseSage_afterbandit_14",
                "{=strTalkZaltavoVillageWiseSage056}The rest is my part. Everything is under control. The bait has been thrown out, we just waiting for him to bite.",
                null, null, 101, null);
            // A player line that carries narration in parentheses. For the dialog system it is
            // still an ordinary player line moving from token _14 to _15.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_afterbandit_14", "AddZaltavoVillageWiseSage_afterbandit_14", "AddZaltavoVillageWiseSage_afterbandit_15",
                "{=strTalkZaltavoVillageWiseSage057}(a member of the Cagies walks in and says that there is a man who calls himself Xiang Chu Ba outside with a large warband.)",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_afterbandit_15", "AddZaltavoVillageWiseSage_afterbandit_15", "AddZaltavoVillageWiseSage_afterbandit_16",
                "{=strTalkZaltavoVillageWiseSage058}As I expected, it seems that he already knew this place. Remember, don't panic, just follow the plan.",
                null, null, 101, null);
            // Closing line of the ambush branch. It moves QuestBanditXiang from 2 to 3, which no
            // opener here matches, and spawns a much larger second Xiang party right next to the
            // settlement.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_afterbandit_16", "AddZaltavoVillageWiseSage_afterbandit_16", "close_window",
                "{=strTalkZaltavoVillageWiseSage059}I see. I don't want to die too young.",
                null, () =>
                {
                    // The state is written before the update callback runs, so the callback sees
                    // 3.
                    QuestBanditXiang.questBanditXiang.QuestState = 3;
                    QuestBanditXiang.questBanditXiang.OnBlueIceQuestUpdated();
                    TextObject message = new TextObject("{=strZaltavoInformationMessage050}Xiang is taunting you with a large force outside your settlement, Lorin told you just act like your plan anyway.");
                    InformationManager.DisplayMessage(new InformationMessage(string.Format(message.ToString()), Colors.Green));
                    // The troop ids, clan lookup and random template follow the same steps as the
                    // first spawn. Only the id string, the spawn radii and the troop counts
                    // differ.
                    CharacterObject leader = CharacterObject.Find("story_village_protecter");
                    CharacterObject banditTroop = CharacterObject.Find("jdy_bdt_04");
                    CharacterObject banditVeteran = CharacterObject.Find("pru_bdt_07");
                    Clan looterClan = Clan.All.Where(x => x.StringId == "looters").GetRandomElementInefficiently();
                    PartyTemplateObject partyTemplate = Kingdom.All.GetRandomElement().Culture.DefaultPartyTemplate;
                    // This call passes a different id string, "ZaltavoBanditXiangFirst01", from
                    // the first spawn.
                    MobileParty banditParty = ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoBanditXiangFirst01", looterClan);
                    TextObject partyName = new TextObject("{=strQuestPartyName012}Xiang the Bandit");
                    // Radii 1 and 2 around the settlement, against 20 and 30 for the first party,
                    // put this party practically at the settlement.
                    banditParty.InitializeMobilePartyAroundPosition(partyTemplate, ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.PlayerSettlment.Position2D, 1f, 2f, -1);
                    // After clearing, the roster is 1 + 200 + 300 = 501 men, against 31 in the
                    // first party.
                    banditParty.Party.MemberRoster.Clear();
                    banditParty.Party.AddMember(leader, 1, 0);
                    banditParty.Party.AddMember(banditTroop, 200, 0);
                    banditParty.Party.AddMember(banditVeteran, 300, 0);
                    banditParty.SetCustomName(partyName);
                    // The same hold settings and quest flag as the first party keep this one
                    // stationary beside the settlement.
                    banditParty.Ai.SetDoNotMakeNewDecisions(true);
                    banditParty.SetMoveModeHold();
                    banditParty.SetPartyUsedByQuest(true);
                }, 101, null, null);

            //background
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_background_1", "start", "AddZaltavoVillageWiseSage_background_2",
                "{=strTalkZaltavoVillageWiseSage1001}My Lord, here you are.",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_army_adviser") && Mission.Current.Scene != null
                && Mission.Current.Scene.GetName() == "player_test_lordshall" && QuestWiseSage.questWiseSage != null && QuestWiseSage.questWiseSage.QuestState == 4, null, 121, null);
            // First player line of the background branch. Its opener requires the lords hall scene
            // and QuestWiseSage in state 4, and none of the consequences in this method write 4.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_background_2", "AddZaltavoVillageWiseSage_background_2", "AddZaltavoVillageWiseSage_background_3",
                "{=strTalkZaltavoVillageWiseSage1002}Do you know this Xiang Chuba?",
               null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_background_3", "AddZaltavoVillageWiseSage_background_3", "AddZaltavoVillageWiseSage_background_4",
                "{=strTalkZaltavoVillageWiseSage1003}Yes, I'm sorry I didn't explain to you before. Please don't worry, Lord. He is also a member of our Cagie family, and he can definitely be trusted.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_background_4", "AddZaltavoVillageWiseSage_background_4", "AddZaltavoVillageWiseSage_background_5",
                "{=strTalkZaltavoVillageWiseSage1004}Is he a member of the Cagie clan? Then why isn't he with you?",
               null, null, 101, null, null);
            // As elsewhere, each NPC line here is the single line on its token, so the branch
            // cannot diverge.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_background_5", "AddZaltavoVillageWiseSage_background_5", "AddZaltavoVillageWiseSage_background_6",
                 "{=strTalkZaltavoVillageWiseSage1005}This is a long story. Chuba and I have deep blood feuds with the slaver group. Our Cagie people will keep our vows and be loyal to the Lord. Besides the Lord, we can't go anywhere. We will take this place as our own home.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_background_6", "AddZaltavoVillageWiseSage_background_6", "AddZaltavoVillageWiseSage_background_7",
                 "{=strTalkZaltavoVillageWiseSage1006}I see, so what should we do next? How to resist the power of the slaver group.",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_background_7", "AddZaltavoVillageWiseSage_background_7", "AddZaltavoVillageWiseSage_background_8",
                 "{=strTalkZaltavoVillageWiseSage1007}On the one hand, it is to see whether the Zaltavo knight can provide help (he looks to the side of Derian, but Derian ignores him), on the other hand, we should go to other parts of the mainland to find forces that can help us resist the slaver group. There are many forces resisting the slave group in different places. Let's see if we can form an alliance with them to resist the slaver group.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_background_8", "AddZaltavoVillageWiseSage_background_8", "AddZaltavoVillageWiseSage_background_9",
                 "{=strTalkZaltavoVillageWiseSage1008}I'll go to see Deri (before you finish speaking, Derian snorted and interrupted you)",
                null, null, 101, null, null);
            // The parentheses mark another speaker's words inside the adviser's line. The dialog
            // system still treats the whole text as spoken by the conversation partner.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_background_9", "AddZaltavoVillageWiseSage_background_9", "AddZaltavoVillageWiseSage_background_10",
                "{=strTalkZaltavoVillageWiseSage1009}(Derian: hum, what forces can there be on this continent? In addition to the Zaltavo knights who can really resist the slaver group, who else is interested in guarding the Sikans. You refuse to go to the Zaltavo church and want to ask for their help. And don't you know that because of your existence, the slaver group will not let go here. I don't know the gratitude and resentment between the slaver group and the Zaltavo family, but the gratitude and resentment between you and them must be known to everyone.)",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_background_10", "AddZaltavoVillageWiseSage_background_10", "AddZaltavoVillageWiseSage_background_11",
                 "{=strTalkZaltavoVillageWiseSage1010}What grudges do you have with the slaver group?",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_background_11", "AddZaltavoVillageWiseSage_background_11", "AddZaltavoVillageWiseSage_background_12",
                "{=strTalkZaltavoVillageWiseSage1011}Endless gratitude and resentment. Lord, you can ask the Zaltavo Knight if he can help us, and then we can discuss the next plan.",
                null, null, 101, null);
            // Closing line of the background branch. It moves QuestWiseSage from 4 to 5 and
            // creates and starts QuestZaltavoHistoryKajer, the instance the final branch updates
            // later.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_background_12", "AddZaltavoVillageWiseSage_background_12", "close_window",
                 "{=strTalkZaltavoVillageWiseSage1012}That's all right.",
                null, () =>
                {
                    // The state is written before the update callback, matching the other closing
                    // consequences.
                    QuestWiseSage.questWiseSage.QuestState = 5;
                    QuestWiseSage.questWiseSage.OnQuestZaltavoLordUpdated();
                    // The giver is the current conversation partner's hero, read while this
                    // conversation is still active. The opener required that partner's StringId to
                    // contain "story_army_adviser". The deadline and reward match
                    // QuestBanditXiang: 100 years and 2000.
                    QuestZaltavoHistoryKajer.questZaltavoHistoryKajer = new(
                "QuestZaltavoHistoryKajer1", CharacterObject.OneToOneConversationCharacter.HeroObject, CampaignTime.YearsFromNow(100.0f), 2000);

                    QuestZaltavoHistoryKajer.questZaltavoHistoryKajer.StartQuest();
                    // The state is set to 1 after StartQuest, and then the update callback runs
                    // with that value.
                    QuestZaltavoHistoryKajer.questZaltavoHistoryKajer.QuestState = 1;
                    QuestZaltavoHistoryKajer.questZaltavoHistoryKajer.OnZaltavoQuestUpdated();
                }, 101, null);
            //before worldmap open
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_beforeworld_1", "start", "AddZaltavoVillageWiseSage_beforeworld_2",
                "{=strTalkZaltavoVillageWiseSage1101}I know my Lord, you have many questions. I will try to answer you.",
                () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId.Contains("story_army_adviser") && Mission.Current.Scene != null
                && Mission.Current.Scene.GetName() == "player_test_lordshall" && QuestWiseSage.questWiseSage != null && QuestWiseSage.questWiseSage.QuestState == 7, null, 121, null);
            // First player line of the final branch, whose opener requires the lords hall scene
            // and QuestWiseSage in state 7. Several player lines here pass fewer trailing
            // arguments than the earlier ones, so the omitted parameters take their declared
            // defaults.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_beforeworld_2", "AddZaltavoVillageWiseSage_beforeworld_2", "AddZaltavoVillageWiseSage_beforeworld_3",
                 "{=strTalkZaltavoVillageWiseSage1102}Are you the only Cagie people left after being destroyed by the slaver group hundreds of years ago?",
                null, null, 101, null);
            // The chain from _2 to _14 alternates single player and NPC lines with no choices.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_beforeworld_3", "AddZaltavoVillageWiseSage_beforeworld_3", "AddZaltavoVillageWiseSage_beforeworld_4",
                "{=strTalkZaltavoVillageWiseSage1103}126 years ago, Lord. Yes, the only Cagie people left after we fled after the destruction of the kingdom. As for the reason, what the lord heard was not true. The queen of the Cagie clan was never a slave.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_beforeworld_4", "AddZaltavoVillageWiseSage_beforeworld_4", "AddZaltavoVillageWiseSage_beforeworld_5",
                 "{=strTalkZaltavoVillageWiseSage1104}Not a slave? You mean your king didn't marry a slave at that time? So why did the slaver group attack you.",
                null, null, 101, null, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_beforeworld_5", "AddZaltavoVillageWiseSage_beforeworld_5", "AddZaltavoVillageWiseSage_beforeworld_6",
                "{=strTalkZaltavoVillageWiseSage1105}We don't know why, but it's clear in our records that the queen led the Cagie people to prosperity at that time. Everything was an excuse made by the slaver group to plunder us.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_beforeworld_6", "AddZaltavoVillageWiseSage_beforeworld_6", "AddZaltavoVillageWiseSage_beforeworld_7",
                "{=strTalkZaltavoVillageWiseSage1106}I see. Why did the slaver group attack you again after so many years?",
                null, null, 101, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_beforeworld_7", "AddZaltavoVillageWiseSage_beforeworld_7", "AddZaltavoVillageWiseSage_beforeworld_8",
                "{=strTalkZaltavoVillageWiseSage1107}I don't know why they attacked us again. If I knew, I would be ready for everything. Not like now.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_beforeworld_8", "AddZaltavoVillageWiseSage_beforeworld_8", "AddZaltavoVillageWiseSage_beforeworld_9",
                "{=strTalkZaltavoVillageWiseSage1108}Who are you, including the Zaltavo knight? Their goal seems to be you?",
                null, null, 101, null);
            // Dialogue only: the loyalty pledge spoken here changes no game state.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_beforeworld_9", "AddZaltavoVillageWiseSage_beforeworld_9", "AddZaltavoVillageWiseSage_beforeworld_10",
                "{=strTalkZaltavoVillageWiseSage1109}I originally wanted to explain to you after the Lord solved the slaver group. I hope you can trust me and my people. I am the current leader of the Cagie nationality, Cagie Holland Isabel Lorin! We Kajie people are determined to be loyal to you, and you will be our forever leader.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_beforeworld_10", "AddZaltavoVillageWiseSage_beforeworld_10", "AddZaltavoVillageWiseSage_beforeworld_11",
                "{=strTalkZaltavoVillageWiseSage1110}I think I can only trust you now. So Xiang Chuba is?",
                null, null, 101, null);
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_beforeworld_11", "AddZaltavoVillageWiseSage_beforeworld_11", "AddZaltavoVillageWiseSage_beforeworld_12",
                "{=strTalkZaltavoVillageWiseSage1111}After last attack, Xiang Chuba and a small number of Cagie people escaped from being captured by the slave group. The Lord can rest assured that we will defend here to the death.",
                null, null, 101, null);
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_beforeworld_12", "AddZaltavoVillageWiseSage_beforeworld_12", "AddZaltavoVillageWiseSage_beforeworld_13",
                 "{=strTalkZaltavoVillageWiseSage1112}What's our next plan? The Zaltavo Knight doesn't seem to help us?",
                null, null, 101, null);
            // The last NPC line before the closing consequence that ends QuestWiseSage.
            campaignGameStarter.AddDialogLine("AddZaltavoVillageWiseSage_beforeworld_13", "AddZaltavoVillageWiseSage_beforeworld_13", "AddZaltavoVillageWiseSage_beforeworld_14",
                "{=strTalkZaltavoVillageWiseSage1113}Monnai patriarch has discussed with me, and Monnai patriarch will try to contact Zaltavo Knight them. Our plan is that the Lord will go to the major forces to find local forces willing to resist the slaver group together. This is a place where the Lord can go to visit the major forces. Please be careful, don't easily expose your identity and purpose. The claws and teeth of the slaver group are all over the continent. In addition, Monnai clan leader seems to have additional plans and Lord, you say.",
                null, null, 101, null);

            // Closing line of the final branch. It sets QuestWiseSage to 8 and completes it, pays
            // 2000 gold, moves QuestZaltavoHistoryKajer to 4 and starts QuestMysteriousWitch.
            campaignGameStarter.AddPlayerLine("AddZaltavoVillageWiseSage_beforeworld_14", "AddZaltavoVillageWiseSage_beforeworld_14", "close_window",
               "{=strTalkZaltavoVillageWiseSage1114}I got it!",
               null, () =>
               {
                   // State 8 is stored before ZaltavoCompleteQuest runs, so completion sees the
                   // final state.
                   QuestWiseSage.questWiseSage.QuestState = 8;
                   QuestWiseSage.questWiseSage.ZaltavoCompleteQuest();
                   // The 2000 paid here is the same number the message below announces, so the two
                   // must change together.
                   Hero.MainHero.ChangeHeroGold(2000);
                   // The interpolation calls TextObject.ToString, so the log shows the resolved
                   // localized text rather than the raw id tag.
                   string combinedText = $"{new TextObject("{=strZaltavoInformationMessage1103}Quest completed! You get 2000 dinars.")}";
                   InformationManager.DisplayMessage(new InformationMessage(combinedText, Colors.Green));
                   // This line assumes the background branch created QuestZaltavoHistoryKajer.
                   // This branch's opener tests only QuestWiseSage and the scene, not this
                   // instance.
                   QuestZaltavoHistoryKajer.questZaltavoHistoryKajer.QuestState = 4;
                   QuestZaltavoHistoryKajer.questZaltavoHistoryKajer.OnZaltavoQuestUpdated();
                   // The same pattern as the other quests: the conversation partner's hero as
                   // giver, a deadline 100 years out and a reward of 2000. StartQuest follows, and
                   // the state is then set to 1, here with no update callback afterwards.
                   QuestMysteriousWitch.questMysteriousWitch = new(
                "QuestMysteriousWitch1", CharacterObject.OneToOneConversationCharacter.HeroObject, CampaignTime.YearsFromNow(100.0f), 2000);

                   QuestMysteriousWitch.questMysteriousWitch.StartQuest();
                   QuestMysteriousWitch.questMysteriousWitch.QuestState = 1;
               }, 101, null);
        }
    }
}
