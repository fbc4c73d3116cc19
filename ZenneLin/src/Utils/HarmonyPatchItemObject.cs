/*
 * Replaces the item's relevant-skill getter with a base rule, then lets registered delegates
 * adjust the result. The prefix picks the primary weapon's skill, else Riding for horses, else
 * null. It hands the shared delegate list to the postfix through Harmony's __state.
 */
using HarmonyLib;
using System.Collections.Generic;
using TaleWorlds.Core;

namespace ZenneLin.Utils
{
    [HarmonyPatch(typeof(ItemObject), "RelevantSkill" ,MethodType.Getter)]
    public class HarmonyPatchItemObject
    {
        public delegate void SkillsRequired(ref SkillObject __result, ItemObject __instance);
        public static List<SkillsRequired> skillsRequiredList = new List<SkillsRequired>();
        public static bool Prefix(ref SkillObject __result, ItemObject __instance, ref List<SkillsRequired> __state)
        {
            __result = null;
            if (__instance.PrimaryWeapon != null)
            {
                __result = __instance.PrimaryWeapon.RelevantSkill;
            }
            else if (__instance.HasHorseComponent)
            {
                __result = DefaultSkills.Riding;
            }

            __state = skillsRequiredList;
            return false;
        }
        public static void Postfix(ref SkillObject __result, ItemObject __instance, ref List<SkillsRequired> __state)
        {
            foreach (SkillsRequired skillsRequired in __state)
            {
                // Delegates run in registration order and each gets the result by ref, so a later
                // one sees and can override an earlier one's choice.
                skillsRequired.Invoke(ref __result, __instance);
            }
        }

        public static void AddskillsRequired(params SkillsRequired[] skillsRequireds)
        {
            foreach (SkillsRequired skillsRequired in skillsRequireds)
            {
                // Null entries are dropped; duplicates are kept and would run more than once.
                if (skillsRequired != null)
                {
                    skillsRequiredList.Add(skillsRequired);
                }
            }
        }

    }
}
