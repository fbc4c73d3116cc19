/*
 * Harmony prefixes replace how the module builds the processed skins and action-sets XML handed to
 * the native engine. They read merged documents named zaltavo_skins_change and zaltavo_action_sets
 * instead. Both serialize the merged XmlDocument to a string in __result and return false, so the
 * original methods do not run. The action-sets version first folds duplicate action_set elements
 * into one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using TaleWorlds.ObjectSystem;
using TaleWorlds.MountAndBlade;
using HarmonyLib;
using System.Xml.XPath;
using TaleWorlds.CampaignSystem;
using TaleWorlds.MountAndBlade.View.MissionViews;
using TaleWorlds.ScreenSystem;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.Library;
using TaleWorlds.Engine;
using TaleWorlds.Core;


namespace BaseOverhaul.HarmonyChanges
{
    [HarmonyPatch(typeof(TaleWorlds.MountAndBlade.Module))]
    public static class HarmonyZaltavoSkin
    {
        [HarmonyPrefix]
        [HarmonyPatch("CreateProcessedSkinsXMLForNative")]
        public static bool ActionSetsPrefix(out string baseSkinsXmlPath, ref string __result)
        {
            List<string> allXmlPaths;
            var xmlDocument = MBObjectManager.GetMergedXmlForNative("zaltavo_skins_change", out allXmlPaths);
            var sw = new System.IO.StringWriter();
            var xmlTextWriter = new System.Xml.XmlTextWriter(sw);
            xmlDocument.WriteTo(xmlTextWriter);
            // First() throws if the merge reported no paths; otherwise the first merged file
            // becomes the base skins path.
            baseSkinsXmlPath = allXmlPaths.First();
            __result = sw.ToString();
            return false;
        }
    }

    [HarmonyPatch(typeof(TaleWorlds.MountAndBlade.Module))]
    public static class HarmonyActionSets
    {
        [HarmonyPrefix]
        [HarmonyPatch("CreateProcessedActionSetsXMLForNative")]
        public static bool ActionSetsPrefix(ref string __result)
        {
            List<string> allXmlPaths;
            var xmlDocument = MBObjectManager.GetMergedXmlForNative("zaltavo_action_sets", out allXmlPaths);
            var xDocument = MBObjectManager.ToXDocument(xmlDocument);

            // Descendants is re-queried on each pass, so the count shrinks as duplicates are
            // removed.
            for (var i = 0; i < xDocument.Descendants("action_set").Count(); i++)
            {
                for (var u = i + 1; u < xDocument.Descendants("action_set").Count(); u++)
                {
                    // FirstAttribute.ToString() yields name="value", so two action sets merge only
                    // when both the name and the value of their first attribute match.
                    if (xDocument.Descendants("action_set").ElementAt(i).FirstAttribute.ToString() == xDocument.Descendants("action_set").ElementAt(u).FirstAttribute.ToString())
                    {
                        xDocument.Descendants("action_set").ElementAt(i).Add(xDocument.Descendants("action_set").ElementAt(u).Descendants());
                        xDocument.Descendants("action_set").ElementAt(u).Remove();
                        // Example: with A, B and a later A, the later A is folded into the first
                        // and removed. u steps back so that the element which slid into index u is
                        // compared too.
                        u--;
                    }
                }
            }
            xmlDocument = MBObjectManager.ToXmlDocument(xDocument);
            var sw = new System.IO.StringWriter();
            var xmlTextWriter = new System.Xml.XmlTextWriter(sw);
            xmlDocument.WriteTo(xmlTextWriter);
            __result = sw.ToString();
            return false;
        }



    }

}
