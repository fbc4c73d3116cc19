/*
 * Keeps an ordered sequence of MonsterProbabilityList stages in a dictionary keyed by consecutive
 * indexes from 0. A cursor, currentCount, tracks the position, and Current holds the list at that
 * position. Lists are appended under the next index. Next advances the cursor one step without
 * wrapping, and Reset rewinds it to the first entry. Both Delete overloads remove an entry and
 * shift later keys down so the indexes stay contiguous. SpawnPoint holds one queue, rewinds it in
 * its own Reset and hands it to its probability handler whenever it chooses a monster.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage
{
    /// <summary>
    /// 怪物概率集合队列
    /// </summary>
    internal class MonsterProbabilityQueue
    {
        /// <summary>
        /// 获取当前的 <see cref="MonsterProbabilityList"/> 怪物概率集合队列
        /// </summary>
        public MonsterProbabilityList Current { get; private set; } = null;

        /// <summary>
        /// 当前指向的怪物概率集合队列的值
        /// </summary>
        public int monsterProbabilityQueueCount { get; private set; } = 0;

        /// <summary>
        /// 靠前检索的值, 前移
        /// </summary>
        public int currentCount { get; private set; } = 0;

        /// <summary>
        /// 怪物概率集合队列词典
        /// </summary>
        private Dictionary<int, MonsterProbabilityList> monsterProbabilityQueue = new Dictionary<int, MonsterProbabilityList>();

        /// <summary>
        /// Leaves Current null and both counters at 0. The first non-empty Add then points the
        /// cursor at index 0.
        /// </summary>
        public MonsterProbabilityQueue()
        {
            
        }
        /// <summary>
        /// 初始化 <see cref="MonsterProbabilityQueue"/> <see cref="MonsterProbabilityList"/> 怪物概率集合队列
        /// </summary>
        /// <param name="monsterProbabilityLists">怪物概率集合队列集合</param>
        public MonsterProbabilityQueue(params MonsterProbabilityList[] monsterProbabilityLists)
        {
            foreach (var VARIABLE in monsterProbabilityLists)
            {
                // Lists get consecutive keys taken from monsterProbabilityQueueCount. Three lists
                // become keys 0, 1 and 2, and the counter ends at 3, which is also the next key
                // Add will use.
                monsterProbabilityQueue.Add(monsterProbabilityQueueCount, VARIABLE);
                monsterProbabilityQueueCount++;
            }

            // Needs at least one list, because First() on an empty dictionary throws
            // InvalidOperationException. The cursor starts on the first entry, key 0.
            currentCount = monsterProbabilityQueue.First().Key;
            
            Current = monsterProbabilityQueue.First().Value;
        }
        
        /// <summary>
        /// 添加 <see cref="MonsterProbabilityQueue"/> <see cref="MonsterProbabilityList"/> 怪物概率集合队列
        /// </summary>
        /// <param name="monsterProbabilityLists">怪物概率集合队列集合</param>
        /// <returns><see cref="MonsterProbabilityQueue"/></returns>
        public MonsterProbabilityQueue Add(params MonsterProbabilityList[] monsterProbabilityLists)
        {
            foreach (var VARIABLE in monsterProbabilityLists)
            {
                monsterProbabilityQueue.Add(monsterProbabilityQueueCount, VARIABLE);
                monsterProbabilityQueueCount++;
            }

            // The cursor is positioned only when nothing is current yet, i.e. a fresh queue or one
            // emptied by Delete. Later additions leave the cursor where it is. Calling Add with no
            // lists on an empty queue throws from First().
            if (Current == null)
            {
                currentCount = monsterProbabilityQueue.First().Key;
            
                Current = monsterProbabilityQueue.First().Value;
            }

            return this;
        }
        
        /// <summary>
        /// 更新 <see cref="MonsterProbabilityQueue"/> <see cref="MonsterProbabilityList"/> 怪物概率集合队列
        /// </summary>
        /// <param name="monsterProbabilityList">怪物概率集合队列</param>
        /// <returns></returns>
        public MonsterProbabilityQueue Update((int, MonsterProbabilityList) monsterProbabilityList)
        {
            // Replaces the list at an existing index and ignores unknown indexes. If that index is
            // the cursor's, Current still refers to the previous list until Next, Reset or Delete
            // reassigns it.
            if (monsterProbabilityQueue.ContainsKey(monsterProbabilityList.Item1))
            {
                monsterProbabilityQueue[monsterProbabilityList.Item1] = monsterProbabilityList.Item2;
            }

            return this;
        }
        
        /// <summary>
        /// 重置 <see cref="MonsterProbabilityQueue"/> <see cref="MonsterProbabilityList"/> 怪物概率集合队列
        /// </summary>
        /// <returns><see cref="MonsterProbabilityQueue"/></returns>
        public MonsterProbabilityQueue Reset()
        {
            // Rewinds to the first entry without touching the entries. Throws on an empty queue
            // because of First().
            currentCount = monsterProbabilityQueue.First().Key;
            Current = monsterProbabilityQueue.First().Value;
            return this;
        }

        /// <summary>
        /// <see cref="MonsterProbabilityList"/> <see cref="MonsterProbabilityQueue"/> 迭代方法.
        /// 使当前对象向下移动(Current 指向的值向下移动一格. currentCount 属性增加 1)
        /// </summary>
        /// <returns>如果存在记录的条件成立则返回 <see langword="true"/>, 否则返回 <see langword="false"/></returns>
        public bool Next()
        {
            // Stops at the last index instead of wrapping. With three lists and the cursor at 0,
            // successive calls return true, true, then false, and Current stays on index 2.
            if (currentCount < monsterProbabilityQueue.Count - 1)
            {
                currentCount++;
                Current = monsterProbabilityQueue[currentCount];
                return true;
            }

            return false;
        }

        /// <summary>
        /// 删除 <see cref="MonsterProbabilityQueue"/> <see cref="MonsterProbabilityList"/> 怪物概率集合队列中的值
        /// </summary>
        /// <param name="count"></param>
        /// <returns><see cref="MonsterProbabilityQueue"/></returns>
        public MonsterProbabilityQueue Delete(int count)
        {
            // A missing index is ignored, so the counters and Current change only when something
            // was actually removed.
            if (monsterProbabilityQueue.ContainsKey(count))
            {
                monsterProbabilityQueue.Remove(count);
                // Example: with keys 0,1,2,3 and count 1 removed, y is the last enumerated key, 3.
                // The loop moves 2 to 1 and 3 to 2, leaving keys 0,1,2 with no gap.
                var y = monsterProbabilityQueue.LastOrDefault().Key;
                for (int i = count; i < y; i++)
                {
                    monsterProbabilityQueue.Add(i, monsterProbabilityQueue[i + 1]);
                    monsterProbabilityQueue.Remove(i + 1);
                }

                // The counter is resynchronized with the real size, so the next Add uses the first
                // free index.
                monsterProbabilityQueueCount = monsterProbabilityQueue.Count;
                // The cursor is not shifted back when an earlier entry is removed. With the cursor
                // at 2 over keys 0..3, deleting 1 leaves it at 2, and Current becomes the list
                // that was at 3. Only a cursor past the new end is pulled back to the last index.
                currentCount = Math.Min(currentCount, monsterProbabilityQueueCount - 1);
                // Emptying the queue leaves currentCount at -1 and Current null.
                Current = monsterProbabilityQueueCount > 0 ? monsterProbabilityQueue[currentCount] : null;
            }

            return this;
        }
        /// <summary>
        /// 删除 <see cref="MonsterProbabilityQueue"/> <see cref="MonsterProbabilityList"/> 怪物概率集合队列中的值
        /// </summary>
        /// <returns><see cref="MonsterProbabilityQueue"/></returns>
        public MonsterProbabilityQueue Delete()
        {
            // Removes the head with no existence check. On an empty queue, Remove does nothing, y
            // is 0 and the loop is skipped, so the queue ends with count 0, cursor -1 and Current
            // null.
            monsterProbabilityQueue.Remove(0);
            var y = monsterProbabilityQueue.LastOrDefault().Key;
            // Performs the same shift as the indexed Delete, starting from 0. Every later list
            // moves down one key, so a cursor left on index 1 now points at what was index 2.
            for (int i = 0; i < y; i++)
            {
                monsterProbabilityQueue.Add(i, monsterProbabilityQueue[i + 1]);
                monsterProbabilityQueue.Remove(i + 1);
            }

            monsterProbabilityQueueCount = monsterProbabilityQueue.Count;
            currentCount = Math.Min(currentCount, monsterProbabilityQueueCount - 1);
            Current = monsterProbabilityQueueCount > 0 ? monsterProbabilityQueue[currentCount] : null;
            return this;
        }
        
    }
}
