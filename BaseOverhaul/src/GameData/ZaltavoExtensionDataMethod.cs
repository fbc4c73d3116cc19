/*
 * Moves every troop other than the player character out of the main party into a saved list, and
 * later puts them back. ZaltavoTroopsCutCopy must run before ZaltavoTroopsCopyBack, which empties
 * the list.
 */
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.MountAndBlade;
using TaleWorlds.SaveSystem;

namespace BaseOverhaul.GameData
{
    /// <summary>
    /// 扩展对象数据集中存放
    /// </summary>
    public class ZaltavoExtensionDataMethod
    {
        public static ZaltavoExtensionDataMethod instance = new ZaltavoExtensionDataMethod();

        [SaveableField(1)]
        public List<TroopRosterElement> _TempPlayerTroops = new List<TroopRosterElement>();

        public static SoundEvent GlobalSoundEvent;
        public static MissionTimer GlobalMissionTimer;
        public static Timer TempTime;
        /// <summary>
        /// ZaltavoTroopsCutCopy：将玩家队伍中的非玩家角色部队存入 _TempPlayerTroops，并从队伍中移除
        /// ZaltavoTroopsCopyBack：将 _TempPlayerTroops 中的部队加回玩家队伍
        /// </summary>
        public static void ZaltavoTroopsCutCopy()
        {
            foreach (TroopRosterElement item in PartyBase.MainParty.MemberRoster.GetTroopRoster())
            {
                if (!item.Character.IsPlayerCharacter)
                {
                    // Appends without clearing, so two cuts with no copy-back in between keep both
                    // sets of elements.
                    instance._TempPlayerTroops.Add(item);
                }
            }
            // Removal happens after the loop, in one RemoveIf with the same test, so the roster is
            // not changed while it is being enumerated.
            PartyBase.MainParty.MemberRoster.RemoveIf(t => !t.Character.IsPlayerCharacter);
        }
        public static void ZaltavoTroopsCopyBack()
        {
            foreach (TroopRosterElement item in ZaltavoExtensionDataMethod.instance._TempPlayerTroops)
            {
                // Passes each stored element's number, wounded number and Xp back into the roster.
                PartyBase.MainParty.MemberRoster.AddToCounts(item.Character, item.Number, false, item.WoundedNumber, item.Xp, true, -1);
            }
            ZaltavoExtensionDataMethod.instance._TempPlayerTroops.Clear();
        }

    }


}
