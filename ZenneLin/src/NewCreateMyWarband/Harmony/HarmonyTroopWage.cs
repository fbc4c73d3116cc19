/*
 * Replaces the wage getter of every CharacterObject with a Harmony prefix that always returns
 * false, so the game's own getter never runs. Troops whose StringId contains player_build_troops
 * are paid by the total value of the items in their non-civilian equipment sets. That sum picks a
 * band, and SettlementArmyCalculate reduces the band's base wage according to the player's
 * settlement army level. Other characters get a hero formula or the campaign's PartyWageModel
 * wage.
 */
using BaseOverhaul.GameData;

using ZenneLin.Utils;

using System.Linq;

using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using HarmonyLib;

namespace ZenneLin.NewCreateMyWarband.Harmony
{
    [HarmonyPatch(typeof(CharacterObject), "TroopWage",MethodType.Getter)]
    internal static class HarmonyTroopWage 
    {
        public static bool Prefix(ref int __result, CharacterObject __instance)
        {

            if (__instance.StringId.Contains("player_build_troops"))
            {
                int iTotalWeaponValue4 = 0;
                int level = 0;
                CharacterObject characterObject2 = __instance;

                // Civilian sets are skipped, so only battle gear raises the wage. The value of
                // every filled slot in each remaining set is added to the total.
                var equipment= characterObject2.AllEquipments.Where(x => x.IsCivilian == false).ToList();
                foreach (var item in equipment)
                {
                    level++;
                    var ItemSlots= (EquipmentElement[])item.GetFieldNotPublicPro("_itemSlots");

                    foreach (var item2 in ItemSlots)
                    {
                        if (!item2.IsEmpty)
                        {
                            iTotalWeaponValue4 += item2.Item.Value;
                        }
                    }
                }

                // A total of 0 means the troop has no battle items, so it is paid the standard
                // tier wage instead of a band.
                if (iTotalWeaponValue4 != 0)
                {
                    if (iTotalWeaponValue4 >= 0)
                    {
                        // Bands are checked upward and the first upper bound that holds wins. For
                        // example, a total of 1500 fails 100 and 500 and lands in the 2000 band,
                        // base 6.
                        if (iTotalWeaponValue4 <= 100)
                        {

                            __result = SettlementArmyCalculate(2);
                        }
                        else if (iTotalWeaponValue4 <= 500)
                        {

                            __result = SettlementArmyCalculate(4);
                        }
                        else if (iTotalWeaponValue4 <= 2000)
                        {
                            __result = SettlementArmyCalculate(6);
                        }
                        else if (iTotalWeaponValue4 <= 5000)
                        {
                            __result = SettlementArmyCalculate(9);
                        }
                        else if (iTotalWeaponValue4 <= 20000)
                        {
                            __result = SettlementArmyCalculate(12);
                        }
                        else if (iTotalWeaponValue4 <= 50000)
                        {
                            __result = SettlementArmyCalculate(16);
                        }
                        else if (iTotalWeaponValue4 <= 100000)
                        {

                            __result = SettlementArmyCalculate(21);
                        }
                        else if (iTotalWeaponValue4 <= 150000)
                        {
                            __result = SettlementArmyCalculate(27);
                        }
                        else if (iTotalWeaponValue4 <= 300000)
                        {

                            __result = SettlementArmyCalculate(34);
                        }
                        else if (iTotalWeaponValue4 > 300000)
                        {

                            __result = SettlementArmyCalculate(40);
                        }

                    }
                }
                else
                {
                    __result = Campaign.Current.Models.PartyWageModel.GetCharacterWage(__instance.Tier);
                }


            }
            else
            {

                // Heroes get 2 plus twice their level, so level 10 gives 22.
                if (__instance.IsHero)
                {
                    __result = 2+ __instance.Level * 2;
                }
                else
                {
                    __result = Campaign.Current.Models.PartyWageModel.GetCharacterWage(__instance.Tier);
                }

            }

            return false;
        }

        /// <summary>
        /// Each settlement army level removes 2% of the base and the cast truncates. For example,
        /// base 6 at level 5 gives 6 × 0.9 = 5.4, returned as 5.
        /// </summary>
        public static int SettlementArmyCalculate(this int count)
        {
            return (int)((double)count * (1.0 - GameSelfSettlementData.instance.PlayerSettlementArmyLevel * 0.02));
        }
    }
}
