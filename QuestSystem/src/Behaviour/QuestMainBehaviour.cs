/*
 * Starts the story's opening quest after the first mission, saves and loads the quest state, and
 * re-enables banishment each week. When a mission in the "zaltavo_first_night" scene ends, a flag
 * is set. The next campaign tick clears the flag and shows an inquiry. That inquiry also spawns a
 * held party holding Vilken beside the player. Either inquiry button runs ContinueGameButton,
 * which creates and starts the first quest. Quest objects live in static fields of their own
 * classes, and SyncData reads and writes them by reference.
 */
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using QuestSystem.QuestManager;
using TaleWorlds.Localization;
using Helpers;
using TaleWorlds.Library;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using static PetSystem.PetManagment.PetsData;

namespace QuestSystem.Behaviour
{
    public class QuestMainBehaviour : CampaignBehaviorBase
    {
        public override void RegisterEvents()
        {
            // These listeners are not serialized, so the game must add them again through
            // RegisterEvents each time a campaign is loaded.
            CampaignEvents.OnMissionEndedEvent.AddNonSerializedListener(this, new Action<IMission>(this.FirstMissionEnd));
            CampaignEvents.TickEvent.AddNonSerializedListener(this, new Action<float>(this.TickEvent));
            CampaignEvents.WeeklyTickEvent.AddNonSerializedListener(this, new Action(AbleBanishLandEvent));
        }
        public override void SyncData(IDataStore dataStore)
        {
            // Each string key identifies a value in the save. Renaming a key means older saves no
            // longer load that value.
            dataStore.SyncData<bool>("_isGameStarted", ref this.isGameStarted);
            dataStore.SyncData<Vec2>("_playerBeginPosition", ref playerBeginPosition);
            // The static quest fields are passed by ref, so loading a save overwrites them with
            // the saved objects.
            dataStore.SyncData<ZaltavoQuestFirst>("_zaltavoQuestFirst", ref ZaltavoQuestFirst.zaltavoQuestFirst);
            dataStore.SyncData<ZaltavoQuestPlayerSettlement>("_zaltavoQuestPlayerSettlement", ref ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement);
            dataStore.SyncData<ZaltavoQuestSaveSlaves>("_zaltavoQuestSaveSlaves", ref ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves);
            dataStore.SyncData<ZaltavoQuestSecretLetter>("_zaltavoQuestSecretLetter", ref ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter);
            // The key "_QuestSettlement" does not match the type name, but it must stay as it is
            // for saves to keep matching.
            dataStore.SyncData<QuestMeetZaltavoKnight>("_QuestSettlement", ref QuestMeetZaltavoKnight.questMeetZaltavoKnight);
            dataStore.SyncData<JournalLog>("_zaltavoStoryBeginLog", ref ZaltavoQuestFirst.ZaltavoStoryBeginLog);
            dataStore.SyncData<JournalLog>("_zaltavoStoryBanditLog", ref ZaltavoQuestFirst.ZaltavoStoryBanditLog);
            dataStore.SyncData<QuestPlayerHouse>("_QuestPlayerHouse", ref QuestPlayerHouse.questPlayerHouse);
            dataStore.SyncData<QuestResourceTool>("_questResourceTool", ref QuestResourceTool.questResourceTool);
            dataStore.SyncData<QuestZaltavoLord>("_questZaltavoLord", ref QuestZaltavoLord.questZaltavoLord);
            dataStore.SyncData<QuestWiseSage>("_questWiseSage", ref QuestWiseSage.questWiseSage);
            dataStore.SyncData<QuestBlueIce>("_questBlueIce", ref QuestBlueIce.questBlueIce);
            dataStore.SyncData<QuestBanditXiang>("_questBanditXiang", ref QuestBanditXiang.questBanditXiang);
            dataStore.SyncData<QuestZaltavoHistoryKajer>("_questZaltavoHistoryKajer", ref QuestZaltavoHistoryKajer.questZaltavoHistoryKajer);
            dataStore.SyncData<QuestMysteriousWitch>("_questMysteriousWitch", ref QuestMysteriousWitch.questMysteriousWitch);
            dataStore.SyncData<QuestElinVillage>("_questElinVillage", ref QuestElinVillage.questElinVillage);
            dataStore.SyncData<QuestBanishLand>("_questBanishLand", ref QuestBanishLand.questBanishLand);
        }
        public void FirstMissionEnd(IMission mission)
        {
            // The scene name must match exactly. Any other mission end leaves the flag untouched.
            if (((Mission)mission).SceneName == "zaltavo_first_night")
            {
                // This only records the event. The inquiry waits until the next campaign tick,
                // after the mission has been left.
                isFirstMissionEnd = true;
            }
        }
        private void TickEvent(float dt)
        {
            if (this.isFirstMissionEnd)
            {
                // The flag is cleared before the call, so one mission end gives at most one call.
                this.isFirstMissionEnd = false;
                AddFirstQuestInquiry();
            }
        }
        public void AddFirstQuestInquiry()
        {
            // Both conditions must hold. Because isGameStarted is saved, replaying the scene or
            // reloading a save after the start does nothing.
            if (ZaltavoQuestFirst.zaltavoQuestFirst == null && !this.isGameStarted)
            {
                TextObject text112 = new TextObject("{=strQuestMainBehaviour000}After the night attack");
                TextObject text116 = new TextObject("{=strQuestMainBehaviour001}You wake up from a coma. You push away a dead body on you, and try to remember what happened last night. You were knocked down in the attack and can't remember the rest. You bandage your wound and find the caravan leader Vilken is looking for something in the destroyed camp.");
                TextObject text114 = new TextObject("{=strQuestMainBehaviour002}Get up and ask Vilken");
                TextObject text115 = new TextObject("{=strQuestMainBehaviour002}Get up and ask Vilken");
                // Only the affirmative button is shown, and both callbacks are ContinueGameButton,
                // so any answer starts the first quest.
                InquiryData inquiryData = new InquiryData(text112.ToString(), text116.ToString(), true, false, text114.ToString(), text115.ToString(), ContinueGameButton, ContinueGameButton, "", 0f, null);
                InformationManager.ShowInquiry(inquiryData, true);

                CharacterObject character = CharacterObject.Find("story_caravan_master");
                Vec2 playerPos = MobileParty.MainParty.Position2D;
                var settlement5 = Settlement.All.ToList().GetRandomElement();
                // This picks among clans whose StringId is "player_faction". The filtered result
                // is passed as the owner of the new party.
                TaleWorlds.CampaignSystem.Clan clan = TaleWorlds.CampaignSystem.Clan.All.Where(x => x.StringId == "player_faction").GetRandomElementInefficiently();
                // The template comes from the culture of a random kingdom. It only seeds the
                // party, because the roster is cleared right after.
                PartyTemplateObject bricfaultyPartyTemplateObject = Kingdom.All.GetRandomElement().Culture.DefaultPartyTemplate;
                Clan bricfaultyClan = clan;
                PartyTemplateObject bricfaultyPartyTemplateObject2 = bricfaultyPartyTemplateObject;
                MobileParty mob_faulty = BaseOverhaul.Utils.ZaltavoPartyComponent.CreateZaltavoParty("ZaltavoStartParty_", bricfaultyClan);
                Vec2 vec2_faulty = MobileParty.MainParty.Position2D;
                // The party is placed around the main party's position with a spawn radius of 1.
                mob_faulty.InitializeMobilePartyAroundPosition(bricfaultyPartyTemplateObject2, MobileParty.MainParty.GetPosition2D, 1f, 1f, -1);
                // Clearing the roster first leaves the story caravan master as the party's only
                // member.
                mob_faulty.Party.MemberRoster.Clear();
                mob_faulty.Party.AddMember(character, 1, 0);
                mob_faulty.SetCustomName(new TextObject("{=strQuestMainBehaviour003}Caravan Leader Vilken"));
                // With no new AI decisions, hold mode and the quest flag, the party stays where it
                // spawned.
                mob_faulty.Ai.SetDoNotMakeNewDecisions(true);
                mob_faulty.SetMoveModeHold();
                mob_faulty.SetPartyUsedByQuest(true);

                this.isGameStarted = true;
                // This stores where the spawned party stands, which is next to the player at the
                // start.
                playerBeginPosition = mob_faulty.Position2D;
            }
        }
        public static void ContinueGameButton()
        {
            CharacterObject character = CharacterObject.Find("story_caravan_master");
            // This filters settlements to the one whose StringId is "town_EW6" and takes a random
            // element of that list.
            Settlement settlement = Settlement.All.Where(x => x != null && x.StringId == "town_EW6").ToList().GetRandomElement();
            // The quest giver is the caravan master's hero, and the deadline is 100 years from
            // now.
            ZaltavoQuestFirst.zaltavoQuestFirst = new ZaltavoQuestFirst("ZaltavoSandBoxQuestFirst1", character.HeroObject, CampaignTime.YearsFromNow(100f), 2000, settlement);
            ZaltavoQuestFirst.zaltavoQuestFirst.StartQuest();
            // QuestState is set to 0 after StartQuest, so the quest begins in state 0.
            ZaltavoQuestFirst.zaltavoQuestFirst.QuestState = 0;
        }
        private void AbleBanishLandEvent()
        {
            // This runs weekly. It acts only once the banishment quest exists and its state is
            // above 2, for example state 3.
            if (QuestBanishLand.questBanishLand!= null && QuestBanishLand.questBanishLand.QuestState > 2)
            {
                TextObject text = new TextObject("{=strQuestMainBehaviour004}The power of Bracelet has recovered, you can enter The state of banishment.");
                InformationManager.DisplayMessage(new InformationMessage(string.Format(text.ToString(), Array.Empty<object>()), Colors.Green));
                // Nothing here resets this flag, so it stays true and the message repeats every
                // week while the condition holds.
                BaseOverhaul.GameData.CustomGameSetting.customGameSetting.IsAbleBanishLand = true;
            }
        }
        /// <summary>
        /// Saved through SyncData, so the opening runs only once per campaign.
        /// </summary>
        public bool isGameStarted = false;
        /// <summary>
        /// Not saved; this only carries the mission-end event to the next tick.
        /// </summary>
        public bool isFirstMissionEnd = false;
        /// <summary>
        /// Static, so all instances share it; it is saved through SyncData.
        /// </summary>
        public static Vec2 playerBeginPosition;
    }
}
