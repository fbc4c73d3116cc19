/*
 * Shows queued text boxes one at a time on a global Gauntlet layer. OnInitialize subscribes to
 * DialogBoxEvent.FiringDialogBox and registers one manager instance, whose constructor builds the
 * view model, layer and movie kept in static fields. Fired boxes are enqueued under _lock. On each
 * tick with no box visible, ShowNext dequeues one into _shown and pushes its speaker and text to
 * the view model. The view model's continue call reaches OnContinue, which hides the box, runs the
 * entry's callback with true and shows the next entry at once.
 */
using System;
using System.Collections.Generic;
using ZenneLin.DialogBox.Core;
using ZenneLin.DialogBox.ViewModels;
using TaleWorlds.Core;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.Library;
using TaleWorlds.ScreenSystem;

namespace ZenneLin.DialogBox.GlobalLayerS
{
    internal class DialogBoxManager : GlobalLayer
    {
        private struct DialogBoxData
        {
            public string Text;
            public int Priority;
            public BasicCharacterObject Announcer;
            public string SoundEventPath;
            public Action<bool> Action;
        }

        public static DialogBoxManager Current { get; private set; }
        private static readonly object _lock = new object();
        private static readonly Queue<DialogBoxData> _queue = new Queue<DialogBoxData>();
        private static DialogBoxData _shown;
        private static DialogBoxVM _dataSource;
        private static GauntletLayer _layer;
        private static IGauntletMovie _movie;

        public static void OnInitialize()
        {
            // Current is set only by the constructor, so a second call neither subscribes the
            // handler again nor adds a second layer.
            if (Current != null)
            {
                return;
            }
            DialogBoxEvent.FiringDialogBox += OnFiringDialogBox;
            ScreenManager.AddGlobalLayer(new DialogBoxManager(), false);
        }

        public DialogBoxManager()
        {
            Current = this;
            // The static fields are filled here, so OnTick and OnContinue depend on this
            // constructor having run first.
            _dataSource = new DialogBoxVM(OnContinue);
            _layer = new GauntletLayer(4008, "GauntletLayer", false);
            _movie = _layer.LoadMovie("DialogBox", _dataSource);
            base.Layer = _layer;
            _layer.InputRestrictions.SetInputRestrictions(false, InputUsageMask.Mouse);
        }

        private static void OnFiringDialogBox(string text, int priority, BasicCharacterObject announcerCharacter, string soundEventPath, Action<bool> action)
        {
            lock (_lock)
            {
                // This only enqueues; nothing is displayed until OnTick or OnContinue next reaches
                // ShowNext.
                _queue.Enqueue(new DialogBoxData { Text = text, Priority = priority, Announcer = announcerCharacter, SoundEventPath = soundEventPath, Action = action });
            }
        }

        private static bool ShowNext()
        {
            lock (_lock)
            {
                if (_queue.Count == 0)
                {
                    return false;
                }
                // The lock covers only the queue; _shown and the view model are written outside
                // it.
                _shown = _queue.Dequeue();
            }
            // A null announcer or a null name gives an empty speaker line instead of failing.
            _dataSource.Speaker = _shown.Announcer?.Name?.ToString() ?? "";
            _dataSource.Text = _shown.Text;
            _dataSource.IsVisible = true;
            return true;
        }

        private static void OnContinue()
        {
            // A continue that arrives while no box is visible is ignored, so a callback cannot run
            // twice for one entry.
            if (!_dataSource.IsVisible)
            {
                return;
            }
            // The callback is read before _shown is reset, so clearing the entry does not lose it.
            Action<bool> action = _shown.Action;
            _shown = default(DialogBoxData);
            _dataSource.IsVisible = false;
            action?.Invoke(true);
            // This shows the next entry right away instead of waiting for the next OnTick.
            ShowNext();
        }

        protected override void OnTick(float dt)
        {
            // While the box is visible, the tick does nothing, so an entry stays up until continue
            // is triggered.
            if (!_dataSource.IsVisible)
            {
                ShowNext();
            }
        }
    }
}
