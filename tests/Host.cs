// Starts the module once per process through the stand-in host, as the example does, and a fresh campaign for each test.
using System;
using System.IO;
using Example;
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

        /// <summary>Ends the running game as the host does, then a new campaign on the example's world, with no message, inquiry, mission or screen left from another test.</summary>
        public static Campaign NewCampaign()
        {
            var module = Module;
            Mission.Current?.EndMission();
            if (Game.Current != null) module.EndGame();
            while (ScreenManager.TopScreen != null) ScreenManager.PopScreen();
            InformationManager.Messages.Clear();
            InformationManager.Inquiries.Clear();
            MBInformationManager.QuickInformations.Clear();
            Input.Reset();
            return module.StartCampaign(World.Build);
        }
    }
}
