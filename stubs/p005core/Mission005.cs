// Stand-in for the host game's API (not the host itself): formations, orders, mission time, action sets, music, usable machines, network and agent members the intro mission uses.
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;

namespace TaleWorlds.Core
{
    public enum HumanBone { Abdomen, Pelvis, Spine1, Spine2, Chest }

    public partial class Monster
    {
        public TaleWorlds.MountAndBlade.AnimationSystemData FillAnimationSystemData(TaleWorlds.MountAndBlade.MBActionSet actionSet, float stepSize, bool hasClippingPlane) => new TaleWorlds.MountAndBlade.AnimationSystemData { ActionSet = actionSet, StepSize = stepSize };
        public TaleWorlds.MountAndBlade.AgentVisualsNativeData FillAgentVisualsNativeData() => new TaleWorlds.MountAndBlade.AgentVisualsNativeData { Monster = this };
    }
}

namespace TaleWorlds.MountAndBlade
{
    public enum MusicTheme { None = -1 }
    public enum CombatCollisionResult { None, StrikeAgent, Blocked, Parried, ChamberBlocked, HitWorld }
    [Flags] public enum CombatHitResultFlags { None = 0 }

    public partial struct AnimationSystemData { public MBActionSet ActionSet; public float StepSize; }
    public partial struct AgentVisualsNativeData { public Monster Monster; }
    public partial struct MBActionSet { public string Name; public bool IsValid => Name != null; }

    public partial class ActionIndexCache
    {
        public string Name { get; private set; }
        public static ActionIndexCache Create(string actName) => new ActionIndexCache { Name = actName };
    }

    public static partial class MBGlobals
    {
        public static MBActionSet GetActionSet(string actionSetCode) => new MBActionSet { Name = actionSetCode };
    }

    public static partial class BannerlordConfig
    {
        public static bool HideBattleUI { get; set; }
    }

    public partial class MBMusicManager
    {
        public static MBMusicManager Current { get; } = new MBMusicManager();
        public MusicTheme CurrentTheme { get; private set; } = MusicTheme.None;
        /// <summary>
        /// Only records the theme in this stub. In the game, StartTheme also starts that music
        /// playing.
        /// </summary>
        public void StartTheme(MusicTheme theme, float startIntensity, bool queueEndSegment = false) => CurrentTheme = theme;
    }

    public partial struct WorldPosition
    {
        public Scene Scene;
        public Vec3 Position;
        public WorldPosition(Scene scene, Vec3 position) { Scene = scene; Position = position; }
        public Vec2 AsVec2 => Position.AsVec2;
    }

    public partial class MovementOrder
    {
        public WorldPosition Position { get; private set; }
        public static MovementOrder MovementOrderMove(WorldPosition position) => new MovementOrder { Position = position };
    }

    public partial class ArrangementOrder
    {
        private float? _runRestriction;
        public string Name { get; private set; }
        public static ArrangementOrder ArrangementOrderColumn => new ArrangementOrder { Name = "Column" };
    }

    public partial interface IFormationArrangement { int UnitCount { get; } }

    public partial class ColumnFormation : IFormationArrangement
    {
        private readonly Formation _formation;
        public ColumnFormation(Formation formation) { _formation = formation; }
        public int UnitCount => _formation.CountOfUnits;
    }

    public partial class FormationAI
    {
        public event Action<Formation> OnActiveBehaviorChanged;
    }

    public partial class Formation
    {
        private readonly List<Agent> _units = new List<Agent>();
        private Vec2 _direction;
        public Formation(Team team, int index) { Team = team; Index = index; Arrangement = new ColumnFormation(this); }
        public Team Team { get; }
        public int Index { get; }
        public ArrangementOrder ArrangementOrder { get; set; }
        public IFormationArrangement Arrangement { get; }
        public FormationAI AI { get; } = new FormationAI();
        public MovementOrder MovementOrder { get; private set; }
        public Vec2 Direction => _direction;
        public int CountOfUnits => _units.Count;
        public Agent GetUnitWithIndex(int unitIndex) => _units[unitIndex];
        public void SetMovementOrder(MovementOrder input) => MovementOrder = input;
        internal void AddUnit(Agent unit) { if (!_units.Contains(unit)) _units.Add(unit); }
        internal void RemoveUnit(Agent unit) => _units.Remove(unit);
    }

    public partial class Team
    {
        public Action<Formation> OnFormationAIActiveBehaviorChanged;
    }

    public partial class Agent
    {
        private Formation _formation;
        private readonly ActionIndexCache[] _channels = new ActionIndexCache[2];
        public Formation Formation { get => _formation; set { _formation?.RemoveUnit(this); _formation = value; _formation?.AddUnit(this); } }
        public Monster Monster { get; set; } = new Monster();
        public MBActionSet ActionSet { get; private set; }
        public Vec2 MovementDirection { get; private set; }
        public Vec2? TargetPosition { get; private set; }
        public Agent ColumnwiseFollowAgent { get; private set; }
        public readonly List<Vec3> BloodBursts = new List<Vec3>();
        public AgentBoneMap BoneMappingArray { get; } = new AgentBoneMap();
        public void SetActionSet(ref AgentVisualsNativeData agentVisualsNativeData, ref AnimationSystemData animationSystemData) => ActionSet = animationSystemData.ActionSet;
        /// <summary>
        /// Only stores the action in one of two slots and returns true. In the game, the call plays
        /// the animation on the agent. Here a channel number other than 0 or 1 throws.
        /// </summary>
        public bool SetActionChannel(int channelNo, ActionIndexCache actionIndexCache, bool ignorePriority = false, ulong additionalFlags = 0UL, float blendWithNextActionFactor = 0f, float actionSpeed = 1f, float blendInPeriod = -0.2f, float blendOutPeriodToNoAnim = 0.4f, float startProgress = 0f, bool useLinearSmoothing = false, float blendOutPeriod = -0.2f, int actionShift = 0, bool forceFaceMorphRestart = true) { _channels[channelNo] = actionIndexCache; return true; }
        public ActionIndexCache GetCurrentAction(int channelNo) => _channels[channelNo];
        public void SetMovementDirection(Vec2 direction) => MovementDirection = direction;
        public void SetTargetPosition(Vec2 value) => TargetPosition = value;
        public void SetTargetPositionSynched(ref Vec2 targetPosition) => TargetPosition = targetPosition;
        public void SetColumnwiseFollowAgent(Agent followAgent, ref Vec2 followPosition) => ColumnwiseFollowAgent = followAgent;
        /// <summary>
        /// Adds a fixed 1.7 units of height to the agent's position in this stub. The game asks the
        /// engine for the agent's real eye position.
        /// </summary>
        public Vec3 GetEyeGlobalPosition() => Position + new Vec3(0f, 0f, 1.7f);
        /// <summary>
        /// Empty in this stub. The game updates the agent's cape cloth simulation here.
        /// </summary>
        public void CheckEquipmentForCapeClothSimulationStateChange() { }
        /// <summary>
        /// Only records the impact point, where the game spawns a blood effect at the limb.
        /// </summary>
        public void CreateBloodBurstAtLimb(sbyte realBoneIndex, ref Vec3 impactPosition, float scale) => BloodBursts.Add(impactPosition);
    }

    public partial class AgentBoneMap
    {
        /// <summary>
        /// Returns the enum's own ordinal. The game maps each human bone to the skeleton's bone
        /// index.
        /// </summary>
        public sbyte this[HumanBone bone] => (sbyte)bone;
    }

    public partial struct AttackCollisionData
    {
        public CombatCollisionResult CollisionResult;
        public static AttackCollisionData GetAttackCollisionDataForDebugPurpose(bool _attackBlockedWithShield, bool _correctSideShieldBlock, bool _isAlternativeAttack, bool _isColliderAgent, bool _collidedWithShieldOnBack, bool _isMissile, bool _isMissileBlockedWithWeapon, bool _missileHasPhysics, bool _entityExists, bool _thrustTipHit, bool _missileGoneUnderWater, bool _missileGoneOutOfBorder, CombatCollisionResult collisionResult, int affectorWeaponSlotOrMissileIndex, int StrikeType, int DamageType, sbyte CollisionBoneIndex, BoneBodyPartType VictimHitBodyPart, sbyte AttackBoneIndex, Agent.UsageDirection AttackDirection, int PhysicsMaterialIndex, CombatHitResultFlags CollisionHitResultFlags, float AttackProgress, float CollisionDistanceOnWeapon, float AttackerStunPeriod, float DefenderStunPeriod, float MissileTotalDamage, float MissileInitialSpeed, float ChargeVelocity, float FallSpeed, Vec3 WeaponRotUp, Vec3 _weaponBlowDir, Vec3 CollisionGlobalPosition, Vec3 MissileVelocity, Vec3 MissileStartingPosition, Vec3 VictimAgentCurVelocity, Vec3 GroundNormal) => new AttackCollisionData { CollisionResult = collisionResult };
    }

    public partial struct MissionObjectId
    {
        public int Id;
        public MissionObjectId(int id) { Id = id; }
    }

    public abstract partial class MissionObject
    {
        public MissionObjectId Id { get; set; }
    }

    public partial class StandingPoint : UsableMissionObject { }

    public abstract partial class UsableMachine : MissionObject
    {
        public List<StandingPoint> StandingPoints { get; set; } = new List<StandingPoint>();
    }

    public partial class Mission
    {
        public readonly List<DynamicallyCreatedEntity> DynamicallySpawnedMissionObjects = new List<DynamicallyCreatedEntity>();
        public void AddDynamicallySpawnedMissionObjectInfo(DynamicallyCreatedEntity entityInfo) => DynamicallySpawnedMissionObjects.Add(entityInfo);

        public partial class DynamicallyCreatedEntity
        {
            public string Prefab; public MissionObjectId ObjectId; public MatrixFrame Frame; public List<MissionObjectId> ChildObjectIds;
            public DynamicallyCreatedEntity(string prefab, MissionObjectId objectId, MatrixFrame frame, ref List<MissionObjectId> childObjectIds) { Prefab = prefab; ObjectId = objectId; Frame = frame; ChildObjectIds = childObjectIds; }
        }
    }

    public static partial class GameNetwork
    {
        [Flags] public enum EventBroadcastFlags { None = 0, ExcludeTargetPlayer = 1, ExcludeNoBloodStainsOption = 2, ExcludeNoParticlesOption = 4, ExcludeNoSoundOption = 8, AddToMissionRecord = 16 }
        /// <summary>
        /// Both are fixed to false here. In the game they report the running network role.
        /// </summary>
        public static bool IsClientOrReplay => false;
        public static bool IsServerOrRecorder => false;
        public static readonly List<object> Messages = new List<object>();
        /// <summary>
        /// Begin and end do nothing. Written messages only pile up in Messages and are never sent
        /// to peers as they are in the game.
        /// </summary>
        public static void BeginBroadcastModuleEvent() { }
        public static void WriteMessage(object message) => Messages.Add(message);
        public static void EndBroadcastModuleEvent(EventBroadcastFlags broadcastFlags, object targetPlayer = null) { }
    }
}

namespace NetworkMessages.FromServer
{
    public partial class CreateMissionObject
    {
        public TaleWorlds.MountAndBlade.MissionObjectId ObjectId; public string Prefab; public MatrixFrame Frame; public List<TaleWorlds.MountAndBlade.MissionObjectId> ChildObjectIds;
        public CreateMissionObject(TaleWorlds.MountAndBlade.MissionObjectId objectId, string prefab, MatrixFrame frame, List<TaleWorlds.MountAndBlade.MissionObjectId> childObjectIds) { ObjectId = objectId; Prefab = prefab; Frame = frame; ChildObjectIds = childObjectIds; }
    }
}
