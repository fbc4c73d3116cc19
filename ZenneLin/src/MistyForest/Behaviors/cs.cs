/*
 * Campaign behavior that registers no events and saves no data. It offers a static entry that
 * loads a named scene into the shared misty forest zone, and a helper that adds a town menu option
 * whose choice hands control to the scene UI.
 */
using ZenneLin.MistyForest.Globals;
using ZenneLin.SceneUI;

using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.MistyForest.Behaviors
{
    public class cs : CampaignBehaviorBase
    {
        public override void RegisterEvents() { }
        public override void SyncData(IDataStore dataStore) { }

        public static void EnterMistyForest()
        {
            GlobalDatas.MistyForest.SceneEnvironment("mistyforest_001");
        }

        private void MenuItems2(CampaignGameStarter campaignGameSystemStarter)
        {
            // The condition always returns true, so the option appears in every town menu; index 5
            // sets its position among the options.
            campaignGameSystemStarter.AddGameMenuOption("town", "recruit_custom_volunteers", "第一个大场景测试", (MenuCallbackArgs args) =>
            {
                args.optionLeaveType = GameMenuOption.LeaveType.Recruit;
                return true;
            },
                (MenuCallbackArgs args) =>
                {
                    Achieve.SceneUIOne(null);//跳转运行逻辑
                }, false, 5, false);//添加游戏菜单选项
        }
    }
}
