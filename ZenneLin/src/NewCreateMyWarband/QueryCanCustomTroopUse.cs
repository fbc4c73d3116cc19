/*
 * Reports whether an item is on a custom-troop list read from an XML file in the game's module
 * folder. The first call loads the file, converts it to an XDocument and indexes every Item
 * element by its last attribute's value, and later calls only look up the item's StringId.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;

namespace ZenneLin.NewCreateMyWarband
{
    internal static class QueryCanCustomTroopUse
    {
        private static XmlDocument xmlDocument = null;
        private static XDocument xdocument = null;
        private static List<XElement> xElements = null;

        private static Dictionary<string, XElement> xElementDictionary = new Dictionary<string, XElement>();

        public static bool CanCustomTroopUse(ItemObject itemObject)
        {
            if (xmlDocument == null)
            {
                xmlDocument = new XmlDocument();
                xmlDocument.Load(TaleWorlds.Library.BasePath.Name + "Modules/TheLandOfZaltavo/ModuleData/Zaltavo_spitems/Zaltavo_customtroop_items.xml");
            }

            if (xdocument == null)
            {
                xdocument = MBObjectManager.ToXDocument(xmlDocument);
            }

            if (xElements == null)
            {
                xElements = xdocument.Descendants("Item").ToList();

                foreach (var i in xElements)
                {
                    // The key is the last attribute, so attribute order in each Item matters, and
                    // a repeated value makes Add throw.
                    xElementDictionary.Add(i.LastAttribute.Value, i);
                }
            }

            // The default string comparer is ordinal and case-sensitive, so ids must match
            // exactly.
            if (xElementDictionary.ContainsKey(itemObject.StringId))
            {
                return true;
            }
            

            return false;
        }
    }
}
