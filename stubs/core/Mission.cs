// Stand-in for the host game's API (not the host itself): TaleWorlds.MountAndBlade missions, behaviours, teams, missiles.
// Driver entries: Mission.StartMission(scene, combatType, behaviours | creator[, timeOfDay (default: campaign hour of day)]) opens a mission (Current set, sub-modules'
// OnBeforeMissionBehaviorInitialize / OnMissionBehaviorInitialize, then OnBehaviorInitialize, EarlyStart, AfterStart);
// mission.Tick(dt); mission.AddTeam(side); mission.SpawnAgent(new AgentBuildData(character)...); mission.HitEntity(agent, entity);
// mission.HitAgent(attacker, victim, damage); mission.AgentShootMissile(agent, slot, pos, vel); mission.MissileHit(missile, agent);
// mission.RequestEndMission(); mission.EndMission(). Start and end raise CampaignEvents.OnMissionStartedEvent / OnMissionEndedEvent;
// a running mission is the active game state, and one opened from a game menu goes back to the open menu (its init runs again) when it ends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade.View.MissionViews;
using TaleWorlds.MountAndBlade.View.Screens;
using TaleWorlds.ScreenSystem;

namespace TaleWorlds.Core
{
    public enum MissionMode { StartUp, Conversation, Battle, Duel, Stealth, Barter, Deployment, Tournament, Replay, CutScene }
    public enum DamageTypes { Invalid = -1, Cut, Pierce, Blunt, NumTypes }
    public enum AgentState { None, Active, Routed, Unconscious, Killed, Deleted }
}

namespace TaleWorlds.MountAndBlade
{
    public partial class Mission : IMission
    {
        public enum MissionCombatType { Combat, ArenaCombat, NoCombat }
        public enum MissileCollisionReaction { Invalid = -1, Stick, PassThrough, BounceBack, BecomePhysical, Count }

        public partial class Missile
        {
            public int Index { get; internal set; }
            public Agent ShooterAgent { get; internal set; }
            public GameEntity Entity { get; internal set; }
            public MissionWeapon Weapon { get; internal set; }
        }

        public static Mission Current { get; private set; }
        private readonly List<MissionBehavior> _behaviors = new List<MissionBehavior>();
        private readonly List<Missile> _missiles = new List<Missile>();
        private int _nextAgentIndex, _nextMissileIndex;
        private bool _started;
        private MissionState _state;
        private bool _openedFromMenu;
        /// <summary>
        /// The scene stays empty unless a loader is registered under this scene name in
        /// Scene.Loaders. The game loads the scene's content instead.
        /// </summary>
        public Mission(string sceneName, MissionCombatType combatType = MissionCombatType.Combat) { SceneName = sceneName; CombatType = combatType; Scene = new Scene(sceneName); if (Scene.Loaders.TryGetValue(sceneName, out Action<Scene> load)) load(Scene); MissionScreen = new MissionScreen(this); }
        public string SceneName { get; }
        public Scene Scene { get; }
        public MissionCombatType CombatType { get; set; }
        public MissionMode Mode { get; private set; } = MissionMode.StartUp;
        public MissionScreen MissionScreen { get; }
        public IInputContext InputManager { get; } = new InputContext();
        public bool CameraIsFirstPerson { get; set; }
        public float CurrentTime { get; private set; }
        public bool MissionEnded { get; private set; }
        public IReadOnlyList<MissionBehavior> MissionBehaviors => _behaviors;
        public IEnumerable<MissionLogic> MissionLogics => _behaviors.OfType<MissionLogic>();
        public List<Agent> Agents { get; } = new List<Agent>();
        public List<Agent> AllAgents { get; } = new List<Agent>();
        public List<Team> Teams { get; } = new List<Team>();
        public Team PlayerTeam { get; set; }
        public Team PlayerEnemyTeam { get; set; }
        public Team AttackerTeam => Teams.FirstOrDefault(t => t.Side == BattleSideEnum.Attacker);
        public Team DefenderTeam => Teams.FirstOrDefault(t => t.Side == BattleSideEnum.Defender);
        public Agent MainAgent { get; set; }
        public IReadOnlyList<Missile> Missiles => _missiles;

        public static Mission StartMission(string sceneName, MissionCombatType combatType, params MissionBehavior[] behaviors) => StartMission(sceneName, combatType, m => behaviors);
        public static Mission StartMission(string sceneName, MissionCombatType combatType, Func<Mission, IEnumerable<MissionBehavior>> behaviorsCreator, float timeOfDay = -1f)
        {
            var m = new Mission(sceneName, combatType);
            m.Scene.TimeOfDay = timeOfDay >= 0f ? timeOfDay : (float)((CampaignSystem.Campaign.Current?.CampaignHours ?? 12.0) % 24.0);
            Current = m;
            m._openedFromMenu = CampaignSystem.Campaign.Current?.GameMenuManager.CurrentMenu != null;
            Game.Current?.GameStateManager.PushState(m._state = new MissionState());
            ScreenManager.PushScreen(m.MissionScreen);
            var subModules = Module.CurrentModule?.SubModules.ToList() ?? new List<MBSubModuleBase>();
            foreach (var s in subModules) s.OnBeforeMissionBehaviorInitialize(m);
            foreach (var b in behaviorsCreator?.Invoke(m) ?? Enumerable.Empty<MissionBehavior>()) m.AddMissionBehavior(b);
            foreach (var s in subModules) s.OnMissionBehaviorInitialize(m);
            foreach (var b in m._behaviors.ToList()) b.OnBehaviorInitialize();
            foreach (var b in m._behaviors.ToList()) b.EarlyStart();
            m._started = true;
            foreach (var b in m._behaviors.ToList()) b.AfterStart();
            CampaignSystem.CampaignEvents.OnMissionStartedEvent.Invoke(m);
            return m;
        }

        public void AddMissionBehavior(MissionBehavior missionBehavior)
        {
            missionBehavior.Mission = this;
            if (missionBehavior is MissionView v) v.MissionScreen = MissionScreen;
            _behaviors.Add(missionBehavior);
            missionBehavior.OnCreated();
            if (_started) { missionBehavior.OnBehaviorInitialize(); missionBehavior.EarlyStart(); missionBehavior.AfterStart(); }
        }
        public void RemoveMissionBehavior(MissionBehavior missionBehavior) { if (_behaviors.Remove(missionBehavior)) missionBehavior.OnRemoveBehavior(); }
        public T GetMissionBehavior<T>() where T : class => _behaviors.OfType<T>().FirstOrDefault();
        public void SetMissionMode(MissionMode newMode, bool atStart) { var old = Mode; Mode = newMode; foreach (var b in _behaviors.ToList()) b.OnMissionModeChange(old, atStart); }

        public void Tick(float dt)
        {
            if (MissionEnded) return;
            CurrentTime += dt;
            foreach (var b in _behaviors.ToList()) b.OnPreMissionTick(dt);
            foreach (var b in _behaviors.ToList()) b.OnMissionTick(dt);
            foreach (var a in Agents.ToList()) a.Tick(dt);
            foreach (var v in _behaviors.OfType<MissionView>().ToList()) v.OnMissionScreenTick(dt);
        }

        public bool RequestEndMission()
        {
            foreach (var l in MissionLogics.ToList())
            {
                InquiryData q = l.OnEndMissionRequest(out bool canLeave);
                if (!canLeave) { if (q != null) InformationManager.ShowInquiry(q, true); return false; }
            }
            EndMission();
            return true;
        }

        public void EndMission()
        {
            if (MissionEnded) return;
            MissionEnded = true;
            foreach (var b in _behaviors.ToList()) b.OnEndMission();
            if (ScreenManager.TopScreen == MissionScreen) ScreenManager.PopScreen();
            if (Current == this) Current = null;
            Game.Current?.GameStateManager.States.Remove(_state);
            CampaignSystem.CampaignEvents.OnMissionEndedEvent.Invoke(this);
            var menus = CampaignSystem.Campaign.Current?.GameMenuManager;
            if (_openedFromMenu && Game.Current != null && menus.CurrentMenu != null) menus.OpenMenu(menus.CurrentMenuId);
        }

        public Team AddTeam(BattleSideEnum side, Banner banner = null, bool isPlayerTeam = false)
        {
            var t = new Team(this, side, Teams.Count, banner);
            Teams.Add(t);
            if (isPlayerTeam) PlayerTeam = t;
            if (PlayerTeam != null && PlayerEnemyTeam == null) PlayerEnemyTeam = Teams.FirstOrDefault(o => o.Side != PlayerTeam.Side);
            return t;
        }

        public Agent SpawnAgent(AgentBuildData agentBuildData, bool spawnFromAgentVisuals = false)
        {
            BasicCharacterObject c = agentBuildData.AgentCharacter;
            Equipment e = agentBuildData.AgentOverridenSpawnEquipment ?? (agentBuildData.AgentCivilianEquipment ? (c?.FirstCivilianEquipment ?? c?.Equipment) : (c?.FirstBattleEquipment ?? c?.Equipment)) ?? new Equipment();
            var a = new Agent(this, _nextAgentIndex++, c, true) { Team = agentBuildData.AgentTeam, Controller = agentBuildData.AgentController, SpawnEquipment = new Equipment(e) };
            a.SetInitialFrame(agentBuildData.AgentInitialPosition ?? Vec3.Zero, agentBuildData.AgentInitialDirection ?? new Vec2(0, 1));
            Banner banner = agentBuildData.AgentBanner ?? a.Team?.Banner;
            for (int i = 0; i < (int)EquipmentIndex.NumAllWeaponSlots; i++) if (!e[i].IsEmpty) a.Equipment[i] = new MissionWeapon(e[i].Item, e[i].ItemModifier, banner);
            for (int i = 0; i < (int)EquipmentIndex.ExtraWeaponSlot; i++) if (!a.Equipment[i].IsEmpty) { a.TryToWieldWeaponInSlot((EquipmentIndex)i, Agent.WeaponWieldActionType.Instant, true); break; }
            AddAgent(a);
            if (a.Controller == Agent.ControllerType.Player) MainAgent = a;
            foreach (var b in _behaviors.ToList()) b.OnAgentBuild(a, banner);
            return a;
        }

        public Agent SpawnMonster(EquipmentElement equipmentElement, EquipmentElement harnessRosterElement, ref Vec3 initialPosition, ref Vec2 initialDirection, int forcedAgentIndex = -1)
        {
            var a = new Agent(this, forcedAgentIndex >= 0 ? forcedAgentIndex : _nextAgentIndex++, null, false) { Controller = Agent.ControllerType.AI, SpawnEquipment = new Equipment() };
            a.SpawnEquipment[EquipmentIndex.Horse] = equipmentElement;
            a.SpawnEquipment[EquipmentIndex.HorseHarness] = harnessRosterElement;
            a.SetInitialFrame(initialPosition, initialDirection);
            AddAgent(a);
            foreach (var b in _behaviors.ToList()) b.OnAgentBuild(a, null);
            return a;
        }

        private void AddAgent(Agent a) { Agents.Add(a); AllAgents.Add(a); a.Team?.ActiveAgents.Add(a); }
        public Agent FindAgentWithIndex(int agentId) => AllAgents.FirstOrDefault(a => a.Index == agentId);

        internal void OnAgentRemoved(Agent affectedAgent, Agent affectorAgent, AgentState agentState, KillingBlow killingBlow)
        {
            Agents.Remove(affectedAgent);
            affectedAgent.Team?.ActiveAgents.Remove(affectedAgent);
            if (MainAgent == affectedAgent) MainAgent = null;
            foreach (var b in _behaviors.ToList()) b.OnAgentRemoved(affectedAgent, affectorAgent, agentState, killingBlow);
        }

        internal void OnAgentHit(Agent affectedAgent, Agent affectorAgent, in MissionWeapon affectorWeapon, in Blow blow, in AttackCollisionData collisionData)
        {
            foreach (var b in _behaviors.ToList()) b.OnAgentHit(affectedAgent, affectorAgent, affectorWeapon, blow, collisionData);
        }

        public void OnAgentInteraction(Agent requesterAgent, Agent targetAgent) { foreach (var b in _behaviors.ToList()) b.OnAgentInteraction(requesterAgent, targetAgent); }

        public void HitEntity(Agent attackerAgent, GameEntity entity, int inflictedDamage = 1, DamageTypes damageType = DamageTypes.Cut)
        {
            MissionWeapon weapon = attackerAgent.WieldedWeapon;
            OnEntityHit(entity, attackerAgent, inflictedDamage, damageType, entity.GlobalPosition, attackerAgent.LookDirection, in weapon);
        }

        /// <summary>
        /// The body is empty in this stub, so HitEntity reaches no script component or behaviour.
        /// The game passes the hit on to the script components of the entity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnEntityHit(GameEntity entity, Agent attackerAgent, int inflictedDamage, DamageTypes damageType, Vec3 impactPosition, Vec3 impactDirection, in MissionWeapon weapon)
        {
        }

        public void HitAgent(Agent attackerAgent, Agent victimAgent, int inflictedDamage, DamageTypes damageType = DamageTypes.Cut)
        {
            var blow = new Blow(attackerAgent?.Index ?? -1) { InflictedDamage = inflictedDamage, DamageType = damageType, Position = victimAgent.Position, Direction = attackerAgent?.LookDirection ?? Vec3.Zero, WeaponRecord = attackerAgent?.WieldedWeapon ?? default(MissionWeapon) };
            var data = default(AttackCollisionData);
            // The collision data is left at its default here and the blow carries only damage,
            // type, position, direction and weapon. The game fills both from the engine's actual
            // attack.
            victimAgent.RegisterBlow(blow, ref data);
        }

        public Missile AgentShootMissile(Agent shooterAgent, EquipmentIndex weaponIndex, Vec3 position, Vec3 velocity)
        {
            Missile m = CreateMissile(shooterAgent, shooterAgent.Equipment[weaponIndex]);
            // In this stub the orientation is always the identity, hasRigidBody is always true,
            // and the new missile's own index goes in as forcedMissileIndex. The game passes the
            // values of the actual shot.
            foreach (var b in _behaviors.ToList()) b.OnAgentShootMissile(shooterAgent, weaponIndex, position, velocity, Mat3.Identity, true, m.Index);
            return m;
        }

        /// <summary>
        /// This ignores every argument but the shooter and the weapon. No flight is simulated and
        /// forcedMissileIndex does not set the index, while the game launches the missile into the
        /// scene.
        /// </summary>
        public int AddCustomMissile(Agent shooterAgent, MissionWeapon missileWeapon, Vec3 position, Vec3 direction, Mat3 orientation, float baseSpeed, float speed, bool addRigidBody, MissionObject missionObjectToIgnore = null, int forcedMissileIndex = -1) => CreateMissile(shooterAgent, missileWeapon).Index;

        private Missile CreateMissile(Agent shooterAgent, MissionWeapon weapon)
        {
            var m = new Missile { Index = _nextMissileIndex++, ShooterAgent = shooterAgent, Weapon = weapon, Entity = GameEntity.CreateEmpty(Scene) };
            m.Entity.Name = weapon.Item?.StringId ?? "missile";
            _missiles.Add(m);
            return m;
        }

        public void MissileHit(Missile missile, Agent attachedAgent = null, MissileCollisionReaction collisionReaction = MissileCollisionReaction.Stick)
        {
            // The bone index is always -1 here, unlike the game, which reports the bone the
            // missile struck. No collision is simulated, so the reaction is whatever the caller
            // passes.
            foreach (var b in _behaviors.ToList()) b.OnMissileCollisionReaction(collisionReaction, missile.ShooterAgent, attachedAgent, -1);
            _missiles.Remove(missile);
            missile.Entity.Remove(0);
        }
    }

    public abstract partial class MissionBehavior
    {
        public Mission Mission { get; internal set; }
        public virtual void OnCreated() { }
        public virtual void OnBehaviorInitialize() { }
        public virtual void EarlyStart() { }
        public virtual void AfterStart() { }
        public virtual void OnPreMissionTick(float dt) { }
        public virtual void OnMissionTick(float dt) { }
        public virtual void OnEndMission() { }
        public virtual void OnRemoveBehavior() { }
        public virtual void OnMissionModeChange(MissionMode oldMissionMode, bool atStart) { }
        public virtual void OnAgentBuild(Agent agent, Banner banner) { }
        public virtual void OnAgentRemoved(Agent affectedAgent, Agent affectorAgent, AgentState agentState, KillingBlow blow) { }
        public virtual void OnAgentHit(Agent affectedAgent, Agent affectorAgent, in MissionWeapon affectorWeapon, in Blow blow, in AttackCollisionData attackCollisionData) { }
        public virtual void OnAgentShootMissile(Agent shooterAgent, EquipmentIndex weaponIndex, Vec3 position, Vec3 velocity, Mat3 orientation, bool hasRigidBody, int forcedMissileIndex) { }
        public virtual void OnMissileCollisionReaction(Mission.MissileCollisionReaction collisionReaction, Agent attackerAgent, Agent attachedAgent, sbyte attachedBoneIndex) { }
        public virtual void OnAgentInteraction(Agent userAgent, Agent agent) { }
        public virtual void OnAgentAlarmedStateChanged(Agent agent, Agent.AIStateFlag flag) { }
        public virtual void OnObjectUsed(Agent userAgent, UsableMissionObject usedObject) { }
        public virtual void OnObjectStoppedBeingUsed(Agent userAgent, UsableMissionObject usedObject) { }
    }

    /// <summary>The game state of a running mission: pushed when it starts, removed when it ends.</summary>
    public partial class MissionState : GameState { }

    public abstract partial class MissionLogic : MissionBehavior
    {
        public virtual InquiryData OnEndMissionRequest(out bool canLeave) { canLeave = true; return null; }
    }

    public partial class Team
    {
        public Team(Mission mission, BattleSideEnum side, int teamIndex, Banner banner = null) { Mission = mission; Side = side; TeamIndex = teamIndex; Banner = banner; }
        public Mission Mission { get; }
        public BattleSideEnum Side { get; }
        public int TeamIndex { get; }
        public Banner Banner { get; set; }
        public bool IsAttacker => Side == BattleSideEnum.Attacker;
        public bool IsDefender => Side == BattleSideEnum.Defender;
        public bool IsPlayerTeam => Mission?.PlayerTeam == this;
        public List<Agent> ActiveAgents { get; } = new List<Agent>();
        public bool IsEnemyOf(Team otherTeam) => otherTeam != null && otherTeam.Side != Side;
    }

    public partial class AgentBuildData
    {
        public BasicCharacterObject AgentCharacter { get; private set; }
        public Team AgentTeam { get; private set; }
        public Agent.ControllerType AgentController { get; private set; } = Agent.ControllerType.AI;
        public Vec3? AgentInitialPosition { get; private set; }
        public Vec2? AgentInitialDirection { get; private set; }
        public Equipment AgentOverridenSpawnEquipment { get; private set; }
        public bool AgentCivilianEquipment { get; private set; }
        public Banner AgentBanner { get; private set; }
        public AgentBuildData(BasicCharacterObject characterObject) { AgentCharacter = characterObject; }
        public AgentBuildData Team(Team team) { AgentTeam = team; return this; }
        public AgentBuildData Controller(Agent.ControllerType controller) { AgentController = controller; return this; }
        public AgentBuildData InitialPosition(in Vec3 position) { AgentInitialPosition = position; return this; }
        public AgentBuildData InitialDirection(in Vec2 direction) { AgentInitialDirection = direction; return this; }
        public AgentBuildData Equipment(Equipment equipment) { AgentOverridenSpawnEquipment = equipment; return this; }
        public AgentBuildData CivilianEquipment(bool civilianEquipment) { AgentCivilianEquipment = civilianEquipment; return this; }
        public AgentBuildData Banner(Banner banner) { AgentBanner = banner; return this; }
    }

    public abstract partial class MissionObject : ScriptComponentBehavior { }

    public partial class UsableMissionObject : MissionObject
    {
        public Agent UserAgent { get; internal set; }
    }

    public partial class SpawnedItemEntity : UsableMissionObject
    {
        public MissionWeapon WeaponCopy { get; set; }
    }
}
