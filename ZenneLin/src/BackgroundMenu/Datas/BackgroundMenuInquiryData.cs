/*
 * Carries everything a dialog needs: title and body text, background, which options appear, their
 * labels, an optional sound path and the callbacks to run. The two constructors differ only in the
 * affirmative callback type: an Action<string> goes to AffirmativeAction and a plain Action goes
 * to AffirmativeAction2, leaving the other null. Title and text stay writable through SetText and
 * SetTitleText, while the other data fields are readonly after construction. The Add methods chain
 * callbacks with Delegate.Combine, and the Set methods replace them.
 */
using System;
using TaleWorlds.Localization;
using ZenneLin.BackgroundMenu.ViewModelS;

namespace ZenneLin.BackgroundMenu.Datas
{
    public class BackgroundMenuInquiryData
    {
        public string TitleText;

        public string Text;

        public readonly bool IsAffirmativeOptionShown;

        public readonly bool IsNegativeOptionShown;

        public readonly string AffirmativeText;

        public readonly string NegativeText;

        public readonly string SoundEventPath;

        public readonly string Background;

        /// <summary>
        /// Filled only by the first constructor; StoryMenuItemVM does not read it.
        /// </summary>
        public Action<string> AffirmativeAction;

        public Action AffirmativeAction2;

        public Action NegativeAction;

        public BackgroundMenuInquiryData(string titleText, string text, string background,bool isAffirmativeOptionShown, bool isNegativeOptionShown, string affirmativeText, string negativeText, Action<string> affirmativeAction, Action negativeAction, string soundEventPath = "")
        {
            TitleText = titleText;
            Text = text;
            Background = background;
            IsAffirmativeOptionShown = isAffirmativeOptionShown;
            IsNegativeOptionShown = isNegativeOptionShown;
            AffirmativeText = affirmativeText;
            NegativeText = negativeText;
            AffirmativeAction = affirmativeAction;
            NegativeAction = negativeAction;
            SoundEventPath = soundEventPath;
        }

        public BackgroundMenuInquiryData(string titleText, string text,string background ,bool isAffirmativeOptionShown, bool isNegativeOptionShown, string affirmativeText, string negativeText, Action affirmativeAction, Action negativeAction, string soundEventPath = "")
        {
            TitleText = titleText;
            Text = text;
            Background = background;
            IsAffirmativeOptionShown = isAffirmativeOptionShown;
            IsNegativeOptionShown = isNegativeOptionShown;
            AffirmativeText = affirmativeText;
            NegativeText = negativeText;
            AffirmativeAction2 = affirmativeAction;
            NegativeAction = negativeAction;
            SoundEventPath = soundEventPath;
        }

        public void SetText(string text)
        {
            Text = text;
        }

        public void SetTitleText(string titleText)
        {
            TitleText = titleText;
        }

        /// <summary>
        /// Delegate.Combine treats a null side as absent, so the first add on a null field just
        /// stores the new delegate and later adds append to it. For example, adding a and then b
        /// makes one invocation run a, then b.
        /// </summary>
        public void AddAffirmativeAction(Action<string> newAffirmativeAction)
        {
            AffirmativeAction = (Action<string>)Delegate.Combine(AffirmativeAction, newAffirmativeAction);
        }

        public void AddNegativeAction(Action newNegativeAction)
        {
            NegativeAction = (Action)Delegate.Combine(NegativeAction, newNegativeAction);
        }

        public void AddAffirmativeAction2(Action newAffirmativeAction)
        {
            AffirmativeAction2 = (Action)Delegate.Combine(AffirmativeAction2, newAffirmativeAction);
        }

        /// <summary>
        /// Replaces the whole chain and drops anything added earlier; passing null clears it.
        /// </summary>
        public void SetAffirmativeAction2(Action newAffirmativeAction)
        {
            AffirmativeAction2 = newAffirmativeAction;
        }

        public void SetAffirmativeAction(Action<string> newAffirmativeAction)
        {
            AffirmativeAction = newAffirmativeAction;
        }

        public void SetNegativeAction(Action newNegativeAction)
        {
            NegativeAction = newNegativeAction;
        }
    }
}
