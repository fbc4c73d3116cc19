/*
 * Adds a campaign behaviour that gives crafting stamina back every hour and adds a random rumour
 * to hero conversations. It also adds a town barracks menu where the player spends clan influence
 * to recruit local troops. RegisterEvents hooks session launch and the hourly tick. Session launch
 * registers the dialog lines and the menus, and the hourly tick drives stamina recovery through
 * the engine's crafting behaviour. The rumour dialog relies on a field that the player line's
 * consequence writes and the NPC lines' conditions read. The barracks menu opens a confirmation
 * inquiry whose affirmative callback performs the recruitment.
 */
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using Helpers;
using static TaleWorlds.CampaignSystem.GameMenus.GameMenu;
using static TaleWorlds.CampaignSystem.GameMenus.GameMenuOption;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Overlay;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.Library;
using TaleWorlds.CampaignSystem.CampaignBehaviors;

namespace BaseOverhaul.BehaviorBases
{
    /// <summary>
    /// Campaign behaviour that owns persistence of the shared game-data singletons and registers
    /// the dialog, menu and hourly-tick features.
    /// </summary>
    public class BaseBehaviour : CampaignBehaviorBase
    {
        /// <summary>
        /// The listeners are non-serialized, so they are not stored in the save and must be
        /// re-added each time the behaviour is registered.
        /// </summary>
        public override void RegisterEvents()
        {
            // Dialogs and menus can only be added through the CampaignGameStarter that this event
            // supplies, so their registration waits for session launch.
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, OnSessionLaunched);
            // Runs stamina recovery once per in-game hour for the main hero and their close
            // circle.
            CampaignEvents.HourlyTickEvent.AddNonSerializedListener(this, HourlyRecoverStamina);
        }
        /// <summary>
        /// Saves or loads four static data holders by reference, so loading a save replaces the
        /// current static instances with the stored ones.
        /// </summary>
        public override void SyncData(IDataStore dataStore)
        {
            // The string keys identify each entry in the save, so renaming a key stops older saves
            // from restoring that entry.
            dataStore.SyncData("_CustomGameSetting", ref GameData.CustomGameSetting.customGameSetting);
            dataStore.SyncData("_GameResourcesData", ref GameData.GameResourcesData.instance);
            dataStore.SyncData("_GameSelfSettlementData", ref GameData.GameSelfSettlementData.instance);
            dataStore.SyncData("_ZaltavoExtensionDataMethod", ref GameData.ZaltavoExtensionDataMethod.instance);
        }
        /// <summary>
        /// Session-launch handler that registers the rumour dialogs first and the town barracks
        /// menus second.
        /// </summary>
        public void OnSessionLaunched(CampaignGameStarter campaignGameStarter)
        {
            AddBaseDialogs(campaignGameStarter);
            AddBaseTownMenu(campaignGameStarter);
        }
        /// <summary>
        /// Builds the set of heroes whose crafting stamina recovers each hour and applies recovery
        /// to each of them.
        /// </summary>
        private void HourlyRecoverStamina()
        {
            // The list is not de-duplicated, so a hero found in more than one source gets the
            // recovery step once per appearance.
            List<Hero> heroList = new List<Hero>();
            // The companions come only from the main hero's party. Siblings and children are taken
            // wherever they are.
            heroList.AddRange(Hero.MainHero.CompanionsInParty);
            heroList.AddRange(Hero.MainHero.Siblings);
            heroList.AddRange(Hero.MainHero.Children);
            // The main hero is added last and always gets recovery.
            heroList.Add(Hero.MainHero);
            foreach (Hero hero in heroList)
            {
                RecoverStamina(hero);
            }
        }
        /// <summary>
        /// Adds one fiftieth of the hero's maximum crafting stamina and clamps the result so it
        /// never goes above the maximum.
        /// </summary>
        private void RecoverStamina(Hero hero)
        {
            // The engine's crafting behaviour stores the stamina values, so every read and write
            // goes through it.
            CraftingCampaignBehavior craftingCampaignBehavior = GetCampaignBehavior<CraftingCampaignBehavior>();
            int maxStamina = craftingCampaignBehavior.GetMaxHeroCraftingStamina(hero);
            int currentStamina = craftingCampaignBehavior.GetHeroCraftingStamina(hero);
            // Integer division, so a maximum of 100 gives 2 per hour and any maximum below 50
            // gives 0, meaning no recovery.
            int recoverStamina = maxStamina / 50;
            // Heroes already at or above maximum are left untouched.
            if (currentStamina < maxStamina)
            {
                // The sum can overshoot. For example, with a current value of 99 and a maximum of
                // 100, it writes 101 before the clamp below.
                craftingCampaignBehavior.SetHeroCraftingStamina(hero, currentStamina + recoverStamina);
                // Reads the stored value back and clamps it. In the example above, 101 becomes
                // 100.
                if (craftingCampaignBehavior.GetHeroCraftingStamina(hero) > maxStamina)
                {
                    craftingCampaignBehavior.SetHeroCraftingStamina(hero, maxStamina);
                }
            }
        }
        /// <summary>
        /// Adds one player line, which rolls a random number, and 41 NPC replies, each gated on one
        /// value of that number. The conversation then returns to the main options.
        /// </summary>
        public void AddBaseDialogs(CampaignGameStarter campaignGameStarter)
        {
            // The condition only requires a one-to-one conversation hero, so the line appears with
            // any hero, not only tavern keepers. Its consequence rolls the rumour index before the
            // NPC replies are checked, and priority 101 sets its ordering among the options.
            campaignGameStarter.AddPlayerLine("add_tavernkeeperDialog_first", "hero_main_options", "add_tavernkeeperDialog_first_start", "{=strAddBaseDialogs001}Greetings, have you heard anything intersting?", () => Hero.OneToOneConversationHero != null, Random_hero_main_options_normalValue, 101);
            // Each reply matches exactly one value of _hero_main_options_normalValue, so only the
            // reply for the rolled index can be chosen. All replies lead back to
            // hero_main_options, so the player can ask again.
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_1", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs002}The people claim that they have seen large triangle-shaped buildings in the southern desert.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 1, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_2", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs003}Someone claims that they saw some creatures of legend in the forest to the north.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 2, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_3", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs004}There have been corrupt events happening in the Yan Dynasty recently.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 3, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_4", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs005}Have you seen any werewolves? Once, during my trip throughout the world, I saw one of them!", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 4, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_5", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs006}Once while traveling beyong this land I met people who are like elves on an island in the sea.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 5, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_6", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs007}Be careful traveler. There are people watching you in the darkness!", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 6, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_7", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs008}No more interesting stories, just another boring day.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 7, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_8", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs009}I heard that one lord sacrificed his soul to the demons.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 8, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_9", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs010}The warbands want to start wars again. It's always people like us who are suffering.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 9, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_10", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs011}If you are lucky enough you may find some treasures.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 10, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_11", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs012}The war starts again. People seem to never learn from events in history.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 11, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_12", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs013}My old wound starts to hurt again and my ankle is in pain.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 12, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_13", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs014}It is very nice to talk to you, we shall meet again.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 13, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_14", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs015}The destiny of human is falling. The wheel of destiny is running again.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 14, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_15", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs016}I heard recently someone was attacked by wolves nearby and all the sheep in the sheepfold were killed.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 15, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_16", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs017}The sky in the west is gloomy. Hope it won't affect the army's march.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 16, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_17", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs018}*Bad Words*, Where are my new gloves? My old ones are almost worn out.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 17, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_18", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs019}In a few days I will go back to my hometown. I want to know if any of my relatives still live there. It's time to go back and have a look.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 18, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_19", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs020}Rumor says there's a madman wandering the nearby black forest. Many people believe it's a monster from the past.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 19, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_20", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs021}There are more and more bandits on the road. We must stay alert.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 20, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_21", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs022}I used to be an adventure like you, until a blade hit my skull. See the nasty scar I have.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 21, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_22", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs023}The roast beef in that tavern is delicious. My brother ate two pounds last time he was here.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 22, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_23", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs024}The nordic invaders are ravaging the north gulf. Now the transport was cut off and people are escaping from that region.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 23, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_24", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs025}I want to go to Oaks Lake once. It is said that the lake can wash people's hearts.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 24, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_25", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs026}Another nameless small clan from the south won the fief. If you ask me, they are just a bunch of beggars. I am the one who should receive that fief.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 25, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_26", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs027}Some people in the city said that nearby bandits appeared again. They formed several small bands to intercept patrols on the edge of the city. Thankfully they didn't do anything to the villagers.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 26, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_27", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs028}My eldest son was expelled from the school. According to the school, he was involved in a fight. It is obvious that the truth is some childrens from the noble family have been bullying him. I have spent all of my savings for his enrollment. My only choice now is to send him to be an apprentice under a craftsman.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 27, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_28", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs029}Last time I went for a drink, I met a young man who was dead drunk. I took everything valuable from him. Yes, I did. Someone will take it sooner or later. He's just some drunk.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 28, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_29", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs030}One of my soldiers deserted, just as I predicted. Always complaining about everything. I think this is better for him. A soldier as such won't survive long in battle.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 29, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_30", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs031}Recently a new guy won five times as champion in the arena. People said he was from the other side of the sea. Others say he was just a veteran of war.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 30, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_31", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs032}My deputy who fought alongside me for six years was killed. He took an arrow for me even though my helmet can take that shot … He just fell down without saying a word. Neither did I.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 31, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_32", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs033}Last time I went hunting, I met some robbers looting the villagers. Ha! We drove the robbers away, but all the villagers were dead. Even mere peasants can still possess something valuable. Right?", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 32, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_33", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs034}Have you visited the tavern in town? Yes, the one to the west. You will never forgot those girls in the back street.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 33, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_34", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs035}I saw a brochure in a tavern by a traveler. It's full of …,if this thing can be mass-produced, it will definitely sell!", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 34, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_35", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs036}It's a beautiful day outside. Birds are singing, flowers are blooming.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 35, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_36", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs037}Have you heard? Some tribes live in the northern forest. They never seem to leave. Their only connection to the outside world is through trade with the nearby village.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 36, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_37", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs038}A Prouen Caravan was attacked by bandits. Their merchandise are some high quality fur pelts. Some of which belong to the nobles in the empire.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 37, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_38", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs039}We are wasting time, hurry up, we have a whole world to save!", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 38, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_39", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs040}Last time I went to town, a guy with a bucket walked into my horse and got my boots wet. According to the former law, such a bastard should be hanged. But now, he's living in prison in a 'moist' way.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 39, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_40", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs041}Rumors say some villagers captured and killed a witch, then… a strange plague spread throughout the village.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 40, null, 101);
            campaignGameStarter.AddDialogLine("add_tavernkeeperDialog_first_41", "add_tavernkeeperDialog_first_start", "hero_main_options", "{=strAddBaseDialogs042}The recent situation is not very peaceful. Several villages were burned down because of the invasion of foreigners from the east.", () => Hero.OneToOneConversationHero != null && _hero_main_options_normalValue == 41, null, 101);
        }
        /// <summary>
        /// Consequence of the player line; it stores a new random rumour index for the NPC reply
        /// conditions to test.
        /// </summary>
        private void Random_hero_main_options_normalValue()
        {
            // With 42 as the exclusive upper bound, the draw covers 1 through 41, one value per
            // reply line.
            int _normalValue = MBRandom.RandomInt(1, 42);
            _hero_main_options_normalValue = _normalValue;
        }
        /// <summary>
        /// Shared between the player line's consequence and the reply conditions. It holds the last
        /// rolled index and is not saved.
        /// </summary>
        private int _hero_main_options_normalValue;
        /// <summary>
        /// Condition for the "Town Barracks" entry in the town menu. The entry is enabled when the
        /// town's owning clan belongs to the same kingdom as the player's clan.
        /// </summary>
        private bool Town_twoc_addoption1(MenuCallbackArgs args)
        {
            // Sets the icon type the menu shows for this option.
            args.optionLeaveType = LeaveType.Manage;
            bool flag = false;
            // Compares kingdom references directly, so if both clans have no kingdom, the values
            // match and the option is enabled.
            if (Hero.MainHero.CurrentSettlement.OwnerClan.Kingdom == Hero.MainHero.Clan.Kingdom)
            {
                flag = true;
            }
            // The flag is handed to MenuHelper.SetOptionProperties, which sets the option's
            // availability and returns the result the menu uses.
            return MenuHelper.SetOptionProperties(args, flag);
        }
        /// <summary>
        /// Adds a barracks entry to the town menu and a separate barracks submenu with four ordered
        /// options: development, recruit, recruit veteran and leave.
        /// </summary>
        public void AddBaseTownMenu(CampaignGameStarter campaignGameStarter)
        {
            // Choosing this entry runs TownDecisionFunction, which switches to the submenu
            // registered on the next line.
            campaignGameStarter.AddGameMenuOption("town", "town_twoc_addoption1", "{=strAddBaseTownMenu001}Town Barracks", Town_twoc_addoption1, TownDecisionFunction);
            // The submenu id must match the string used in TownDecisionFunction and in the options
            // below, or they would not attach to it.
            campaignGameStarter.AddGameMenu("town_menu_decisionfunction", "{=strAddBaseTownMenu002}You can recruit local troops in town barracks by spending your influence.", InitTownOptionFunction, GameOverlays.MenuOverlayType.SettlementWithCharacters);
            // The trailing index arguments, 1 to 4, set the display order of the submenu options.
            campaignGameStarter.AddGameMenuOption("town_menu_decisionfunction", "town_test_menu_option1", "{=strAddBaseTownMenu003}Town Development", delegate (MenuCallbackArgs args)
            {
                args.optionLeaveType = LeaveType.Manage;
                // Returning false keeps this option from being offered, so its message consequence
                // is not reachable from the menu.
                return false;
            }, delegate
            {
                Settlement settlement = Settlement.CurrentSettlement;
                TextObject content = new TextObject("{=strAddBaseTownMenu004}Town Development", null);
                InformationManager.DisplayMessage(new InformationMessage(content.ToString()));
            }, false, 1);
            // Basic recruitment costs 2 influence and yields one of the town culture's basic
            // troops.
            campaignGameStarter.AddGameMenuOption("town_menu_decisionfunction", "town_test_menu_option2", "{=strAddBaseTownMenu005}Recruit Troops", delegate (MenuCallbackArgs args)
            {
                args.optionLeaveType = LeaveType.Recruit;
                return true;
            }, delegate
            {
                // The influence check happens when the option is chosen, and the inquiry only
                // offers the confirm path when at least 2 influence is available.
                if (Hero.MainHero.Clan.Influence >= 2f)
                {
                    TextObject content = new TextObject("{=strAddBaseTownMenu006}Spend Influence To Recruit Troops", null);
                    TextObject content2 = new TextObject("{=strAddBaseTownMenu007}You will spend 2 influence to recruit a local troop.", null);
                    TextObject affirmativeText = new TextObject("{=strAddBaseTownMenu008}Confirm Recruiting", null);
                    TextObject negativeText = new TextObject("{=strAddBaseTownMenu009}Cancel Recruiting", null);
                    // Confirming calls SommonNewSoilder to perform the purchase. Cancelling calls
                    // the no-op ContinueGameButton, which just closes the inquiry.
                    InquiryData data = new InquiryData(content.ToString(), content2.ToString(), true, true, affirmativeText.ToString(), negativeText.ToString(), SommonNewSoilder, ContinueGameButton, "");
                    InformationManager.ShowInquiry(data, true);
                    return;
                }
                // Without enough influence, an information-only inquiry is shown instead.
                TextObject content3 = new TextObject("{=strAddBaseTownMenu010}Not Enough Influence", null);
                TextObject content4 = new TextObject("{=strAddBaseTownMenu011}You don't have enough influence to recruit local troop.", null);
                TextObject affirmativeText2 = new TextObject("{=strAddBaseTownMenu012}Cancel Recruiting", null);
                TextObject negativeText2 = new TextObject("{=strAddBaseTownMenu013}Cancel Recruiting", null);
                // The negative button is hidden, so the only button calls ContinueGameButton and
                // nothing is recruited.
                InquiryData data2 = new InquiryData(content3.ToString(), content4.ToString(), true, false, affirmativeText2.ToString(), negativeText2.ToString(), ContinueGameButton, ContinueGameButton, "");
                InformationManager.ShowInquiry(data2, true);
            }, false, 2);
            // Veteran recruitment costs 20 influence and yields a troop taken to the end of an
            // upgrade path.
            campaignGameStarter.AddGameMenuOption("town_menu_decisionfunction", "town_test_menu_option3", "{=strAddBaseTownMenu014}Recruit Veteran", delegate (MenuCallbackArgs args)
            {
                args.optionLeaveType = LeaveType.Recruit;
                return true;
            }, delegate
            {
                // Same gating pattern as basic recruitment, with a threshold of 20 influence.
                if (Hero.MainHero.Clan.Influence >= 20f)
                {
                    TextObject content = new TextObject("{=strAddBaseTownMenu015}Spend Influence To Recruit Veteran", null);
                    TextObject content2 = new TextObject("{=strAddBaseTownMenu016}You will spend 20 influence to recruit a local veteran.", null);
                    TextObject affirmativeText = new TextObject("{=strAddBaseTownMenu017}Confirm Recruiting", null);
                    TextObject negativeText = new TextObject("{=strAddBaseTownMenu018}Cancel Recruiting", null);
                    // Confirming runs SommonOldSoilder, which performs the deduction and the
                    // roster change.
                    InquiryData data = new InquiryData(content.ToString(), content2.ToString(), true, true, affirmativeText.ToString(), negativeText.ToString(), SommonOldSoilder, ContinueGameButton, "");
                    InformationManager.ShowInquiry(data, true);
                    return;
                }
                TextObject content3 = new TextObject("{=strAddBaseTownMenu019}Not Enough Influence", null);
                TextObject content4 = new TextObject("{=strAddBaseTownMenu020}You don't have enough influence to recruit local veteran.", null);
                TextObject affirmativeText2 = new TextObject("{=strAddBaseTownMenu021}Cancel Rcruiting", null);
                TextObject negativeText2 = new TextObject("{=strAddBaseTownMenu022}Cancel Recruiting", null);
                // Single-button inquiry; the affirmative and negative callbacks both do nothing.
                InquiryData data2 = new InquiryData(content3.ToString(), content4.ToString(), true, false, affirmativeText2.ToString(), negativeText2.ToString(), ContinueGameButton, ContinueGameButton, "");
                InformationManager.ShowInquiry(data2, true);
            }, false, 3);
            // Returns the player from the barracks submenu to the standard town menu.
            campaignGameStarter.AddGameMenuOption("town_menu_decisionfunction", "town_test_menu_option4", "{=strAddBaseTownMenu023}Leave", delegate (MenuCallbackArgs args)
            {
                args.optionLeaveType = LeaveType.Leave;
                return true;
            }, delegate
            {
                // Switches back by the engine's town menu id.
                SwitchToMenu("town");
            }, false, 4);
        }
        /// <summary>
        /// Deducts 2 influence from the main clan and adds one basic troop of the current
        /// settlement's culture to the main party, then reports it.
        /// </summary>
        public static void SommonNewSoilder()
        {
            // The troop type comes from the culture of the settlement the party is in, so this
            // expects the party to be inside a settlement.
            CharacterObject characterObject = MobileParty.MainParty.CurrentSettlement.Culture.BasicTroop;
            // No second influence check happens here; the deduction relies on the check made
            // before the inquiry was shown.
            Hero.MainHero.Clan.Influence -= 2f;
            // Adds one regular troop to the member roster, not to the prisoners.
            MobileParty.MainParty.AddElementToMemberRoster(characterObject, 1, false);
            TextObject content = new TextObject("{=strSommonNewSoilder001}You spend 2 influence and ", null);
            TextObject textObject = new TextObject("{=strSommonNewSoilder002}joined your party.", null);
            // The message joins the two localized fragments around the troop name.
            InformationManager.DisplayMessage(new InformationMessage(content.ToString() + characterObject.Name + (textObject?.ToString())));
        }
        /// <summary>
        /// Walks a random upgrade chain from the culture's basic troop until it reaches a troop
        /// with no upgrades, then buys that one for 20 influence.
        /// </summary>
        public static void SommonOldSoilder()
        {
            CharacterObject characterObject = MobileParty.MainParty.CurrentSettlement.Culture.BasicTroop;
            // Each pass picks one upgrade target at random. For example, a basic troop with two
            // upgrade options follows one of them, and the loop continues until the chain ends, so
            // repeated recruits may land on different top-tier troops.
            while (characterObject.UpgradeTargets.Length != 0)
            {
                characterObject = characterObject.UpgradeTargets.GetRandomElement();
            }
            // Influence is deducted and the troop added only when a final troop was found.
            if (characterObject != null)
            {
                // The amount matches the threshold checked in the menu consequence.
                Hero.MainHero.Clan.Influence -= 20f;
                MobileParty.MainParty.AddElementToMemberRoster(characterObject, 1, false);
                TextObject content = new TextObject("{=strSommonOldSoilder001}You spend 20 influence and ", null);
                TextObject textObject = new TextObject("{=strSommonOldSoilder002}joined your party.", null);
                InformationManager.DisplayMessage(new InformationMessage(content.ToString() + characterObject.Name + (textObject?.ToString())));
            }
        }
        /// <summary>
        /// Empty callback used for cancel and acknowledge buttons; the inquiry closes and no game
        /// state changes.
        /// </summary>
        public static void ContinueGameButton()
        {

        }
        /// <summary>
        /// Consequence of the town menu's barracks entry; it opens the barracks submenu by id.
        /// </summary>
        private void TownDecisionFunction(MenuCallbackArgs args)
        {
            SwitchToMenu("town_menu_decisionfunction");
        }
        /// <summary>
        /// Init callback for the barracks submenu; it leaves the menu's state unchanged when the
        /// menu opens.
        /// </summary>
        private void InitTownOptionFunction(MenuCallbackArgs args)
        {

        }
    }
}
