/*
 * Small extension helpers: add-or-replace on dictionaries, applying an optional Hero transform
 * with a fallback, and reading or writing a property by name through reflection. Lookup includes
 * non-public properties and falls back one level to the base type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TaleWorlds.CampaignSystem;

namespace ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends
{
    internal static class Extends
    {
        /// <summary>
        /// Unlike Dictionary.Add, a duplicate key overwrites the stored value instead of throwing.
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

        /// <summary>
        /// Func takes precedence. FuncDefault runs only when Func is null, and when both are null
        /// _hero is left as it was.
        /// </summary>
        public static void Enable(this Func<Hero, Hero> Func, ref Hero _hero, Func<Hero,Hero> FuncDefault = null)
        {
            if (Func != null)
            {
                _hero = Func.Invoke(_hero);
            }
            else
            {
                if (FuncDefault != null)
                {
                    _hero = FuncDefault.Invoke(_hero);
                }
            }
        }

        public static T2 ReflectionAttribute<T,T2>(this T obj,string varName,T2 newVar)
        {
            Type type = obj.GetType();
            // If the runtime type lacks the property or the property has no setter, only the
            // direct base type is searched. A name found on neither leaves property null, and
            // SetValue then throws.
            PropertyInfo property = type.GetProperty(varName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (property == null || property.SetMethod == null)
            {
                property = type.BaseType.GetProperty(varName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            }
            property.SetValue(obj, newVar);
            // Returns the value read back after setting, cast to T2.
            return (T2)property.GetValue(obj);
        }

        public static T2 ReflectionAttribute<T, T2>(this T obj, string varName)
        {
            Type type = obj.GetType();
            // Uses the same lookup as the setter overload, so a read-only property on the runtime
            // type is still looked up on the base type.
            PropertyInfo property = type.GetProperty(varName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (property == null || property.SetMethod == null)
            {
                property = type.BaseType.GetProperty(varName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            }
            return (T2)property.GetValue(obj);
        }
    }
}
