// Stand-in for the host game's API (not the host itself): TaleWorlds.Localization text objects and game texts.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TaleWorlds.Core;

namespace TaleWorlds.Localization
{
    /// <summary>A text with an optional "{=id}" marker and {VARIABLE} slots filled from SetTextVariable.</summary>
    public partial class TextObject
    {
        public static TextObject Empty => new TextObject("");
        private readonly string _raw;
        public Dictionary<string, object> Attributes { get; } = new Dictionary<string, object>();
        public TextObject(string value = "", Dictionary<string, object> attributes = null)
        {
            _raw = value ?? "";
            if (attributes != null) foreach (var a in attributes) Attributes[a.Key] = a.Value;
        }
        public TextObject(int value, Dictionary<string, object> attributes = null) : this(value.ToString(), attributes) { }
        public string Value => _raw;
        public TextObject SetTextVariable(string tag, TextObject variable) { Attributes[tag] = variable; return this; }
        public TextObject SetTextVariable(string tag, string variable) { Attributes[tag] = variable; return this; }
        public TextObject SetTextVariable(string tag, int variable) { Attributes[tag] = variable; return this; }
        public TextObject SetTextVariable(string tag, float variable) { Attributes[tag] = variable; return this; }
        public bool IsEmpty() => ToString().Length == 0;
        public TextObject CopyTextObject() => new TextObject(_raw, Attributes);
        public override string ToString()
        {
            string s = Regex.Replace(_raw, @"^\{=[^}]*\}", "");
            // Only {NAME} slots made of upper-case letters, digits, '_' and '.' are filled in this
            // stub. The game's text processor also handles conditional sections and other markup,
            // which this stub leaves as written.
            return Regex.Replace(s, @"\{([A-Z0-9_\.]+)\}", m => Find(m.Groups[1].Value, out var v) ? v?.ToString() : m.Value);
        }
        /// <summary>A variable by tag; "PARENT.PART" is the attribute PART of the text variable PARENT.</summary>
        private bool Find(string tag, out object value)
        {
            int dot = tag.LastIndexOf('.');
            if (dot > 0) { value = null; return Find(tag.Substring(0, dot), out var parent) && parent is TextObject t && t.Attributes.TryGetValue(tag.Substring(dot + 1), out value); }
            return Attributes.TryGetValue(tag, out value) || GameTexts.Variables.TryGetValue(tag, out value);
        }
        public static bool IsNullOrEmpty(TextObject t) => t == null || t.IsEmpty();
        public bool Equals(TextObject o) => o != null && o.ToString() == ToString();
    }

    public static partial class MBTextManager
    {
        public static void SetTextVariable(string tag, string value, bool sendClients = false) => GameTexts.Variables[tag] = value;
        public static void SetTextVariable(string tag, TextObject value, bool sendClients = false) => GameTexts.Variables[tag] = value;
        public static void SetTextVariable(string tag, int value) => GameTexts.Variables[tag] = value;
        public static void SetTextVariable(string tag, float value) => GameTexts.Variables[tag] = value;
    }
}

namespace TaleWorlds.Core
{
    using TaleWorlds.Localization;

    /// <summary>The host's named texts: a text not defined by any module comes back as its id.</summary>
    public static partial class GameTexts
    {
        public static readonly Dictionary<string, object> Variables = new Dictionary<string, object>();
        /// <summary>
        /// Only these three ids are defined in this stub, while the game fills its texts from the
        /// XML files of its modules.
        /// </summary>
        public static readonly Dictionary<string, string> Texts = new Dictionary<string, string> { ["str_done"] = "Done", ["str_cancel"] = "Cancel", ["str_ok"] = "OK" };
        public static TextObject FindText(string id, string variation = null) => new TextObject(Texts.TryGetValue(id, out var t) ? t : id);
        public static void SetVariable(string tag, string value) => Variables[tag] = value;
        public static void SetVariable(string tag, int value) => Variables[tag] = value;
        public static void SetVariable(string tag, float value) => Variables[tag] = value;
        public static void SetVariable(string tag, TextObject value) => Variables[tag] = value;
    }
}
