/*
 * Holds the static id-keyed map of character snapshots filled by
 * CreateMywarbandBaseDataList.Select, plus an ADD extension that inserts a key or overwrites its
 * existing value.
 */
using ZenneLin.CreateMyWarband.Uitls;
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.SaveSystem;

namespace ZenneLin.CreateMyWarband.Datas
{
    public static class CreateMyWarbandDatas
    {

        [SaveableField(111)]
        public static Dictionary<string, CreateMyWarbandCharacterObject> createMyWarbandCharacterObject1 = new Dictionary<string, CreateMyWarbandCharacterObject>();

        /// <summary>
        /// Unlike Dictionary.Add, this never throws on a duplicate key; the later value wins. A
        /// null key still throws from ContainsKey.
        /// </summary>
        public static void ADD<TKey, TValue>(this Dictionary<TKey, TValue> keyValuePairs, TKey key, TValue value)
        {
            if (!keyValuePairs.ContainsKey(key))
            {

                keyValuePairs.Add(key, value);
            }
            else
            {

                keyValuePairs[key] = value;
            }
        }
    }
}
