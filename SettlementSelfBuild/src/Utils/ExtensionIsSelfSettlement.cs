/*
 * Counts a settlement as self-built by ruling out every standard settlement kind and two id
 * patterns.
 */
using System;
using System.Linq;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.Settlements.Locations;
using TaleWorlds.CampaignSystem;

namespace SettlementSelfBuild.Utils
{
	public static class ExtensionIsSelfSettlement
	{
		public static bool IsSelfSettlement(this Settlement settlement)
		{
			// This is a plain case-sensitive substring test, so an id such as "shelf_1" also
			// matches and returns false.
			if (settlement.StringId.Contains("elf")||settlement.StringId.Contains("witch") ) return false;
			return !settlement.IsVillage && !settlement.IsCastle && !settlement.IsTown && !settlement.IsHideout;
		}
	}
}
