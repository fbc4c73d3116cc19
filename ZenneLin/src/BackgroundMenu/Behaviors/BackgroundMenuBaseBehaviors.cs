/*
 * Campaign behavior that registers no events and saves nothing; its static field exposes the
 * BackgroundMenuItemVM set by BackgroundMenuBaseScreen.OnInitialize.
 */
using ZenneLin.BackgroundMenu.ViewModelS;
using TaleWorlds.CampaignSystem;

namespace ZenneLin.BackgroundMenu.Behaviors
{
    public class BackgroundMenuBaseBehaviors : CampaignBehaviorBase
    {
        public static BackgroundMenuItemVM? backgroundMenuItemVM;

        public override void RegisterEvents()
        {

        }

        public override void SyncData(IDataStore dataStore)
        {
        }
    }
}
