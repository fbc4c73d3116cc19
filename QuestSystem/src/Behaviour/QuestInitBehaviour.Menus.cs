/*
 * Registers the quest system's custom game menus and options with the campaign starter, plus small
 * helpers that those options share. Most battle menus follow one pattern: an encounter-overlay
 * menu with an attack option wired to the shared encounter attack callbacks, and a leave option
 * that ends the encounter. Story menus lead into each other through their consequences. The
 * village defence sequence loops back on itself through GameMenu.SwitchToMenu until the one route
 * that moves on is chosen. Settlement menus get one option per location through
 * AddZaltavoLocationOption, each shown only when the current location complex holds that location,
 * and all of them share one leave condition and consequence pair. AddSlaveLeaderAmbushMenu has to
 * run before any of these menu ids is opened, since a menu or option exists only once it is
 * registered here.
 */
using BaseOverhaul.GameData;
using QuestSystem.QuestManager;
using SandBox.View.Map;
using System;
using System.Linq;
using ZenneLin.MistyForest.Behaviors;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CampaignBehaviors;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Overlay;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.SaveSystem;
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using Path = System.IO.Path;
using static TaleWorlds.CampaignSystem.Overlay.GameOverlays;
namespace QuestSystem.Behaviour
{
    public partial class QuestInitBehaviour : CampaignBehaviorBase
    {
        //掠奴人队副目标的营地事件
        public void AddSlaveLeaderAmbushMenu(CampaignGameStarter campaignGameStarter)
        {
            // Menu text uses the TextObject "{=key}fallback" form: the key selects a localized
            // string, and the English after it is shown when no translation exists. This menu and
            // the other encounter menus pass MenuOverlayType.Encounter, use
            // game_menu_encounter_on_init as the init callback and set no related object.
            campaignGameStarter.AddGameMenu("ZaltavoBanditParty", "{=strQuestMenu001}You sneak around the enemy camp with your troops. Looks like the patrol around the camp haven't notice you for now, It's the right moment to strke!", game_menu_encounter_on_init, overlay_type: MenuOverlayType.Encounter, menu_flags: GameMenu.MenuFlags.none, null);
            // The arguments after the consequence are isLeave (false), index (-1, appended after
            // existing options) and isRepeatable (false). This exact condition and consequence
            // pair is reused by every encounter menu here that offers a plain attack.
            campaignGameStarter.AddGameMenuOption("ZaltavoBanditParty", "attack", "{=strQuestMenu002}Start battle!", game_menu_encounter_attack_on_condition, game_menu_encounter_attack_on_consequence, false, -1, false);
            // Leave option pattern used by each encounter menu: the condition always returns true,
            // and the true isLeave argument plus LeaveType.Leave mark it as the exit. Its
            // consequence is the library's MenuHelper.EncounterLeaveConsequence, not a
            // quest-specific handler.
            campaignGameStarter.AddGameMenuOption("ZaltavoBanditParty", "leave", "{=strQuestMenu003}Leave for now.", (MenuCallbackArgs args) =>
            {
                // The leave type is assigned inside the condition, so it is set again every time
                // the condition is evaluated.
                args.optionLeaveType = GameMenuOption.LeaveType.Leave;
                return true;
            }, Helpers.MenuHelper.EncounterLeaveConsequence, true, -1, false);

            // Same encounter layout as ZaltavoBanditParty; only the menu id and texts differ.
            // Which of the two menus opens depends on whatever code switches to it.
            campaignGameStarter.AddGameMenu("ZaltavoBanditLeaderParty", "{=strQuestMenu004}You clear the enemy near the camp. Vilken tell you If you are ready, You can launch an attack to the bandits attacked you that night.", game_menu_encounter_on_init, overlay_type: MenuOverlayType.Encounter, menu_flags: GameMenu.MenuFlags.none, null);
            campaignGameStarter.AddGameMenuOption("ZaltavoBanditLeaderParty", "attack", "{=strQuestMenu005}Attack!", game_menu_encounter_attack_on_condition, game_menu_encounter_attack_on_consequence, false, -1, false);
            campaignGameStarter.AddGameMenuOption("ZaltavoBanditLeaderParty", "leave", "{=strQuestMenu006}Leave for now.", (MenuCallbackArgs args) =>
            {
                args.optionLeaveType = GameMenuOption.LeaveType.Leave;
                return true;
            }, Helpers.MenuHelper.EncounterLeaveConsequence, true, -1, false);

            //奴隶猎人副目标菜单设置
            campaignGameStarter.AddGameMenu("SlaveBanditFighter", "{=strQuestMenu007}You and Sally found the camp of the slavers, seems like they are holding their prisoners here. This is an important outpost for the slavers, you noticed many soliders and guards are moving in the camp, this will be tough.", game_menu_encounter_on_init, overlay_type: MenuOverlayType.Encounter, menu_flags: GameMenu.MenuFlags.none, null);
            // SlaveBanditFighter uses the shared attack and leave pair. Its option keys
            // strQuestMenu008 and strQuestMenu009 are reused by SaveElinDaughterMenu and
            // SpecialClanEncounterMenu, so one translation entry serves all three menus.
            campaignGameStarter.AddGameMenuOption("SlaveBanditFighter", "attack", "{=strQuestMenu008}Attack!", game_menu_encounter_attack_on_condition, game_menu_encounter_attack_on_consequence, false, -1, false);
            campaignGameStarter.AddGameMenuOption("SlaveBanditFighter", "leave", "{=strQuestMenu009}Leave for now.", (MenuCallbackArgs args) =>
            {
                args.optionLeaveType = GameMenuOption.LeaveType.Leave;
                return true;
            }, Helpers.MenuHelper.EncounterLeaveConsequence, true, -1, false);

            //掠奴人队计划阿勉伏击的菜单设置
            campaignGameStarter.AddGameMenu("SlaveLeaderAmbush", "{=strQuestMenu010}You are ambushed! slavers everywhere, you must fight!", game_menu_encounter_on_init_speicallose, overlay_type: MenuOverlayType.Encounter, menu_flags: GameMenu.MenuFlags.none, null);
            // SlaveLeaderAmbush has its own init, game_menu_encounter_on_init_speicallose, and
            // gets only this attack option with no leave option, so the player cannot walk away.
            // The battle goes through after_slaveleader_attack_on_consequence instead of the
            // shared attack consequence.
            campaignGameStarter.AddGameMenuOption("SlaveLeaderAmbush", "attack", "{=strQuestMenu011}Fight for your life!", game_menu_encounter_attack_on_condition, after_slaveleader_attack_on_consequence, false, -1, false);

            campaignGameStarter.AddGameMenu("TraderSlaveChaser", "{=strQuestMenu012}You followed Derian out of the tavern. Derian seemed to walk along the street with you casually. In fact, he observed every movement around. After turn two corners, you also obviously feel that someone is following you. Derian motioned you to follow him. Just as you two walked into the market, a child suddenly scattered a bucket of fruit on the ground in front of you.", game_menu_encounter_on_init, overlay_type: MenuOverlayType.Encounter, menu_flags: GameMenu.MenuFlags.none, null);
            // TraderSlaveChaser uses the standard encounter layout of attack plus leave.
            campaignGameStarter.AddGameMenuOption("TraderSlaveChaser", "attack", "{=strQuestMenu013}Fight!", game_menu_encounter_attack_on_condition, game_menu_encounter_attack_on_consequence, false, -1, false);
            campaignGameStarter.AddGameMenuOption("TraderSlaveChaser", "leave", "{=strQuestMenu014}Leave for now.", (MenuCallbackArgs args) =>
            {
                args.optionLeaveType = GameMenuOption.LeaveType.Leave;
                return true;
            }, Helpers.MenuHelper.EncounterLeaveConsequence, true, -1, false);

            //Derian副目标的伏击战菜单
            campaignGameStarter.AddGameMenu("ZaltavoKnightAccident", "{=strQuestMenu015}You followed Derian out of the tavern. Derian seemed to walk along the street with you casually. In fact, he observed every movement around. After turn two corners, you also obviously feel that someone is following you. Derian motioned you to follow him. Just as you two walked into the market, a child suddenly scattered a bucket of fruit on the ground in front of you.", InitGameMenuEmpty, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            // ZaltavoKnightAccident is registered with InitGameMenuEmpty and no overlay, so it is
            // a story choice and not an encounter. Each option has its own condition and
            // consequence pair (Choice1 with Decision1, Choice2 with Decision2), which lets the
            // two branches lead to different follow-up menus.
            campaignGameStarter.AddGameMenuOption("ZaltavoKnightAccident", "attack1", "{=strQuestMenu016}Give Derian a signal, let him examine what happened.", ZaltavoKnightAmbushChoice1, ZaltavoKnightAmbushDecision1, false, -1, false);
            campaignGameStarter.AddGameMenuOption("ZaltavoKnightAccident", "attack2", "{=strQuestMenu017}Help the kid to pick up the fruits.", ZaltavoKnightAmbushChoice2, ZaltavoKnightAmbushDecision2, false, -1, false);

            // Both ambush menus share ZaltavoKnight_encounter_on_init, the same attack callbacks
            // and the same option key strQuestMenu019. Only the narrative differs, so the fight is
            // set up the same way whichever branch the player took.
            campaignGameStarter.AddGameMenu("ZaltavoKnightAmbush1", "{=strQuestMenu018}Derian nodded to you silently, and seemed to walk towards the scattered fruits on the ground with ease. His cold eyes revealed his real state at the moment, like a flying eagle, looking around at everything. Derian bent down and picked up two apples and oranges. Nothing happened. Just as he bent down to pick up the third fruit, a figure flashed out and stab him with a dagger. Derian had already made preparations. He blocked the attack with the apple in his hand. Before the figure pulled out the stucked dagger , Derian drew the dagger from his waist with his right hand, stab it into the attacker's throat. The people around immediately scattered and fled. You run to Derian and ask If he was hurt. Derian raises the apple with attacker's dagger. Then he signals you to prepare for a fight. The people who follow him have come.", ZaltavoKnight_encounter_on_init, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            campaignGameStarter.AddGameMenuOption("ZaltavoKnightAmbush1", "attack", "{=strQuestMenu019}Fight!", ZaltavoKnight_encounter_attack_on_condition, ZaltavoKnight_encounter_attack_on_consequence, false, -1, false);

            campaignGameStarter.AddGameMenu("ZaltavoKnightAmbush2", "{=strQuestMenu020}You look around and there seems to be nothing abnormal. You carefully pick up a few fruits in front of you. Just as you bent down to pick up an orange, a figure suddenly flashed out of the shadow. Even if you were ready, his dagger stabbed you on your left shoulder. You also drew out a dagger from your waist with your right hand, and stab it into his neck. Derian rushed to you. His looks a little worried, but he told you not to mind the dagger on your left shoulder for now. More attackers appeared!", ZaltavoKnight_encounter_on_init, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            campaignGameStarter.AddGameMenuOption("ZaltavoKnightAmbush2", "attack", "{=strQuestMenu019}Fight!", ZaltavoKnight_encounter_attack_on_condition, ZaltavoKnight_encounter_attack_on_consequence, false, -1, false);

            campaignGameStarter.AddGameMenu("ZaltavoKnightAfterAmbush1", "{=strQuestMenu021}You managed to defeat all the attackers with the help of Derian. You thanked him and told him your purpose and wish he can answer your question about the letter.", InitGameMenuEmpty, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            // Both after-ambush menus use ZaltavoKnightAmbushChoice1 as the condition and
            // ZaltavoKnightAfterAmbushconsequence as the result. Either way the story continues to
            // the same next step; only the text reflects how the fight went.
            campaignGameStarter.AddGameMenuOption("ZaltavoKnightAfterAmbush1", "continue", "{=strQuestMenu022}Continue.", ZaltavoKnightAmbushChoice1, ZaltavoKnightAfterAmbushconsequence, false, -1, false);

            campaignGameStarter.AddGameMenu("ZaltavoKnightAfterAmbush2", "{=strQuestMenu023}You were knocked out by the attackers, but Derian finally defeated them. After a while, you woke up. After that, you expressed your intention to Derian and hoped that he could answer your questions about this letter and help the sikans.", InitGameMenuEmpty, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            campaignGameStarter.AddGameMenuOption("ZaltavoKnightAfterAmbush2", "continue", "{=strQuestMenu024}Continue.", ZaltavoKnightAmbushChoice1, ZaltavoKnightAfterAmbushconsequence, false, -1, false);

            campaignGameStarter.AddGameMenu("ZaltavoKnightKilling", "{=strQuestMenu025}You followed Derian through the city, through an alley, and came to a place surrounded by houses. Derian came to the only door. He knocked on the door according to a specific rhythm. You remember it down in your heart. There was no response. You and Derian looked at each other, and then saw that the door handle seemed to be askew. Derian pushed it gently, and the door opened. He rushed in.", InitGameMenuEmpty, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            // The "Get in" option reuses ZaltavoKnightAmbushChoice1 as its condition, the same
            // check used by the continue options above.
            campaignGameStarter.AddGameMenuOption("ZaltavoKnightKilling", "continue", "{=strQuestMenu026}Get in.", ZaltavoKnightAmbushChoice1, ZaltavoKnightKillingconsequence, false, -1, false);
            campaignGameStarter.AddGameMenuOption("ZaltavoKnightKilling", "leave", "{=strQuestMenu027}Leave.", (MenuCallbackArgs args) =>
            {
                args.optionLeaveType = GameMenuOption.LeaveType.Leave;
                // The leave option is offered only once this static quest instance has reached
                // QuestFinishedFailed. In every other state the condition returns false and the
                // option is not offered, which leaves "Get in" as the way forward. Leaving runs
                // ZaltavoKnightAccidentconsequence and not the encounter leave helper.
                if (QuestSystem.QuestManager.QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == QuestState.QuestFinishedFailed)
                {
                    return true;
                }
                return false;
            }, ZaltavoKnightAccidentconsequence, true, -1, false);

            // Village defence sequence: three menus with a null init whose options pass no
            // condition delegate, so nothing in this code gates them. A wrong choice shows a
            // message, may cost gold, and switches back to a menu in the chain. Only retreating
            // into the valley leaves the loop.
            campaignGameStarter.AddGameMenu("ZaltavoVillageProtecterMenu", "{=strQuestMenu028}Xiang's army is out of sight. Even so, you can only follow Lorin's plan. hope his plan will work.",
           null, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            campaignGameStarter.AddGameMenuOption("ZaltavoVillageProtecterMenu", "ZaltavoVillageProtecterMenu_1", "{=strQuestMenu029}You decide to charge Xiang's troops fearlessly.",
                null, x =>
                {
                    // ChangeHeroGold(-1000) is applied each time this option is picked. Because
                    // the consequence switches back to this same menu, choosing it three times in
                    // a row costs 3000.
                    Hero.MainHero.ChangeHeroGold(-1000);
                    TextObject t = new TextObject("{=strQuestMenu030}As you charged fearlessly, the enemy troops easily surrounded your men. Instead of taking your men's lives, they asked for ransom. Facing the enemy, you could only attack again. Lost 1000 dinars.");
                    InformationManager.DisplayMessage(new InformationMessage(t.ToString(), Colors.Green));
                    // Switching to the menu that is already open shows it again, so the player is
                    // asked the same question once more.
                    GameMenu.SwitchToMenu("ZaltavoVillageProtecterMenu");
                }, false, -1, false);
            campaignGameStarter.AddGameMenuOption("ZaltavoVillageProtecterMenu", "ZaltavoVillageProtecterMenu_2", "{=strQuestMenu031}You decide to attack and ready to retreat at any time.",
                null, x =>
                {
                    TextObject t = new TextObject("{=strQuestMenu032}In the face of a large number of enemies, even if you do not charge in, your attack will not have a good effect.");
                    InformationManager.DisplayMessage(new InformationMessage(t.ToString(), Colors.Green));
                    // This is the only option that moves forward from the first menu, and it costs
                    // no gold.
                    GameMenu.SwitchToMenu("ZaltavoVillageProtecterMenu2");
                }, false, -1, false);
            campaignGameStarter.AddGameMenuOption("ZaltavoVillageProtecterMenu", "ZaltavoVillageProtecterMenu_3", "{=strQuestMenu033}You decide to attack without plan.",
                null, x =>
                {
                    Hero.MainHero.ChangeHeroGold(-1000);
                    TextObject t = new TextObject("{=strQuestMenu034}With your unplanned attack, the enemy's large forces easily surrounded your men. Instead of taking your men's lives, they asked for a ransom. Facing the enemy,you could only attack again. Lost 1000 dinars.");
                    InformationManager.DisplayMessage(new InformationMessage(t.ToString(), Colors.Green));
                    GameMenu.SwitchToMenu("ZaltavoVillageProtecterMenu");
                }, false, -1, false);
            campaignGameStarter.AddGameMenu("ZaltavoVillageProtecterMenu2", "{=strQuestMenu035}There are too many of Xiang's troops, your attack has no effect. what is your next step?",
          null, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            campaignGameStarter.AddGameMenuOption("ZaltavoVillageProtecterMenu2", "ZaltavoVillageProtecterMenu2_1", "{=strQuestMenu036}Retreat Now!",
                null, x =>
                {
                    TextObject t = new TextObject("{=strQuestMenu037}Your retreat immediately provoked their pursuit.");
                    InformationManager.DisplayMessage(new InformationMessage(t.ToString(), Colors.Green));
                    // Retreating is the only option that moves forward from the second menu. The
                    // other two options each charge 1000 and switch back here.
                    GameMenu.SwitchToMenu("ZaltavoVillageProtecterMenu3");
                }, false, -1, false);
            campaignGameStarter.AddGameMenuOption("ZaltavoVillageProtecterMenu2", "ZaltavoVillageProtecterMenu2_2", "{=strQuestMenu038}Keep attacking!",
                null, x =>
                {
                    Hero.MainHero.ChangeHeroGold(-1000);
                    TextObject t = new TextObject("{=strQuestMenu039}In this situation, continuing to attack will only lead to your men being captured. You have to pay ransom. Lost 1000 Dinars.");
                    InformationManager.DisplayMessage(new InformationMessage(t.ToString(), Colors.Green));
                    GameMenu.SwitchToMenu("ZaltavoVillageProtecterMenu2");
                }, false, -1, false);
            campaignGameStarter.AddGameMenuOption("ZaltavoVillageProtecterMenu2", "ZaltavoVillageProtecterMenu2_3", "{=strQuestMenu040}Hold the line.",
                null, x =>
                {
                    Hero.MainHero.ChangeHeroGold(-1000);
                    TextObject t = new TextObject("{=strQuestMenu041}In this situation, maintaining  defense  will only lead to your men being captured. You have to pay ransom. Lost 1000 Dinars.");
                    InformationManager.DisplayMessage(new InformationMessage(t.ToString(), Colors.Green));
                    GameMenu.SwitchToMenu("ZaltavoVillageProtecterMenu2");
                }, false, -1, false);
            campaignGameStarter.AddGameMenu("ZaltavoVillageProtecterMenu3", "{=strQuestMenu042}With the enemy on your tail, you can retreat in several directions. You will...",
          null, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            campaignGameStarter.AddGameMenuOption("ZaltavoVillageProtecterMenu3", "ZaltavoVillageProtecterMenu3_1", "{=strQuestMenu043}retreat to the mountains.",
                null, x =>
                {
                    // Three of the four retreat directions charge 1000 and switch back to this
                    // menu; the texts differ only in the named direction.
                    Hero.MainHero.ChangeHeroGold(-1000);
                    TextObject t = new TextObject("{=strQuestMenu044}There was no supporting force in the direction you fled. You lost 1000 dinars and returned to the starting point.");
                    InformationManager.DisplayMessage(new InformationMessage(t.ToString(), Colors.Green));
                    GameMenu.SwitchToMenu("ZaltavoVillageProtecterMenu3");
                }, false, -1, false);
            campaignGameStarter.AddGameMenuOption("ZaltavoVillageProtecterMenu3", "ZaltavoVillageProtecterMenu3_2", "{=strQuestMenu045}retreat to the plain.",
                null, x =>
                {
                    Hero.MainHero.ChangeHeroGold(-1000);
                    TextObject t = new TextObject("{=strQuestMenu046}There was no supporting force in the direction you fled. You lost 1000 dinars and returned to the starting point.");
                    InformationManager.DisplayMessage(new InformationMessage(t.ToString(), Colors.Green));
                    GameMenu.SwitchToMenu("ZaltavoVillageProtecterMenu3");
                }, false, -1, false);
            campaignGameStarter.AddGameMenuOption("ZaltavoVillageProtecterMenu3", "ZaltavoVillageProtecterMenu3_3", "{=strQuestMenu047}retreat to the depths of the forest.",
                null, x =>
                {
                    Hero.MainHero.ChangeHeroGold(-1000);
                    TextObject t = new TextObject("{=strQuestMenu048}There was no supporting force in the direction you fled. You lost 1000 dinars and returned to the starting point.");
                    InformationManager.DisplayMessage(new InformationMessage(t.ToString(), Colors.Green));
                    GameMenu.SwitchToMenu("ZaltavoVillageProtecterMenu3");
                }, false, -1, false);
            // Only the valley ends the sequence. The cheapest route is option _2 in the first
            // menu, _1 in the second and _4 in the third, which reaches ZaltavoStopEvent with no
            // gold lost. One wrong pick in each menu along that route adds 3000.
            campaignGameStarter.AddGameMenuOption("ZaltavoVillageProtecterMenu3", "ZaltavoVillageProtecterMenu3_4", "{=strQuestMenu049}retreat to the depths of the valley.",
                null, x =>
                {
                    // The menu switches to ZaltavoStopEvent before the popup is built, so the
                    // popup appears over the new menu and the retreat options are already gone.
                    GameMenu.SwitchToMenu("ZaltavoStopEvent");
                    TextObject t1 = new TextObject("{=strQuestWindow053}Ambush In the Valley");
                    TextObject t2 = new TextObject("{=strQuestWindow054}As your troops cross the valley, Xiang's troops rush in, with Xiang himself on the front. However, before they rushed out of the canyon, countless boulders rolled down the mountains on both sides of the Valley, blocking their way back and out. Lorin stood at the top of the valley, surrounded by a large group of crossbows and bowmen with their bows and crossbows ready to shoot.");
                    TextObject t3 = new TextObject("{=strQuestWindow055}Attack");
                    TextObject t4 = new TextObject("{=strQuestWindow055}Attack");
                    // InquiryData takes title, text, then flags for showing the affirmative (true)
                    // and negative (false) buttons, so only one button appears. Both button
                    // actions are BanditXiangButton, so closing the popup always runs that method.
                    InquiryData data = new InquiryData(t1.ToString(), t2.ToString(), true, false, t3.ToString(), t4.ToString(),
                      new Action(BanditXiangButton), new Action(BanditXiangButton), "");

                    // The second argument to ShowInquiry is the pause flag, passed as true here.
                    InformationManager.ShowInquiry(data, true);
                }, true, -1, false);
            // ZaltavoStopEvent gets no options and no init here; it only carries the text shown
            // after the valley ambush popup.
            campaignGameStarter.AddGameMenu("ZaltavoStopEvent", "{=strQuestMenu060}You successfully lured Xiang Chuba's troops into the canyon, and Lorin also successfully enclosed Xiang Chuba's troops in the canyon.",
          null, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);

            //Elin副目标终局
            campaignGameStarter.AddGameMenu("ZaltavoElinScoutStopEvent", "{=strQuestMenu061}Derian asked you to camp here and rest your troops.", ZaltavoBanishLand_encounter_on_init, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);

            //Elin副目标梦境边界
            campaignGameStarter.AddGameMenu("ZaltavoDreamBoss001", "{=strQuestMenu050}You can see many different sceneries in turn, which seem to be all regions of Zaltavo Land continent. You also see all kinds of people around you. Finally, you see a man in black armor standing in the distance, as if he was going to attack you!", ZaltavoDreamBoss_encounter_on_init, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            // ZaltavoDreamBoss001 reuses the knight encounter's attack condition but routes the
            // battle through its own ZaltavoDreamBoss_encounter_attack_on_consequence. Its init,
            // ZaltavoDreamBoss_encounter_on_init, is also specific to this menu.
            campaignGameStarter.AddGameMenuOption("ZaltavoDreamBoss001", "attack", "{=strQuestMenu051}Fight!", ZaltavoKnight_encounter_attack_on_condition, ZaltavoDreamBoss_encounter_attack_on_consequence, false, -1, false);

            campaignGameStarter.AddGameMenu("ZaltavoDreamBossWin", "{=strQuestMenu052}As your sword gradually sank into his body, he suddenly burst out with strong vitality. He grabbed your sword with one hand, and the sword of the other hand instantly pierced your chest, and your consciousness began to gradually disappear...", InitGameMenuEmpty, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            // The win and lose menus differ only in text. Both use ZaltavoDreamBossChoice1 and
            // ZaltavoDreamBossconsequence, so from these menus the dream fight's result does not
            // change where the story goes next.
            campaignGameStarter.AddGameMenuOption("ZaltavoDreamBossWin", "continue", "{=strQuestMenu053}Coma.", ZaltavoDreamBossChoice1, ZaltavoDreamBossconsequence, false, -1, false);

            campaignGameStarter.AddGameMenu("ZaltavoDreamBossLose", "{=strQuestMenu054}He easily grabbed your sword with one hand, and the sword of the other hand instantly pierced your chest, and your consciousness began to gradually disappear...", InitGameMenuEmpty, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            campaignGameStarter.AddGameMenuOption("ZaltavoDreamBossLose", "continue", "{=strQuestMenu055}Coma.", ZaltavoDreamBossChoice1, ZaltavoDreamBossconsequence, false, -1, false);

            //储存Elin副目标第二子菜单

            campaignGameStarter.AddGameMenu("SaveElinDaughterMenu", "{=strQuestMenu056}You followed the Elins to the slavers camp. What are they celebrating. They should be the ones who captured the Elin princess.", game_menu_encounter_on_init, overlay_type: MenuOverlayType.Encounter, menu_flags: GameMenu.MenuFlags.none, null);
            // SaveElinDaughterMenu uses the standard encounter layout, with the attack and leave
            // keys shared with SlaveBanditFighter.
            campaignGameStarter.AddGameMenuOption("SaveElinDaughterMenu", "attack", "{=strQuestMenu008}Attack！", game_menu_encounter_attack_on_condition, game_menu_encounter_attack_on_consequence, false, -1, false);
            campaignGameStarter.AddGameMenuOption("SaveElinDaughterMenu", "leave", "{=strQuestMenu009}Leave for now.", (MenuCallbackArgs args) =>
            {
                args.optionLeaveType = GameMenuOption.LeaveType.Leave;
                return true;
            }, Helpers.MenuHelper.EncounterLeaveConsequence, true, -1, false);

            campaignGameStarter.AddGameMenu("SaveElinBanishLandMenu", "{=strQuestMenu057}The Elins has prepared a place. When Queen Radruweel has you ready, hold a Bracelet and read after her: 'Albeno-Das'.", ZaltavoBanishLand_encounter_on_init, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            // SaveElinBanishLandMenu shares its init with ZaltavoElinScoutStopEvent and has only
            // this option, gated by ZaltavoBanishLand_encounter_attack_on_condition.
            campaignGameStarter.AddGameMenuOption("SaveElinBanishLandMenu", "attack", "{=strQuestMenu058}Albeno-Das!", ZaltavoBanishLand_encounter_attack_on_condition, ZaltavoBanishLand_encounter_attack_on_consequence, false, -1, false);

            //城镇选项中加入进入放逐之地的警告

            campaignGameStarter.AddGameMenuOption("town", "recruit_custom_volunteers", "{=strQuestMenu059}Enter the land of the banished",
             (MenuCallbackArgs args) =>
            {
                // This option is added to the game's own "town" menu at index 5 instead of being
                // appended, and LeaveType.Mission marks it as one that starts a mission.
                args.optionLeaveType = GameMenuOption.LeaveType.Mission;
                bool flag = false;
                // The check relies on the numeric order of QuestState: any state declared after
                // QuestActive counts. A null quest instance, or any state up to and including
                // QuestActive, leaves flag false.
                if (QuestManager.QuestBanishLand.questBanishLand != null && QuestManager.QuestBanishLand.questBanishLand.QuestState > QuestState.QuestActive)
                {
                    flag = true;
                }
                // The disable argument is false, so when flag is false the option is not shown at
                // all, rather than shown greyed out with a tooltip.
                return Helpers.MenuHelper.SetOptionProperties(args, flag, false, null);
            }, (MenuCallbackArgs args) =>
            {
                CustomGameSetting setting = CustomGameSetting.customGameSetting;
                // Entry depends on IsAbleBanishLand on the shared CustomGameSetting instance. When
                // it is false, only a message is shown and no state changes.
                if (!setting.IsAbleBanishLand)
                {
                    TextObject t = new TextObject("{=strZaltavoInformationMessage059}Not enough energy in the Bracelet, it's not the proper time to enter the land of the banished.");
                    InformationManager.DisplayMessage(new InformationMessage(t.ToString(), Colors.Green));
                }
                else
                {
                    // The flag is cleared before EnterMistyForest is called on cs, so a second
                    // click cannot enter again until IsAbleBanishLand is set back to true.
                    setting.IsAbleBanishLand = false;
                    cs.EnterMistyForest();
                }
            }, false, 5, false);

            // Four settlement menus share one layout: a null init, one location option per place
            // through AddZaltavoLocationOption, and the shared leave pair. The pre-settlement menu
            // offers only the gathering place.
            campaignGameStarter.AddGameMenu("Zaltavo_presettlement_menu", "{=strQuestMenu062}The sikans are still building your settlement here.", null, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            AddZaltavoLocationOption(campaignGameStarter, "Zaltavo_presettlement_menu", "player_settlement_resource", "{=strQuestMenu068}Go to the gathering place.");
            // The leave option uses the shared ZaltavoSettlementLeaveCondition and
            // ZaltavoSettlementLeaveConsequence pair, which is also used by the other three
            // settlement menus.
            campaignGameStarter.AddGameMenuOption("Zaltavo_presettlement_menu", "leave", "{=strQuestMenu063}Leave.", ZaltavoSettlementLeaveCondition, ZaltavoSettlementLeaveConsequence, true, -1, false);
            campaignGameStarter.AddGameMenu("Zaltavo_settlement_menu", "{=strQuestMenu064}You arrive at your settlement.", null, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            // The finished settlement lists six locations, each shown only if the current location
            // complex contains that id. For example, the palace option stays hidden while the
            // complex has no player_settlement_updatedhouse location.
            AddZaltavoLocationOption(campaignGameStarter, "Zaltavo_settlement_menu", "player_settlement_center", "{=strQuestMenu065}Go to the settlement center.");
            AddZaltavoLocationOption(campaignGameStarter, "Zaltavo_settlement_menu", "player_settlement_house", "{=strQuestMenu066}Go to your house.");
            AddZaltavoLocationOption(campaignGameStarter, "Zaltavo_settlement_menu", "player_settlement_updatedhouse", "{=strQuestMenu067}Go to your palace.");
            AddZaltavoLocationOption(campaignGameStarter, "Zaltavo_settlement_menu", "player_settlement_resource", "{=strQuestMenu068}Go to the gathering place.");
            AddZaltavoLocationOption(campaignGameStarter, "Zaltavo_settlement_menu", "settlment_after_resource", "{=strQuestMenu069}Go to the resource field.");
            AddZaltavoLocationOption(campaignGameStarter, "Zaltavo_settlement_menu", "player_settlement_lordshall", "{=strQuestMenu070}Go to the lord's hall.");
            campaignGameStarter.AddGameMenuOption("Zaltavo_settlement_menu", "leave", "{=strQuestMenu063}Leave.", ZaltavoSettlementLeaveCondition, ZaltavoSettlementLeaveConsequence, true, -1, false);
            campaignGameStarter.AddGameMenu("Zaltavo_elfsettlement_menu", "{=strQuestMenu071}You arrive at the settlement of the Elin.", null, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            // The Elin and witch settlement menus each expose a single location plus the shared
            // leave option.
            AddZaltavoLocationOption(campaignGameStarter, "Zaltavo_elfsettlement_menu", "settlment_elf_village", "{=strQuestMenu072}Enter the village.");
            campaignGameStarter.AddGameMenuOption("Zaltavo_elfsettlement_menu", "leave", "{=strQuestMenu063}Leave.", ZaltavoSettlementLeaveCondition, ZaltavoSettlementLeaveConsequence, true, -1, false);
            campaignGameStarter.AddGameMenu("Zaltavo_witchsettlement_menu", "{=strQuestMenu073}You arrive at the witch's house.", null, overlay_type: MenuOverlayType.None, menu_flags: GameMenu.MenuFlags.none, null);
            AddZaltavoLocationOption(campaignGameStarter, "Zaltavo_witchsettlement_menu", "settlment_witch_house", "{=strQuestMenu074}Enter the house.");
            campaignGameStarter.AddGameMenuOption("Zaltavo_witchsettlement_menu", "leave", "{=strQuestMenu063}Leave.", ZaltavoSettlementLeaveCondition, ZaltavoSettlementLeaveConsequence, true, -1, false);

            campaignGameStarter.AddGameMenu("SpecialClanEncounterMenu", "{=strQuestMenu075}You encounter an army of a mysterious order. They will not let you pass.", game_menu_encounter_on_init, overlay_type: MenuOverlayType.Encounter, menu_flags: GameMenu.MenuFlags.none, null);
            // SpecialClanEncounterMenu uses the standard encounter layout of attack plus leave.
            campaignGameStarter.AddGameMenuOption("SpecialClanEncounterMenu", "attack", "{=strQuestMenu008}Attack!", game_menu_encounter_attack_on_condition, game_menu_encounter_attack_on_consequence, false, -1, false);
            campaignGameStarter.AddGameMenuOption("SpecialClanEncounterMenu", "leave", "{=strQuestMenu009}Leave for now.", (MenuCallbackArgs args) =>
            {
                args.optionLeaveType = GameMenuOption.LeaveType.Leave;
                return true;
            }, Helpers.MenuHelper.EncounterLeaveConsequence, true, -1, false);
        }

        /// <summary>
        /// Adds one option whose option id is the location id, so a menu can list each location
        /// only once. Both lambdas capture locationId. The condition offers the option only when a
        /// current location complex exists and contains that location, and that check is what the
        /// consequence relies on when it looks the location up again without a null check.
        /// </summary>
        private void AddZaltavoLocationOption(CampaignGameStarter campaignGameStarter, string menuId, string locationId, string text)
        {
            campaignGameStarter.AddGameMenuOption(menuId, locationId, text, (MenuCallbackArgs args) =>
            {
                args.optionLeaveType = GameMenuOption.LeaveType.Mission;
                // The short-circuit && keeps GetLocationWithId from being called when
                // LocationComplex.Current is null.
                return LocationComplex.Current != null && LocationComplex.Current.GetLocationWithId(locationId) != null;
            }, (MenuCallbackArgs args) =>
            {
                // Opens the mission for the location through the active location encounter,
                // passing null for the three remaining arguments.
                PlayerEncounter.LocationEncounter.CreateAndOpenMissionController(LocationComplex.Current.GetLocationWithId(locationId), null, null, null);
            }, false, -1, false);
        }

        /// <summary>
        /// Shared condition for every settlement leave option: always offered, and typed as a leave
        /// option.
        /// </summary>
        private bool ZaltavoSettlementLeaveCondition(MenuCallbackArgs args)
        {
            args.optionLeaveType = GameMenuOption.LeaveType.Leave;
            return true;
        }

        /// <summary>
        /// Shared leave consequence. It first takes the party out of the settlement, then finishes
        /// the player encounter, passing true.
        /// </summary>
        private void ZaltavoSettlementLeaveConsequence(MenuCallbackArgs args)
        {
            PlayerEncounter.LeaveSettlement();
            PlayerEncounter.Finish(true);
        }
    }
}
