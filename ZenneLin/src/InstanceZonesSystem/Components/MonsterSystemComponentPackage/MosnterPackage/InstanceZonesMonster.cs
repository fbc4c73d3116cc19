/*
 * Describes one instance-zone monster: its character id, spawn point, stat array, skills, drop
 * components, patrol range and agent-health callbacks, all set through fluent setters that return
 * the same object. Both public constructors hook Die into OnAgentHealthChanged, so any health
 * delegate added later runs alongside it. When a monster's health drops below 1, Die tells the
 * spawn point for ordinary monsters, shows a kill message, runs the drop system with the spawn
 * point's VictoryTimes and clears the alert flag. BossMonsterComponent marks an agent as a boss
 * with an alarmed state and a point light, and ends the zone as a success when that agent's health
 * drops below 1.
 */
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.DropSystemPackage;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SkillPackage;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SpawnPointPackage;
using ZenneLin.InstanceZonesSystem.Realization;
using System.Collections.Generic;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage
{
    internal class InstanceZonesMonster : IFInstanceZonesMonster
    {
        private InstanceZonesMonster() { }
        /// <summary>
        /// Leaves SpawnPointCurrent null, so SetSpawnPointCurrent must be called before the agent
        /// can die, because Die reads VictoryTimes from it for bosses and ordinary monsters alike.
        /// </summary>
        public InstanceZonesMonster(string characterObjectId)
        {
            CharacterObjectId = characterObjectId;
            AddOnAgentHealthChanged(Die);
        }
        public InstanceZonesMonster(string characterObjectId, SpawnPoint spawnPointCurrent, float[] StatValues, params ISkill[] skills)
        {
            CharacterObjectId = characterObjectId;
            SpawnPointCurrent = spawnPointCurrent;
            // The array is stored as passed, not copied, so later changes made by the caller show
            // through.
            this.StatValues = StatValues;
            foreach (var item in skills)
            {
                Skills.Add(item);
            }
            AddOnAgentHealthChanged(Die);
        }
        /// <summary>
        /// Multicast delegate: AddOnAgentHealthChanged combines handlers into it, and adding the
        /// same handler twice makes it run twice per health change.
        /// </summary>
        public Agent.OnAgentHealthChangedDelegate OnAgentHealthChanged { get; set; }
        public Agent.OnMountHealthChangedDelegate OnMountHealthChanged { get; set; }
        public Agent SelfAgent { get; set; }
        public Agent EnemyAgent { get; set; }
        public string CharacterObjectId { get; private set; }
        public SpawnPoint SpawnPointCurrent { get; private set; }
        /// <summary>
        /// Holds 87 zeroed entries by default; SetStatValues and the stat constructor replace the
        /// whole array rather than filling it.
        /// </summary>
        public float[] StatValues { get; private set; } = new float[87];
        /// <summary>
        /// 敌人进入警惕状态
        /// </summary>
        public bool IsDiscoverEnemy { get; set; } = false;

        /// <summary>
        /// Filled only through AddMonsterDropSystems and run once per death in Die.
        /// </summary>
        private DropSystem MonsterDropSystems { get; set; } = new DropSystem();
        public List<ISkill> Skills { get; set; } = new List<ISkill>();
        public InstanceZonesMonster AddMonsterDropSystems(params DropSystemComponent[] dropSystemComponents)
        {
            foreach (var item in dropSystemComponents)
            {
                MonsterDropSystems.AddDropSystemComponent(item);
            }
            return this;
        }
        public InstanceZonesMonster SetSpawnPointCurrent(SpawnPoint spawnPointCurrent)
        {
            SpawnPointCurrent = spawnPointCurrent;
            return this;
        }
        public InstanceZonesMonster SetStatValues(float[] StatValues)
        {
            this.StatValues = StatValues;
            return this;
        }
        public InstanceZonesMonster AddSkills(params ISkill[] skills)
        {
            foreach (var item in skills)
            {
                Skills.Add(item);
            }
            return this;
        }
        public InstanceZonesMonster AddOnAgentHealthChanged(params Agent.OnAgentHealthChangedDelegate[] onAgentHealthChangeds)
        {
            foreach (var item in onAgentHealthChangeds)
            {
                OnAgentHealthChanged += item;
            }
            return this;
        }
        public InstanceZonesMonster AddOnMountHealthChanged(params Agent.OnMountHealthChangedDelegate[] onMountHealthChangeds)
        {
            foreach (var item in onMountHealthChangeds)
            {
                OnMountHealthChanged += item;
            }
            return this;
        }
        /// <summary>
        /// PatrolComponent copies this in its constructor, so SetRange must be called before that
        /// component is created to take effect.
        /// </summary>
        public float Range { get; private set; } = 1f;
        public InstanceZonesMonster SetRange(float range)
        {
            Range = range;
            return this;
        }

        /// <summary>
        /// Runs on every health change but acts only once health is below 1; it reads the agent
        /// passed in, not SelfAgent.
        /// </summary>
        public void Die(Agent agent, float oldHealth, float newHealth)
        {
            if (agent.Health < 1)
            {
                // Bosses skip the spawn point's MonsterDie; BossMonsterComponent.BossMonsterDie
                // handles their death instead.
                if (agent.GetComponent<BossMonsterComponent>() == null)
                {
                    SpawnPointCurrent.MonsterDie();
                }
                TextObject stra = new TextObject("{=strMistyForest015}You Killed ");
                InformationManager.DisplayMessage(new InformationMessage($"{stra}" + agent.Name, Colors.Green));

                MonsterDropSystems.Run(SpawnPointCurrent.VictoryTimes);
                ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage.MonsterComponent monsterComponent;
                monsterComponent = agent.GetComponent<ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage.MonsterComponent>();
                // The agent may carry no MonsterComponent, in which case the alert flag is left as
                // it is.
                if (monsterComponent != null)
                {
                    monsterComponent.InstanceZonesMonster.IsDiscoverEnemy = false;
                }
            }
        }
        /// <summary>
        /// Whatever the current value, EnemyAgent equals the argument afterwards, null included.
        /// </summary>
        public void GetEnemyAgent(Agent agent)
        {
            if ((EnemyAgent == null) || (EnemyAgent != agent))
            {
                EnemyAgent = agent;
            }
        }
    }
    /// <summary>
    /// 怪物Boss组件
    /// </summary>
    internal class BossMonsterComponent : AgentComponent
    {
        /// <summary>
        /// Subscribes to the agent's own health event and sets it straight to Alarmed, so
        /// PatrolComponent, if attached, does not wander it. It then attaches a point light, built
        /// with 20, intensity 50 and an orange tint, to the agent's visual entity.
        /// </summary>
        public BossMonsterComponent(Agent agent) : base(agent)
        {
            agent.OnAgentHealthChanged += BossMonsterDie;
            Agent.SetWatchState(Agent.WatchState.Alarmed);
            var tl = TaleWorlds.Engine.Light.CreatePointLight(20);
            tl.Intensity = 50;
            tl.LightColor = new Vec3(1, 0.58f, 0.216f);
            Agent.AgentVisuals.GetEntity().AddLight(tl);
        }

        /// <summary>
        /// Finishes the current instance zone as a success once the boss's health falls below 1.
        /// </summary>
        public void BossMonsterDie(Agent agent, float oldHealth, float newHealth)
        {
            if (agent.Health < 1)
            {
                InstanceZones.Current.Success();
            }
        }
    }
}
