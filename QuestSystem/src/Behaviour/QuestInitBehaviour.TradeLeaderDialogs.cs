/*
 * Registers every conversation branch of the "story_caravan_master" character. The opening line at
 * the "start" token is chosen by which quest objects exist and by their QuestState values. Most
 * NPC lines create a sound event from a named voice id, store it with a timer in the shared
 * ZaltavoExtensionDataMethod fields, and play it; most player answers then call missionvoicestop
 * or stopvoice. Scene branches read Mission.Current and Agent.Main, while map branches use the
 * campaign map scene and the main party's position. Branch endings advance quest state, pay gold,
 * hand over goods, move the hero into or out of the player's party, and in one case spawn a
 * holding party near a castle.
 */
using BaseOverhaul.GameData;
using BaseOverhaul.Utils;
using Helpers;
using QuestSystem;
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.GameState;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using SandBox;
using Color = TaleWorlds.Library.Color;
using Timer = TaleWorlds.Core.Timer;
using MathF = TaleWorlds.Library.MathF;
namespace QuestSystem.Behaviour
{
	public partial class QuestInitBehaviour : CampaignBehaviorBase
	{
		/// <summary>
		/// Lines that share an input token are alternatives for the same step. For example,
		/// Tavern_left_2 offers two player replies, one that continues the talk and one that closes
		/// the window.
		/// </summary>
		private void AddTradeLeaderDialog(CampaignGameStarter campaignGameStarter)
		{
			// This opener has only the StringId test and priority 101. Every other opener here
			// uses 110, 120 or 130, so this line serves as the fallback when none of their
			// conditions hold, and it changes no state.
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_common_1", "start", "AddTradeLeaderDialog_common_2", "{=strTalkTradeLeader064}If that's all, I think we must go.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_caravan_master", null, 101, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_common_2", "AddTradeLeaderDialog_common_2", "close_window", "{=strTalkTradeLeader065}Okey.", null, null, 101, null, null);
			// Taken only while zaltavoQuestFirst is null, at the highest priority here (130).
			// Worked case: with zaltavoQuestFirst null and the letter quest at state 0, both this
			// line and the 120 tavern opener qualify, and this story is told first. Its sound step
			// reads Mission.Current and Agent.Main, so it expects an active mission with a main
			// agent.
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_first_night_1", "start", "AddTradeLeaderDialog_first_night_2", "{=strTalkTradeLeader001}So, what did we talked about last time?", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_caravan_master" && QuestManager.ZaltavoQuestFirst.zaltavoQuestFirst == null, delegate
			{
				// The voice clip is looked up by event id string. The new event is created in the
				// current mission scene and replaces whatever GlobalSoundEvent held before.
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_firstnight_con001");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				// The timer is stored in the shared field next to the event, with a duration in
				// seconds (2 here). Each later line in this chain sets its own duration.
				ZaltavoExtensionDataMethod.GlobalMissionTimer = new MissionTimer(2f);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 130, null);
			// Each player reply in this chain calls missionvoicestop before the next NPC line
			// creates and stores a fresh event.
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_first_night_2", "AddTradeLeaderDialog_first_night_2", "AddTradeLeaderDialog_first_night_3", "{=strTalkTradeLeader002}Last time we talked about the creation myth of the land of zaltavo.", null, delegate
			{
				missionvoicestop();
			}, 101, null, null);
			// Same pattern as the opener, with the next clip id and a 10-second timer. The
			// following lines repeat it with con003 to con010, each with its own duration.
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_first_night_3", "AddTradeLeaderDialog_first_night_3", "AddTradeLeaderDialog_first_night_4", "{=strTalkTradeLeader003}Of course, legend says, in the end of the university, there is a place full of chaotic energy, in the ancient times, the great deities,thirsty for such power, start an endless war.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_firstnight_con002");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.GlobalMissionTimer = new MissionTimer(10f);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_first_night_4", "AddTradeLeaderDialog_first_night_4", "AddTradeLeaderDialog_first_night_5", "{=strTalkTradeLeader004}Continue", null, delegate
			{
				missionvoicestop();
			}, 101, null, null);
			// The story lines alternate strictly: NPC line, then a single "Continue" reply, then
			// the next NPC line. Removing a reply would break the token link to the following
			// line.
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_first_night_5", "AddTradeLeaderDialog_first_night_5", "AddTradeLeaderDialog_first_night_6", "{=strTalkTradeLeader005}The war almost destoryed the entire world, until the godess of peace's proposal put an end to it. But, the game of power didn't stop, the gods create the races of our world, and a new war in their gods's name soon erupted between them.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_firstnight_con003");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.GlobalMissionTimer = new MissionTimer(15f);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_first_night_6", "AddTradeLeaderDialog_first_night_6", "AddTradeLeaderDialog_first_night_7", "{=strTalkTradeLeader006}Continue", null, delegate
			{
				missionvoicestop();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_first_night_7", "AddTradeLeaderDialog_first_night_7", "AddTradeLeaderDialog_first_night_8", "{=strTalkTradeLeader007}No one knows how long does this war last, the only thing we know is the mankind outlast this onslaught and rule the continent.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_firstnight_con004");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.GlobalMissionTimer = new MissionTimer(9f);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_first_night_8", "AddTradeLeaderDialog_first_night_8", "AddTradeLeaderDialog_first_night_9", "{=strTalkTradeLeader008}Continue", null, delegate
			{
				missionvoicestop();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_first_night_9", "AddTradeLeaderDialog_first_night_9", "AddTradeLeaderDialog_first_night_10", "{=strTalkTradeLeader009}In this age of conflict, from the south horizon with endless black land, an otherworldly evil thrive.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_firstnight_con005");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.GlobalMissionTimer = new MissionTimer(11f);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_first_night_10", "AddTradeLeaderDialog_first_night_10", "AddTradeLeaderDialog_first_night_11", "{=strTalkTradeLeader010}Continue", null, delegate
			{
				missionvoicestop();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_first_night_11", "AddTradeLeaderDialog_first_night_11", "AddTradeLeaderDialog_first_night_12", "{=strTalkTradeLeader011}Just when human beings thought that they had stabilized their territory, in the black lands where no one noticed, evil forces pirece the whole continent like arrows.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_firstnight_con006");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.GlobalMissionTimer = new MissionTimer(9f);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_first_night_12", "AddTradeLeaderDialog_first_night_12", "AddTradeLeaderDialog_first_night_13", "{=strTalkTradeLeader012}Continue", null, delegate
			{
				missionvoicestop();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_first_night_13", "AddTradeLeaderDialog_first_night_13", "AddTradeLeaderDialog_first_night_14", "{=strTalkTradeLeader013}The whole continent has once again fallen into endless wars and chaos. Darkness and despair spread to the whole continent. At this time, human beings could barely survive in the shadow.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_firstnight_con007");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.GlobalMissionTimer = new MissionTimer(11f);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_first_night_14", "AddTradeLeaderDialog_first_night_14", "AddTradeLeaderDialog_first_night_15", "{=strTalkTradeLeader014}Continue", null, delegate
			{
				missionvoicestop();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_first_night_15", "AddTradeLeaderDialog_first_night_15", "AddTradeLeaderDialog_first_night_16", "{=strTalkTradeLeader015}Just when all hope seems dissipated, mankind finally launched the final decisive battle. The sword of the hero collided with the evil force at the last moment, and with the blood of the hero came the light of tomorrow!", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_firstnight_con008");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.GlobalMissionTimer = new MissionTimer(12f);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_first_night_16", "AddTradeLeaderDialog_first_night_16", "AddTradeLeaderDialog_first_night_17", "{=strTalkTradeLeader016}Continue", null, delegate
			{
				missionvoicestop();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_first_night_17", "AddTradeLeaderDialog_first_night_17", "AddTradeLeaderDialog_first_night_18", "{=strTalkTradeLeader017}But peace didn't follow, the insidious conspiracy, the conflict between faith, the mankind struggle against each other.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_firstnight_con009");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.GlobalMissionTimer = new MissionTimer(10f);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_first_night_18", "AddTradeLeaderDialog_first_night_18", "AddTradeLeaderDialog_first_night_19", "{=strTalkTradeLeader018}Continue", null, delegate
			{
				missionvoicestop();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_first_night_19", "AddTradeLeaderDialog_first_night_19", "AddTradeLeaderDialog_first_night_20", "{=strTalkTradeLeader019}There is a new tide of war between the human civlization. The path of future is unclear.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_firstnight_con010");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.GlobalMissionTimer = new MissionTimer(9f);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_first_night_20", "AddTradeLeaderDialog_first_night_20", "AddTradeLeaderDialog_first_night_21", "{=strTalkTradeLeader020}Interesting story, so who rule the continet in our time?", null, delegate
			{
				missionvoicestop();
			}, 101, null, null);
			// The faction overview keeps the mission-based sound handling but switches to the
			// Vilken_talk clip ids, 001 and 002, which the map branch continues from 009.
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_first_night_21", "AddTradeLeaderDialog_first_night_21", "AddTradeLeaderDialog_first_night_22", "{=strTalkTradeLeader021}Now there are 8 main factions in the continet, the legions of Wulltes and kingdom of Nekenia in the north, Mogrian tribes and lomoca Shogunate in the center, Emirate of rabblam, Prouen federation, Yan dynasty and Yarian witch kings in the south, they all rule a part of the continet.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk001");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.GlobalMissionTimer = new MissionTimer(17f);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_first_night_22", "AddTradeLeaderDialog_first_night_22", "AddTradeLeaderDialog_first_night_23", "{=strTalkTradeLeader022}Sounds like they are very powerful, so, Are there any other factions in this land?", null, delegate
			{
				missionvoicestop();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_first_night_23", "AddTradeLeaderDialog_first_night_23", "AddTradeLeaderDialog_first_night_24", "{=strTalkTradeLeader023}The main territory of this continent is occupied by them, but this continent is said to be the first continent in the world, where many races and factions were born and died. It is said that many factions have disappeared from the public's eyes, but as far as I know, their forces may not be weaker than those of these countries!", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk002");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.GlobalMissionTimer = new MissionTimer(16f);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			// Closes the window without touching any quest state. As long as zaltavoQuestFirst
			// stays null, the whole story can be heard again.
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_first_night_24", "AddTradeLeaderDialog_first_night_24", "close_window", "{=strTalkTradeLeader024}I see. no more questions for now.", null, delegate
			{
				missionvoicestop();
			}, 101, null, null);
			// Offered when the letter quest is at state 1, which the final reply of the state-0
			// tavern branch sets. Priority 110 puts it above the 101 fallback. Its sound step sets
			// TempTime, a Timer started from the application time with autoReset, instead of the
			// MissionTimer used in the story chain.
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_Tavern_left_1", "start", "AddTradeLeaderDialog_Tavern_left_2", "{=strTalkTradeLeader060}I will leave soon, see you next time.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_caravan_master" && QuestManager.ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter != null && QuestManager.ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter.QuestState == 1, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk019");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 110, null);
			// This reply and the next share the input token Tavern_left_2. Both call stopvoice;
			// this one leads to the explanation about the slavers.
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_Tavern_left_2", "AddTradeLeaderDialog_Tavern_left_2", "AddTradeLeaderDialog_Tavern_left_4", "{=strTalkTradeLeader061}I want to know who the slavers is?", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			// The short answer closes the window directly, skipping the explanation.
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_Tavern_left_3", "AddTradeLeaderDialog_Tavern_left_2", "close_window", "{=strTalkTradeLeader062}I know, take care!", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			// Priority 99 does not affect selection here, since this is the only line for its
			// input token. Its timer is the longest in the file, at 44 seconds.
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_Tavern_left_4", "AddTradeLeaderDialog_Tavern_left_4", "AddTradeLeaderDialog_Tavern_left_5", "{=strTalkTradeLeader063}Frankly, I don't know who's really behind them either, the only thing I know is the slavers trade slaves all across the continent, no matter war prisoner or debt slave. If you were enslaved by them, you will be a slave for life, and you can only serve the master buy you from the slavers. They will hunt you down if you want to escape or disobey your master. Few can escape from such hunt, maybe they escape to the other continents. Because the slavers reward those who help them generously, and every kingdom's slave trade are count on them. that's all I know about them.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk020");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 44f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 99, null);
			// Ends without changing state, so the farewell branch stays available on every later
			// visit while the letter quest remains at state 1.
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_Tavern_left_5", "AddTradeLeaderDialog_Tavern_left_5", "close_window", "{=strTalkTradeLeader062}I know, take care!", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			// Offered when the letter quest is at state 0. It uses the mission scene and
			// Agent.Main for sound, like the farewell branch, with TempTime timers.
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_Tavern_1", "start", "AddTradeLeaderDialog_Tavern_2", "{=strTalkTradeLeader048}Finally, you come, I thought you were escaped.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_caravan_master" && QuestManager.ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter != null && QuestManager.ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter.QuestState == 0, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk003");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_Tavern_2", "AddTradeLeaderDialog_Tavern_2", "AddTradeLeaderDialog_Tavern_3", "{=strTalkTradeLeader049}What happened?", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_Tavern_3", "AddTradeLeaderDialog_Tavern_3", "AddTradeLeaderDialog_Tavern_4", "{=strTalkTradeLeader050}What happened? did you know we just attacked the slavers?", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk004");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 6f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_Tavern_4", "AddTradeLeaderDialog_Tavern_4", "AddTradeLeaderDialog_Tavern_5", "{=strTalkTradeLeader051}I know, who are they?", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_Tavern_5", "AddTradeLeaderDialog_Tavern_5", "AddTradeLeaderDialog_Tavern_6", "{=strTalkTradeLeader052}And you saved one of their slave? don't you know you are playing with fire? Oh, we are doomed! didn't find out who they are before we act will be our last mistake!", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk005");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 9f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_Tavern_6", "AddTradeLeaderDialog_Tavern_6", "AddTradeLeaderDialog_Tavern_7", "{=strTalkTradeLeader053}What happened, you look so scared.", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_Tavern_7", "AddTradeLeaderDialog_Tavern_7", "AddTradeLeaderDialog_Tavern_8", "{=strTalkTradeLeader054}Yes, the slavers, they control all the slave trade in this land, every kingdom support them! There used to be a king of a small kingdom, who fall in love with a slave, and he asked the slavers to set her free, then, you know what happened?", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk006");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 20f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_Tavern_8", "AddTradeLeaderDialog_Tavern_8", "AddTradeLeaderDialog_Tavern_9", "{=strTalkTradeLeader055}They free her?", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_Tavern_9", "AddTradeLeaderDialog_Tavern_9", "AddTradeLeaderDialog_Tavern_10", "{=strTalkTradeLeader056}Of course not you idiot, instead, the slavers conquer that country, every single survivor become slave. All the faction in this continent support these bastards, If I were you I'll free that slave and escape as fast as I can.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk007");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 19f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_Tavern_10", "AddTradeLeaderDialog_Tavern_10", "AddTradeLeaderDialog_Tavern_11", "{=strTalkTradeLeader057}I won't escape.", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddTradeLeaderDialog_Tavern_11", "AddTradeLeaderDialog_Tavern_11", "AddTradeLeaderDialog_Tavern_12", "{=strTalkTradeLeader058}I have tell you what I must. the slavers won't let us go. Oh, the letter, I think you should take it, I will go to another continent. also here are 2000 dinars, as Compensation, If I know they are the slavers's member, I won't get you involved, farewell.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk008");
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, Mission.Current.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 22f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(Agent.Main.Position);
			}, 120, null);
			// Final step of the tavern branch. It advances the letter quest, pays out, shows the
			// letter, retires the merchant hero, spawns the slaver party and then notifies the
			// save-slaves quest.
			campaignGameStarter.AddPlayerLine("AddTradeLeaderDialog_Tavern_12", "AddTradeLeaderDialog_Tavern_12", "close_window", "{=strTalkTradeLeader059}(Take the letter and coins.)", null, delegate
			{
				stopvoice();
				// The state is set before OnQuestSecretLetterUpdated runs, so that call sees state
				// 1. The next talk with the merchant then reaches the farewell opener instead of
				// this branch.
				QuestManager.ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter.QuestState = 1;
				// The 2000 paid here matches the amount the merchant names in the previous line.
				// The message below reports the same figure.
				Hero.MainHero.ChangeHeroGold(2000);
				TextObject textObject = new TextObject("{=strZaltavoInformationMessage051}Vilken the merchant master gave you 2000 dinars as a relief for icluding you in a conflict with the slavers.");
				InformationManager.DisplayMessage(new InformationMessage(textObject.ToString(), new Color(0f, 1f, 0f, 1f)));
				TextObject title = new TextObject("{=strQuestWindow016}A greeting from the Knights of zaltavo");
				TextObject text = new TextObject("{=strQuestWindow017}Dear traveler: Knights of Zaltavo sincere greetings you. We welcome friends from all over the world to visit us. We the Lnights of Zaltavo have been guarding countless people when the continent was in chaos. If you have the same vision as us, we look forward to your meeting with us. This letter is a proof for you when you meet our messenger. We look forward to communicating with you. Greetings from {newline} {newline}Knights of zaltavo.");
				TextObject textObject2 = new TextObject("{=strQuestWindow018}Put the letter back into your bag.");
				TextObject text2 = new TextObject("{=strQuestWindow018}Put the letter back into your bag.");
				// Only the affirmative button is shown, and textObject2 and text2 carry the same
				// string. Both the affirmative and negative actions are showLetter.
				InquiryData data = new InquiryData(title.ToString(), text.ToString(), isAffirmativeOptionShown: true, isNegativeOptionShown: false, textObject2.ToString(), text2.ToString(), showLetter, showLetter, "");
				// pauseGameActiveState is true, so the game pauses while the letter is on screen.
				InformationManager.ShowInquiry(data, pauseGameActiveState: true);
				TextObject textObject3 = new TextObject("{=strZaltavoInformationMessage052}You take the strange letter from Vilken, maybe you will need it in the future.");
				InformationManager.DisplayMessage(new InformationMessage(textObject3.ToString(), new Color(0f, 1f, 0f, 1f)));
				QuestManager.ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter.OnQuestSecretLetterUpdated();
				// The merchant is looked up by id and his hero is set to Disabled. He is removed
				// from the main party only if the roster holds him.
				CharacterObject characterObject = CharacterObject.Find("story_caravan_master");
				characterObject.HeroObject.ChangeState(Hero.CharacterStates.Disabled);
				if (MobileParty.MainParty.MemberRoster.Contains(characterObject))
				{
					MobileParty.MainParty.MemberRoster.RemoveTroop(characterObject);
				}
				// Reads Hero.MainHero.CurrentSettlement directly, so this consequence expects the
				// player to be inside a settlement when it runs.
				Hero.MainHero.CurrentSettlement.LocationComplex.RemoveCharacterIfExists(characterObject.HeroObject);
				// Picks the castle nearest to QuestMainBehaviour.playerBeginPosition among
				// settlements that are non-null, active and visible. Its gate position is the
				// spawn point below.
				Settlement settlement = Helpers.SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition, (Settlement x) => x != null && x.IsActive && x.IsVisible && x.IsCastle);
				CharacterObject characterObject2 = CharacterObject.Find("story_slave_bandit_fighter");
				// Takes a random clan among those whose StringId equals "slave_clan_mnr_01". With
				// exactly one such clan, that clan is always used.
				Clan clan = Enumerable.Where(Clan.All, (Clan x) => x.StringId == "slave_clan_mnr_01").GetRandomElementInefficiently();
				// The template comes from a random kingdom's culture and serves only to initialize
				// the party. Its troops are cleared right after.
				PartyTemplateObject customPartyTemplate = Enumerable.ToList(Kingdom.All).GetRandomElement().Culture.DefaultPartyTemplate;
				MobileParty mobileParty = ZaltavoPartyComponent.CreateZaltavoParty("story_slave_bandit_fighter_", clan);
				// The party is placed around the castle's gate position, with 8 passed for both
				// radius arguments.
				mobileParty.InitializeMobilePartyAroundPosition(customPartyTemplate, settlement.GatePosition, 8f, 8f);
				// Clearing the roster and then adding 30 "story_slave_bandit_fighter" troops
				// leaves a party of exactly that troop, whatever the template put in.
				mobileParty.Party.MemberRoster.Clear();
				mobileParty.Party.AddMember(characterObject2, 30);
				mobileParty.SetCustomName(new TextObject("{=strQuestPartyName001}Slaver Warriors"));
				// Disabling new AI decisions and holding position keeps the party where it spawned
				// instead of wandering off.
				mobileParty.Ai.SetDoNotMakeNewDecisions(isTrue: true);
				mobileParty.SetMoveModeHold();
				// The save-slaves quest is notified last, after the spawned party exists on the
				// map.
				QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.OnSaveSlavesQuestUpdated();
			}, 101, null, null);
			// Offered when zaltavoQuestFirst exists at state 0. This branch and the two after it
			// take the scene from the campaign map and play sound at the main party's position, so
			// they work outside a mission.
			campaignGameStarter.AddDialogLine("AddFirstDialog_1", "start", "AddFirstDialog_start_1", "{=strTalkTradeLeader025}{PLAYER.NAME}, are you still alive?", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_caravan_master" && QuestManager.ZaltavoQuestFirst.zaltavoQuestFirst != null && QuestManager.ZaltavoQuestFirst.zaltavoQuestFirst.QuestState == 0, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk009");
				MapScene mapScene = new MapScene();
				// The map scene is obtained by casting Campaign.Current.MapSceneWrapper to
				// MapScene. The voice event is created in that scene.
				mapScene = (MapScene)Campaign.Current.MapSceneWrapper;
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, mapScene.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 2f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddFirstDialog_2", "AddFirstDialog_start_1", "AddFirstDialog_start_2", "{=strTalkTradeLeader026}I guess I survived the onslaught, and how did you survived that?", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddFirstDialog_3", "AddFirstDialog_start_2", "AddFirstDialog_start_3", "{=strTalkTradeLeader027}I am a merchant, I found a place to hide last night.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk010");
				MapScene mapScene = new MapScene();
				mapScene = (MapScene)Campaign.Current.MapSceneWrapper;
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, mapScene.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
			}, 101, null);
			// This reply and the next share the input token AddFirstDialog_start_3 and lead to the
			// same NPC line, so the player's choice only changes the wording.
			campaignGameStarter.AddPlayerLine("AddFirstDialog_4", "AddFirstDialog_start_3", "AddFirstDialog_start_4", "{=strTalkTradeLeader028}Ha, I guess that means you run for your life! Then why are you coming back?", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddPlayerLine("AddFirstDialog_5", "AddFirstDialog_start_3", "AddFirstDialog_start_4", "{=strTalkTradeLeader029}I understand, Then why are you coming back?", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddFirstDialog_6", "AddFirstDialog_start_4", "AddFirstDialog_start_5", "{=strTalkTradeLeader030}There's an important letter in my cargo. I must recover it from those bandits.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk011");
				MapScene mapScene = new MapScene();
				mapScene = (MapScene)Campaign.Current.MapSceneWrapper;
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, mapScene.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 7f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
			}, 101, null);
			campaignGameStarter.AddPlayerLine("AddFirstDialog_7", "AddFirstDialog_start_5", "AddFirstDialog_start_6", "{=strTalkTradeLeader031}What's your plan?", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddFirstDialog_8", "AddFirstDialog_start_6", "AddFirstDialog_start_7", "{=strTalkTradeLeader032}I guess you will have a chance if last night they didn't launch a suprise attack. I have some money left in my pocket. You can recruit some soldiers in the nearby villages, and I know their direction. If you can defeat those bandits, half of my cargo will be yours.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk012");
				MapScene mapScene = new MapScene();
				mapScene = (MapScene)Campaign.Current.MapSceneWrapper;
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, mapScene.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 13f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
			}, 101, null);
			campaignGameStarter.AddPlayerLine("AddFirstDialog_9", "AddFirstDialog_start_7", "AddFirstDialog_start_8", "{=strTalkTradeLeader033}I'll try.", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			// Ends the state-0 branch without calling stopvoice. QuestState is not assigned here;
			// only OnFirstZaltavoQuestUpdated is called after the 1000 gold.
			campaignGameStarter.AddPlayerLine("AddFirstDialog_10", "AddFirstDialog_start_8", "close_window", "{=strTalkTradeLeader034}Of course, let's begin.", null, delegate
			{
				Hero.MainHero.ChangeHeroGold(1000);
				TextObject textObject = new TextObject("{=strZaltavoInformationMessage1201}Vilken the merchant master gave you 1000 dinars to gather your soldiers.");
				InformationManager.DisplayMessage(new InformationMessage(textObject.ToString(), new Color(0f, 1f, 0f, 1f)));
				QuestManager.ZaltavoQuestFirst.zaltavoQuestFirst.OnFirstZaltavoQuestUpdated();
				CharacterObject characterObject = CharacterObject.Find("story_caravan_master");
				// The merchant's hero is made Active and joins the main party as one member, so he
				// travels with the player until the state-8 branch removes him.
				characterObject.HeroObject.ChangeState(Hero.CharacterStates.Active);
				MobileParty.MainParty.AddElementToMemberRoster(characterObject, 1);
				// Removes the mobile party of the encountered party and then flags the encounter
				// to end. The order matters because EncounteredParty is read before the encounter
				// is left.
				PlayerEncounter.EncounteredParty.MobileParty.RemoveParty();
				PlayerEncounter.LeaveEncounter = true;
			}, 101, null, null);
			// Offered at zaltavoQuestFirst state 2. Its output token reuses the name
			// AddFirstDialog_second_1, which the next player line takes as its input.
			campaignGameStarter.AddDialogLine("AddFirstDialog_second_1", "start", "AddFirstDialog_second_1", "{=strTalkTradeLeader035}{PLAYER.NAME}, looks like we now have enough troop to strike them.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_caravan_master" && QuestManager.ZaltavoQuestFirst.zaltavoQuestFirst != null && QuestManager.ZaltavoQuestFirst.zaltavoQuestFirst.QuestState == 2, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk013");
				MapScene mapScene = new MapScene();
				mapScene = (MapScene)Campaign.Current.MapSceneWrapper;
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, mapScene.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 3f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddFirstDialog_second_2", "AddFirstDialog_second_1", "AddFirstDialog_second_2", "{=strTalkTradeLeader036}What should I do for now?", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddFirstDialog_second_3", "AddFirstDialog_second_2", "AddFirstDialog_second_3", "{=strTalkTradeLeader037}They should be near the village they attacked us.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk014");
				MapScene mapScene = new MapScene();
				mapScene = (MapScene)Campaign.Current.MapSceneWrapper;
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, mapScene.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
			}, 101, null);
			// Both replies from AddFirstDialog_second_3 lead to AddFirstDialog_second_5, so either
			// answer gets the same plan.
			campaignGameStarter.AddPlayerLine("AddFirstDialog_second_4", "AddFirstDialog_second_3", "AddFirstDialog_second_5", "{=strTalkTradeLeader038}Ok, let's go.", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddPlayerLine("AddFirstDialog_second_5", "AddFirstDialog_second_3", "AddFirstDialog_second_5", "{=strTalkTradeLeader039}I know, wait for me.", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddFirstDialog_second_6", "AddFirstDialog_second_5", "AddFirstDialog_second_6", "{=strTalkTradeLeader040}My intel suggest they scattered around the village, we can sneak around them and use suprise element to divide and conquer.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk015");
				MapScene mapScene = new MapScene();
				mapScene = (MapScene)Campaign.Current.MapSceneWrapper;
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, mapScene.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 10f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
			}, 101, null);
			// Sets state 3 before calling OnFirstZaltavoQuestUpdated, so the update sees the new
			// state and the state-2 opener no longer matches.
			campaignGameStarter.AddPlayerLine("AddFirstDialog_second_7", "AddFirstDialog_second_6", "close_window", "{=strTalkTradeLeader041}Okey.", null, delegate
			{
				stopvoice();
				QuestManager.ZaltavoQuestFirst.zaltavoQuestFirst.QuestState = 3;
				QuestManager.ZaltavoQuestFirst.zaltavoQuestFirst.OnFirstZaltavoQuestUpdated();
				// Inside a settlement, the player leaves it and the encounter is finished.
				// Otherwise the encounter is only flagged to end if one exists; with no current
				// encounter, nothing further happens.
				if (PlayerEncounter.InsideSettlement)
				{
					PlayerEncounter.LeaveSettlement();
					PlayerEncounter.Finish();
				}
				else if (PlayerEncounter.Current != null)
				{
					PlayerEncounter.LeaveEncounter = true;
				}
			}, 101, null, null);
			// Offered at zaltavoQuestFirst state 8. The final reply moves the quest to 9, so this
			// branch runs at most once per reaching state 8.
			campaignGameStarter.AddDialogLine("AddFirstDialog_third_1", "start", "AddFirstDialog_third_1", "{=strTalkTradeLeader042}Thank you,{PLAYER.NAME}, here are the cargo I promised you.", () => CharacterObject.OneToOneConversationCharacter != null && CharacterObject.OneToOneConversationCharacter.StringId == "story_caravan_master" && QuestManager.ZaltavoQuestFirst.zaltavoQuestFirst != null && QuestManager.ZaltavoQuestFirst.zaltavoQuestFirst.QuestState == 8, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk016");
				MapScene mapScene = new MapScene();
				mapScene = (MapScene)Campaign.Current.MapSceneWrapper;
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, mapScene.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 3f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
			}, 120, null);
			campaignGameStarter.AddPlayerLine("AddFirstDialog_third_2", "AddFirstDialog_third_1", "AddFirstDialog_third_2", "{=strTalkTradeLeader043}So, what's next?", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddFirstDialog_third_3", "AddFirstDialog_third_2", "AddFirstDialog_third_3", "{=strTalkTradeLeader044}I think I will sell the remaining cargo in the town.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk017");
				MapScene mapScene = new MapScene();
				mapScene = (MapScene)Campaign.Current.MapSceneWrapper;
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, mapScene.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 4f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
			}, 101, null);
			campaignGameStarter.AddPlayerLine("AddFirstDialog_third_4", "AddFirstDialog_third_3", "AddFirstDialog_third_4", "{=strTalkTradeLeader045}Did you find that letter?", null, delegate
			{
				stopvoice();
			}, 101, null, null);
			campaignGameStarter.AddDialogLine("AddFirstDialog_third_5", "AddFirstDialog_third_4", "AddFirstDialog_third_5", "{=strTalkTradeLeader046}Of course, now I must heading to the nearest town and sell the cargo, you will find me in the tavern.", null, delegate
			{
				int eventIdFromString = SoundEvent.GetEventIdFromString("zaltavo_Vilken_talk018");
				MapScene mapScene = new MapScene();
				mapScene = (MapScene)Campaign.Current.MapSceneWrapper;
				ZaltavoExtensionDataMethod.GlobalSoundEvent = SoundEvent.CreateEvent(eventIdFromString, mapScene.Scene);
				ZaltavoExtensionDataMethod.TempTime = new Timer(MBCommon.GetApplicationTime(), 6f, autoReset: true);
				ZaltavoExtensionDataMethod.GlobalSoundEvent.PlayInPosition(MobileParty.MainParty.GetPosition());
			}, 101, null);
			// Final hand-over. It removes the merchant from the party, gives the promised goods,
			// reports each item, and closes the quest step.
			campaignGameStarter.AddPlayerLine("AddFirstDialog_third_6", "AddFirstDialog_third_5", "close_window", "{=strTalkTradeLeader047}Okey.", null, delegate
			{
				stopvoice();
				CharacterObject characterObject = CharacterObject.Find("story_caravan_master");
				// RemoveTroop is repeated while the roster still contains the merchant, so every
				// copy is cleared, not just one.
				while (MobileParty.MainParty.MemberRoster.Contains(characterObject))
				{
					MobileParty.MainParty.MemberRoster.RemoveTroop(characterObject);
				}
				// Mule, oil and fur are looked up by string id in the object manager. Grain and
				// meat come from DefaultItems.
				ItemObject itemObject = MBObjectManager.Instance.GetObject<ItemObject>("mule");
				ItemObject itemObject2 = MBObjectManager.Instance.GetObject<ItemObject>("oil");
				ItemObject itemObject3 = MBObjectManager.Instance.GetObject<ItemObject>("fur");
				// The party receives 10 grain, 5 meat, and 3 each of mule, oil and fur.
				MobileParty.MainParty.ItemRoster.AddToCounts(DefaultItems.Grain, 10);
				MobileParty.MainParty.ItemRoster.AddToCounts(DefaultItems.Meat, 5);
				MobileParty.MainParty.ItemRoster.AddToCounts(itemObject, 3);
				MobileParty.MainParty.ItemRoster.AddToCounts(itemObject2, 3);
				MobileParty.MainParty.ItemRoster.AddToCounts(itemObject3, 3);
				TextObject textObject = new TextObject("{=strZaltavoInformationMessage004}You pick up the merchant master's cargo.");
				TextObject textObject2 = new TextObject("{=strZaltavoInformationMessage005}You pick up some grain.");
				TextObject textObject3 = new TextObject("{=strZaltavoInformationMessage006}You pick up some meat.");
				TextObject textObject4 = new TextObject("{=strZaltavoInformationMessage007}You pick up some fur.");
				TextObject textObject5 = new TextObject("{=strZaltavoInformationMessage008}You pick up some oil.");
				TextObject textObject6 = new TextObject("{=strZaltavoInformationMessage009}You get a donkey.");
				InformationManager.DisplayMessage(new InformationMessage(textObject.ToString(), new Color(0f, 1f, 0f, 1f)));
				InformationManager.DisplayMessage(new InformationMessage(textObject2.ToString(), new Color(0f, 1f, 0f, 1f)));
				InformationManager.DisplayMessage(new InformationMessage(textObject3.ToString(), new Color(0f, 1f, 0f, 1f)));
				InformationManager.DisplayMessage(new InformationMessage(textObject4.ToString(), new Color(0f, 1f, 0f, 1f)));
				InformationManager.DisplayMessage(new InformationMessage(textObject5.ToString(), new Color(0f, 1f, 0f, 1f)));
				InformationManager.DisplayMessage(new InformationMessage(textObject6.ToString(), new Color(0f, 1f, 0f, 1f)));
				// State 9 is set last, after the goods and messages. Later talks no longer match
				// the state-8 opener and fall to another opener whose condition holds, or to the
				// 101 fallback.
				QuestManager.ZaltavoQuestFirst.zaltavoQuestFirst.QuestState = 9;
			}, 101, null, null);
		}
	}
}
