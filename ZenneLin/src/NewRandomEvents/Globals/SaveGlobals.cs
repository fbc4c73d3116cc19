/*
 * Holds the process-wide list of constructed random events and the Id-keyed snapshot dictionary
 * that campaign saves sync and restore from.
 */
using ZenneLin.NewRandomEvents.RandomEventSetting;
using System.Collections.Generic;
using ZenneLin.Attributes;
using TaleWorlds.SaveSystem;
using ZenneLin.NewRandomEvents.SaveSystem;

namespace ZenneLin.NewRandomEvents.Globals
{
    internal static class SaveGlobals
    {
        [Clear]
        public static List<RandomEventBase> MyRandomEventBase { get; set; } = new List<RandomEventBase>();

        [SaveableField(1), Clear]
        public static Dictionary<string ,SaveFunction> saveFunctions = new Dictionary<string, SaveFunction>();
    }
}
