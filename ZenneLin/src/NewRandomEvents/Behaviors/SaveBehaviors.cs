/*
 * Restores saved random-event state when a campaign session launches. SyncData reads and writes
 * the shared SaveGlobals.saveFunctions dictionary. The session-launched listener then copies each
 * stored snapshot onto the registered events with the same Id, so only events constructed before
 * launch receive it.
 */
using ZenneLin.NewRandomEvents.Globals;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.SaveSystem;
using ZenneLin.NewRandomEvents.SaveSystem;

namespace ZenneLin.NewRandomEvents.Behaviors
{
    public class SaveBehaviors : CampaignBehaviorBase
    {
        public override void RegisterEvents()
        {
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, InitializationCreateMyWarbandBaseDatas);
        }

        public override void SyncData(IDataStore dataStore)
        {
            dataStore.SyncData("SaveCharacterObjects", ref SaveGlobals.saveFunctions);
        }

        /// <summary>
        /// Every event in MyRandomEventBase whose Id matches a saved entry is overwritten. Saved
        /// entries with no live match are left untouched.
        /// </summary>
        public void UnitGeneration()
        {
            for (int i = 0; i < SaveGlobals.saveFunctions.Keys.Count; i++)
            {
                foreach (var item in SaveGlobals.MyRandomEventBase)
                {
                    if (item.Id == SaveGlobals.saveFunctions[SaveGlobals.saveFunctions.Keys.ToList()[i]].Id)
                    {
                        SaveGlobals.saveFunctions[SaveGlobals.saveFunctions.Keys.ToList()[i]].Extract(item);
                    }
                }
            }
        }

        public void InitializationCreateMyWarbandBaseDatas(CampaignGameStarter campaignGameSystemStarter)
        {
            UnitGeneration();
        }
    }
}
