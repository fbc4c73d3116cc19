/*
 * Provides the entry points that open a dialog. Each wraps the data and flag in a new view model,
 * stores it in the target screen's static _dataSource, then pushes a newly created screen view.
 * The store must happen first, because the screen's OnInitialize reads that static.
 */
using ZenneLin.BackgroundMenu.Datas;
using ZenneLin.BackgroundMenu.Screens;
using ZenneLin.BackgroundMenu.ViewModelS;
using TaleWorlds.MountAndBlade.View;
using TaleWorlds.ScreenSystem;

namespace ZenneLin.BackgroundMenu.Core
{
    public class BackgroundMenuEvent
    {
        public static void AddOnStoryMenu(BackgroundMenuInquiryData backgroundMenuInquiryData,bool flag)
        {
            StoryMenuItemBaseScreen._dataSource = new StoryMenuItemVM(backgroundMenuInquiryData, flag);
            ScreenManager.PushScreen(ViewCreatorManager.CreateScreenView<StoryMenuItemBaseScreen>());           
        }
        public static void AddOnShowInquiry(BackgroundMenuInquiryData backgroundMenuInquiryData,bool flag)
        {
            BackgroundMenuBaseScreen._dataSource = new BackgroundMenuItemVM(backgroundMenuInquiryData,flag);
            ScreenManager.PushScreen(ViewCreatorManager.CreateScreenView<BackgroundMenuBaseScreen>());          
        }
    }
}
