/*
 * Declares an empty view model for the background menu: it has no bound properties or commands,
 * and its constructor does nothing.
 */
using ZenneLin.BackgroundMenu.Datas;


using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ScreenSystem;
using TaleWorlds.SaveSystem;

using TaleWorlds.Core.ViewModelCollection;

using ZenneLin.Behaviors;
namespace ZenneLin.BackgroundMenu.ViewModelS
{
    public class BackgroundMenuVM : ViewModel
    {
        public BackgroundMenuVM()
        {
        }
    }
}
