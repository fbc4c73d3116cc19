/*
 * View model for a random-event button: it exposes a bindable description and, when Run is called,
 * runs its event and then tears down the event overlay and input lock.
 */
using ZenneLin.NewRandomEvents.RandomEventSetting;
using ZenneLin.UISystem.Layer;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ScreenSystem;

namespace ZenneLin.UISystem.ViewModels
{
	public class ButtonEventView : ViewModel
	{
		private RandomEventBase MyRandomEventBase { get; set; }

		private string eventDescribe;

		public ButtonEventView(RandomEventBase randomEventBase, string eventDescribe)
		{
			MyRandomEventBase = randomEventBase; EventDescribe = eventDescribe;

		}

		/// <summary>
		/// The event runs first. Then the focus-loss setting kept in ZaltavoEventManager is
		/// restored, and the event manager's global layer, game-state disable request, input
		/// restrictions and lock flag are released, in that order.
		/// </summary>
		public void Run()
		{
			MyRandomEventBase.Run();
			BannerlordConfig.StopGameOnFocusLost = ZaltavoEventManager.StopGameOnFocusLost;
			ScreenManager.RemoveGlobalLayer(EventView.Current.GetEventManager());
			Game.Current.GameStateManager.UnregisterActiveStateDisableRequest(EventView.Current.GetEventManager());
			EventView.Current.GetEventManager().Layer.InputRestrictions.ResetInputRestrictions();
			EventView.Current.GetEventManager().Islock = false;

		}

		/// <summary>
		/// The setter raises a change notification only when the text differs, and the constructor
		/// assigns through it as well.
		/// </summary>
		[DataSourceProperty]
		public string EventDescribe { get { return this.eventDescribe; } set { if (value != this.eventDescribe) { this.eventDescribe = value; base.OnPropertyChangedWithValue(value, "EventDescribe"); } } }

	}


}
