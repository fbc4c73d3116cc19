// Stand-in for the host game's API (not the host itself): the campaign map screen, its party trackers and the campaign agent component with its navigator.
using System;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ScreenSystem;

namespace SandBox.View.Map
{
    public partial class MapScreen : ScreenBase
    {
        public Camera MapCamera { get; } = Camera.CreateCamera();
    }
}

namespace SandBox.ViewModelCollection.Map
{
    public partial class MobilePartyTrackItemVM : ViewModel
    {
        public MobileParty TrackedParty { get; }
        public Camera MapCamera { get; }
        public Action<Vec2> FastMoveCameraToPosition { get; }
        public MobilePartyTrackItemVM(MobileParty trackedParty, Camera mapCamera, Action<Vec2> fastMoveCameraToPosition) { TrackedParty = trackedParty; MapCamera = mapCamera; FastMoveCameraToPosition = fastMoveCameraToPosition; }
    }

    public partial class MapMobilePartyTrackerVM : ViewModel
    {
        public MBBindingList<MobilePartyTrackItemVM> Trackers { get; } = new MBBindingList<MobilePartyTrackItemVM>();
    }
}

namespace SandBox.Missions.AgentBehaviors
{
    public partial class AgentNavigator
    {
        public Agent OwnerAgent { get; }
        public AgentNavigator(Agent agent) { OwnerAgent = agent; }
    }
}

namespace SandBox
{
    public partial class CampaignAgentComponent : AgentComponent
    {
        public SandBox.Missions.AgentBehaviors.AgentNavigator AgentNavigator { get; private set; }
        public CampaignAgentComponent(Agent agent) : base(agent) { }
        public SandBox.Missions.AgentBehaviors.AgentNavigator CreateAgentNavigator() => AgentNavigator = new SandBox.Missions.AgentBehaviors.AgentNavigator(Agent);
    }
}

namespace SandBox.Missions.MissionLogics
{
    public partial class CampaignMissionComponent : MissionLogic
    {
        public override void OnAgentBuild(Agent agent, Banner banner) => agent.AddComponent(new SandBox.CampaignAgentComponent(agent));
    }
}
