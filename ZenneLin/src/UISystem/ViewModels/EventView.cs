/*
 * Holds the display state for a story event popup and exposes it to a Gauntlet view through
 * bindable properties that raise change notifications. Callers build a popup by chaining the Set
 * and Add methods. Each method writes through the matching property, so the bound UI is notified,
 * and returns the same instance. The constructor publishes the newest instance through the static
 * Current property. An attached event manager can be read back later with GetEventManager.
 */
#nullable enable
using ZenneLin.NewRandomEvents.RandomEventSetting;
using ZenneLin.UISystem.Layer;
using TaleWorlds.Library;

namespace ZenneLin.UISystem.ViewModels
{
    public class EventView : ViewModel
    {
        private string? title;
        private string? eventTitle;
        private string? eventDescribe;
        private string? venue;
        private int criticality;
        /// <summary>
        /// Created up front so that SetCriticality and the bindings never see a null list;
        /// SetCriticality fills it with one entry per marker.
        /// </summary>
        private MBBindingList<int> criticalityQuantity = new MBBindingList<int>();
        private MBBindingList<ButtonEventView> buttonEventView = new MBBindingList<ButtonEventView>();
        private string? criticalityText;
        private ZaltavoEventManager? eventManager;
        private string? eventBackground;

        /// <summary>
        /// Assigned by every constructor call, so it always refers to the most recently created
        /// instance and silently replaces any earlier one.
        /// </summary>
        public static EventView Current { get; set; }


        public EventView()
        {
            Current = this;
        }


        [DataSourceProperty]
        public MBBindingList<ButtonEventView> ButtonEventView
        {
            get => buttonEventView;
            set
            {
                // For list properties this compares references, so assigning the same list
                // instance raises nothing; changes made inside the list rely on MBBindingList's
                // own notifications instead.
                if (value != buttonEventView)
                {
                    buttonEventView = value;
                    OnPropertyChangedWithValue(value, "ButtonEventView");
                }
            }
        }




        [DataSourceProperty]
        public string? Title
        {
            get => title;
            set
            {
                // String comparison here is by value, so setting equal text again raises no
                // notification and the view is not refreshed needlessly.
                if (value != title)
                {
                    title = value;
                    OnPropertyChangedWithValue(value, "Title");
                }
            }
        }

        [DataSourceProperty]
        public string EventBackground
        {
            // When nothing has been set, or null was set, the getter returns a fixed default image
            // name; the setter's notification still carries the raw value it was given.
            get => eventBackground ?? "ui_fdsw_img_chc_001";
            set
            {
                if (value != eventBackground)
                {
                    eventBackground = value;
                    OnPropertyChangedWithValue(value, "EventBackground");
                }
            }
        }

        [DataSourceProperty]
        public string? EventTitle
        {
            get => eventTitle;
            set
            {
                if (value != eventTitle)
                {
                    eventTitle = value;
                    OnPropertyChangedWithValue(value, "EventTitle");
                }
            }
        }
        [DataSourceProperty]
        public string? EventDescribe
        {
            get => eventDescribe;
            set
            {
                if (value != eventDescribe)
                {
                    eventDescribe = value;
                    OnPropertyChangedWithValue(value, "EventDescribe");
                }
            }
        }
        [DataSourceProperty]
        public string? Venue
        {
            get => venue;
            set
            {
                if (value != venue)
                {
                    venue = value;
                    OnPropertyChangedWithValue(value, "Venue");
                }
            }
        }
        [DataSourceProperty]
        public MBBindingList<int> CriticalityQuantity
        {
            get => criticalityQuantity;
            set
            {
                if (value != criticalityQuantity)
                {
                    criticalityQuantity = value;
                    OnPropertyChangedWithValue(value, "CriticalityQuantity");
                }
            }
        }
        [DataSourceProperty]
        public string? CriticalityText
        {
            get => criticalityText;
            set
            {
                if (value != criticalityText)
                {
                    criticalityText = value;
                    OnPropertyChangedWithValue(value, "CriticalityText");
                }
            }
        }





       

        /// <summary>
        /// Each builder method returns this so calls can be chained, and it goes through the
        /// property rather than the field so the view is notified.
        /// </summary>
        public EventView SetCriticalityText(string? criticalityText)
        {
            CriticalityText = criticalityText;
            return this;
        }

        public EventView SetCriticality(int criticality)
        {
            this.criticality = criticality;
            // Appends criticality entries that each hold the criticality value itself, so 3 yields
            // [3,3,3]; zero or a negative value adds nothing. The list is not cleared first, so
            // calling with 3 and then 2 leaves five entries.
            for (int i = 0; i < criticality; i++)
            {
                CriticalityQuantity.Add(criticality);

            }
            return this;
        }

        public EventView SetVenue(string? venue)
        {
            Venue = venue;
            return this;
        }
        public EventView SetEventDescribe(string eventDescribe)
        {
            EventDescribe = eventDescribe;
            return this;
        }

        public EventView SetEventTitle(string? eventTitle)
        {
            EventTitle = eventTitle;
            return this;
        }

        public EventView SetTitle(string? title)
        {
            Title = title;
            return this;
        }


        public EventView SetEventBackground(string? eventBackground)
        {
            EventBackground = eventBackground;
            return this;
        }

        public EventView AddButtonEvent(RandomEventBase randomEventBase,string eventDescribe)
        {
            // Each call appends a new choice button built from the event and its text; with no
            // duplicate check, adding the same event twice shows two buttons.
            ButtonEventView.Add(new ButtonEventView(randomEventBase, eventDescribe));
            return this;
        }

        public EventView AddEventManager(ZaltavoEventManager eventManager)
        {
            // Stores the reference and replaces any manager attached earlier.
            this.eventManager = eventManager;
            return this;
        }

        /// <summary>
        /// Returns null if AddEventManager was never called on this instance.
        /// </summary>
        public ZaltavoEventManager GetEventManager() => eventManager;
    }
}
