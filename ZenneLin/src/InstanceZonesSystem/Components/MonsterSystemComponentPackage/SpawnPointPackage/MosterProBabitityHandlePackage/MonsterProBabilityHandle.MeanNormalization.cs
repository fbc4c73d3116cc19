/*
 * Rebalances a key-to-weight map so that weights below meanSum are topped up from weights above
 * it, recording which key gave to which. Works only on copies of the input and returns Supplement
 * applied to the reduced weights and the pairing map.
 */
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends;
using ZenneLin.NewRandomEvents.Tool;
using System.Collections.Generic;
using System.Linq;
namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage.MosterProBabitityHandlePackage
{
    internal partial class MonsterProBabilityHandle
    {
        public (Dictionary<T, double>, Dictionary<T, T>) MeanNormalization<T>(double meanSum, Dictionary<T, double> keyValuePairs)
        {
            // This copy is only enumerated and never written, so the foreach is not disturbed
            // while the other copies change.
            Dictionary<T, double> keyValuePairs3 = new(keyValuePairs);
            Dictionary<T, double> newkeyValuePairs2 = new(keyValuePairs);
            Dictionary<T, T> dictionary = new();
            Dictionary<T, double> newkeyValuePairs3 = new(keyValuePairs);
            // Another pass runs only if the last key that either transferred or took the else
            // branch set Start to true; a key that finds no donor leaves Start unchanged.
            bool Start = false;
            do
            {
                foreach (var key in keyValuePairs3)
                {
                    if (newkeyValuePairs3[key.Key].Comparison(meanSum) == false && newkeyValuePairs3[key.Key] < meanSum)
                    {
                        foreach (var key2 in keyValuePairs3)
                        {
                            if (newkeyValuePairs3[key.Key].Comparison(meanSum) == false && newkeyValuePairs3[key2.Key] > meanSum)
                            {
                                // Example: meanSum 0.5 and {A:0.2, B:0.8}, with A passing the
                                // Comparison check. A takes 0.3 from B, so B drops to 0.5 in both
                                // working maps and A is paired with B. B is then not below 0.5, so
                                // Start turns false and the loop ends.
                                double number = meanSum - newkeyValuePairs2[key.Key];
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

                    if (EqualityComparer<T>.Default.Equals(key.Key, keyValuePairs3.Last().Key))
                    {
                        break;
                    }
                }
            } while (Start);

            return Supplement((newkeyValuePairs2, dictionary));
        }
    }
}
