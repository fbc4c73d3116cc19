// Stand-in for the host game's API (not the host itself): TaleWorlds.ObjectSystem object registry and module XML loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using TaleWorlds.Library;

namespace TaleWorlds.Library
{
    public partial class MBList<T> : List<T>
    {
        public MBList() { }
        public MBList(IEnumerable<T> e) : base(e) { }
    }

    public partial class MBReadOnlyList<T> : List<T>
    {
        /// <summary>
        /// Derives from List&lt;T&gt;, so callers can add or remove items through it, which the
        /// game's read-only list does not allow.
        /// </summary>
        public MBReadOnlyList() { }
        public MBReadOnlyList(IEnumerable<T> e) : base(e) { }
    }
}

namespace TaleWorlds.ObjectSystem
{
    public partial class MBObjectBase
    {
        public string StringId { get; set; }
        public MBGUID Id { get; set; }
        public bool IsReady { get; set; } = true;
        public bool IsInitialized { get; set; }
        public MBObjectBase() { }
        public MBObjectBase(string stringId) { StringId = stringId; }
        public virtual void Initialize() { IsInitialized = true; }
        public virtual void Deserialize(MBObjectManager objectManager, XmlNode node) { StringId = node.Attributes?["id"]?.Value ?? StringId; IsReady = true; }
        public virtual void AfterInitialized() { }
    }

    public partial struct MBGUID
    {
        public uint InternalValue;
        public MBGUID(uint v) { InternalValue = v; }
    }

    /// <summary>Objects by type and id; XML elements whose name is a registered type become objects of that type.</summary>
    public partial class MBObjectManager
    {
        public static MBObjectManager Instance { get; private set; }
        private readonly Dictionary<string, Type> _elementTypes = new Dictionary<string, Type>();
        private readonly List<MBObjectBase> _objects = new List<MBObjectBase>();
        private uint _nextId = 1;
        /// <summary>XmlNode entries of the loaded modules (id, full path), as SubModule.xml declares them.</summary>
        public static readonly List<KeyValuePair<string, string>> ModuleXmls = new List<KeyValuePair<string, string>>();

        public static MBObjectManager Init() { Instance = new MBObjectManager(); return Instance; }

        /// <summary>
        /// Only the element name to type mapping is kept: the list name, type number and flags are
        /// ignored, and objects get ids from one shared counter in RegisterObject rather than ids
        /// built from their type number.
        /// </summary>
        public void RegisterType<T>(string classPrefix, string classListPrefix, uint typeId, bool autoCreateInstance = true, bool isTemporary = false) where T : MBObjectBase => _elementTypes[classPrefix] = typeof(T);
        public bool HasType(Type type) => _elementTypes.ContainsValue(type);

        public T RegisterObject<T>(T obj) where T : MBObjectBase
        {
            var old = _objects.FirstOrDefault(o => o.StringId == obj.StringId && o.GetType() == obj.GetType());
            if (old != null && old != obj) _objects.Remove(old);
            if (!_objects.Contains(obj)) { obj.Id = new MBGUID(_nextId++); _objects.Add(obj); }
            return obj;
        }
        public T RegisterPresumedObject<T>(T obj) where T : MBObjectBase => RegisterObject(obj);
        public void UnregisterObject(MBObjectBase obj) => _objects.Remove(obj);

        public T GetObject<T>(string id) where T : MBObjectBase => _objects.OfType<T>().FirstOrDefault(o => o.StringId == id);
        public MBObjectBase GetObject(Type type, string id) => _objects.FirstOrDefault(o => type.IsInstanceOfType(o) && o.StringId == id);
        public T GetObject<T>(Func<T, bool> predicate) where T : MBObjectBase => _objects.OfType<T>().FirstOrDefault(predicate);
        public MBReadOnlyList<T> GetObjectTypeList<T>() where T : MBObjectBase => new MBReadOnlyList<T>(_objects.OfType<T>());

        public T CreateObject<T>(string stringId) where T : MBObjectBase, new() => RegisterObject(new T { StringId = stringId });
        public T CreateObject<T>() where T : MBObjectBase, new() => CreateObject<T>(typeof(T).Name + "_" + _nextId);

        /// <summary>An object referred to by id ("Item.x" or "x") before or after it is defined.</summary>
        public T GetOrCreatePresumed<T>(string reference) where T : MBObjectBase, new()
        {
            string id = reference.Contains(".") ? reference.Substring(reference.IndexOf('.') + 1) : reference;
            return GetObject<T>(id) ?? RegisterObject(new T { StringId = id, IsReady = false });
        }

        public MBObjectBase CreateObjectFromXmlNode(XmlNode node)
        {
            if (!_elementTypes.TryGetValue(node.Name, out Type type)) return null;
            string id = node.Attributes?["id"]?.Value;
            var obj = (id != null ? GetObject(type, id) : null) ?? (MBObjectBase)Activator.CreateInstance(type, true);
            obj.StringId = id;
            RegisterObject(obj);
            obj.Deserialize(this, node);
            return obj;
        }

        public void LoadXmlDocument(XmlDocument doc)
        {
            foreach (XmlNode n in doc.DocumentElement.ChildNodes)
                if (n.NodeType == XmlNodeType.Element) CreateObjectFromXmlNode(n);
        }

        /// <summary>Loads every module XML file declared for this id (or all of them when id is null).</summary>
        public void LoadXML(string id = null, bool skipXmlFilterForEditor = false, string gameType = null)
        {
            // skipXmlFilterForEditor and gameType are ignored, so every file declared under the
            // id, or every declared file when id is null, is loaded.
            foreach (var x in ModuleXmls.Where(x => id == null || x.Key == id))
            {
                var doc = new XmlDocument();
                doc.Load(x.Value);
                LoadXmlDocument(doc);
            }
        }

        public static XmlDocument GetMergedXmlForNative(string id, out List<string> usedPaths)
        {
            usedPaths = ModuleXmls.Where(x => x.Key == id).Select(x => x.Value).ToList();
            var merged = new XmlDocument();
            foreach (string p in usedPaths)
            {
                var doc = new XmlDocument();
                doc.Load(p);
                if (merged.DocumentElement == null) merged.AppendChild(merged.ImportNode(doc.DocumentElement, true));
                else foreach (XmlNode n in doc.DocumentElement.ChildNodes) merged.DocumentElement.AppendChild(merged.ImportNode(n, true));
            }
            return merged;
        }

        public static XDocument ToXDocument(XmlDocument xmlDocument)
        {
            using (var reader = new XmlNodeReader(xmlDocument)) { reader.MoveToContent(); return XDocument.Load(reader); }
        }

        public static XmlDocument ToXmlDocument(XDocument xDocument)
        {
            var doc = new XmlDocument();
            using (var reader = xDocument.CreateReader()) doc.Load(reader);
            return doc;
        }
    }
}
