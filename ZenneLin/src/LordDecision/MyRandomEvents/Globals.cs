/*
 * Decides when the player's random events may fire and declares those events. Three ownership
 * checks scan every settlement for one owned by the main hero, then look at faction leadership;
 * each check is paired with a quick-message method for the failing case. SetEventCondition checks
 * that the main party is free on the campaign map and that no mouse button is held. It stores its
 * six results in static fields, so DailyEventsNo reports values from the most recent
 * SetEventCondition call and only makes sense after it. The static MyRandomEvent fields at the
 * bottom bind these checks and messages to named events.
 */
using ZenneLin.NewRandomEvents.RandomEventSetting;
using System;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;

namespace ZenneLin.LordDecision.MyRandomEvents
{
    internal static class Globals
    {
        #region 判断事件
        /// <summary>
        /// These flags are written by SetEventCondition and only read by DailyEventsNo; each true
        /// value means that check passed.
        /// </summary>
        private static bool flag;
        private static bool flag2;
        private static bool flag3;
        private static bool flag4;
        private static bool flag5;
        private static bool flag6;

        /// <summary>
        /// Returns on the first settlement owned by the main hero, so the result is true only when
        /// the hero owns at least one settlement and is not a faction leader. Owning none falls
        /// through to false. Example: a vassal holding one castle gets true, while a ruler holding
        /// the same castle gets false.
        /// </summary>
        public static bool LordsAndTerritoriesOperatingConditions()
        {
            foreach (var item in Settlement.All)
            {
                if (item.Owner == TaleWorlds.CampaignSystem.Hero.MainHero)
                    return !TaleWorlds.CampaignSystem.Hero.MainHero.IsFactionLeader;
            }
            return false;
        }

        public static void LordsAndTerritoriesNo()
        {
            // The message reads "you are not a lord or have no territory", which covers both ways
            // the check above can fail.
            MBInformationManager.AddQuickInformation(new TaleWorlds.Localization.TextObject("您不是领主或者没有领地"), 0U, null, "");
        }

        /// <summary>
        /// Mirrors the lord check: true only when the hero owns a settlement and also leads a
        /// faction.
        /// </summary>
        public static bool KingsAndTerritoriesOperatingConditions()
        {
            foreach (var item in Settlement.All)
            {
                if (item.Owner == TaleWorlds.CampaignSystem.Hero.MainHero)
                    return TaleWorlds.CampaignSystem.Hero.MainHero.IsFactionLeader;
            }
            return false;
        }

        public static void KingsAndTerritoriesNo()
        {
            // The message reads "you are not a king or have no territory".
            MBInformationManager.AddQuickInformation(new TaleWorlds.Localization.TextObject("您不是国王或者没有领地"), 0U, null, "");
        }

        /// <summary>
        /// Succeeds only when no settlement is owned by the main hero; the first owned settlement
        /// ends the scan with false.
        /// </summary>
        public static bool NoTerritorialOperatingConditions()
        {
            foreach (var item in Settlement.All)
            {
                if (item.Owner == TaleWorlds.CampaignSystem.Hero.MainHero)
                    return false;
            }
            return true;
        }

        public static void NoTerritorialNo()
        {
            // The message reads "owns territory", the only reason this check can fail.
            MBInformationManager.AddQuickInformation(new TaleWorlds.Localization.TextObject("拥有领地"), 0U, null, "");
        }

        public static void OperationHint()
        {
            // Shows "DailyEvents executed" as a quick message.
            MBInformationManager.AddQuickInformation(new TaleWorlds.Localization.TextObject("DailyEvents被执行"), 0U, null, "");
        }

        public static bool SetEventCondition()
        {
            // The four map-state checks require no map event, siege, encounter or player map
            // event. Holding either mouse button makes the call return false at that moment.
            flag = MobileParty.MainParty.MapEvent == null;
            flag2 = MobileParty.MainParty.BesiegedSettlement == null;
            flag3 = !TaleWorlds.InputSystem.Input.IsKeyDown(TaleWorlds.InputSystem.InputKey.RightMouseButton);
            flag4 = !TaleWorlds.InputSystem.Input.IsKeyDown(TaleWorlds.InputSystem.InputKey.LeftMouseButton);
            flag5 = TaleWorlds.CampaignSystem.Encounters.PlayerEncounter.Current == null;
            flag6 = TaleWorlds.CampaignSystem.MapEvents.MapEvent.PlayerMapEvent == null;
            // All six checks must pass. For example, with the left button held, flag4 is false and
            // the method returns false even when the party is idle.
            if (flag && flag2 && flag3 && flag4 && flag5 && flag6)
            {
                return true;
            }
            else return false;
        }

        private static void DailyEventsNo()
        {
            // Writes each flag to debug output under the label "DailyEvents run failure state".
            // Lines reading False name the checks that blocked the event.
            System.Diagnostics.Debug.WriteLine("DailyEvents运行失败状态:" + flag.ToString() + ":MobileParty.MainParty.MapEvent");
            System.Diagnostics.Debug.WriteLine("DailyEvents运行失败状态:" + flag2.ToString() + ": MobileParty.MainParty.BesiegedSettlement");
            System.Diagnostics.Debug.WriteLine("DailyEvents运行失败状态:" + flag3.ToString() + ":InputKey.RightMouseButton");
            System.Diagnostics.Debug.WriteLine("DailyEvents运行失败状态:" + flag4.ToString() + ":InputKey.LeftMouseButton");
            System.Diagnostics.Debug.WriteLine("DailyEvents运行失败状态:" + flag5.ToString() + ":PlayerEncounter.Current");
            System.Diagnostics.Debug.WriteLine("DailyEvents运行失败状态:" + flag6.ToString() + ":MapEvent.PlayerMapEvent");
        }
        #endregion

        /// <summary>
        /// Each territory event passes its condition method and, as the last argument, its matching
        /// failure message. The lambda before isSetEventBegin shows "&lt;name&gt; executed" as a
        /// quick message.
        /// </summary>
        public static MyRandomEvent LordsAndTerritories = new MyRandomEvent("LordsAndTerritories", true, 3, true, 1f, new Func<bool>(LordsAndTerritoriesOperatingConditions), () => MBInformationManager.AddQuickInformation(new TaleWorlds.Localization.TextObject("LordsAndTerritories被执行"), 0U, null, ""), isSetEventBegin: false, () => LordsAndTerritoriesNo());
        public static MyRandomEvent NoTerritorial = new MyRandomEvent("NoTerritorial", true, 3, true, 1f, new Func<bool>(NoTerritorialOperatingConditions), () => MBInformationManager.AddQuickInformation(new TaleWorlds.Localization.TextObject("NoTerritorial被执行"), 0U, null, ""), isSetEventBegin: false, () => NoTerritorialNo());
        public static MyRandomEvent KingsAndTerritories = new MyRandomEvent("KingsAndTerritories", true, 3, true, 1f, new Func<bool>(KingsAndTerritoriesOperatingConditions), () => MBInformationManager.AddQuickInformation(new TaleWorlds.Localization.TextObject("KingsAndTerritories被执行"), 0U, null, ""), isSetEventBegin: false, () => KingsAndTerritoriesNo());
        /// <summary>
        /// DailyEvents passes null where the others pass a success message, so it supplies only its
        /// condition and the failure logging.
        /// </summary>
        public static MyRandomEvent DailyEvents = new MyRandomEvent("DailyEvents", true, 3, true, 1f, new Func<bool>(SetEventCondition), null, isSetEventBegin: false, () => DailyEventsNo());
        /// <summary>
        /// The choice events from here on use only the four leading arguments, passing 1 where the
        /// territory events pass 3. They supply no condition or callbacks.
        /// </summary>
        public static MyRandomEvent GoHunting = new MyRandomEvent("GoHunting", true, 1, true);
        public static MyRandomEvent NoGoHunting = new MyRandomEvent("NoGoHunting", true, 1, true);
        public static MyRandomEvent NoMediation = new MyRandomEvent("NoMediation", true, 1, true);
        public static MyRandomEvent Mediation = new MyRandomEvent("Mediation", true, 1, true);
        public static MyRandomEvent NoHelp = new MyRandomEvent("NoHelp", true, 1, true);
        public static MyRandomEvent Help = new MyRandomEvent("Help", true, 1, true);
        public static MyRandomEvent NoProbe = new MyRandomEvent("NoProbe", true, 1, true);
        public static MyRandomEvent Probe = new MyRandomEvent("Probe", true, 1, true);
        public static MyRandomEvent NoManage = new MyRandomEvent("NoManage", true, 1, true);
        public static MyRandomEvent Manage = new MyRandomEvent("Manage", true, 1, true);
        public static MyRandomEvent NoReward = new MyRandomEvent("NoReward", true, 1, true);
        public static MyRandomEvent Reward = new MyRandomEvent("Reward", true, 1, true);
    }
}
