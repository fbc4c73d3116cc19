/*
 * Runs queued callbacks at three campaign rates: every frame tick, every in-game hour and every
 * in-game day, each with its own StatusPool. RegisterEvents sends the game's tick events to Tick,
 * Hour and Day. All three do the same two-phase pass: invoke every action in the pool's judgment
 * list and then drop those named in actions1, then invoke every random-processing action and drop
 * those named in actions2. The three pools are shared static state, synced with the save under
 * fixed keys and replaced as a set by NewFileInitialization.
 */
using ZenneLin.RandomEvents.StatusPoolModule;
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.SaveSystem;

namespace ZenneLin.RandomEvents.Behaviors
{
    public class RandomEventsBehaviors : CampaignBehaviorBase
    {
        /// <summary>
        /// The pools are static, so every instance of this behavior reads and replaces the same
        /// three pools.
        /// </summary>
        [SaveableField(0)]
        public static StatusPool statusPoolDay = new StatusPool("day");
        [SaveableField(1)]
        public static StatusPool statusPoolHour = new StatusPool("hour");
        [SaveableField(2)]
        public static StatusPool statusPoolTick = new StatusPool("tick");
        public override void RegisterEvents()
        {
            // Non-serialized listeners are not written to the save, so this registration has to
            // run again on each load; only the pools persist.
            CampaignEvents.TickEvent.AddNonSerializedListener(this, Tick);
            CampaignEvents.DailyTickEvent.AddNonSerializedListener(this, Day);
            CampaignEvents.HourlyTickEvent.AddNonSerializedListener(this, Hour);
        }

        public override void SyncData(IDataStore dataStore)
        {
            // Each key names its pool in the save data. Changing a key means data stored under the
            // old key is no longer read into that field.
            dataStore.SyncData("statusPoolDay", ref statusPoolDay);
            dataStore.SyncData("statusPoolHour", ref statusPoolHour);
            dataStore.SyncData("statusPoolTick", ref statusPoolTick);
        }

        /// <summary>
        /// Drops everything queued in all three pools by creating fresh ones, each labeled with its
        /// rate.
        /// </summary>
        public void NewFileInitialization()
        {
            statusPoolDay = new StatusPool("day");
            statusPoolHour = new StatusPool("hour");
            statusPoolTick = new StatusPool("tick");
        }

        /// <summary>
        /// Runs once per in-game day. A phase is skipped when its list is null. actions1 and
        /// actions2 are applied only after the matching list has run, so an action marked for
        /// removal still fires once on this pass before it is taken out.
        /// </summary>
        public void Day() 
        {
            if (statusPoolDay.GetJudgmentConditions() != null)
            {
                foreach(Action actionsJudgment in statusPoolDay.GetJudgmentConditions())
                {
                    actionsJudgment();
                }

                // Removal waits until the invocation loop has finished, so the list is not changed
                // while it is being enumerated.
                if(statusPoolDay.actions1!=null)
                {
                    foreach(Action remove in statusPoolDay.actions1)
                    {
                        if (statusPoolDay.GetJudgmentConditions().Contains(remove))
                        {
                            statusPoolDay.GetJudgmentConditions().Remove(remove);
                        }
                    }
                }
            }

            // This phase runs even when the judgment list was null, and only after any judgment
            // removals are done.
            if (statusPoolDay.GetRandomProcessing() != null)
            {
                foreach (Action actionsRandom in statusPoolDay.GetRandomProcessing())
                {
                    actionsRandom();

                }

                if (statusPoolDay.actions2 != null)
                {
                    foreach (Action remove in statusPoolDay.actions2)
                    {
                        if (statusPoolDay.GetRandomProcessing().Contains(remove))
                        {
                            statusPoolDay.GetRandomProcessing().Remove(remove);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same two-phase pass as Day, applied to the hourly pool.
        /// </summary>
        public void Hour()
        {
            if (statusPoolHour.GetJudgmentConditions() != null)
            {
                foreach (Action actionsJudgment in statusPoolHour.GetJudgmentConditions())
                {
                    actionsJudgment();
                }

                if (statusPoolHour.actions1 != null)
                {
                    foreach (Action remove in statusPoolHour.actions1)
                    {
                        if (statusPoolHour.GetJudgmentConditions().Contains(remove))
                        {
                            statusPoolHour.GetJudgmentConditions().Remove(remove);
                        }
                    }
                }
            }

            if (statusPoolHour.GetRandomProcessing() != null)
            {
                foreach (Action actionsRandom in statusPoolHour.GetRandomProcessing())
                {
                    actionsRandom();

                }

                if (statusPoolHour.actions2 != null)
                {
                    foreach (Action remove in statusPoolHour.actions2)
                    {
                        if (statusPoolHour.GetRandomProcessing().Contains(remove))
                        {
                            statusPoolHour.GetRandomProcessing().Remove(remove);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pass as Day for the per-frame pool, so its actions run on every campaign tick.
        /// </summary>
        public void Tick(float dt)
        {
            if (statusPoolTick.GetJudgmentConditions() != null)
            {
                foreach (Action actionsJudgment in statusPoolTick.GetJudgmentConditions())
                {
                    actionsJudgment();
                }

                if (statusPoolTick.actions1 != null)
                {
                    foreach (Action remove in statusPoolTick.actions1)
                    {
                        if (statusPoolTick.GetJudgmentConditions().Contains(remove))
                        {
                            statusPoolTick.GetJudgmentConditions().Remove(remove);
                        }
                    }
                }
            }

            if (statusPoolTick.GetRandomProcessing() != null)
            {
                foreach (Action actionsRandom in statusPoolTick.GetRandomProcessing())
                {
                    actionsRandom();

                }

                if (statusPoolTick.actions2 != null)
                {
                    // actions2 is not cleared here, so its entries stay and are checked again on
                    // every later tick.
                    foreach (Action remove in statusPoolTick.actions2)
                    {
                        if (statusPoolTick.GetRandomProcessing().Contains(remove))
                        {
                            statusPoolTick.GetRandomProcessing().Remove(remove);
                        }
                    }
                }
            }
        }

    }
}
