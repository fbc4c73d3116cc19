// Stand-in for the host game's API (not the host itself): game menus, their options and the menu helper.
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem.Overlay;
using TaleWorlds.Localization;

namespace TaleWorlds.CampaignSystem.Overlay
{
    public static partial class GameOverlays
    {
        public enum MenuOverlayType { None, SettlementWithParties, SettlementWithCharacters, SettlementWithBoth, Encounter, BattleWithAllies }
    }
}

namespace TaleWorlds.CampaignSystem.GameMenus
{
    public delegate void OnInitDelegate(MenuCallbackArgs args);
    public delegate bool OnConditionDelegate(MenuCallbackArgs args);
    public delegate void OnConsequenceDelegate(MenuCallbackArgs args);
    public delegate void OnTickDelegate(MenuCallbackArgs args, CampaignTime dt);

    public partial class MenuCallbackArgs
    {
        public MenuContext MenuContext { get; }
        public GameMenuOption.LeaveType optionLeaveType;
        public bool IsEnabled = true;
        public TextObject Tooltip;
        public TextObject Text;
        public MenuCallbackArgs(MenuContext menuContext, TextObject text) { MenuContext = menuContext; Text = text; }
    }

    public partial class MenuContext
    {
        public GameMenu GameMenu { get; internal set; }
        public string CurrentBackgroundMeshName { get; private set; }
        public void SetBackgroundMeshName(string name) => CurrentBackgroundMeshName = name;
        /// <summary>
        /// This opens the menu at once and runs its init before returning. The game only sets it as
        /// the next menu and switches later.
        /// </summary>
        public void SwitchToMenu(string menuId) => Campaign.Current.GameMenuManager.OpenMenu(menuId);
    }

    public partial class GameMenuOption
    {
        public enum LeaveType { Default, Mission, Submenu, BribeAndEscape, Escape, Craft, ForceToGiveGoods, ForceToGiveTroops, Bribe, LeaveTroopsAndFlee, OrderTroopsToAttack, Raid, HostileAction, Recruit, Trade, Wait, Leave, Continue, Manage, TroopSelection, WaitQuest, Surrender, Conversation, DefendAction, Devastate, Pillage, ShowMercy, Leaderless, OrderTroopsToMarch, DonatePrisoners, DonateTroops, SiegeAmbush, Warehouse, VisitHeadquarter, Ransom }
        public delegate bool OnConditionDelegate(MenuCallbackArgs args);
        public delegate void OnConsequenceDelegate(MenuCallbackArgs args);
        public string IdString { get; }
        public TextObject Text { get; }
        public OnConditionDelegate OnCondition { get; }
        public OnConsequenceDelegate OnConsequence { get; }
        public bool IsLeave { get; }
        public int Index { get; }
        public GameMenuOption(string idString, string text, OnConditionDelegate condition, OnConsequenceDelegate consequence, bool isLeave, int index)
        { IdString = idString; Text = new TextObject(text); OnCondition = condition; OnConsequence = consequence; IsLeave = isLeave; Index = index; }
    }

    public partial class GameMenu
    {
        [Flags] public enum MenuFlags { None = 0, none = 0, AutoSelectFirst = 1 }
        public enum MenuAndOptionType { RegularMenuOption, WaitMenuShowProgressAndHoursOption, WaitMenuShowOnlyProgressOption, WaitMenuHideProgressAndHoursOption }
        public string StringId { get; }
        public TextObject MenuTitle { get; }
        public OnInitDelegate OnInit { get; }
        public GameOverlays.MenuOverlayType OverlayType { get; }
        public MenuFlags Flags { get; }
        public bool IsWaitMenu { get; }
        public OnTickDelegate TickDelegate { get; set; }
        public float TargetWaitHours { get; set; }
        public readonly List<GameMenuOption> MenuOptions = new List<GameMenuOption>();
        public GameMenu(string stringId, string text, OnInitDelegate init, GameOverlays.MenuOverlayType overlay, MenuFlags flags, bool isWait)
        { StringId = stringId; MenuTitle = new TextObject(text); OnInit = init; OverlayType = overlay; Flags = flags; IsWaitMenu = isWait; }
        /// <summary>
        /// This switches at once, like MenuContext.SwitchToMenu in this stub, rather than queuing
        /// the menu as the game does.
        /// </summary>
        public static void SwitchToMenu(string menuId) => Campaign.Current.GameMenuManager.OpenMenu(menuId);
        public static void ActivateGameMenu(string menuId) => Campaign.Current.GameMenuManager.OpenMenu(menuId);
        /// <summary>
        /// This only clears the open menu and leaves game states and screens as they are, unlike
        /// the game, which also leaves menu mode on the campaign map.
        /// </summary>
        public static void ExitToLast() => Campaign.Current.GameMenuManager.ExitToLast();
    }

    /// <summary>Keeps the menus the modules add; one menu is open at a time; an option runs its condition, then its consequence.</summary>
    public partial class GameMenuManager
    {
        public readonly Dictionary<string, GameMenu> Menus = new Dictionary<string, GameMenu>();
        private readonly Dictionary<string, List<GameMenuOption>> _pendingOptions = new Dictionary<string, List<GameMenuOption>>();
        public MenuContext MenuContext { get; private set; }
        public readonly List<string> History = new List<string>();
        public GameMenu CurrentMenu => MenuContext?.GameMenu;
        public string CurrentMenuId => CurrentMenu?.StringId;

        public GameMenu AddGameMenu(GameMenu menu)
        {
            if (Menus.TryGetValue(menu.StringId, out var old)) menu.MenuOptions.AddRange(old.MenuOptions);
            if (_pendingOptions.TryGetValue(menu.StringId, out var pending)) { menu.MenuOptions.AddRange(pending); _pendingOptions.Remove(menu.StringId); }
            Menus[menu.StringId] = menu;
            return menu;
        }
        public void AddOption(string menuId, GameMenuOption option)
        {
            List<GameMenuOption> list = Menus.TryGetValue(menuId, out var m) ? m.MenuOptions : (_pendingOptions.TryGetValue(menuId, out var p) ? p : (_pendingOptions[menuId] = new List<GameMenuOption>()));
            if (option.Index >= 0 && option.Index <= list.Count) list.Insert(option.Index, option); else list.Add(option);
        }
        /// <summary>A menu the host itself defines (e.g. "town") is created empty when first opened.</summary>
        public void OpenMenu(string menuId)
        {
            if (!Menus.ContainsKey(menuId)) AddGameMenu(new GameMenu(menuId, menuId, null, GameOverlays.MenuOverlayType.None, GameMenu.MenuFlags.None, false));
            if (MenuContext == null) MenuContext = new MenuContext();
            MenuContext.GameMenu = Menus[menuId];
            History.Add(menuId);
            Console.WriteLine("[menu] " + menuId + ": " + Menus[menuId].MenuTitle);
            Menus[menuId].OnInit?.Invoke(new MenuCallbackArgs(MenuContext, Menus[menuId].MenuTitle));
        }
        public void ExitToLast() { if (MenuContext != null) MenuContext.GameMenu = null; }
        /// <summary>The options of the open menu whose condition holds.</summary>
        public List<GameMenuOption> GetVisibleOptions() => CurrentMenu == null ? new List<GameMenuOption>() : CurrentMenu.MenuOptions.Where(o => o.OnCondition == null || o.OnCondition(new MenuCallbackArgs(MenuContext, o.Text))).ToList();
        /// <summary>Chooses an option of the open menu as the player does: its condition, then (when it holds and is enabled) its consequence.</summary>
        public bool ChooseOption(string optionId)
        {
            var option = CurrentMenu?.MenuOptions.FirstOrDefault(o => o.IdString == optionId) ?? throw new InvalidOperationException("option " + optionId + " is not in menu " + CurrentMenuId);
            var args = new MenuCallbackArgs(MenuContext, option.Text);
            if (option.OnCondition != null && !option.OnCondition(args) || !args.IsEnabled) return false;
            option.OnConsequence?.Invoke(args);
            return true;
        }
        public void TickWaitMenu(float hours) { var m = CurrentMenu; m?.TickDelegate?.Invoke(new MenuCallbackArgs(MenuContext, m.MenuTitle), CampaignTime.Hours(hours)); }
    }
}

namespace Helpers
{
    using TaleWorlds.CampaignSystem.GameMenus;

    public static partial class MenuHelper
    {
        public static bool SetOptionProperties(MenuCallbackArgs args, bool canPlayerDo, bool shouldBeDisabled = false, TextObject disabledText = null)
        {
            if (shouldBeDisabled) { args.IsEnabled = false; args.Tooltip = disabledText; }
            return canPlayerDo;
        }
    }
}
