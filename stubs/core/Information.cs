// Stand-in for the host game's API (not the host itself): quick information, multi-selection inquiries, scene notifications, image identifiers.
using System;
using System.Collections.Generic;
using TaleWorlds.Library;
using TaleWorlds.Localization;

namespace TaleWorlds.Core
{
    public enum ImageIdentifierType { Null, Item, Character, CraftingPiece, Banner, Clan, Kingdom, BannerCodeOnly }

    public partial class ImageIdentifier
    {
        public ImageIdentifierType ImageTypeCode { get; }
        public string Id { get; }
        public string AdditionalArgs { get; }
        public ImageIdentifier(ImageIdentifierType imageType = ImageIdentifierType.Null) { ImageTypeCode = imageType; Id = ""; AdditionalArgs = ""; }
        public ImageIdentifier(ItemObject itemObject, string bannerCode = "") { ImageTypeCode = ImageIdentifierType.Item; Id = itemObject?.StringId ?? ""; AdditionalArgs = bannerCode; }
        public ImageIdentifier(string id, ImageIdentifierType type, string additionalArgs = "") { ImageTypeCode = type; Id = id; AdditionalArgs = additionalArgs; }
    }

    public partial class InquiryElement
    {
        public object Identifier;
        public string Title;
        public ImageIdentifier ImageIdentifier;
        public bool IsEnabled;
        public string Hint;
        public InquiryElement(object identifier, string title, ImageIdentifier imageIdentifier) : this(identifier, title, imageIdentifier, true, null) { }
        public InquiryElement(object identifier, string title, ImageIdentifier imageIdentifier, bool isEnabled, string hint) { Identifier = identifier; Title = title; ImageIdentifier = imageIdentifier; IsEnabled = isEnabled; Hint = hint; }
    }

    public partial class MultiSelectionInquiryData
    {
        public string TitleText, DescriptionText, AffirmativeText, NegativeText, SoundEventPath;
        public List<InquiryElement> InquiryElements;
        public bool IsExitShown;
        public int MinSelectableOptionCount, MaxSelectableOptionCount;
        public Action<List<InquiryElement>> AffirmativeAction, NegativeAction;
        public MultiSelectionInquiryData(string titleText, string descriptionText, List<InquiryElement> inquiryElements, bool isExitShown, int maxSelectableOptionCount, string affirmativeText, string negativeText, Action<List<InquiryElement>> affirmativeAction, Action<List<InquiryElement>> negativeAction, string soundEventPath = "")
            : this(titleText, descriptionText, inquiryElements, isExitShown, 1, maxSelectableOptionCount, affirmativeText, negativeText, affirmativeAction, negativeAction, soundEventPath) { }
        public MultiSelectionInquiryData(string titleText, string descriptionText, List<InquiryElement> inquiryElements, bool isExitShown, int minSelectableOptionCount, int maxSelectableOptionCount, string affirmativeText, string negativeText, Action<List<InquiryElement>> affirmativeAction, Action<List<InquiryElement>> negativeAction, string soundEventPath = "")
        {
            TitleText = titleText; DescriptionText = descriptionText; InquiryElements = inquiryElements; IsExitShown = isExitShown;
            MinSelectableOptionCount = minSelectableOptionCount; MaxSelectableOptionCount = maxSelectableOptionCount;
            AffirmativeText = affirmativeText; NegativeText = negativeText; AffirmativeAction = affirmativeAction; NegativeAction = negativeAction; SoundEventPath = soundEventPath;
        }
    }

    /// <summary>A scene shown over the game (its engine scene is not rebuilt); it closes when the driver closes it.</summary>
    public abstract partial class SceneNotificationData
    {
        public abstract string SceneID { get; }
        public virtual TextObject TitleText => TextObject.Empty;
        public virtual string SoundEventPath => "";
        public virtual bool PauseActiveState => true;
        public virtual void OnCloseAction() { }
    }

    public static partial class MBInformationManager
    {
        public static readonly List<string> QuickInformations = new List<string>();
        public static readonly List<SceneNotificationData> SceneNotifications = new List<SceneNotificationData>();
        /// <summary>
        /// Extra time, announcer and sound are ignored, and the text is only recorded and printed,
        /// not shown on screen as the game does.
        /// </summary>
        public static void AddQuickInformation(TextObject message, int extraTimeInMs = 0, BasicCharacterObject announcerCharacter = null, string soundEventPath = "") { QuickInformations.Add(message.ToString()); Console.WriteLine("[quick] " + message); }
        public static void AddQuickInformation(TextObject message, uint extraTimeInMs, BasicCharacterObject announcerCharacter = null, string soundEventPath = "") => AddQuickInformation(message, (int)extraTimeInMs, announcerCharacter, soundEventPath);
        public static void HideInformations() => QuickInformations.Clear();
        public static void ShowHint(string hint) => Console.WriteLine("[hint] " + hint);
        /// <summary>
        /// The inquiry joins InformationManager.Inquiries, the same queue AnswerInquiry serves, so
        /// answering it there reaches AnswerOther rather than its own actions. The pause and
        /// prioritize flags are ignored here.
        /// </summary>
        public static void ShowMultiSelectionInquiry(MultiSelectionInquiryData data, bool pauseGameActiveState = false, bool prioritize = false) { InformationManager.Inquiries.Add(data); Console.WriteLine("[inquiry] " + data.TitleText); }
        public static void ShowSceneNotification(SceneNotificationData data) { SceneNotifications.Add(data); Console.WriteLine("[scene notification] " + data.SceneID + " " + data.TitleText); }
        /// <summary>Stand-in driver entry: the player closes the oldest scene notification.</summary>
        public static void CloseSceneNotification() { var d = SceneNotifications[0]; SceneNotifications.RemoveAt(0); d.OnCloseAction(); }
        /// <summary>Stand-in driver entry: the player confirms a multi-selection inquiry with the elements at these indexes.</summary>
        public static void AnswerMultiSelection(bool affirmative, params int[] selected)
        {
            var d = (MultiSelectionInquiryData)InformationManager.Inquiries.Find(q => q is MultiSelectionInquiryData);
            InformationManager.Inquiries.Remove(d);
            var list = new List<InquiryElement>();
            // Indexes are taken as given: the minimum and maximum selection counts are not checked
            // here, though the game's selection screen enforces them.
            foreach (int i in selected) list.Add(d.InquiryElements[i]);
            (affirmative ? d.AffirmativeAction : d.NegativeAction)?.Invoke(list);
        }
    }
}
