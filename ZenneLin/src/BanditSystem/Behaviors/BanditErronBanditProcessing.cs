/*
 * Subscribes a campaign behavior to the end of every map event through a non-serialized listener,
 * so the subscription is never written to saves, and the behavior stores no data of its own.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.MapEvents;

namespace ZenneLin.BanditSystem.Behaviors
{
    internal class BanditErronBanditProcessing : CampaignBehaviorBase
    {
        public override void RegisterEvents()
        {
            CampaignEvents.MapEventEnded.AddNonSerializedListener(this, MapEventErronBanditProcessing);
        }

        public override void SyncData(IDataStore dataStore)
        {
        }

        public void MapEventErronBanditProcessing(MapEvent mapEvent)
        {
        }
    }
}
