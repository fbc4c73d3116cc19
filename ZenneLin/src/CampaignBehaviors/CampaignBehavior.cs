/*
 * Registers a campaign behaviour that attaches an empty handler to the session-launch event and
 * saves nothing through SyncData.
 */
using System;

using TaleWorlds.CampaignSystem;
using TaleWorlds.MountAndBlade;
using TaleWorlds.Core;
using TaleWorlds.ObjectSystem;
using TaleWorlds.Library;


namespace ZenneLin.CampaignBehaviors
{
    class CampaignBehavior : CampaignBehaviorBase
    {
        public Mission misson2;

        public bool useOne = true;

        public Agent agent;

        public override void RegisterEvents()
        {
            // The listener is non-serialized, so it is not stored with the save and is added again
            // each time RegisterEvents runs.
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, new Action<CampaignGameStarter>(this.OnSessionLaunched));
        }

        public override void SyncData(IDataStore dataStore) { }

        public void OnSessionLaunched(CampaignGameStarter campaignGameStarter) { }
    }
}
