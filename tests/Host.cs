// Starts the module once per process through the stand-in host, as the example does, and a fresh campaign for each test.
using System;
using System.IO;
using Example;
using QuestSystem.QuestManager;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ScreenSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Host
    {
        private static Module _module;

        public static Module Module
        {
            get
            {
                if (_module != null) return _module;
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "bin", "Modules", World.ModuleId, "SubModule.xml"))) dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
                return _module = Module.LoadModule(Path.Combine(dir, "bin"), World.ModuleId);
            }
        }

        /// <summary>Ends the running game as the host does, then a new campaign on the example's world (or the one given), with no message, inquiry,
        /// mission, screen or story quest (part 003's statics) left from another test.</summary>
        public static Campaign NewCampaign(Action<Campaign> buildWorld = null)
        {
            var module = Module;
            while (ScreenManager.TopScreen != null) ScreenManager.PopScreen();
            if (Game.Current != null) module.EndGame();
            Mission.Current?.EndMission();
            InformationManager.Messages.Clear();
            InformationManager.Inquiries.Clear();
            MBInformationManager.QuickInformations.Clear();
            Input.Reset();
            ZaltavoQuestFirst.zaltavoQuestFirst = null; ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement = null;
            ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves = null; ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter = null;
            QuestMeetZaltavoKnight.questMeetZaltavoKnight = null; QuestResourceTool.questResourceTool = null; QuestZaltavoLord.questZaltavoLord = null;
            QuestWiseSage.questWiseSage = null; QuestBlueIce.questBlueIce = null; QuestBanditXiang.questBanditXiang = null;
            QuestZaltavoHistoryKajer.questZaltavoHistoryKajer = null; QuestMysteriousWitch.questMysteriousWitch = null;
            QuestElinVillage.questElinVillage = null; QuestBanishLand.questBanishLand = null;
            return module.StartCampaign(buildWorld ?? World.Build);
        }

        /// <summary>A new campaign whose first night (part 005's intro mission) is played out, the story's pausing inquiry after it
        /// closed unanswered: the campaign map is the active state.</summary>
        public static Campaign NewCampaignOnTheMap()
        {
            Campaign campaign = NewCampaign();
            Mission.Current?.EndMission();
            campaign.Tick(0f);
            InformationManager.HideInquiry();
            return campaign;
        }
    }
}
