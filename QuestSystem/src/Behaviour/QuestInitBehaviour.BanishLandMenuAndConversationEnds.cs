/*
 * These are quest callbacks on QuestInitBehaviour. They grant the cat pet and run the banish-land
 * encounter menu, which moves that quest to state 2 and sends the party into the misty forest.
 * They also handle the end of conversations, choosing a branch by who was spoken to and by the
 * state of one of three quests. In the blue-ice branch a scripted series of dialog boxes is
 * queued, and dialogBoxEnds returns control to the player and advances the quest. The witch and
 * banish-land branches end the running mission and open a follow-up game menu.
 */
using System;
using System.Linq;
using Helpers;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using QuestSystem.QuestManager;
using static ZenneLin.DialogBox.Core.DialogBoxEvent;
using static PetSystem.PetManagment.PetsData;

namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Builds a pet record from the localized name "Cat" and a new ItemObject with the id
        /// "cat", and makes it the player's pet through the static PlayerPet from PetsData. It is
        /// then added to the AllPets list of the registered PetBehaiour. Each call adds another
        /// entry, even if a cat is already in the list.
        /// </summary>
        private void petChooseCat()
        {
            ItemObject item = new ItemObject("cat");
            TextObject text = new TextObject("{=strQuestWindow061}Cat");
            PlayerPet = new PetSystem.PetManagment.PetsData(text.ToString(), item, 1);

            Campaign.Current.GetCampaignBehavior<PetSystem.Behaviour.PetBehaiour>().NewPetsData.AllPets.Add(PlayerPet);
            TextObject info3 = new TextObject("{=strZaltavoInformationMessage031}You have obtained the spirit Cat. You can enter the pet menu in the camping menu and press U key to manage it.");
            InformationManager.DisplayMessage(new InformationMessage(info3.ToString(), new TaleWorlds.Library.Color(0f, 1f, 0f, 1f)));
        }
        private void ZaltavoBanishLand_encounter_on_init(MenuCallbackArgs args)
        {
            args.MenuContext.SetBackgroundMeshName("wait_ambush");
        }
        /// <summary>
        /// Shows the option with the recruit icon. The arguments to SetOptionProperties are fixed,
        /// so this option does not depend on any quest state.
        /// </summary>
        private bool ZaltavoBanishLand_encounter_attack_on_condition(MenuCallbackArgs args)
        {
            args.optionLeaveType = GameMenuOption.LeaveType.Recruit;
            bool isWaitDisabled = true;
            return MenuHelper.SetOptionProperties(args, isWaitDisabled, false, null);
        }
        /// <summary>
        /// The banish-land quest is set to state 2 and its update notifier runs before the menu is
        /// left. The current settlement is saved to a local before PlayerEncounter.Finish, so the
        /// new settlement encounter re-enters that same settlement. EnterMistyForest is called only
        /// after that.
        /// </summary>
        private void ZaltavoBanishLand_encounter_attack_on_consequence(MenuCallbackArgs args)
        {
            QuestBanishLand.questBanishLand.QuestState = 2;
            QuestBanishLand.questBanishLand.OnZaltavoQuestUpdated();
            GameMenu.ExitToLast();
            var settlementLo = Settlement.CurrentSettlement;
            PlayerEncounter.Finish(true);
            EncounterManager.StartSettlementEncounter(MobileParty.MainParty, settlementLo);
            ZenneLin.MistyForest.Behaviors.cs.EnterMistyForest();
        }
        /// <summary>
        /// The three quests are checked in a fixed order, and at most one branch runs, because each
        /// matching branch returns. A branch needs three things: the quest object exists, the quest
        /// is in one exact state, and the partner's StringId contains a given fragment. Because
        /// Contains is used, any character whose id includes the fragment matches.
        /// </summary>
        private void OnConversationEnded(CharacterObject obj)
        {
            QuestSystem.QuestManager.QuestBlueIce questBlueIce = QuestSystem.QuestManager.QuestBlueIce.questBlueIce;
            if (questBlueIce != null && questBlueIce.QuestState == 6 && obj != null && obj.StringId.Contains("story_questnight_boy"))
            {
                // State 7 is set before the boxes are queued. A later conversation end with the
                // same character therefore finds state 7, not 6, and the ritual does not play
                // again. dialogBoxEnds also checks for exactly 7.
                QuestSystem.QuestManager.QuestBlueIce.questBlueIce.QuestState = 7;
                // The player's agent is handed to AI while the scripted boxes play. dialogBoxEnds
                // hands it back.
                Agent.Main.Controller = Agent.ControllerType.AI;
                CharacterObject item = CharacterObject.Find("story_questnight_girl");
                CharacterObject ghost = CharacterObject.Find("zaltavo_villager_adult_female_001");
                MatrixFrame Frame_girl = MatrixFrame.Identity;
                Vec3 vec3 = new Vec3(361f, 251f, 5.24f, -1f);
                Frame_girl.origin = vec3;
                // The hero is turned toward this fixed scene position.
                Agent.Main.SetLookToPointOfInterest(vec3);
                // Six boxes are queued, spoken by the boy, the girl and the villager ghost, and
                // each has dialogBoxEnds as its callback. Only the first callback that finds state
                // 7 does anything, because it moves the quest on to 13.
                AddDialogBox(new TextObject("{=strTalkZaltavoSettlementWarmNaive031}In the chaos of light and darkness, in the flame of hope and hopeless, in the great wheel of decay and greatness, in the circle of good and evil, hear the call of your sons and daughters, great mother Ryenus!"), 0, obj, "", new Action<bool>(this.dialogBoxEnds));
                AddDialogBox(new TextObject("{=strTalkZaltavoSettlementWarmNaive032}In from your warm embrace, wake from the endless slumber!"), 0, obj, "", new Action<bool>(this.dialogBoxEnds));
                AddDialogBox(new TextObject("{=strTalkZaltavoSettlementWarmNaive033}Mama! (As Navi finish his spell, the shape of a woman emerged from the statue, Icey rushed to the woman and hug her with tears in her eyes.)"), 0, item, "", new Action<bool>(this.dialogBoxEnds));
                AddDialogBox(new TextObject("{=strTalkZaltavoSettlementWarmNaive034}(Icey's mother talked with her for a while, suddenly the woman stand up) Thank you, strange, may the light of the mother god be with you. (then the woman disappeared)"), 0, ghost, "", new Action<bool>(this.dialogBoxEnds));
                AddDialogBox(new TextObject("{=strTalkZaltavoSettlementWarmNaive035}Mama!"), 0, item, "", new Action<bool>(this.dialogBoxEnds));
                AddDialogBox(new TextObject("{=strTalkZaltavoSettlementWarmNaive036}The ritual is over, you can keep the statue, It may help you in the future."), 0, obj, "", new Action<bool>(this.dialogBoxEnds));
                return;
            }
            QuestSystem.QuestManager.QuestMysteriousWitch questMysteriousWitch = QuestSystem.QuestManager.QuestMysteriousWitch.questMysteriousWitch;
            if (questMysteriousWitch != null && questMysteriousWitch.QuestState == 3 && obj != null && obj.StringId.Contains("story_witch"))
            {
                // In witch state 3, the mission is ended before ZaltavoDreamBoss001 is activated.
                // The dream-boss attack consequence activates that same menu again.
                Mission.Current.EndMission();
                GameMenu.ActivateGameMenu("ZaltavoDreamBoss001");
                return;
            }
            QuestSystem.QuestManager.QuestBanishLand questBanishLand = QuestSystem.QuestManager.QuestBanishLand.questBanishLand;
            if (questBanishLand != null && questBanishLand.QuestState == 1 && obj != null && obj.StringId.Contains("story_elin_leader"))
            {
                // In banish-land state 1, talking to the elin leader ends the mission and opens
                // SaveElinBanishLandMenu. The consequence of that menu's attack option then moves
                // the quest to state 2.
                Mission.Current.EndMission();
                GameMenu.ActivateGameMenu("SaveElinBanishLandMenu");
            }
        }
        /// <summary>
        /// This is the callback of the last box queued by BanditXiangButton. It sets the bandit
        /// quest to state 4 and opens a map conversation between the main hero and
        /// story_village_protecter, so that character's dialog lines take over. IsComplete is not
        /// read.
        /// </summary>
        private void dialogBoxBanditXiangEnds(bool IsComplete)
        {
            QuestSystem.QuestManager.QuestBanditXiang.questBanditXiang.QuestState = 4;
            CharacterObject characterObject = Hero.MainHero.CharacterObject;
            CharacterObject characterObject2 = CharacterObject.Find("story_village_protecter");
            ConversationCharacterData playerCharacterData = new ConversationCharacterData(characterObject, null, false, false, false, false, false);
            ConversationCharacterData bocharacter2d = new ConversationCharacterData(characterObject2, null, false, false, false, false, false);
            CampaignMapConversation.OpenConversation(playerCharacterData, bocharacter2d);
        }
        /// <summary>
        /// This only acts while the blue-ice quest is in state 7, which OnConversationEnded sets.
        /// Moving to 13 gives back the control that was given to AI and turns all later callbacks
        /// from the same series into no-ops.
        /// </summary>
        private void dialogBoxEnds(bool IsComplete)
        {
            if (QuestSystem.QuestManager.QuestBlueIce.questBlueIce.QuestState == 7)
            {
                Agent.Main.Controller = Agent.ControllerType.Player;
                QuestSystem.QuestManager.QuestBlueIce.questBlueIce.QuestState = 13;
                QuestSystem.QuestManager.QuestBlueIce.questBlueIce.OnBlueIceQuestUpdated();
            }
        }
    }
}
