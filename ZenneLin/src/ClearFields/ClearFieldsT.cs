/*
 * Keeps a duplicate-free list of types. AutoClear resets each member in those types that carries
 * the Clear attribute, replacing its value with a fresh object of that value's runtime type. Add
 * and Remove change the list between clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using ZenneLin.Attributes;

using TaleWorlds.Core;

namespace ZenneLin.ClearFields
{
    class ClearFieldsT
    {
        public List<Type> Types { get; } = new List<Type>();

        public ClearFieldsT(params Type[] types)
        {
            foreach (var item in types)
            {
                if (!Types.Contains(item))
                {
                    Types.Add(item);
                }
            }
        }

        public void AutoClear()
        {
            foreach (var item in Types)
            {
                // Instance and static members are scanned, both public and non-public, but values
                // are read and written with a null target.
                var fields = item.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                var properties = item.GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                foreach (var field in fields)
                {
                    foreach (Clear clear in field.GetCustomAttributes<Clear>())
                    {
                        // The replacement is built by the parameterless constructor of the current
                        // value's runtime type, so a List<int> holding three items becomes an
                        // empty List<int>. This runs once per Clear attribute on the member.
                        field.SetValue(null, Activator.CreateInstance(field.GetValue(null).GetType()));
                    }
                }

                foreach (var property in properties)
                {
                    foreach (Clear clear in property.GetCustomAttributes<Clear>())
                    {
                        property.SetValue(null, Activator.CreateInstance(property.GetValue(null).GetType()));
                    }
                }
            }
        }

        public void Add(params Type[] types)
        {
            foreach (var item in types)
            {
                if (!Types.Contains(item))
                {
                    Types.Add(item);
                }
            }
        }

        public void Remove(params Type[] types)
        {
            foreach (var item in types)
            {
                // List.Remove drops only the first match and ignores types not in the list; the
                // constructor and Add never store duplicates, so one match is all there is.
                Types.Remove(item);
            }
        }
    }
}
