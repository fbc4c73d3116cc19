/*
 * View model behind the dialog box movie: it holds the speaker, text and visibility, and forwards
 * the continue command to a callback given at construction.
 */
using System;
using TaleWorlds.Library;

namespace ZenneLin.DialogBox.ViewModels
{
    internal class DialogBoxVM : ViewModel
    {
        string text { get; set; }

        string speaker { get; set; }

        bool isVisible { get; set; } = false;

        /// <summary>
        /// DialogBoxManager passes its OnContinue here; if the callback is null, ExecuteContinue
        /// does nothing.
        /// </summary>
        private readonly Action _onContinue;

        public DialogBoxVM(Action onContinue)
        {
            _onContinue = onContinue;
        }

        public void ExecuteContinue()
        {
            _onContinue?.Invoke();
        }

        [DataSourceProperty]
        public string Text
        {
            get => text;
            set
            {
                // Notification fires only on a real change, so assigning the same text again does
                // not raise "Text" a second time.
                if (value != text)
                {
                    text = value;
                    OnPropertyChangedWithValue(value, "Text");
                }
            }
        }

        [DataSourceProperty]
        public string Speaker
        {
            get => speaker;
            set
            {
                if (value != speaker)
                {
                    speaker = value;
                    OnPropertyChangedWithValue(value, "Speaker");
                }
            }
        }

        [DataSourceProperty]
        public bool IsVisible
        {
            get => isVisible;
            set
            {
                // The manager reads this flag to decide whether to dequeue. It starts false, so
                // the first tick shows any entry that is already waiting.
                if (value != isVisible)
                {
                    isVisible = value;
                    OnPropertyChangedWithValue(value, "IsVisible");
                }
            }
        }
    }
}
