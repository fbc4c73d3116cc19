/*
 * Holds shared static state: a live list of warband units and, marked as a save field, a
 * dictionary of saved character data keyed by character id.
 */
using ZenneLin.Attributes;
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using System.Collections.Generic;
using TaleWorlds.SaveSystem;

namespace ZenneLin.NewCreateMyWarband.Globals
{
    static class GlobalsDatas
    {
        [Clear]
        public static List<MyWarbandUnitBase> MyWarbandUnitBase { get; set; } = new List<MyWarbandUnitBase>();
        [Clear]
        [SaveableField(1)]
        public static Dictionary<string, SaveCharacterObject> SaveCharacterObjects = new Dictionary<string, SaveCharacterObject>();
    }
}
