// Stand-in for the host game's API (not the host itself): TaleWorlds.SaveSystem attributes, type definers and the behaviours' data store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.SaveSystem
{
    [AttributeUsage(AttributeTargets.Field)]
    public partial class SaveableFieldAttribute : Attribute { public int LocalSaveId; public SaveableFieldAttribute(int localSaveId) { LocalSaveId = localSaveId; } }

    [AttributeUsage(AttributeTargets.Property)]
    public partial class SaveablePropertyAttribute : Attribute { public int LocalSaveId; public SaveablePropertyAttribute(int localSaveId) { LocalSaveId = localSaveId; } }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public partial class SaveableClassAttribute : Attribute { public int SaveId; public SaveableClassAttribute(int saveId) { SaveId = saveId; } }

    /// <summary>Collects the type definitions a module declares; the stand-in's store copies any type, so they are only recorded.</summary>
    public abstract partial class SaveableTypeDefiner
    {
        public static readonly Dictionary<Type, int> Definitions = new Dictionary<Type, int>();
        private readonly int _saveBaseId;
        protected SaveableTypeDefiner(int saveBaseId) { _saveBaseId = saveBaseId; }
        protected virtual void DefineClassTypes() { }
        protected virtual void DefineStructTypes() { }
        protected virtual void DefineEnumTypes() { }
        protected virtual void DefineInterfaceTypes() { }
        protected virtual void DefineContainerDefinitions() { }
        protected void AddClassDefinition(Type type, int saveId, IObjectResolver resolver = null) => Definitions[type] = _saveBaseId + saveId;
        protected void AddStructDefinition(Type type, int saveId, IObjectResolver resolver = null) => Definitions[type] = _saveBaseId + saveId;
        protected void AddEnumDefinition(Type type, int saveId, IEnumResolver resolver = null) => Definitions[type] = _saveBaseId + saveId;
        protected void AddInterfaceDefinition(Type type, int saveId) => Definitions[type] = _saveBaseId + saveId;
        protected void ConstructContainerDefinition(Type type) => Definitions[type] = 0;
        /// <summary>Stand-in: runs every Define* method, as the host does for each definer it finds in the loaded modules.</summary>
        public void Define() { DefineClassTypes(); DefineStructTypes(); DefineEnumTypes(); DefineInterfaceTypes(); DefineContainerDefinitions(); }
    }

    public partial interface IObjectResolver { }
    public partial interface IEnumResolver { }

    /// <summary>Deep copy used by the stand-in's save: host objects (MBObjectBase) and delegates stay by reference, the rest is copied.</summary>
    public static partial class SaveCopier
    {
        public static Dictionary<object, object> NewReferenceMap() => new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

        /// <summary>Copies o; objects already in the map (copied earlier in the same save or load) are given back as copied then.</summary>
        public static object Copy(object o, Dictionary<object, object> seen)
        {
            if (o == null) return null;
            Type t = o.GetType();
            if (t.IsPrimitive || t.IsEnum || o is string || o is decimal || o is MBObjectBase || o is Delegate || o is Type || o is MemberInfo) return o;
            if (seen.TryGetValue(o, out object done)) return done;
            if (o is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                seen[o] = copy;
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Copy(arr.GetValue(i), seen), i);
                return copy;
            }
            object c = FormatterServices.GetUninitializedObject(t);
            if (!t.IsValueType) seen[o] = c;
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(c, Copy(f.GetValue(o), seen));
            return c;
        }

        private sealed class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();
            public new bool Equals(object a, object b) => ReferenceEquals(a, b);
            public int GetHashCode(object o) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
        }
    }
}

namespace TaleWorlds.CampaignSystem
{
    using TaleWorlds.SaveSystem;

    public partial interface IDataStore
    {
        bool IsSaving { get; }
        bool IsLoading { get; }
        bool SyncData<T>(string key, ref T data);
    }

    /// <summary>One behaviour's saved values: on save a copy of what SyncData wrote is kept; on load that copy is given back.
    /// All keys of one save (and of one load) share one reference map, so an object saved under two keys stays one object.</summary>
    public partial class DataStore : IDataStore
    {
        public readonly Dictionary<string, object> Values;
        private readonly Dictionary<object, object> _references;
        public bool IsSaving { get; }
        public bool IsLoading => !IsSaving;
        public DataStore(Dictionary<string, object> values, bool saving, Dictionary<object, object> references) { Values = values; IsSaving = saving; _references = references; }
        public bool SyncData<T>(string key, ref T data)
        {
            if (IsSaving) { Values[key] = SaveCopier.Copy(data, _references); return true; }
            if (!Values.TryGetValue(key, out object v)) return false;
            data = (T)SaveCopier.Copy(v, _references);
            return true;
        }
    }
}
