/*
 * Tracks a story quest in which the player is sent to free Sally's people, writing its journal
 * entries and, at one stage, opening a map conversation with her. The constructor logs the first
 * description, OnSaveSlavesQuestUpdated adds an entry or starts the conversation depending on
 * QuestState, and ZaltavoCompleteQuest or ZaltavoCancelQuest ends the quest. Descriptions are
 * built each time they are read, from the settlements nearest
 * QuestMainBehaviour.playerBeginPosition. The update method reads the state through the static
 * zaltavoQuestSaveSlaves field rather than through this instance.
 */
using System.Linq;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ComponentInterfaces;
using TaleWorlds.CampaignSystem.GameState;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Overlay;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Extensions;
using TaleWorlds.MountAndBlade;
using SettlementSelfBuild.Utils;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.Engine;
using TaleWorlds.ObjectSystem;
using TaleWorlds.SaveSystem;
using Helpers;
using QuestSystem.Behaviour;

namespace QuestSystem.QuestManager
{
    /// <summary>
    /// Help Sally save her people
    /// </summary>
    public class ZaltavoQuestSaveSlaves : QuestBase
    {
        /// <summary>
        /// Shared handle to the running quest. Nothing here assigns it, so it must be set before
        /// OnSaveSlavesQuestUpdated runs, since that method reads QuestState through it.
        /// </summary>
        public static ZaltavoQuestSaveSlaves zaltavoQuestSaveSlaves;
        public override TextObject Title
        {
            get
            {
                // The {=...} prefix is the localization key; the text after it is shown when no
                // translation exists.
                return new TextObject("{=strQuestName002}A Despairing Slave");
            }
        }

        /// <summary>
        /// The number identifies this property in save data, so the stage survives save and load.
        /// Changing the number would stop existing saves from restoring it.
        /// </summary>
        [SaveableProperty(1)]
        public int QuestState
        {
            get;
            set;
        }
        public override bool IsRemainingTimeHidden
        {
            get
            {
                // No remaining time is shown for this quest in the quest screen.
                return true;
            }
        }

        public override bool IsSpecialQuest
        {
            get
            {
                return true;
            }
        }
        //for loading existing saves of this quest. This quest is new added, I don't need to do anthing here. Leave it empty. But still necessary.
        protected override void InitializeQuestOnGameLoad()
        {
        }
        protected override void SetDialogs()
        {
        }
        // When you are creating a quest, all necessary steps are in this constructor.
        public ZaltavoQuestSaveSlaves(string questId, Hero questGiver, CampaignTime duration, int rewardGold, Settlement targetSettlement) : base(questId, questGiver, duration, rewardGold)
        {
            // Add log entry
            this.AddLog(SaveSlavesQuestText1);
        }
        //This is where we can set the var quest text/description
        private TextObject SaveSlavesQuestText1
        {
            get
            {
                Settlement findCastle = Helpers.SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition,
                            x => x != null && x.IsActive && x.IsVisible && x.IsCastle);
                // Keeps only active, visible towns. The nearest town's encyclopedia link is placed
                // between the two text pieces.
                Settlement findTown = Helpers.SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition,
                            x => x != null && x.IsActive && x.IsVisible && x.IsTown);

                TextObject textObject = new TextObject("{=strQuestDescription001}You accidently destroyed a warband belonging to the Slavers. The will most likely hunt you down for that. You released a slave girl nammed Sally, who claims her people can help you fight against the Slavers. Better go into the tavern ");
                TextObject textObject2 = new TextObject("{=strQuestDescription002} and see if Vilken knows anything about these Slavers.");
                // The pieces are joined as strings, so each TextObject is turned into its text
                // first and the result is wrapped in a new TextObject.
                TextObject finalText = new TextObject(textObject + "" + findTown.EncyclopediaLinkWithName + textObject2 + "");
                return finalText;
            }
        }
        public void OnSaveSlavesQuestUpdated()
        {
            // The two checks are independent: state 0 appends the next entry, state 1 opens the
            // conversation, and any other value does nothing. Calling twice with state 0 logs the
            // entry twice.
            if (zaltavoQuestSaveSlaves.QuestState == 0)
            {
                this.AddLog(SaveSlavesQuestTextUpdate);
            }
            if (zaltavoQuestSaveSlaves.QuestState == 1)
            {
                CharacterObject playerCharacter = Hero.MainHero.CharacterObject;
                CharacterObject npcCharacter = CharacterObject.Find("slave_sally");
                // The dress goes into Sally's body slot before the conversation opens, so she
                // appears wearing it. The change is made on her character's equipment, not on a
                // spawned agent.
                EquipmentElement newCloth = new EquipmentElement(TaleWorlds.ObjectSystem.MBObjectManager.Instance.GetObject<ItemObject>("burlap_sack_dress"));
                npcCharacter.Equipment.AddEquipmentToSlotWithoutAgent(EquipmentIndex.Body, newCloth);
                // Every "no" flag is false, so both characters are shown with horse, weapons,
                // armor, body and hair.
                ConversationCharacterData playerCharacterData = new ConversationCharacterData(playerCharacter, null, noHorse: false, noWeapon: false, noArmor: false, noBodyMesh: false, noHairMesh: false);
                ConversationCharacterData npcCharacterData = new ConversationCharacterData(npcCharacter, null, noHorse: false, noWeapon: false, noArmor: false, noBodyMesh: false, noHairMesh: false);
                CampaignMapConversation.OpenConversation(playerCharacterData, npcCharacterData);
            }
        }
        public void ZaltavoCancelQuest()
        {
            TextObject CancelMessage = new TextObject("{=strCancelQuestCommon}You cancelled the Quest");
            // Ends the quest as cancelled, with a fixed message.
            base.CompleteQuestWithCancel(CancelMessage);
        }
        public void ZaltavoCompleteQuest()
        {
            TextObject CompleMessage = new TextObject("{=strCompleteQuestCommon}You Completed the Quest");
            // The closing entry is logged before success is recorded, so it appears in the
            // finished quest's log.
            this.AddLog(SaveSlavesQuestText2);
            this.CompleteQuestWithSuccess();
        }
        private TextObject SaveSlavesQuestTextUpdate
        {
            get
            {
                // This search keeps only castles; the nearest castle's link is named as the place
                // where Sally's people are held.
                Settlement findTown = Helpers.SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition, 
                            x => x != null && x.IsActive && x.IsVisible && x.IsCastle);
                TextObject textObject = new TextObject("{=strQuestDescription003}Vilken told you that you have stired up a beehive. Those Slavers are a very powerful faction on this continent. If you want to stay alive, you must find a way to fight them. The slave girl Sally told you to go to ");
                TextObject textObject2 = new TextObject("{=strQuestDescription004} and save her people. They can help you fight the slavers.");
                TextObject finalText = new TextObject(textObject + findTown.EncyclopediaLinkWithName + textObject2 + "");
                return finalText;
            }
        }
        private TextObject SaveSlavesQuestText2
        {
            get
            {
                Settlement findTown = Helpers.SettlementHelper.FindNearestSettlementToPoint(QuestMainBehaviour.playerBeginPosition,
                            x => x != null && x.IsActive && x.IsVisible && x.IsCastle);
                TextObject textObject = new TextObject("{=strQuestDescription005}Mission completed! With the help of the Zaltavo Knights, you successfully rescued the Sikans from the Slavers's hand. Some choose to leave because they believe your party is too weak to protect them. The rest decide to view you as their new master. Their elder, Monnai, suggests you should find a location to establish your own settlement.");
                return textObject;
            }
        }
    }
}
