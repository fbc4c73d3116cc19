// Stand-in for the host game's API (not the host itself): the campaign map's state and screen, pushed when a campaign reaches the map.
using System.Runtime.CompilerServices;
using TaleWorlds.ScreenSystem;

namespace SandBox.View.Map
{
    public partial class MapScreen : ScreenBase
    {
        public static MapScreen Instance { get; private set; }
        public MapScreen() { Instance = this; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnInitialize() { base.OnInitialize(); }
    }
}

namespace TaleWorlds.CampaignSystem.GameState
{
    public partial class MapState : TaleWorlds.Core.GameState { }
}

namespace TaleWorlds.Core
{
    public partial class GameStateManager
    {
        public static GameStateManager Current => Game.Current?.GameStateManager;
    }
}
