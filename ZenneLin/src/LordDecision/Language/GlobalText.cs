/*
 * Holds the localized text shown by the random-event popups: a shared title and risk label, then
 * for each event a title, a description and two choice-button captions, plus a venue name for some
 * events. Each field is a Bannerlord TextObject. The "{=strRandomEvents12xx}" prefix is the key
 * the localization system looks up, and the English after it is the fallback shown when no
 * translation for that key is found.
 */
using System;
using TaleWorlds.Localization;

namespace ZenneLin.LordDecision.Language
{
    /// <summary>
    /// Static fields are created once, when the class is first used, so every reader shares the
    /// same TextObject instances. Setting text variables on one of them therefore changes what
    /// every later reader sees.
    /// </summary>
    internal static class GlobalText
    {
        /// <summary>
        /// Keys run in one unbroken sequence from 1201 to 1230. A new string should take the next
        /// free number, because two fields with the same key would resolve to the same translation.
        /// </summary>
        internal static TextObject Title = new TextObject("{=strRandomEvents1201}Random events");

        internal static TextObject CriticalityText = new TextObject("{=strRandomEvents1202}Risk degree");

        /// <summary>
        /// Venue strings name where an event takes place. FieldVenue has no event fields beside it,
        /// unlike the forest, army and camp venues, each of which sits directly before its event's
        /// title.
        /// </summary>
        internal static TextObject FieldVenue = new TextObject("{=strRandomEvents1203}Wilderness");

        internal static TextObject GameInTheForestVenue = new TextObject("{=strRandomEvents1204}Forest");

        /// <summary>
        /// Each event follows the same pattern of Title, Describe, ButtonEventOne for the accepting
        /// choice and ButtonEventTwo for the declining one. Keeping that order makes the key
        /// numbers rise by one per field.
        /// </summary>
        internal static TextObject GameInTheForestEventTitle = new TextObject("{=strRandomEvents1205}Foods in the Forest");

        internal static TextObject GameInTheForestEventDescribe = new TextObject("{=strRandomEvents1206}Your troops are marching in the forest. Your men found traces of wild animals nearby. He said he could go hunting nearby to get some meat.");

        internal static TextObject GameInTheForestButtonEventOne = new TextObject("{=strRandomEvents1207}You decide to let your men go hunting nearby");

        internal static TextObject GameInTheForestButtonEventTwo = new TextObject("{=strRandomEvents1208}You think the army has plenty of food");

        internal static TextObject ArmyRiotVenue = new TextObject("{=strRandomEvents1209}Army");

        internal static TextObject ArmyRiotEventTitle = new TextObject("{=strRandomEvents1210}Army riot");

        internal static TextObject ArmyRiotEventDescribe = new TextObject("{=strRandomEvents1211}Your troops had a quarrel on the March, and they were about to start.");

        internal static TextObject ArmyRiotButtonEventOne = new TextObject("{=strRandomEvents1212}You decide to let them handle it by themselves");

        internal static TextObject ArmyRiotButtonEventTwo = new TextObject("{=strRandomEvents1213}You decided to mediate the quarrel in the army yourself");

        /// <summary>
        /// LonelyWanderers, NobleMessenger and Bard define no venue field, so their keys step
        /// straight from the previous event's last button to their own title.
        /// </summary>
        internal static TextObject LonelyWanderersEventTitle = new TextObject("{=strRandomEvents1214}The Lonely Wanderer");

        internal static TextObject LonelyWanderersEventDescribe = new TextObject("{=strRandomEvents1215}On the way of marching, your army met a tramp walking alone. He was ragged and looked at you with blank eyes, hoping you could give him some food and water.");

        internal static TextObject LonelyWanderersButtonEventOne = new TextObject("{=strRandomEvents1216}You decide to give him some food and water");

        internal static TextObject LonelyWanderersButtonEventTwo = new TextObject("{=strRandomEvents1217}You decide not to help him");

        internal static TextObject AbandonedCampVenue = new TextObject("{=strRandomEvents1218}Abandoned camp");

        internal static TextObject AbandonedCampEventTitle = new TextObject("{=strRandomEvents1219}Abandoned camp");

        internal static TextObject AbandonedCampEventDescribe = new TextObject("{=strRandomEvents1220}Your scouts found an abandoned camp nearby.");

        internal static TextObject AbandonedCampButtonEventOne = new TextObject("{=strRandomEvents1221}You decide to explore");

        internal static TextObject AbandonedCampButtonEventTwo = new TextObject("{=strRandomEvents1222}You decide not to explore");

        internal static TextObject NobleMessengerEventTitle = new TextObject("{=strRandomEvents1223}Noble messenger");

        internal static TextObject NobleMessengerEventDescribe = new TextObject("{=strRandomEvents1224}Your army met a noble Messenger, who said that if you like, you can help you manage some relationships, just a little money.");

        internal static TextObject NobleMessengerButtonEventOne = new TextObject("{=strRandomEvents1225}You decided to ask him to help");

        internal static TextObject NobleMessengerButtonEventTwo = new TextObject("{=strRandomEvents1226}You decide to leave him alone");

        internal static TextObject BardEventTitle = new TextObject("{=strRandomEvents1227}A wandering poet");

        /// <summary>
        /// The quoted verse is part of the same string. Single quotes need no escaping inside a C#
        /// double-quoted literal, so the whole passage stays one key with one translation.
        /// </summary>
        internal static TextObject BardEventDescribe = new TextObject("{=strRandomEvents1228}'The world is in strife and the people are in chaos, but I am indifferent and warm. Dare to ask about the future war, talk and laugh about the wind and cloud, and leave a fragrant history.' A bard in the distance came to your army while appreciating and singing. He said that if you are willing to reward him with some gold coins, he can sing your story all over the mainland.");

        internal static TextObject BardButtonEventOne = new TextObject("{=strRandomEvents1229}You decide to reward him and tell him your story");

        internal static TextObject BardButtonEventTwo = new TextObject("{=strRandomEvents1230}You decide not to reward him");
    }
}
