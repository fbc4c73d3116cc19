/*
 * Holds data kept in saved games: an integer, a string list, and two string-keyed maps, one to
 * strings and one to 2D vectors.
 */
using System.Collections.Generic;
using TaleWorlds.SaveSystem;

namespace SettlementSelfBuild.SettlementData
{
    public class ZaltavoSettlementData
    {
		/// <summary>
		/// The SaveableField numbers identify each value in a save, so they must not change.
		/// </summary>
		[SaveableField(1)]
		public int NewSettlementId = 0;
		[SaveableField(2)]
		public List<string> SettlementSpecs = new List<string>();
		[SaveableField(3)]
		public Dictionary<string, string> SettlementTemplateMapping = new Dictionary<string, string>();
		[SaveableField(4)]
		public Dictionary<string, TaleWorlds.Library.Vec2> SettlementTemplateMapping2 = new Dictionary<string, TaleWorlds.Library.Vec2>();
	}
}
