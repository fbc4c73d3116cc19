/*
 * Builds the Misty Forest instance zone at session start and turns the player's game over there
 * into survival at 1 hit point. initialization creates the zone and a monster system with one
 * spawn point, fed by a four-stage probability queue, then links both to the shared relay
 * instance. The zone's GameOver event only raises the IsOver flag. When a mission ends in the
 * zone's scene with that flag set, over sets the main hero's hit points to 1 and clears the flag.
 * The zone is also stored in GlobalDatas.MistyForest, which over reads for the scene id.
 */
using ZenneLin.ComponentSystem.Example;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.DropSystemPackage;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage.MosterProBabitityHandlePackage;
using ZenneLin.InstanceZonesSystem.Realization;
using ZenneLin.MistyForest.Globals;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.MistyForest.Behaviors
{
    internal class MistyForestStartLoadBehavior : CampaignBehaviorBase
    {
        /// <summary>
        /// Set by the zone's GameOver handler and cleared in over, so each game over is applied to
        /// at most one mission end.
        /// </summary>
        public bool IsOver = false;
        public override void RegisterEvents()
        {
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, InitializationCreate);
            CampaignEvents.OnMissionEndedEvent.AddNonSerializedListener(this, over);
        }

        public override void SyncData(IDataStore dataStore)
        {

        }

        public void InitializationCreate(CampaignGameStarter campaignGameSystemStarter)
        {
            initialization();
        }

        /// <summary>
        /// Runs after every mission. The hit points change only when the ended mission's scene
        /// matches the Misty Forest SceneId and a game over has been flagged.
        /// </summary>
        public void over(IMission mission)
        {
            if (((Mission)mission).SceneName == GlobalDatas.MistyForest.SceneId && IsOver)
            {
                Hero.MainHero.HitPoints = 1;
                IsOver = false;
            }
        }

        public void initialization()
        {
            GlobalDatas.IsSignOut = false;
            InstanceZones instanceZones = new InstanceZones("MistyForest",1);
            // This assignment happens at session launch, before over can fire, because over reads
            // SceneId from it.
            GlobalDatas.MistyForest = instanceZones;
            // The handler captures this behavior, so the flag it sets is the same one over checks
            // and resets.
            instanceZones.GameOver += () => IsOver = true;
            instanceZones.SetInstanceZonesPlot(new TaleWorlds.Localization.TextObject("{=strMistyForest001}You entered the Banish Land.").ToString());
            MonsterSystemComponent monsterSystem = new MonsterSystemComponent("MistyForestMonster", 1);
            SpawnPoint spawn = new SpawnPoint("one", new Vec3(529, 630, 50),260f,120,false);
            MonsterProbabilityQueue monsters = new MonsterProbabilityQueue();
            // Builds four stages, each a weighted list whose weights sum to 1: 0.85+0.15,
            // 0.64+0.18+0.18, and 0.40+0.22+0.22+0.16. Each stage has a switch condition on
            // s.DieCount and an effect that advances the queue with Next. The thresholds are 2, 7
            // and 27, and at 27 the effect also stops regular spawning and spawns the boss. The
            // last stage holds only monster_06 with weight 1 and the largest drops, and its
            // condition and effect are called with no arguments.
            monsters.Add(
            new MonsterProbabilityList().Add(
            (new InstanceZonesMonster("story_forest_monster_01").SetRange(10).AddMonsterDropSystems(new GoldDropSystemComponet(50)).AddMonsterDropSystems(new BuildingMaterialDropSystemComponet(8)), 0.85)).Add(
            (new InstanceZonesMonster("story_forest_monster_02").SetRange(10).AddMonsterDropSystems(new GoldDropSystemComponet(100)).AddMonsterDropSystems(new BuildingMaterialDropSystemComponet(12)), 0.15))
            .AddSwitchingConditions(s => s.DieCount >= 2).AddSwitchingEffect((m, s) => m.Next()),
            new MonsterProbabilityList().Add(
            (new InstanceZonesMonster("story_forest_monster_01").SetRange(10).AddMonsterDropSystems(new GoldDropSystemComponet(50)).AddMonsterDropSystems(new BuildingMaterialDropSystemComponet(8)),0.64)).Add(
            (new InstanceZonesMonster("story_forest_monster_02").SetRange(10).AddMonsterDropSystems(new GoldDropSystemComponet(100)).AddMonsterDropSystems(new BuildingMaterialDropSystemComponet(12)), 0.18)).Add(
            (new InstanceZonesMonster("story_forest_monster_03").SetRange(10).AddMonsterDropSystems(new GoldDropSystemComponet(120)).AddMonsterDropSystems(new BuildingMaterialDropSystemComponet(15)), 0.18))
            .AddSwitchingConditions(s => s.DieCount >= 7).AddSwitchingEffect((m, s) => m.Next()),
            new MonsterProbabilityList().Add(
            (new InstanceZonesMonster("story_forest_monster_01").SetRange(10).AddMonsterDropSystems(new GoldDropSystemComponet(50)).AddMonsterDropSystems(new BuildingMaterialDropSystemComponet(8)), 0.40)).Add(
            (new InstanceZonesMonster("story_forest_monster_02").SetRange(10).AddMonsterDropSystems(new GoldDropSystemComponet(100)).AddMonsterDropSystems(new BuildingMaterialDropSystemComponet(12)), 0.22)).Add(
            (new InstanceZonesMonster("story_forest_monster_03").SetRange(10).AddMonsterDropSystems(new GoldDropSystemComponet(120)).AddMonsterDropSystems(new BuildingMaterialDropSystemComponet(15)), 0.22)).Add(
            (new InstanceZonesMonster("story_forest_monster_05").SetRange(10).AddMonsterDropSystems(new GoldDropSystemComponet(150)).AddMonsterDropSystems(new BuildingMaterialDropSystemComponet(18)), 0.16))
            .AddSwitchingConditions(s => s.DieCount >= 27).AddSwitchingEffect((m, s) => { m.Next(); s.StopSpawn(); s.SpawnBoss(); }),
            new MonsterProbabilityList().Add(
            (new InstanceZonesMonster("story_forest_monster_06").SetRange(10).AddMonsterDropSystems(new GoldDropSystemComponet(5000)).AddMonsterDropSystems(new PlayerRockDropSystemComponet(300)).AddMonsterDropSystems(new PlayerFoodDropSystemComponet(300)).AddMonsterDropSystems(new PlayerTreeDropSystemComponet(300)), 1d))
            .AddSwitchingConditions().AddSwitchingEffect());
            // The queue takes effect only once it is set on the spawn point, together with the
            // handle that draws monsters from it.
            spawn.SetMonsterProbabilityQueue(monsters).SetMonsterProBabilityHandle(new MonsterProBabilityHandle());
            // The monster system and the zone (on the next line) both register with the same
            // RelayDeviceExample.Instance.
            monsterSystem.AddSpawnPoint(spawn).RegistrationRelayComponent(RelayDeviceExample.Instance);
            instanceZones.RegistrationRelayComponentization(RelayDeviceExample.Instance);
        }
    }

}
