/*
 * Builds weighted random events that form a tree. A node's Run counts down an optional random
 * interval and checks conditions and limits, then either fires its own action or calls Extract.
 * Extract runs every child, pools the eligible ones and draws one through an alias-style table
 * built by Pretreatment, MeanNormalization and Supplement and read by DataReturn. Each
 * MyRandomEvent adds itself to SaveGlobals.MyRandomEventBase when constructed. After Extract and
 * most Run calls, it copies its counters into its SaveFunction, which files them under the Id in
 * SaveGlobals.saveFunctions. All instances share one Random.
 */
using ZenneLin.NewRandomEvents.Globals;
using ZenneLin.NewRandomEvents.Tool;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends;
using System.Collections.Generic;
using System.Linq;
using System;
using ZenneLin.NewRandomEvents.SaveSystem;
using System.Security.Cryptography;
using TaleWorlds.Core;

namespace ZenneLin.NewRandomEvents.RandomEventSetting
{
    /// <summary>
    /// Id不可重复
    /// </summary>
    public abstract class RandomEventBase
    {
        /// <summary>
        /// Keys the snapshot in SaveGlobals.saveFunctions and is how saved state is matched back to
        /// a live event on load.
        /// </summary>
        public abstract string Id { get; set; }

        /// <summary>
        /// 是否是可操作的随机事件，当这个字段true，RandomEvent中的子RandomEvent将没有操作权
        /// </summary>
        public abstract bool IsPermittedOperation { get; set; }

        /// <summary>
        /// 子随机事件
        /// </summary>
        public abstract List<RandomEventBase> RandomEvent { get; }

        /// <summary>
        /// Times the event has fired; Run compares it with the limit Count2 unless IsPermanent is
        /// set.
        /// </summary>
        public abstract int Count { get; set; }

        public abstract int Count2 { get; set; }

        /// <summary>
        /// Raw draw weight: Pretreatment drops values at or below zero, and each firing adds
        /// FluctuationValue.
        /// </summary>
        public abstract float Weight { get; set; }

        /// <summary>
        /// 是否是永恒事件，当这个字段为true时，将永恒参与随机池。This字段只有当"IsPermittedOperation"为false时才可使用
        /// </summary>
        public abstract bool IsPermanent { get; set; }

        /// <summary>
        /// 不满足事件发生时，做出的决定
        /// </summary>
        public abstract Action NotSatisfiedEvent { get; set; }

        /// <summary>
        /// 允许参与随机
        /// </summary>
        public abstract Func<bool> ConditionalJudgment { get; set; }

        /// <summary>
        /// 可操作的返回事件
        /// </summary>
        public abstract Action OperationEvent { get; set; }

        /// <summary>
        /// When true, Run fires OperationEvent directly instead of drawing among children. A
        /// parent's Extract leaves such a child out of the pool unless it has a passing
        /// ConditionalJudgment.
        /// </summary>
        public abstract bool IsNoRandom { get; }

        public abstract RandomEventBase Add(params RandomEventBase[] randomEvent);

        public abstract void Run();

        public abstract void Extract();

        /// <summary>
        /// 间隔范围
        /// </summary>
        public abstract (int A, int B) IntervalRange { get; set; }

        /// <summary>
        /// 间隔倒计时
        /// </summary>
        public abstract int IntervalTime { get; set; }

        /// <summary>
        /// 间隔计数
        /// </summary>
        public abstract int IntervalTimeCount { get; set; }

        /// <summary>
        /// 浮动值
        /// </summary>
        public abstract float FluctuationValue { get; set; }
    }

    public class MyRandomEvent : RandomEventBase
    {
        private static Random ran2 = new Random(GetRandomSeed());

        /// <summary>
        /// Filler event created on first need in Pretreatment and then reused. It has no
        /// OperationEvent, so drawing it fires nothing.
        /// </summary>
        private static RandomEventBase emptyEvent;

        public override string Id { get; set; } = "";

        /// <summary>
        /// 是否是可操作的随机事件，当这个字段true，RandomEvent中的子RandomEvent将没有操作权
        /// </summary>
        public override bool IsPermittedOperation { get; set; } = false;

        /// <summary>
        /// 子随机事件
        /// </summary>
        public override List<RandomEventBase> RandomEvent { get; } = new List<RandomEventBase>();

        public override int Count { get; set; } = 0;

        /// <summary>
        /// 是否是永恒事件，当这个字段为true时，将永恒参与随机池。This字段只有当"IsPermittedOperation"为false时才可使用
        /// </summary>
        public override bool IsPermanent { get; set; } = false;

        public override float Weight { get; set; } = 0;

        /// <summary>
        /// 返回事件
        /// </summary>
        public override Action OperationEvent { get; set; } = null;

        /// <summary>
        /// 不满足事件发生时，做出的决定
        /// </summary>
        public override Action NotSatisfiedEvent { get; set; } = null;

        public override int IntervalTime { get; set; } = 0;

        public override int IntervalTimeCount { get; set; } = 0;

        public override int Count2 { get; set; } = 0;

        /// <summary>
        /// 允许参与随机
        /// </summary>
        public override Func<bool> ConditionalJudgment { get; set; } = null;

        public override (int A, int B) IntervalRange { get; set; } = (0, 0);

        public override float FluctuationValue { get; set; } = 0f;

        /// <summary>
        /// 不参与随机抽取
        /// </summary>
        public override bool IsNoRandom { get; }

        SaveFunction RandomEventSaveFunction { get; set; }

        /// <summary>
        /// The count argument becomes the limit Count2, while Count starts at 0, and
        /// isSetEventBegin becomes IsNoRandom. A default intervalRange leaves (0, 0), which Run
        /// treats as no interval. Every construction, including the cached filler, grows
        /// SaveGlobals.MyRandomEventBase.
        /// </summary>
        public MyRandomEvent(string id, bool isPermittedOperation, int count, bool isPermanent, float weight = 1f, Func<bool> conditionalJudgment = null, Action operationEvent = null, bool isSetEventBegin = false, Action notSatisfiedEvent = null, (int A, int B) intervalRange = default, float fluctuationValue = 0f)
        {
            Id = id;
            OperationEvent = operationEvent;
            ConditionalJudgment = conditionalJudgment;
            NotSatisfiedEvent = notSatisfiedEvent;
            Count2 = count;
            IsPermanent = isPermanent;
            IsPermittedOperation = isPermittedOperation;
            Weight = weight;
            IsNoRandom = isSetEventBegin;
            RandomEventSaveFunction = new SaveFunction(this);
            if (intervalRange.CompareTo(default((int, int))) != 0)
            {
                IntervalRange = intervalRange;
            }
            else
            {
                IntervalRange = (0, 0);
            }
            FluctuationValue = fluctuationValue;
            SaveGlobals.MyRandomEventBase.Add(this);
        }

        /// <summary>
        /// Children run first, so each advances its own interval or fires before the pool is built.
        /// Only a drawn child with an OperationEvent changes state.
        /// </summary>
        public override void Extract()
        {
            if (RandomEvent.Count <= 0)
            {
                return;
            }

            foreach (var randomEventBase in RandomEvent)
            {
                randomEventBase.Run();
            }

            RandomEventBase extract = null;
            Dictionary<RandomEventBase, double> keyValuePairs2 = new Dictionary<RandomEventBase, double>();
            // By operator precedence, a child qualifies in either of two cases. It may be
            // randomizable with no ConditionalJudgment, whatever its interval state. Or its
            // ConditionalJudgment returns true and its IntervalTime equals IntervalTimeCount. An
            // IsNoRandom child with no condition never qualifies.
            for (var i = 0; i < RandomEvent.Count; i++)
            {
                //这里判断子事件是否是随机参与状态-----子事件可以设置不进行随机，当不进行随机时，在条件成立的情况下，直接进行结果方法，如果子random有设置过参与前置条件的话，那么它也是不会被抽取的
                //这里判断子事件状态是否可参与随机-----子事件除过不随机之外，其他的都是参与随机的
                //判断间隔时间
                if (!(RandomEvent[i].IsNoRandom || RandomEvent[i].ConditionalJudgment != null)
                    || (RandomEvent[i].ConditionalJudgment != null && RandomEvent[i].ConditionalJudgment.Invoke())
                    && RandomEvent[i].IntervalTime == RandomEvent[i].IntervalTimeCount)
                {
                    // Dictionary.Add throws if the same instance is listed twice among the
                    // children and both entries qualify.
                    keyValuePairs2.Add(RandomEvent[i], RandomEvent[i].Weight);
                    // Run never resets these fields itself; zeroing them here lets the child's
                    // next Run roll a fresh countdown.
                    RandomEvent[i].IntervalTime = 0;
                    RandomEvent[i].IntervalTimeCount = 0;
                }
            }

            if (keyValuePairs2.Count != 0)
            {
                var DataAfterProcessing = Pretreatment(keyValuePairs2);

                extract = DataReturn(DataAfterProcessing);

                if (extract != null)
                {
                    if (extract.OperationEvent != null)
                    {
                        extract.OperationEvent();
                        extract.Weight += extract.FluctuationValue;
                        extract.Count += 1;

                        //这个地方不进行判断是因为，所有执行的事件，如果是可随机的话也是要进行统计次数的，因为有很多事件是父事件调用进行，也可能是自我调用，所以都要进行计数
                        Count += 1;
                        // The parent's Count above rises even without a parent OperationEvent. The
                        // parent's weight moves only when that action runs.
                        if (this.OperationEvent != null)
                        {
                            this.OperationEvent();
                            Weight += FluctuationValue;
                        }
                    }
                }
            }
            // Stores the counters even when no child was drawn or the filler came up.
            RandomEventSaveFunction.Save(this);
        }

        public override RandomEventBase Add(params RandomEventBase[] randomEvent)
        {
            RandomEvent.AddRange(randomEvent.ToList());
            return this;
        }


        /// <summary>
        /// Example with IntervalRange (2, 4): the first call rolls IntervalTime, say 3, and the
        /// first three calls raise IntervalTimeCount to 3. The fourth call finds them equal and
        /// acts. Both fields stay equal, so every later call acts, until a parent's Extract zeroes
        /// them.
        /// </summary>
        public override void Run()
        {
            // A countdown is rolled only while IntervalTime is 0. Next excludes its upper bound,
            // hence B + 1, so B itself can be rolled.
            if ((IntervalRange.A!=0||IntervalRange.B!=0)&&this.IntervalTime == 0) 
            {
                IntervalTime = ran2.Next(IntervalRange.A, IntervalRange.B + 1);
            }

            if (this.IntervalTime == this.IntervalTimeCount)
            {
                // By precedence, condition holds in two cases. In the first, IsPermittedOperation
                // is true and there is no ConditionalJudgment. In the second, ConditionalJudgment
                // is absent or returns true, and Count is below Count2 or the event is permanent.
                // ConditionalJudgment may thus be invoked twice per call.
                bool condition = !(!IsPermittedOperation || ConditionalJudgment != null) || (ConditionalJudgment == null || ConditionalJudgment())
                        && (Count < Count2 || IsPermanent);
                //这里判断满足条件事件是否存在，存在则调用，不存在则跳过
                if (ConditionalJudgment != null && !ConditionalJudgment())
                {
                    if (NotSatisfiedEvent != null)
                    {
                        NotSatisfiedEvent();
                    }
                    // Returning here skips the Save at the end of Run, so the snapshot is not
                    // refreshed on this path.
                    return;
                }

                // Randomizable events draw among their children through Extract. IsNoRandom events
                // fire their own OperationEvent, and without one nothing changes, Count included.
                if (!IsNoRandom && condition)
                {
                    Extract();
                }
                else if (condition)
                {
                    if (OperationEvent != null)
                    {
                        OperationEvent();
                        Weight += FluctuationValue;
                        Count += 1;
                    }
                }
            }
            else
            {
                this.IntervalTimeCount += 1;
            }
            RandomEventSaveFunction.Save(this);
        }


        //处理
        public (Dictionary<RandomEventBase, double>, Dictionary<RandomEventBase, RandomEventBase>, double) Pretreatment(Dictionary<RandomEventBase, double> keyValuePairs2)
        {
            // Works on a copy sorted by descending weight, so the caller's dictionary is not
            // altered.
            Dictionary<RandomEventBase, double> keyValuePairs3 = new Dictionary<RandomEventBase, double>(keyValuePairs2);
            keyValuePairs3 = keyValuePairs3.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
            List<RandomEventBase> delete = new List<RandomEventBase>();
            //判定值是否为0
            foreach (var keyV in keyValuePairs3)
            {
                if (keyV.Value <= 0)
                {
                    delete.Add(keyV.Key);
                }
            }
            foreach (var keyV in delete)
            {
                keyValuePairs3.Remove(keyV);
            }

            //统计概率，看是否超出零界值
            double count = 0;
            foreach (var keyV in keyValuePairs3)
            {
                count += keyV.Value;
            }
            //添加为空事件
            if (count != 1)
            {
                // Unless the weights total 1, the filler takes 1 minus the sum, so the pool totals
                // 1. With weights above 1 in total, that share is negative. Example: A 0.5 and B
                // 0.2 sum to 0.7, so the filler gets 0.3.
                keyValuePairs3.ADD(emptyEvent ?? (emptyEvent = new MyRandomEvent("zenvelix", true, 1, true, 1, null, null)), 1 - count);
            }

            //平均值归一化处理
            double count2 = 0;
            foreach (var keyV in keyValuePairs3)
            {
                count2 += keyV.Value;
            }
            // Mean weight per entry. After the filler the total is 1, so this is 1 / n, which is
            // 1/3 in the example.
            count2 = count2 / keyValuePairs3.Count;


            // 调用均值归一化方法
            var normalizationResult = MeanNormalization(count2, keyValuePairs3);

            //建立归一化权重
            double Count3 = count2 * 100 + 1;

            //返回数据
            (Dictionary<RandomEventBase, double>, Dictionary<RandomEventBase, RandomEventBase>, double) tuple = (normalizationResult.Item1, normalizationResult.Item2, Count3);
            // Count3 is 100 times the mean plus 1, 34.33 in the example. DataReturn truncates it
            // to the exclusive bound of its random index.
            return tuple;
        }

        /// <summary>
        /// Count3 here is the mean. Each entry below it is topped up to the mean from the first
        /// entry found above it, and that donor is recorded as its alias. newkeyValuePairs3 tracks
        /// working totals. newkeyValuePairs2, which is returned, keeps each receiver's original
        /// weight and each donor's reduced one.
        /// </summary>
        public (Dictionary<RandomEventBase, double>, Dictionary<RandomEventBase, RandomEventBase>) MeanNormalization(double Count3, Dictionary<RandomEventBase, double> newkeyValuePairs)
        {
            Dictionary<RandomEventBase, double> keyValuePairs3 = new Dictionary<RandomEventBase, double>(newkeyValuePairs);
            Dictionary<RandomEventBase, double> newkeyValuePairs2 = new Dictionary<RandomEventBase, double>(newkeyValuePairs);
            Dictionary<RandomEventBase, RandomEventBase> dictionary = new Dictionary<RandomEventBase, RandomEventBase>();
            Dictionary<RandomEventBase, double> newkeyValuePairs3 = new Dictionary<RandomEventBase, double>(newkeyValuePairs);
            //第1步：权重大于平均值的样本点在权重不大于平均值的样本中（数值最接近平均值）选择，将权重不大于平均值的样本补足到平均值的大小，相应权重大于平均值的样本点权重减少；
            bool Start = false;
            // Each transfer sets Start, and a key not below the mean clears it, so whether another
            // pass runs depends on the last keys visited.
            do
            {
                //让每个key去遍历其他key
                foreach (var key in keyValuePairs3)
                {
                    if (newkeyValuePairs3[key.Key].Comparison(Count3) == false && newkeyValuePairs3[key.Key] < Count3)
                    {
                        foreach (var key2 in keyValuePairs3)
                        {
                            if (newkeyValuePairs3[key.Key].Comparison(Count3) == false && newkeyValuePairs3[key2.Key] > Count3)
                            {
                                // The top-up is measured from the receiver's original weight,
                                // which newkeyValuePairs2 never raises. Example with mean 0.3333:
                                // B at 0.2 takes 0.1333 from A at 0.5, and the filler at 0.3 takes
                                // 0.0333. That leaves A at 0.3333, with both aliased to A.
                                double number = Count3 - newkeyValuePairs2[key.Key];
                                newkeyValuePairs3[key.Key] += number;
                                newkeyValuePairs3[key2.Key] -= number;
                                newkeyValuePairs2[key2.Key] -= number;
                                dictionary.ADD(key.Key, key2.Key);
                                Start = true;
                                break;
                            }
                        }
                    }
                    else Start = false;


                    if (key.Key == keyValuePairs3.Last().Key)
                    {
                        break;
                    }
                }

            } while (Start);

            return Supplement((newkeyValuePairs2, dictionary));
        }


        //设置映射
        public (Dictionary<RandomEventBase, double>, Dictionary<RandomEventBase, RandomEventBase>) Supplement((Dictionary<RandomEventBase, double>, Dictionary<RandomEventBase, RandomEventBase>) value)
        {
            Dictionary<RandomEventBase, double> keyValuePairs3 = new Dictionary<RandomEventBase, double>(value.Item1);
            Dictionary<RandomEventBase, double> newkeyValuePairs2 = new Dictionary<RandomEventBase, double>(value.Item1);
            Dictionary<RandomEventBase, RandomEventBase> dictionary = new Dictionary<RandomEventBase, RandomEventBase>(value.Item2);

            //第3步：记录下权重大于平均值的值对与哪些数值对进行了补足，所谓偶对结构，以确保权重较小的值按照一定概率被可接受，原理详解中的第六点数学解释；
            foreach (var key in keyValuePairs3)
            {
                // Donors and untouched entries become their own alias, so DataReturn can look up
                // any drawn key. In the example A maps to A.
                if (!dictionary.ContainsKey(key.Key))
                {
                    dictionary.ADD(key.Key, key.Key);
                }

            }

            return (newkeyValuePairs2, dictionary);
        }

        /// <summary>
        /// Picks a key, then a threshold from 0 up to about the mean. The key is kept when its
        /// stored weight exceeds the threshold; otherwise its alias is returned. Example: Count3
        /// 34.33 gives indexes 0 to 33. B, stored at 0.2, is kept for indexes 0 to 19 and replaced
        /// by A for 20 to 33.
        /// </summary>
        public RandomEventBase DataReturn((Dictionary<RandomEventBase, double>, Dictionary<RandomEventBase, RandomEventBase>, double) tuple)
        {
            //随机取值
            int index = ran2.Next(0, (int)tuple.Item3);

            RandomEventBase randomEventBase = tuple.Item1.Keys.GetRandomElementInefficiently();

            //把匹配的事件进行筛选返回
            double threshold = (float)index / 100;
            return tuple.Item1[randomEventBase] > threshold ? randomEventBase : tuple.Item2[randomEventBase];
        }

        /// <summary>
        /// Four bytes from RNGCryptoServiceProvider become the int seed of the shared Random.
        /// </summary>
        private static int GetRandomSeed()
        {
            byte[] bytes = new byte[4];
            RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();
            random.GetBytes(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }
    }
}
