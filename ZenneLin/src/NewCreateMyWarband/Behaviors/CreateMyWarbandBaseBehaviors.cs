/*
 * Campaign behavior that builds six chained custom troop tiers, persists their saved character
 * data and adds a town menu entry that opens the troop screen. On session launch it adds the menu
 * option, then regenerates the tiers and saves each enabled one while the troop screen is pushed.
 * When character creation ends, it clears the saved data before regenerating. Only
 * SaveCharacterObjects goes through SyncData; the tier list is rebuilt in memory each time.
 */
using BaseOverhaul.GameData;
using Helpers;
using ZenneLin.NewCreateMyWarband.DataStructure;
using ZenneLin.NewCreateMyWarband.Globals;
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using ZenneLin.NewCreateMyWarband.Screens;
using ZenneLin.NewCreateMyWarband.SkillPointChangeMethods;
using ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.AddSomeRestrictionsOnSkills;
using ZenneLin.NewCreateMyWarband.SkillPointChangeMethods.KeyJudgment;
using ZenneLin.NewCreateMyWarband.UpgradeGearMethods;
using System;
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View;
using TaleWorlds.ScreenSystem;

namespace ZenneLin.NewCreateMyWarband.Behaviors
{
    public class CreateMyWarbandBaseBehaviors : CampaignBehaviorBase
    {
        public override void RegisterEvents()
        {
            // Both session-launch handlers are registered on the same event, the menu handler
            // first and then data setup.
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, new Action<CampaignGameStarter>(this.MenuItems));
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, new Action<CampaignGameStarter>(this.InitializationCreateMyWarbandBaseDatas));
            CampaignEvents.OnCharacterCreationIsOverEvent.AddNonSerializedListener(this, new Action(this.OnCharacterCreationIsOver));
        }

        public void OnCharacterCreationIsOver()
        {
            // Resetting the persisted dictionary lets a new character begin with no saved troop
            // data before the tiers are rebuilt.
            GlobalsDatas.SaveCharacterObjects = new Dictionary<string, SaveCharacterObject>();
            GlobalsDatas.MyWarbandUnitBase = new List<MyWarbandUnitBase>();
            this.UnitGeneration();
        }

        public override void SyncData(IDataStore dataStore)
        {
            // Only the saved character dictionary is persisted; the tier list is rebuilt by
            // UnitGeneration rather than loaded.
            dataStore.SyncData<Dictionary<string, SaveCharacterObject>>("SaveCharacterObjects", ref GlobalsDatas.SaveCharacterObjects);
        }

        public void UnitGeneration()
        {
            // One key filter instance is shared by all six units' skill point changers.
            InputKeyJudgmentFilter inputKeyJudgment = new InputKeyJudgmentFilter().add(new InputKeyJudgment(100, InputKey.LeftControl)).add(new InputKeyJudgment(5, InputKey.LeftShift)).add(new InputKeyJudgment(1, InputKey.LeftMouseButton));
            // From first tier to sixth, the single-skill cap rises 40, 60, 90, 130, 170, 210 and
            // the combined cap rises 100, 210, 340, 500, 680, 860. Each combined cap matches the
            // last int passed to that tier's MyUnit.
            SkillPointFilter skillPointFilter8 = new SkillPointFilter().add(new SingleSkillPointCap(40)).add(new ComprehensiveSkillPointCap(100)).add(new SingleSkillPointMinimum()).add(new TotalSkillPointJudge());
            SkillPointFilter skillPointFilter7 = new SkillPointFilter().add(new SingleSkillPointCap(60)).add(new ComprehensiveSkillPointCap(210)).add(new SingleSkillPointMinimum()).add(new TotalSkillPointJudge());
            SkillPointFilter skillPointFilter6 = new SkillPointFilter().add(new SingleSkillPointCap(90)).add(new ComprehensiveSkillPointCap(340)).add(new SingleSkillPointMinimum()).add(new TotalSkillPointJudge());
            SkillPointFilter skillPointFilter5 = new SkillPointFilter().add(new SingleSkillPointCap(130)).add(new ComprehensiveSkillPointCap(500)).add(new SingleSkillPointMinimum()).add(new TotalSkillPointJudge());
            SkillPointFilter skillPointFilter4 = new SkillPointFilter().add(new SingleSkillPointCap(170)).add(new ComprehensiveSkillPointCap(680)).add(new SingleSkillPointMinimum()).add(new TotalSkillPointJudge());
            SkillPointFilter skillPointFilter3 = new SkillPointFilter().add(new SingleSkillPointCap(210)).add(new ComprehensiveSkillPointCap(860)).add(new SingleSkillPointMinimum()).add(new TotalSkillPointJudge());
            // Replacing the list here drops tiers from any earlier call, so repeated calls do not
            // duplicate units.
            GlobalsDatas.MyWarbandUnitBase = new List<MyWarbandUnitBase>();
            // Tiers are built highest first because each MyUnit takes an array holding the next
            // tier up; the sixth gets null as the top of the chain. Every tier uses Is01 as its
            // enable check.
            MyUnit myUnitSixth = new MyUnit("player_build_troops_06", new Func<bool, bool>(this.Is01), new MyUpgradeGear(), new MySkillPointChange(skillPointFilter3, inputKeyJudgment), new EquipmentPriceMultiple(1000, 300, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1500, 55, 50, 300, 300), 100, 860, null);
            MyUnit myUnitFifth = new MyUnit("player_build_troops_05", new Func<bool, bool>(this.Is01), new MyUpgradeGear(), new MySkillPointChange(skillPointFilter4, inputKeyJudgment), new EquipmentPriceMultiple(600, 150, 600, 600, 600, 400, 400, 400, 400, 400, 400, 800, 35, 30, 150, 150), 100, 680, new MyWarbandUnitBase[] { myUnitSixth });
            MyUnit myUnitFourth = new MyUnit("player_build_troops_04", new Func<bool, bool>(this.Is01), new MyUpgradeGear(), new MySkillPointChange(skillPointFilter5, inputKeyJudgment), new EquipmentPriceMultiple(100, 80, 100, 100, 100, 200, 200, 80, 200, 200, 200, 400, 16, 20, 80, 80), 100, 500, new MyWarbandUnitBase[] { myUnitFifth });
            MyUnit myUnitThird = new MyUnit("player_build_troops_03", new Func<bool, bool>(this.Is01), new MyUpgradeGear(), new MySkillPointChange(skillPointFilter6, inputKeyJudgment), new EquipmentPriceMultiple(60, 30, 60, 60, 60, 80, 80, 40, 80, 80, 80, 160, 8, 15, 40, 30), 100, 340, new MyWarbandUnitBase[] { myUnitFourth });
            MyUnit myUnitSecond = new MyUnit("player_build_troops_02", new Func<bool, bool>(this.Is01), new MyUpgradeGear(), new MySkillPointChange(skillPointFilter7, inputKeyJudgment), new EquipmentPriceMultiple(30, 12, 30, 30, 30, 40, 40, 20, 40, 40, 40, 60, 4, 10, 15, 10), 100, 210, new MyWarbandUnitBase[] { myUnitThird });
            MyUnit myUnitFirst = new MyUnit("player_build_troops_01", new Func<bool, bool>(this.Is01), new MyUpgradeGear(), new MySkillPointChange(skillPointFilter8, inputKeyJudgment), new EquipmentPriceMultiple(15, 8, 15, 15, 15, 15, 15, 10, 15, 15, 10, 8, 2, 3, 8, 5), 100, 100, new MyWarbandUnitBase[] { myUnitSecond });
            // The list holds the tiers from sixth down to first, the reverse of the chain order.
            GlobalsDatas.MyWarbandUnitBase.Add(myUnitSixth);
            GlobalsDatas.MyWarbandUnitBase.Add(myUnitFifth);
            GlobalsDatas.MyWarbandUnitBase.Add(myUnitFourth);
            GlobalsDatas.MyWarbandUnitBase.Add(myUnitThird);
            GlobalsDatas.MyWarbandUnitBase.Add(myUnitSecond);
            GlobalsDatas.MyWarbandUnitBase.Add(myUnitFirst);
        }

        public void InitializationCreateMyWarbandBaseDatas(CampaignGameStarter campaignGameSystemStarter)
        {
            // The tiers are rebuilt each session because they are not loaded from the save.
            this.UnitGeneration();
            // The troop screen stays on top of the stack for the whole save loop and is popped
            // right after it.
            ScreenManager.PushScreen(ViewCreatorManager.CreateScreenView<CreateMyWarbandBaseScreen>());
            foreach (MyWarbandUnitBase myWarbandUnitBase in GlobalsDatas.MyWarbandUnitBase)
            {
                if (myWarbandUnitBase.EnableJudge())
                {
                    myWarbandUnitBase.SaveCharacterObject();
                }
            }
            // This releases any active-state disable request held with this behavior as owner,
            // before the screen is popped.
            Game.Current.GameStateManager.UnregisterActiveStateDisableRequest(this);
            ScreenManager.PopScreen();
        }

        /// <summary>
        /// Returns true whatever is passed; assigning x changes only the local parameter.
        /// </summary>
        public bool Is01(bool x)
        {
            return x = true;
        }

        public bool Is02(bool x)
        {
            // Returns true from PlayerSettlementArmyLevel 2 upward; Is03 to Is06 follow the same
            // form with thresholds 4, 6, 8 and 10.
            if (GameSelfSettlementData.instance.PlayerSettlementArmyLevel >= 2)
            {
                return x = true;
            }
            else return x = false;
        }

        public bool Is03(bool x)
        {
            if (GameSelfSettlementData.instance.PlayerSettlementArmyLevel >= 4)
            {
                return x = true;
            }
            else return x = false;
        }

        public bool Is04(bool x)
        {
            if (GameSelfSettlementData.instance.PlayerSettlementArmyLevel >= 6)
            {
                return x = true;
            }
            else return x = false;
        }

        public bool Is05(bool x)
        {
            if (GameSelfSettlementData.instance.PlayerSettlementArmyLevel >= 8)
            {
                return x = true;
            }
            else return x = false;
        }

        public bool Is06(bool x)
        {
            if (GameSelfSettlementData.instance.PlayerSettlementArmyLevel >= 10)
            {
                return x = true;
            }
            else return x = false;
        }

        private void MenuItems(CampaignGameStarter campaignGameSystemStarter)
        {
            // The option is always available in the town menu and opens the same troop screen used
            // during setup. The "{=...}" prefix is the localization id, with "Custom Troops" as
            // the fallback text.
            campaignGameSystemStarter.AddGameMenuOption("town", "town_create_my_warband", "{=strCustomTroopSystemMenu001}Custom Troops", (MenuCallbackArgs args) => true, (MenuCallbackArgs args) => ScreenManager.PushScreen(ViewCreatorManager.CreateScreenView<CreateMyWarbandBaseScreen>()));
        }
    }
}
