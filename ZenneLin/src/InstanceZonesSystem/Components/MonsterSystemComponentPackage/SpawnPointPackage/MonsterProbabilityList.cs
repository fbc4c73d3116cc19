/*
 * Holds one stage of monster spawn weights. It keeps a dictionary from InstanceZonesMonster to a
 * double weight, plus multicast SwitchingConditions and SwitchingEffect delegates that take a
 * SpawnPoint; the effect also takes a MonsterProbabilityQueue. MonsterProbabilityQueue orders
 * several such lists, and SpawnPoint passes that queue and itself to its IMonsterProBabilityHandle
 * when it picks a monster. Weights are stored exactly as given, and nothing here normalizes them
 * or checks their range. Every mutator returns this, so calls chain, e.g. new
 * MonsterProbabilityList().Add((a, 0.7), (b, 0.3)).AddSwitchingConditions(cond).
 */
using System;
using System.Collections.Generic;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage
{
    /// <summary>
    /// 怪物概率集合.
    /// 存储了场景内会用到的怪物概率，主要用来参与生成怪物的计算
    /// </summary>
    internal class MonsterProbabilityList
    {
        /// <summary>
        /// 切换条件.
        /// </summary>
        public Func<SpawnPoint, bool> SwitchingConditions;

        /// <summary>
        /// 切换效果.
        /// </summary>
        public Action<MonsterProbabilityQueue, SpawnPoint> SwitchingEffect;

        /// <summary>
        /// 获取怪物概率集合
        /// </summary>
        public Dictionary<MosnterPackage.InstanceZonesMonster, double> MonsterProbabilityDictionary { get; private set; } = new Dictionary<MosnterPackage.InstanceZonesMonster, double>();
        /// <summary>
        /// Leaves the dictionary empty and both delegates null. The Add... methods still work
        /// afterwards, because += on a null delegate field just stores the added delegate.
        /// </summary>
        public MonsterProbabilityList()
        {
            
        }

        /// <summary>
        /// 对 <see cref="MonsterProbabilityList"/> 进行初始化设定
        /// </summary>
        /// <param name="monsterProbabilitys">怪物概率集合</param>
        /// <param name="switchingConditions">切换条件</param>
        /// <param name="switchingEffect">切换效果</param>
        public MonsterProbabilityList((MosnterPackage.InstanceZonesMonster, double) monsterProbabilitys,
            Func<SpawnPoint, bool> switchingConditions,
            Action<MonsterProbabilityQueue,SpawnPoint> switchingEffect)
        {
            // The dictionary is empty at this point, so this single Add cannot hit a duplicate
            // key.
            MonsterProbabilityDictionary.Add(monsterProbabilitys.Item1, monsterProbabilitys.Item2);
            // The field is still null here, so += stores the given delegate as is; passing null
            // leaves the field null.
            SwitchingConditions += switchingConditions;
            SwitchingEffect += switchingEffect;
        }

        /// <summary>
        /// Does not set either delegate, so both stay null until AddSwitchingConditions or
        /// AddSwitchingEffect is called.
        /// </summary>
        public MonsterProbabilityList(params (MosnterPackage.InstanceZonesMonster, double)[] monsterProbabilitys)
        {
            foreach (var variable in monsterProbabilitys)
            {
                // Unlike the Add method, a monster listed twice here makes Dictionary.Add throw
                // ArgumentException instead of overwriting the earlier weight.
                MonsterProbabilityDictionary.Add(variable.Item1, variable.Item2);
            }
        }
        
        /// <summary>
        /// 添加怪物到怪物概率集合中.
        /// </summary>
        /// <param name="monsterProbabilitys">怪物概率集合</param>
        /// <returns><see cref="MonsterProbabilityList"/></returns>
        public MonsterProbabilityList Add(params (MosnterPackage.InstanceZonesMonster, double)[] monsterProbabilitys)
        {
            foreach (var variable in monsterProbabilitys)
            {
                // Inserts or overwrites, so the last pair for a monster wins: Add((a, 0.2), (a,
                // 0.5)) leaves a at 0.5.
                if (!MonsterProbabilityDictionary.ContainsKey(variable.Item1))
                {
                    MonsterProbabilityDictionary.Add(variable.Item1, variable.Item2);
                }
                else
                {
                    MonsterProbabilityDictionary[variable.Item1] = variable.Item2;
                }
            }

            return this;
        }
        
        /// <summary>
        /// 添加转换条件
        /// </summary>
        /// <param name="switchingConditions">切换条件集合</param>
        /// <returns><see cref="MonsterProbabilityList"/></returns>
        public MonsterProbabilityList AddSwitchingConditions(params Func<SpawnPoint, bool>[] switchingConditions)
        {
            foreach (var variable in switchingConditions)
            {
                // Handlers are combined into one multicast delegate. Invoking a multicast Func
                // directly runs every handler but returns only the last handler's result. Delegate
                // combination skips null entries.
                SwitchingConditions += variable;
            }
            return this;
        }

        public MonsterProbabilityList AddSwitchingEffect(params Action<MonsterProbabilityQueue, SpawnPoint>[] switchingEffects)
        {
            foreach (var variable in switchingEffects)
            {
                // Each effect is appended, so when the delegate is invoked, all of them run in the
                // order they were added.
                SwitchingEffect += variable;
            }
            return this;
        }
        /// <summary>
        /// 更新怪物概率集合
        /// </summary>
        /// <param name="monsterProbabilitys">怪物概率集合</param>
        /// <returns><see cref="MonsterProbabilityList"/></returns>
        public MonsterProbabilityList Update(params (MosnterPackage.InstanceZonesMonster, double)[] monsterProbabilitys)
        {
            foreach (var variable in monsterProbabilitys)
            {
                // Changes only monsters already present and ignores unknown ones instead of adding
                // them, which is what separates Update from Add.
                if (MonsterProbabilityDictionary.ContainsKey(variable.Item1))
                {
                    MonsterProbabilityDictionary[variable.Item1] = variable.Item2;
                }
            }

            return this;
        }
        /// <summary>
        /// 删除怪物概率集合
        /// </summary>
        /// <param name="monsters">怪物概率集合</param>
        /// <returns><see cref="MonsterProbabilityList"/></returns>
        public MonsterProbabilityList Delete(params MosnterPackage.InstanceZonesMonster[] monsters)
        {
            foreach (var VARIABLE in monsters)
            {
                // Monsters not in the dictionary are skipped, so deleting the same monster twice
                // has no further effect.
                if(MonsterProbabilityDictionary.ContainsKey(VARIABLE))
                    MonsterProbabilityDictionary.Remove(VARIABLE);
            }

            return this;
        }
    }
}
