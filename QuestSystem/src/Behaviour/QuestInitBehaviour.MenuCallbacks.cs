/*
 * These are game-menu callbacks and scripted scenes for QuestInitBehaviour. Option conditions set
 * an icon and enable the option, and consequences switch menus or start fights. A staged fight
 * builds a temporary bandit party at the settlement gate and moves the player's troops aside with
 * ZaltavoTroopsCutCopy. It then restarts the player encounter against that party, sets
 * _isInitBattle and opens an alley-fight mission. When the encounter menu opens again, its init
 * sees the flag, finalizes the battle and calls a result method. That method restores the troops,
 * removes the enemy and activates a win or lose menu. Other encounter inits start or update a
 * normal battle and keep the hero above 20 hit points.
 */
using System;
using System.Linq;
using Helpers;
using PetSystem.PetManagment;
using ZenneLin.DialogBox.Core;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Party.PartyComponents;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;

namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// Queues fourteen dialog boxes that alternate between story_army_adviser and
        /// story_village_protecter, starting with the first. Only the last box has a callback,
        /// dialogBoxBanditXiangEnds, so the quest state and the conversation are tied to that box
        /// alone.
        /// </summary>
        public void BanditXiangButton()
        {
            CharacterObject banditChar = CharacterObject.Find("story_army_adviser");
            CharacterObject xiangChar = CharacterObject.Find("story_village_protecter");
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage066}Listen, Xiang and the people below. Put down your weapons and surrender. You are surrounded. Your life is in our hand."), 0, banditChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage067}Shut up,if you think you're such a tough guy,come and take my life!"), 0, xiangChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage068}Hahaha, Xiang, you are still like this. Don't let your brothers lose their lives for nothing."), 0, banditChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage069}Screw you, it's better to die than to be in the hands of you people!"), 0, xiangChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage070}That's right, but can't you remember my voice? Xiang"), 0, banditChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage071}Who cares who you are, huh? Is it Ki... Is that brother Lorin?"), 0, xiangChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage072}(Lorin asks everyone to put down their weapons and walk toward Xiang) Them who else can it be?"), 0, banditChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage073}How is this possible? Brother? It is really you. Did you...? It's all my fault, my fault, MY FAULT!"), 0, xiangChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage074}Well, many things can't be changed by you and me. It seems that you have grown up and matured."), 0, banditChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage075}What's going on? Why is brother Lorin here."), 0, xiangChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage076}(Lorin looks at you) he saved me from the Slavers. We built a base to fight Slavers. I told him to find you."), 0, banditChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage077}I see.Xiang knows.Xiang is willing to follow brother Lorin to kill those bastards."), 0, xiangChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage078}Well, thank you, brother. But one thing, not with me, but with him. I'll tell you your place in my plan, and then you can arrange the things."), 0, banditChar);
            DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkZaltavoVillageWiseSage079}No problem! Brother Lorin, don't worry, you can count on me."), 0, xiangChar, "", new Action<bool>(dialogBoxBanditXiangEnds));
        }

        /// <summary>
        /// Inside a settlement, this leaves and finishes the encounter at once. Outside one, if an
        /// encounter exists, it only sets LeaveEncounter for the encounter to act on. With no
        /// encounter at all it does nothing.
        /// </summary>
        private void ZaltavoKnightAccidentconsequence(MenuCallbackArgs args)
        {
            if (PlayerEncounter.InsideSettlement)
            {
                PlayerEncounter.LeaveSettlement();
                PlayerEncounter.Finish(true);
            }
            else if (PlayerEncounter.Current != null)
            {
                PlayerEncounter.LeaveEncounter = true;
            }
        }

        /// <summary>
        /// Opens the indoor mission Zaltavo_accident at the house_1 location of the current town,
        /// using the town's wall level. It reads Settlement.CurrentSettlement.Town, so it expects
        /// to be called from a town menu.
        /// </summary>
        private void ZaltavoKnightKillingconsequence(MenuCallbackArgs args)
        {
            int wallLevel = Settlement.CurrentSettlement.Town.GetWallLevel();
            CampaignMission.OpenIndoorMission("Zaltavo_accident", wallLevel, Settlement.CurrentSettlement.LocationComplex.GetLocationWithId("house_1"), null);
        }

        /// <summary>
        /// Opens a map conversation between the main hero and zaltavo_knight_derian. From there,
        /// that knight's dialog lines decide what happens next.
        /// </summary>
        private void ZaltavoKnightAfterAmbushconsequence(MenuCallbackArgs args)
        {
            CharacterObject hostCharacter = Hero.MainHero.CharacterObject;
            CharacterObject warningChar = CharacterObject.Find("zaltavo_knight_derian");
            ConversationCharacterData conversationCharacterData = new ConversationCharacterData(hostCharacter, null, false, false, false, false, false);
            ConversationCharacterData conversationCharacterData2 = new ConversationCharacterData(warningChar, null, false, false, false, false, false);
            CampaignMapConversation.OpenConversation(conversationCharacterData, conversationCharacterData2);
        }

        private void InitGameMenuEmpty(MenuCallbackArgs args)
        {
            args.MenuContext.SetBackgroundMeshName("wait_ambush");
        }

        /// <summary>
        /// The first ambush choice is disabled only while QuestMeetZaltavoKnight is in state 6. In
        /// any other state, including the 2 that the attack consequence sets, it stays enabled.
        /// </summary>
        private bool ZaltavoKnightAmbushChoice1(MenuCallbackArgs args)
        {
            args.optionLeaveType = GameMenuOption.LeaveType.Continue;
            bool enabled = true;
            if (QuestManager.QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == 6)
            {
                enabled = false;
            }
            return MenuHelper.SetOptionProperties(args, enabled, false, null);
        }

        /// <summary>
        /// The second ambush choice is always enabled.
        /// </summary>
        private bool ZaltavoKnightAmbushChoice2(MenuCallbackArgs args)
        {
            args.optionLeaveType = GameMenuOption.LeaveType.Continue;
            return MenuHelper.SetOptionProperties(args, true, false, null);
        }

        /// <summary>
        /// Switches to ZaltavoKnightAmbush1 without starting anything. The fight itself is started
        /// by ZaltavoKnight_encounter_attack_on_consequence.
        /// </summary>
        private void ZaltavoKnightAmbushDecision1(MenuCallbackArgs args)
        {
            GameMenu.SwitchToMenu("ZaltavoKnightAmbush1");
        }

        private void ZaltavoKnightAmbushDecision2(MenuCallbackArgs args)
        {
            GameMenu.SwitchToMenu("ZaltavoKnightAmbush2");
        }

        /// <summary>
        /// This runs every time the menu opens. _isInitBattle is true only after
        /// ZaltavoKnight_encounter_attack_on_consequence has started the alley fight, so the battle
        /// result is processed once, on the first opening after that mission, and the flag is then
        /// cleared. The winner is read before FinalizeBattle is called.
        /// </summary>
        private void ZaltavoKnight_encounter_on_init(MenuCallbackArgs args)
        {
            args.MenuContext.SetBackgroundMeshName("wait_ambush");
            if (_isInitBattle)
            {
                bool hasPlayerWon = PlayerEncounter.Battle.WinningSide == PlayerEncounter.Battle.PlayerSide;
                PlayerEncounter.Current.FinalizeBattle();
                PlayerEncounterResult(hasPlayerWon);
                _isInitBattle = false;
            }
        }

        /// <summary>
        /// Finishes the encounter and enters the settlement that was saved before Finish. It then
        /// removes every troop except the player character, which also drops any ally added for the
        /// fight, and copies the saved troops back. The saved list is cleared so the next
        /// ZaltavoTroopsCutCopy starts empty. The enemy party is removed only while it still has
        /// healthy members: with 2 of 5 bandits standing it is removed, but with all 5 down it is
        /// left as it is.
        /// </summary>
        private void PlayerEncounterResult(bool hasPlayerwonf)
        {
            Settlement currentSettlement = Settlement.CurrentSettlement;
            PlayerEncounter.Finish(true);
            EncounterManager.StartSettlementEncounter(MobileParty.MainParty, currentSettlement);
            PartyBase.MainParty.MemberRoster.RemoveIf((TroopRosterElement t) => !t.Character.IsPlayerCharacter);
            BaseOverhaul.GameData.ZaltavoExtensionDataMethod.ZaltavoTroopsCopyBack();
            BaseOverhaul.GameData.ZaltavoExtensionDataMethod.instance._TempPlayerTroops.Clear();
            if (_tempEnermy.MemberRoster.TotalHealthyCount > 0)
            {
                _tempEnermy.RemoveParty();
            }
            if (hasPlayerwonf)
            {
                GameMenu.ActivateGameMenu("ZaltavoKnightAfterAmbush1");
                return;
            }
            GameMenu.ActivateGameMenu("ZaltavoKnightAfterAmbush2");
        }

        private bool ZaltavoKnight_encounter_attack_on_condition(MenuCallbackArgs args)
        {
            args.optionLeaveType = GameMenuOption.LeaveType.HostileAction;
            bool enabled = true;
            return MenuHelper.SetOptionProperties(args, enabled, false, null);
        }

        /// <summary>
        /// Halves the hero's hit points using integer division, so 45 becomes 22. It then builds a
        /// bandit party of the looters clan at the town gate, clears its template troops so that
        /// exactly five story_desert_bandits_bandit remain, and ties the party to the current
        /// settlement if it has none.
        /// </summary>
        private void ZaltavoKnight_encounter_attack_on_consequence(MenuCallbackArgs args)
        {
            Hero.MainHero.HitPoints = Hero.MainHero.HitPoints / 2;
            int wallLevel = Settlement.CurrentSettlement.Town.GetWallLevel();
            MobileParty mobileParty = BanditPartyComponent.CreateBanditParty("testtest", (from x in Clan.All
                                                                                          where x.StringId == "looters"
                                                                                          select x).GetRandomElementInefficiently(), Hideout.All.GetRandomElement(), false);
            mobileParty.InitializeMobilePartyAtPosition(mobileParty.ActualClan.DefaultPartyTemplate, Settlement.CurrentSettlement.GatePosition, -1);
            mobileParty.MemberRoster.Clear();
            mobileParty.MemberRoster.AddToCounts(CharacterObject.Find("story_desert_bandits_bandit"), 5, false, 0, 0, true, -1);
            if (mobileParty.CurrentSettlement == null)
            {
                mobileParty.CurrentSettlement = Settlement.CurrentSettlement;
            }
            // ZaltavoTroopsCutCopy runs before zaltavo_knight_derian is added.
            // PlayerEncounterResult later removes every non-player troop before
            // ZaltavoTroopsCopyBack runs, so the knight does not stay in the party after the
            // fight.
            BaseOverhaul.GameData.ZaltavoExtensionDataMethod.ZaltavoTroopsCutCopy();
            PartyBase.MainParty.MemberRoster.AddToCounts(CharacterObject.Find("zaltavo_knight_derian"), 1, false, 0, 0, true, -1);
            _tempEnermy = mobileParty;
            // The encounter is restarted against the new party, and the menu and _isInitBattle are
            // set before the battle and the mission begin. This way, the menu init that runs after
            // the mission finds the flag.
            PlayerEncounter.RestartPlayerEncounter(MobileParty.MainParty.Party, mobileParty.Party, false);
            GameMenu.ActivateGameMenu("ZaltavoKnightAmbush1");
            _isInitBattle = true;
            PlayerEncounter.Current.ForceAlleyFight = true;
            PlayerEncounter.StartBattle();
            // The alley fight uses the scene of the town's center location at the town's current
            // wall level.
            CampaignMission.OpenAlleyFightMission(Settlement.CurrentSettlement.LocationComplex.GetLocationWithId("center").GetSceneName(wallLevel), wallLevel);
            QuestManager.QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState = 2;
        }

        /// <summary>
        /// If no battle exists yet, it initializes the encounter from the main party's existing map
        /// event, or otherwise starts a new battle. After that the encounter is updated. Hit points
        /// below 21 are raised to 21, so 5 becomes 21, while 21 or more is left unchanged.
        /// </summary>
        private void game_menu_encounter_on_init(MenuCallbackArgs args)
        {
            args.MenuContext.SetBackgroundMeshName("wait_ambush");
            if (PlayerEncounter.Battle == null)
            {
                if (MobileParty.MainParty.MapEvent != null)
                {
                    PlayerEncounter.Init();
                }
                else
                {
                    PlayerEncounter.StartBattle();
                }
            }
            PlayerEncounter.Update();
            if (Hero.MainHero.HitPoints < 21)
            {
                Hero.MainHero.HitPoints = 21;
            }
        }

        /// <summary>
        /// This starts the same way as game_menu_encounter_on_init. Then, with the slave quest in
        /// state 5, it ends the encounter early in either of two cases. The first is when the
        /// player has fewer than 2 healthy members or 20 or fewer hit points. The second is when a
        /// story_SlaveLeader_ party exists with no healthy members. Both inquiries run
        /// DespairMomentButton from either button.
        /// </summary>
        private void game_menu_encounter_on_init_speicallose(MenuCallbackArgs args)
        {
            args.MenuContext.SetBackgroundMeshName("wait_ambush");
            if (PlayerEncounter.Battle == null)
            {
                if (MobileParty.MainParty.MapEvent != null)
                {
                    PlayerEncounter.Init();
                }
                else
                {
                    PlayerEncounter.StartBattle();
                }
            }
            // Picks a random party whose id contains story_SlaveLeader_. When there is none, the
            // result is null and the second case is skipped.
            MobileParty xiangParty = (from x in MobileParty.All
                                      where x.StringId.Contains("story_SlaveLeader_")
                                      select x).GetRandomElementInefficiently<MobileParty>();
            // For example, 1 healthy member with 80 hit points triggers this case, and 3 members
            // with 20 hit points also triggers it. 3 members with 25 hit points does not.
            if (QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 5 && (MobileParty.MainParty.Party.NumberOfHealthyMembers < 2 || Hero.MainHero.HitPoints <= 20))
            {
                PlayerEncounter.Finish(true);
                TextObject CheckText = new TextObject("{=strQuestWindow056}The moment of despair", null);
                TextObject Stext = new TextObject("{=strQuestWindow057}You led your troops to fight against the slavers, but there were slaves troops everywhere. The soldiers beside you fell to the ground one by one. You try to cut down an enemy in front of you. Looking around, all of your troops are killed or injured and fall to the ground. Look back, some of the prisoners rescued were also injured by arrow rain. You came back to the zaltavo elder panting. Sally didn't pull out the arrow, but simply bandaged the wound to stop the blood.", null);
                TextObject text2 = new TextObject("{=strQuestWindow058}Talk to the elder", null);
                InquiryData data = new InquiryData(CheckText.ToString(), Stext.ToString(), true, false, text2.ToString(), text2.ToString(), new Action(DespairMomentButton), new Action(DespairMomentButton), "", 0f, null);
                InformationManager.ShowInquiry(data, true);
            }
            else if (QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 5 && xiangParty != null && xiangParty.Party.NumberOfHealthyMembers == 0)
            {
                PlayerEncounter.Finish(true);
                TextObject CheckText2 = new TextObject("{=strQuestWindow056}The moment of despair", null);
                TextObject Stext2 = new TextObject("{=strQuestWindow059}Even if you and your troops resist the first attack, but there were slaves troops everywhere. The soldiers beside you fell to the ground one by one. You try to cut down an enemy in front of you. Looking around, all of your troops are killed or injured and fall to the ground. Look back, some of the prisoners rescued were also injured by arrow rain. You came back to the zaltavo elder panting. Sally didn't pull out the arrow, but simply bandaged the wound to stop the blood.", null);
                TextObject text22 = new TextObject("{=strQuestWindow058}Talk to the elder", null);
                InquiryData data2 = new InquiryData(CheckText2.ToString(), Stext2.ToString(), true, false, text22.ToString(), text22.ToString(), new Action(DespairMomentButton), new Action(DespairMomentButton), "", 0f, null);
                InformationManager.ShowInquiry(data2, true);
            }
            // The hit-point floor still applies after the early Finish in either case.
            if (Hero.MainHero.HitPoints < 21)
            {
                Hero.MainHero.HitPoints = 21;
            }
        }

        /// <summary>
        /// This uses the same one-time flag handling as ZaltavoKnight_encounter_on_init, but passes
        /// the result to DreamBossPlayerEncounterResult.
        /// </summary>
        private void ZaltavoDreamBoss_encounter_on_init(MenuCallbackArgs args)
        {
            args.MenuContext.SetBackgroundMeshName("wait_ambush");
            if (_isInitBattle)
            {
                bool hasPlayerWon = PlayerEncounter.Battle.WinningSide == PlayerEncounter.Battle.PlayerSide;
                PlayerEncounter.Current.FinalizeBattle();
                DreamBossPlayerEncounterResult(hasPlayerWon);
                _isInitBattle = false;
            }
        }

        /// <summary>
        /// Runs the same restore steps as PlayerEncounterResult, then activates ZaltavoDreamBossWin
        /// or ZaltavoDreamBossLose.
        /// </summary>
        private void DreamBossPlayerEncounterResult(bool hasPlayerwonf)
        {
            Settlement currentSettlement = Settlement.CurrentSettlement;
            PlayerEncounter.Finish(true);
            EncounterManager.StartSettlementEncounter(MobileParty.MainParty, currentSettlement);
            PartyBase.MainParty.MemberRoster.RemoveIf((TroopRosterElement t) => !t.Character.IsPlayerCharacter);
            BaseOverhaul.GameData.ZaltavoExtensionDataMethod.ZaltavoTroopsCopyBack();
            BaseOverhaul.GameData.ZaltavoExtensionDataMethod.instance._TempPlayerTroops.Clear();
            if (_tempEnermy.MemberRoster.TotalHealthyCount > 0)
            {
                _tempEnermy.RemoveParty();
            }
            if (hasPlayerwonf)
            {
                GameMenu.ActivateGameMenu("ZaltavoDreamBossWin");
                return;
            }
            GameMenu.ActivateGameMenu("ZaltavoDreamBossLose");
        }
        /// <summary>
        /// Unlike the knight fight, this party belongs to the dark_wave_knight clan, is renamed
        /// Dark Demon and holds a single story_dreamland_darknight. The hero's hit points are not
        /// touched and no ally is added. The mission scene and level are fixed to empire_town_g and
        /// 3.
        /// </summary>
        private void ZaltavoDreamBoss_encounter_attack_on_consequence(MenuCallbackArgs args)
        {
            int wallLevel = 1;
            MobileParty mobileParty = BanditPartyComponent.CreateBanditParty("testtest", (from x in Clan.All
                                                                                          where x.StringId == "dark_wave_knight"
                                                                                          select x).GetRandomElementInefficiently(), Hideout.All.GetRandomElement(), false);
            mobileParty.InitializeMobilePartyAtPosition(mobileParty.ActualClan.DefaultPartyTemplate, Settlement.CurrentSettlement.GatePosition, -1);
            mobileParty.MemberRoster.Clear();
            mobileParty.SetCustomName(new TextObject("{=strQuestPartyName013}Dark Demon", null));
            mobileParty.MemberRoster.AddToCounts(CharacterObject.Find("story_dreamland_darknight"), 1, false, 0, 0, true, -1);
            if (mobileParty.CurrentSettlement == null)
            {
                mobileParty.CurrentSettlement = Settlement.CurrentSettlement;
            }
            BaseOverhaul.GameData.ZaltavoExtensionDataMethod.ZaltavoTroopsCutCopy();
            _tempEnermy = mobileParty;
            // This follows the same order as the knight fight: restart the encounter, activate the
            // menu, set the flag, start the battle, then open the mission. That lets
            // ZaltavoDreamBoss_encounter_on_init handle the result.
            PlayerEncounter.RestartPlayerEncounter(MobileParty.MainParty.Party, mobileParty.Party, false);
            GameMenu.ActivateGameMenu("ZaltavoDreamBoss001");
            _isInitBattle = true;
            PlayerEncounter.Current.ForceAlleyFight = true;
            PlayerEncounter.StartBattle();
            CampaignMission.OpenAlleyFightMission("empire_town_g", 3);
        }

        private bool ZaltavoDreamBossChoice1(MenuCallbackArgs args)
        {
            args.optionLeaveType = GameMenuOption.LeaveType.Continue;
            bool enabled = true;
            return MenuHelper.SetOptionProperties(args, enabled, false, null);
        }

        /// <summary>
        /// Finishes the encounter and enters the same settlement again, then sets the witch quest
        /// to 4. LocationEncounter is read from the settlement encounter that was just started, and
        /// it opens the settlment_witch_house mission.
        /// </summary>
        private void ZaltavoDreamBossconsequence(MenuCallbackArgs args)
        {
            Settlement currentSettlement = Settlement.CurrentSettlement;
            PlayerEncounter.Finish(true);
            EncounterManager.StartSettlementEncounter(MobileParty.MainParty, currentSettlement);
            QuestManager.QuestMysteriousWitch.questMysteriousWitch.QuestState = 4;
            PlayerEncounter.LocationEncounter.CreateAndOpenMissionController(LocationComplex.Current.GetLocationWithId("settlment_witch_house"), null, null, null);
        }

        /// <summary>
        /// Sets the slave quest to 5 before the standard attack. That is the state
        /// game_menu_encounter_on_init_speicallose checks to end the fight early.
        /// </summary>
        private void after_slaveleader_attack_on_consequence(MenuCallbackArgs args)
        {
            QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState = 5;
            MenuHelper.EncounterAttackConsequence(args);
        }

        /// <summary>
        /// The leave option is always enabled.
        /// </summary>
        private bool game_menu_encounter_leave_on_condition(MenuCallbackArgs args)
        {
            args.optionLeaveType = GameMenuOption.LeaveType.Leave;
            return MenuHelper.SetOptionProperties(args, true, false, null);
        }

        private bool game_menu_encounter_attack_on_condition(MenuCallbackArgs args)
        {
            args.optionLeaveType = GameMenuOption.LeaveType.HostileAction;
            bool enabled = true;
            return MenuHelper.SetOptionProperties(args, enabled, false, null);
        }

        private void game_menu_encounter_attack_on_consequence(MenuCallbackArgs args)
        {
            MenuHelper.EncounterAttackConsequence(args);
        }

        /// <summary>
        /// Opens the map conversation between the main hero and story_zaltavo_leader. Both despair
        /// inquiries use it for both of their buttons.
        /// </summary>
        public static void DespairMomentButton()
        {
            CharacterObject hostCharacter = Hero.MainHero.CharacterObject;
            CharacterObject warningChar = CharacterObject.Find("story_zaltavo_leader");
            ConversationCharacterData conversationCharacterData = new ConversationCharacterData(hostCharacter, null, false, false, false, false, false);
            ConversationCharacterData conversationCharacterData2 = new ConversationCharacterData(warningChar, null, false, false, false, false, false);
            CampaignMapConversation.OpenConversation(conversationCharacterData, conversationCharacterData2);
        }

        /// <summary>
        /// Does the same as petChooseCat, but for the dog. PlayerPet is replaced by the dog, while
        /// the list in PetBehaiour keeps every pet that was added before it.
        /// </summary>
        private void petChooseDog()
        {
            ItemObject raceItem = new ItemObject("dog");
            TextObject raceName = new TextObject("{=strQuestWindow060}Dog", null);
            PetsData.PlayerPet = new PetsData(raceName.ToString(), raceItem, 1);
            Campaign.Current.GetCampaignBehavior<PetSystem.Behaviour.PetBehaiour>().NewPetsData.AllPets.Add(PetsData.PlayerPet);
            TextObject UpdateMessage2 = new TextObject("{=strZaltavoInformationMessage030}You have obtained the spirit dog. You can enter the pet menu in the camping menu and press U key to manage it.", null);
            InformationManager.DisplayMessage(new InformationMessage(UpdateMessage2.ToString(), new Color(0f, 1f, 0f, 1f)));
        }
    }
}
