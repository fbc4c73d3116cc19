// Stand-in for the host game's API (not the host itself): screens, layers, Gauntlet movies, input, mission views.
// Driver entries: ScreenManager.PushScreen/PopScreen/Tick(dt); movie.ExecuteCommand("X", args) clicks a bound command;
// Input.Press/Release/Click(key) and Input.NextFrame() set key state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.Engine;
using TaleWorlds.Engine.Screens;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade.View.Screens;
using TaleWorlds.ScreenSystem;

namespace TaleWorlds.Library
{
    [Flags] public enum InputUsageMask { Invalid = 0, MouseButtons = 1, MouseWheels = 2, Keyboardkeys = 4, Controllers = 8, Mouse = 3, All = 15 }
}

namespace TaleWorlds.InputSystem
{
    public enum InputKey
    {
        Invalid = -1, Escape = 1, D1, D2, D3, D4, D5, D6, D7, D8, D9, D0, Minus, Equals, BackSpace, Tab, Q, W, E, R, T, Y, U, I, O, P,
        OpenBraces, CloseBraces, Enter, LeftControl, A, S, D, F, G, H, J, K, L, SemiColon, Apostrophe, Tilde, LeftShift, BackSlash,
        Z, X, C, V, B, N, M, Comma, Period, Slash, RightShift, NumpadMultiply, LeftAlt, Space, CapsLock, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10,
        F11 = 87, F12, RightControl = 157, RightAlt = 184, Up = 200, Left = 203, Right = 205, Down = 208,
        LeftMouseButton = 224, RightMouseButton, MiddleMouseButton, MouseScrollUp = 231, MouseScrollDown
    }

    public static partial class Input
    {
        private static readonly HashSet<InputKey> _down = new HashSet<InputKey>(), _pressed = new HashSet<InputKey>(), _released = new HashSet<InputKey>();
        public static bool IsKeyDown(InputKey key) => _down.Contains(key);
        public static bool IsKeyPressed(InputKey key) => _pressed.Contains(key);
        public static bool IsKeyReleased(InputKey key) => _released.Contains(key);
        public static bool IsReleased(InputKey key) => _released.Contains(key);
        public static void Press(InputKey key) { if (_down.Add(key)) _pressed.Add(key); }
        public static void Release(InputKey key) { if (_down.Remove(key)) _released.Add(key); }
        public static void Click(InputKey key) { _pressed.Add(key); _released.Add(key); }
        public static void NextFrame() { _pressed.Clear(); _released.Clear(); }
        public static void Reset() { _down.Clear(); NextFrame(); }
    }

    public partial interface IInputContext
    {
        bool IsKeyDown(InputKey key);
        bool IsKeyPressed(InputKey key);
        bool IsKeyReleased(InputKey key);
    }

    public partial class InputContext : IInputContext
    {
        public readonly List<GameKeyContext> RegisteredCategories = new List<GameKeyContext>();
        public bool IsMouseWheelAllowed { get; set; } = true;
        public void RegisterHotKeyCategory(GameKeyContext category) { if (!RegisteredCategories.Contains(category)) RegisteredCategories.Add(category); }
        /// <summary>
        /// Every layer's context reads the one global key state from Input, so each layer sees
        /// every key whatever its focus or input restrictions, while the game routes input to
        /// layers by focus and those restrictions.
        /// </summary>
        public bool IsKeyDown(InputKey key) => Input.IsKeyDown(key);
        public bool IsKeyPressed(InputKey key) => Input.IsKeyPressed(key);
        public bool IsKeyReleased(InputKey key) => Input.IsKeyReleased(key);
        public bool IsReleased(InputKey key) => Input.IsReleased(key);
    }

    public partial class GameKeyContext
    {
        public string GameKeyCategoryId { get; }
        public GameKeyContext(string id) { GameKeyCategoryId = id; }
    }

    public static partial class HotKeyManager
    {
        private static readonly Dictionary<string, GameKeyContext> _categories = new Dictionary<string, GameKeyContext>();
        public static GameKeyContext GetCategory(string categoryName) => _categories.TryGetValue(categoryName, out var c) ? c : _categories[categoryName] = new GameKeyContext(categoryName);
    }
}

namespace TaleWorlds.ScreenSystem
{
    public static partial class ScreenManager
    {
        private static readonly List<ScreenBase> _screens = new List<ScreenBase>();
        private static readonly List<GlobalLayer> _globalLayers = new List<GlobalLayer>();
        public static ScreenBase TopScreen => _screens.LastOrDefault();
        public static IReadOnlyList<ScreenBase> ScreenStack => _screens;
        public static IReadOnlyList<GlobalLayer> GlobalLayers => _globalLayers;
        public static ScreenLayer FocusedLayer { get; private set; }
        public static void PushScreen(ScreenBase screen) { TopScreen?.HandleDeactivate(); _screens.Add(screen); screen.HandleInitialize(); screen.HandleActivate(); }
        public static void PopScreen() { var s = TopScreen; if (s == null) return; s.HandleDeactivate(); _screens.Remove(s); s.HandleFinalize(); TopScreen?.HandleActivate(); }
        public static void CleanAndPushScreen(ScreenBase screen) { while (TopScreen != null) PopScreen(); PushScreen(screen); }
        public static void TrySetFocus(ScreenLayer layer) { if (layer != null && layer.IsFocusLayer) FocusedLayer = layer; }
        public static void TryLoseFocus(ScreenLayer layer) { if (FocusedLayer == layer) FocusedLayer = null; }
        public static void AddGlobalLayer(GlobalLayer layer, bool isFocusable) { layer.IsFocusable = isFocusable; _globalLayers.Add(layer); }
        public static void RemoveGlobalLayer(GlobalLayer layer) { _globalLayers.Remove(layer); TryLoseFocus(layer?.Layer); }
        public static void Tick(float dt) { TopScreen?.HandleFrameTick(dt); foreach (var g in _globalLayers.ToList()) g.HandleTick(dt); }
    }

    public partial class ScreenBase
    {
        private readonly List<ScreenLayer> _layers = new List<ScreenLayer>();
        public IReadOnlyList<ScreenLayer> Layers => _layers;
        public bool IsActive { get; private set; }
        public bool IsInitialized { get; private set; }
        public void AddLayer(ScreenLayer layer) { if (!_layers.Contains(layer)) _layers.Add(layer); }
        public void RemoveLayer(ScreenLayer layer) { if (_layers.Remove(layer)) ScreenManager.TryLoseFocus(layer); }
        public T FindLayer<T>() where T : ScreenLayer => _layers.OfType<T>().FirstOrDefault();
        protected virtual void OnInitialize() { }
        protected virtual void OnFinalize() { }
        protected virtual void OnActivate() { }
        protected virtual void OnDeactivate() { }
        protected virtual void OnFrameTick(float dt) { }
        internal void HandleInitialize() { if (!IsInitialized) { IsInitialized = true; OnInitialize(); } }
        internal void HandleActivate() { if (!IsActive) { IsActive = true; OnActivate(); } }
        internal void HandleDeactivate() { if (IsActive) { IsActive = false; OnDeactivate(); } }
        internal void HandleFinalize() => OnFinalize();
        internal void HandleFrameTick(float dt) => OnFrameTick(dt);
    }

    public partial class ScreenLayer
    {
        public ScreenLayer(int localOrder = 0, string categoryId = "ScreenLayer") { LocalOrder = localOrder; CategoryId = categoryId; }
        public int LocalOrder { get; }
        public string CategoryId { get; }
        public InputContext Input { get; } = new InputContext();
        public InputRestrictions InputRestrictions { get; } = new InputRestrictions();
        public bool IsFocusLayer { get; set; }
    }

    public partial class InputRestrictions
    {
        public bool MouseVisibility { get; private set; }
        public InputUsageMask InputUsageMask { get; private set; } = InputUsageMask.Invalid;
        public void SetInputRestrictions(bool isMouseVisible = true, InputUsageMask mask = InputUsageMask.All) { MouseVisibility = isMouseVisible; InputUsageMask = mask; }
        public void ResetInputRestrictions() { MouseVisibility = false; InputUsageMask = InputUsageMask.Invalid; }
    }

    public partial class GlobalLayer
    {
        public ScreenLayer Layer { get; protected set; }
        public bool IsFocusable { get; internal set; }
        protected virtual void OnTick(float dt) { }
        internal void HandleTick(float dt) => OnTick(dt);
    }
}

namespace TaleWorlds.Engine.Screens
{
    public partial class SceneLayer : ScreenLayer
    {
        public SceneLayer(string categoryId = "SceneLayer") : base(0, categoryId) { }
    }
}

namespace TaleWorlds.GauntletUI.Data
{
    public partial interface IGauntletMovie
    {
        string MovieName { get; }
        ViewModel DataSource { get; }
    }

    public partial class GauntletMovie : IGauntletMovie
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private readonly HashSet<string> _commands = new HashSet<string>();
        public string MovieName { get; }
        public ViewModel DataSource { get; }
        public string PrefabPath { get; }
        public bool IsReleased { get; internal set; }
        public readonly List<string> PropertyChanges = new List<string>();
        public GauntletMovie(string movieName, ViewModel dataSource, string prefabPath)
        {
            MovieName = movieName; DataSource = dataSource; PrefabPath = prefabPath;
            if (!File.Exists(prefabPath)) throw new FileNotFoundException("Gauntlet prefab not found: " + movieName, prefabPath);
            Check(XDocument.Load(prefabPath).Root, dataSource?.GetType(), dataSource);
            if (dataSource != null) dataSource.PropertyChanged += OnDataSourcePropertyChanged;
        }
        private void OnDataSourcePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => PropertyChanges.Add(e.PropertyName);
        internal void Release() { IsReleased = true; if (DataSource != null) DataSource.PropertyChanged -= OnDataSourcePropertyChanged; }

        private static PropertyInfo FindProperty(Type t, string name) => t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy) ?? t.GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(p => p.Name == name);
        private static MethodInfo FindMethod(Type t, string name, int argCount = -1) { for (; t != null; t = t.BaseType) { var m = t.GetMethods(Any).FirstOrDefault(x => x.Name == name && (argCount < 0 || x.GetParameters().Length == argCount)); if (m != null) return m; } return null; }
        private static Type ItemType(Type t) => t?.GetInterfaces().Concat(new[] { t }).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
        private static IEnumerable<Type> ItemTypes(Type t, object inst) { var l = (inst as System.Collections.IEnumerable)?.Cast<object>().Where(o => o != null).Select(o => o.GetType()).Distinct().ToList(); return l != null && l.Count > 0 ? l : new List<Type> { ItemType(t) }; }

        private void Check(XElement el, Type t, object inst)
        {
            string ds = el.Attribute("DataSource")?.Value;
            if (t != null && ds != null && ds.StartsWith("{"))
                foreach (string part in ds.Trim('{', '}').Split('.', '\\'))
                {
                    PropertyInfo p = FindProperty(t, part) ?? throw new InvalidOperationException($"Movie {MovieName}: {t.Name} has no property {part} (DataSource)");
                    inst = inst == null ? null : p.GetValue(inst);
                    t = inst?.GetType() ?? p.PropertyType;
                }
            if (t != null)
                foreach (XAttribute a in el.Attributes())
                {
                    if (a.Name.LocalName.StartsWith("Command.")) { if (FindMethod(t, a.Value) == null) throw new InvalidOperationException($"Movie {MovieName}: {t.Name} has no command {a.Value}"); _commands.Add(a.Value); }
                    else if (a.Value.StartsWith("@") && FindProperty(t, a.Value.Substring(1)) == null) throw new InvalidOperationException($"Movie {MovieName}: {t.Name} has no property {a.Value.Substring(1)}");
                }
            foreach (XElement c in el.Elements())
                if (c.Name.LocalName == "ItemTemplate") foreach (Type it in ItemTypes(t, inst)) foreach (XElement i in c.Elements()) Check(i, it, null);
                else Check(c, t, inst);
        }

        public object ExecuteCommand(string commandName, params object[] args) => ExecuteCommandOn(DataSource, commandName, args);
        public object ExecuteCommandOn(object dataSource, string commandName, params object[] args)
        {
            if (IsReleased) throw new InvalidOperationException($"Movie {MovieName} is released");
            if (!_commands.Contains(commandName)) throw new InvalidOperationException($"Movie {MovieName} binds no command {commandName}");
            MethodInfo m = FindMethod(dataSource.GetType(), commandName, args.Length) ?? throw new MissingMethodException(dataSource.GetType().Name, commandName);
            Input.Click(InputKey.LeftMouseButton);
            return m.Invoke(dataSource, args);
        }
    }
}

namespace TaleWorlds.Engine.GauntletUI
{
    public partial class GauntletLayer : ScreenLayer
    {
        private readonly List<GauntletMovie> _movies = new List<GauntletMovie>();
        public GauntletLayer(int localOrder, string categoryId = "GauntletLayer", bool shouldClear = false) : base(localOrder, categoryId) { }
        public IReadOnlyList<GauntletMovie> Movies => _movies;
        public IGauntletMovie LoadMovie(string movieName, ViewModel dataSource)
        {
            string dir = Path.Combine(TaleWorlds.MountAndBlade.Module.CurrentModule.ModuleFolder, "GUI", "Prefabs");
            // Prefabs are searched only under the current module's GUI/Prefabs folder, where the
            // game searches the prefabs of every loaded module; a name found nowhere yields a
            // composed path that the GauntletMovie constructor then rejects with
            // FileNotFoundException.
            string path = Directory.Exists(dir) ? Directory.GetFiles(dir, movieName + ".xml", SearchOption.AllDirectories).FirstOrDefault() : null;
            var movie = new GauntletMovie(movieName, dataSource, path ?? Path.Combine(dir, movieName + ".xml"));
            _movies.Add(movie);
            return movie;
        }
        public void ReleaseMovie(IGauntletMovie movie) { if (movie is GauntletMovie m && _movies.Remove(m)) m.Release(); }
    }
}

namespace TaleWorlds.MountAndBlade.View
{
    [AttributeUsage(AttributeTargets.Class)]
    public partial class DefaultView : Attribute { }
}

namespace TaleWorlds.MountAndBlade.View.MissionViews
{
    public abstract partial class MissionView : MissionBehavior
    {
        public MissionScreen MissionScreen { get; internal set; }
        public virtual void OnMissionScreenTick(float dt) { }
    }
}

namespace TaleWorlds.MountAndBlade.View.Screens
{
    public partial class MissionScreen : ScreenBase
    {
        public MissionScreen(Mission mission) { Mission = mission; AddLayer(SceneLayer); }
        public Mission Mission { get; }
        public SceneLayer SceneLayer { get; } = new SceneLayer();
        public Camera CombatCamera { get; } = Camera.CreateCamera();
        public Camera CustomCamera { get; set; }
        public bool IsMissionTickable => !Mission.MissionEnded;
        public void UpdateFreeCamera(MatrixFrame frame) => CombatCamera.Frame = frame;
    }
}
