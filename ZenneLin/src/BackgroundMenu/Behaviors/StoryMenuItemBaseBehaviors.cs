/*
 * Campaign behavior with no events or saved data, whose static field holds the StoryMenuItemVM
 * published by StoryMenuItemBaseScreen.OnInitialize.
 */
using ZenneLin.BackgroundMenu.ViewModelS;
using TaleWorlds.CampaignSystem;

namespace ZenneLin.BackgroundMenu.Behaviors
{
    public class StoryMenuItemBaseBehaviors : CampaignBehaviorBase
    {
        public static StoryMenuItemVM? backgroundMenuItemVM;

        public override void RegisterEvents()
        {
        }

        public override void SyncData(IDataStore dataStore)
        {
        }
    }
}
