/*
 * Drives a full-screen scene through a per-tick state machine of OR-ed lifecycle flags: OnTick
 * checks Start, then Skippable, then Finish, and runs the matching method. Flags are only ever
 * added in this class, so every stage reached is re-run on each later tick. Each stage runs its
 * own handlers, then forwards to the background, dynamic and text child views. Handlers move the
 * scene forward by adding flags: SkippableFunction or SkippableFunction2 add Skippable, and Skip
 * adds Finish. OnFinish then removes the SceneUIManager layer and either calls FinishAction or
 * opens a map conversation.
 */
using ZenneLin.SceneUI.ActivityCycle;
using System;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ScreenSystem;
using SandBox.Conversation.MissionLogics;
using TaleWorlds.CampaignSystem.MapEvents;

namespace ZenneLin.SceneUI.ViewModels
{
    internal class SceneUIView : ViewModel, IActivityCycle
    {
        public static SceneUIView Current { get; private set; }
        /// <summary>
        /// Only SetSkippableTimer sets this; while it is null, SkippableFunction does nothing.
        /// </summary>
        TaleWorlds.Core.Timer timer;
        public string skippableText { get; private set; }
        private MBBindingList<BackgroundView> backgroundView { get; set; } = new MBBindingList<BackgroundView>();
        private MBBindingList<DynamicView> dynamicView { get; set; } = new MBBindingList<DynamicView>();
        public bool isSkippable { get; private set; } = false;
        private MBBindingList<TextObjectView> textObjectView { get; set; } = new MBBindingList<TextObjectView>();
        public ActivityCycleState activityCycleState { get; private set; }
        public event Action Start;
        public event Action Skippable;
        public event Action Finish;
        public Action FinishAction { get; set; }
        /// <summary>
        /// Starting in the Start state makes the first OnTick run OnStart. SkippableFunction is
        /// pre-subscribed so a timer from SetSkippableTimer can unlock skipping; callers may
        /// unsubscribe it, as Achieve does.
        /// </summary>
        public SceneUIView()
        {
            Current = this;
            activityCycleState = ActivityCycleState.Start;
            Start += SkippableFunction;
        }


        [DataSourceProperty]//可跳过显示变量
        public bool IsSkippable
        {
            get => isSkippable;
            set
            {
                if (value != isSkippable)
                {
                    isSkippable = value;
                    OnPropertyChangedWithValue(value, "IsSkippable");
                }
            }
        }
        [DataSourceProperty]
        public string SkippableText
        {
            get => skippableText;
            set
            {
                if (value != skippableText)
                {
                    skippableText = value;
                    OnPropertyChangedWithValue(value, "SkippableText");
                }
            }
        }
        [DataSourceProperty]
        public MBBindingList<TextObjectView> TextObjectView
        {
            get => textObjectView;
            set
            {
                if (value != textObjectView)
                {
                    textObjectView = value;
                    OnPropertyChangedWithValue(value, "TextObjectView");
                }
            }
        }
        [DataSourceProperty]
        public MBBindingList<DynamicView> DynamicView
        {
            get => dynamicView;
            set
            {
                if (value != dynamicView)
                {
                    dynamicView = value;
                    OnPropertyChangedWithValue(value, "DynamicView");
                }
            }
        }
        [DataSourceProperty]
        public MBBindingList<BackgroundView> BackgroundView//视图的背景
        {
            get => backgroundView;
            set
            {
                if (value != backgroundView)
                {
                    backgroundView = value;
                    OnPropertyChangedWithValue(value, "BackgroundView");
                }
            }
        }
        /// <summary>
        /// Keeps at most one background: the first call adds it and later calls replace index 0, so
        /// the bound list stays at one entry.
        /// </summary>
        public SceneUIView SetBackgroundView(BackgroundView backgroundView)
        {
            if (this.BackgroundView.Count == 0)
            {
                this.BackgroundView.Add(backgroundView);
            }
            else if (this.BackgroundView.Count != 0)
            {
                this.BackgroundView[0] = backgroundView;
            }
            return this;
        }
        public SceneUIView AddDynamicView(DynamicView dynamicView)
        {
            this.DynamicView.Add(dynamicView);
            return this;
        }
        public SceneUIView AddTextObjectView(TextObjectView textObjectView)
        {
            this.TextObjectView.Add(textObjectView);
            return this;
        }
        /// <summary>
        /// The duration counts from this call in application-time units, not from the first tick of
        /// the scene.
        /// </summary>
        public SceneUIView SetSkippableTimer(float Timer)
        {
            this.timer = new TaleWorlds.Core.Timer(MBCommon.GetApplicationTime(), Timer, true);
            return this;
        }
        public SceneUIView SetISkippable(bool isSkippable)
        {
            IsSkippable = isSkippable;
            return this;
        }
        public SceneUIView SetSkippableText(string skippableText)
        {
            SkippableText = skippableText;
            return this;
        }
        public SceneUIView AddStart(Action start)
        {
            Start += start;
            return this;
        }
        public SceneUIView AddSkippable(Action skippable)
        {
            Skippable += skippable;
            return this;
        }
        public SceneUIView AddFinish(Action finish)
        {
            Finish += finish;
            return this;
        }
        /// <summary>
        /// Within one tick a Skip reached from OnStart or OnSkippable is handled by OnFinish in
        /// that same tick, because the Finish check comes last.
        /// </summary>
        public void OnTick(float dt)
        {
            if (activityCycleState.HasFlag(ActivityCycleState.Start))
            {
                OnStart();
            }
            if (activityCycleState.HasFlag(ActivityCycleState.Skippable))
            {
                OnSkippable();
            }
            if (activityCycleState.HasFlag(ActivityCycleState.Finish))
            {
                OnFinish();
            }
        }

        /// <summary>
        /// Polled each tick as a start handler: adds Skippable once the timer reports its duration
        /// has passed.
        /// </summary>
        public void SkippableFunction()
        {
            if (timer != null && timer.Check(MBCommon.GetApplicationTime()))
            {
                activityCycleState |= ActivityCycleState.Skippable;
            }
        }
        /// <summary>
        /// Adds Skippable with no timer check; Achieve subscribes it to Start 5 s after the last
        /// text item is displayed.
        /// </summary>
        public void SkippableFunction2()
        {
            activityCycleState |= ActivityCycleState.Skippable;
        }
        public void OnStart()
        {
            activityCycleState |= ActivityCycleState.Start;
            if (Start != null)
            {
                Start();
            }
            foreach (var item in BackgroundView)
            {
                item.OnStart();
            }
            foreach (var item in DynamicView)
            {
                item.OnStart();
            }
            foreach (var item in TextObjectView)
            {
                item.OnStart();
            }
        }
        /// <summary>
        /// Only sets the Finish flag; OnFinish does the teardown, in this tick if the flag is set
        /// before OnTick's Finish check, otherwise in the next.
        /// </summary>
        public void Skip()
        {
            activityCycleState |= ActivityCycleState.Finish;
        }
        public void OnSkippable()
        {
            activityCycleState |= ActivityCycleState.Skippable;
            if (Skippable != null)
            {
                Skippable();
            }
            // Shows the skip prompt bound to IsSkippable; the setter raises the change only the
            // first time.
            IsSkippable = true;
            // A left-button release on any tick while skippable ends the scene.
            if (TaleWorlds.InputSystem.Input.IsReleased(TaleWorlds.InputSystem.InputKey.LeftMouseButton))
            {
                Skip();
            }
            foreach (var item in BackgroundView)
            {
                item.OnSkippable();
            }
            foreach (var item in DynamicView)
            {
                item.OnSkippable();
            }
            foreach (var item in TextObjectView)
            {
                item.OnSkippable();
            }
        }

        /// <summary>
        /// Handlers run before teardown, so Achieve's flag resets and thread aborts happen while
        /// the layer still exists.
        /// </summary>
        public void OnFinish()
        {
            activityCycleState |= ActivityCycleState.Finish;
            if (Finish != null)
            {
                Finish();
            }
            foreach (var item in BackgroundView)
            {
                item.OnFinish();
            }
            foreach (var item in DynamicView)
            {
                item.OnFinish();
            }
            foreach (var item in TextObjectView)
            {
                item.OnFinish();
            }
            // Pairs with the disable request the SceneUIManager constructor registered; both use
            // SceneUIManager.Current, so this must run while it still refers to this scene's
            // manager.
            Game.Current.GameStateManager.UnregisterActiveStateDisableRequest(Layer.SceneUIManager.Current);
            ScreenManager.RemoveGlobalLayer(Layer.SceneUIManager.Current);
            // A FinishAction from the caller replaces the default ending; with none, a map
            // conversation opens between the main hero and the character with id
            // story_zaltavo_knight_leader.
            if (FinishAction != null) { FinishAction(); return; }
            CharacterObject Player = Hero.MainHero.CharacterObject;
            CharacterObject Npc = CharacterObject.Find("story_zaltavo_knight_leader");
            ConversationCharacterData PlayerData = new ConversationCharacterData(Player);
            ConversationCharacterData NpcData = new ConversationCharacterData(Npc);
            CampaignMapConversation.OpenConversation(PlayerData, NpcData);
        }


    }
}
