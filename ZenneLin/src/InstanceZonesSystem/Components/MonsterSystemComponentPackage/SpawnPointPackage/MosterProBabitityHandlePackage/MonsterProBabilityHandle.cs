/*
 * Chooses which monster a spawn point produces from a weighted table. Handle first lets the
 * current queue entry's switching condition swap entries, then passes that entry's weight
 * dictionary to Pretreatment. Pretreatment drops non-positive weights, rescales the rest to sum to
 * 1 and derives an upper bound for a random draw. DataReturn then picks a key at random and either
 * keeps it or swaps it for its mapped partner, depending on how its value compares with the draw.
 * Supplement fills in a partner mapping so every key has one, defaulting to itself. One static
 * Random, seeded from cryptographic bytes, serves all draws.
 */
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using TaleWorlds.Core;
namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage.MosterProBabitityHandlePackage
{
    internal partial class MonsterProBabilityHandle : IMonsterProBabilityHandle
    {
        private static Random ran2 = new Random(GetRandomSeed());
        public InstanceZonesMonster Handle(MonsterProbabilityQueue monsterProbabilityQueue, SpawnPoint spawnPoint)
        {
            if (monsterProbabilityQueue != null)
            {
                // When the condition holds, the effect receives the queue so it can change it, and
                // Handle repeats; the recursion ends only when the then-current entry's condition
                // returns false or is absent.
                if (monsterProbabilityQueue.Current.SwitchingConditions != null)
                {
                    if (monsterProbabilityQueue.Current.SwitchingConditions(spawnPoint))
                    {
                        if (monsterProbabilityQueue.Current.SwitchingEffect != null)
                        {
                            monsterProbabilityQueue.Current.SwitchingEffect(monsterProbabilityQueue, spawnPoint);
                        }
                        return Handle(monsterProbabilityQueue, spawnPoint);
                    }
                }
                var value = Pretreatment(monsterProbabilityQueue.Current.MonsterProbabilityDictionary);
                InstanceZonesMonster monster = DataReturn(value);
                return monster;
            }
            var value2 = Pretreatment(monsterProbabilityQueue.Current.MonsterProbabilityDictionary);
            InstanceZonesMonster monster2 = DataReturn(value2);
            return monster2;
        }
        private static int GetRandomSeed()
        {
            byte[] bytes = new byte[4];
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            rng.GetBytes(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }
        /// <summary>
        /// 将其值作归一化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="keyValuePairs2"></param>
        /// <returns></returns>
        public (Dictionary<T, double>, Dictionary<T, T>, double) Pretreatment<T>(Dictionary<T, double> keyValuePairs2)
        {
            // Works on a copy, so the caller's weights are left unchanged.
            Dictionary<T, double> keyValuePairs = new(keyValuePairs2);
            // Sorted from the largest weight down before the remaining steps.
            keyValuePairs = keyValuePairs.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
            List<T> keysToRemove = new();
            foreach (var item in keyValuePairs)
            {
                // Zero and negative weights are dropped before summing, so they never take part in
                // the draw.
                if (item.Value <= 0)
                {
                    keysToRemove.Add(item.Key);
                }
            }
            foreach (var key in keysToRemove)
            {
                keyValuePairs.Remove(key);
            }
            var totalSum = 0.0;
            foreach (var item in keyValuePairs)
            {
                totalSum += item.Value;
            }
            // Example: weights 2, 1, 1 and 0 lose the 0, sum to 4 and become 0.5, 0.25 and 0.25.
            if (totalSum != 1)
            {
                foreach (var key in keyValuePairs.Keys.ToList())
                {
                    keyValuePairs[key] /= totalSum;
                }
            }
            var meanSum = 0.0;
            foreach (var item in keyValuePairs)
            {
                meanSum += item.Value;
            }
            // After scaling the values sum to 1, so the mean is 1 divided by the key count, which
            // is 1/3 in the example.
            meanSum /= keyValuePairs.Count;
            var ValueTuple = MeanNormalization<T>(meanSum, keyValuePairs);
            // The mean as a percentage plus 1, used as the exclusive upper bound in DataReturn: a
            // mean of 1/3 gives about 34.33.
            var maximumValue = meanSum * 100 + 1;
            return (ValueTuple.Item1, ValueTuple.Item2, maximumValue);
        }
        /// <summary>
        /// 将缺失的或意外的补充
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public (Dictionary<T, double>, Dictionary<T, T>) Supplement<T>((Dictionary<T, double>, Dictionary<T, T>) value)
        {
            // Both dictionaries are copies, so the input tuple is not modified.
            Dictionary<T, double> keyValuePairs = new(value.Item1);
            Dictionary<T, double> activationProbabilityDictionary = new(value.Item1);
            Dictionary<T, T> correspondingRelationshipDictionary = new(value.Item2);
            foreach (var item in keyValuePairs)
            {
                // Keys that already have a partner keep it; only keys without one get themselves
                // as partner.
                if (!correspondingRelationshipDictionary.ContainsKey(item.Key))
                {
                    correspondingRelationshipDictionary.ADD(item.Key, item.Key);
                }
            }
            return (activationProbabilityDictionary, correspondingRelationshipDictionary);
        }
        public T DataReturn<T>((Dictionary<T, double>, Dictionary<T, T>, double) tuple)
        {
            // The bound is truncated, so 34.33 gives Next(0, 34), a draw of 0 to 33, which divided
            // by 100 yields 0 to 0.33.
            int ran_Value = ran2.Next(0, (int)tuple.Item3);
            // The key is chosen uniformly from the first dictionary regardless of its value; the
            // value decides only whether the key or its partner is returned.
            T Key = tuple.Item1.Keys.GetRandomElementInefficiently(); ;
            double Value = ran_Value / 100F;
            // Example: a key whose stored value is 0.5 is returned itself against a draw of 0.2,
            // while a key whose value is 0.1 gives way to its entry in the second dictionary.
            if (tuple.Item1[Key] > Value)
            {
                return Key;
            }
            else
            {
                // The second dictionary must hold every key of the first, which Supplement
                // guarantees for its output.
                return tuple.Item2[Key];
            }
        }
    }
}
