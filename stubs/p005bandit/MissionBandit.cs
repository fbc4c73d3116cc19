// Stand-in for the host game's API (not the host itself): agent flags, AI state, scripted movement, driven properties and detachments the zone monsters use.
using System;
using System.Linq;
using TaleWorlds.Core;
using TaleWorlds.Library;

namespace TaleWorlds.Core
{
    public enum DrivenProperty { None = -1, AiRangedHorsebackMissileRange = 0, AiFacingMissileWatch, AiFlyingMissileCheckRadius, SwingSpeedMultiplier = 50, ThrustOrRangedReadySpeedMultiplier, HandlingMultiplier, ArmorHead = 60, ArmorTorso, ArmorLegs, ArmorArms, MaxSpeedMultiplier = 75, CombatMaxSpeedMultiplier, TopSpeedReachDuration = 85 }
}

namespace TaleWorlds.MountAndBlade
{
    [Flags] public enum AgentFlag : uint { None = 0, Mountable = 1, CanJump = 2, CanRear = 4, CanAttack = 8, CanDefend = 16, RunsAwayWhenHit = 32, CanCharge = 64, CanBeCharged = 128, CanClimbLadders = 256, CanBeInGroup = 512, CanSprint = 1024, IsHumanoid = 2048, CanGetScared = 4096, CanRide = 8192, CanWieldWeapon = 16384, CanCrouch = 32768, CanGetAlarmed = 65536, CanWander = 131072, CanKick = 524288, CanRetreat = 1048576 }

    public enum AgentMovementLockedState { None, PositionLocked, FrameLocked }

    public partial class AgentDrivenProperties
    {
        private float[] _statValues = Enumerable.Repeat(1f, 87).ToArray();
        public float GetStat(DrivenProperty propertyEnum) => _statValues[(int)propertyEnum];
        public void SetStat(DrivenProperty propertyEnum, float value) => _statValues[(int)propertyEnum] = value;
    }

    public partial class HumanAIComponent : AgentComponent
    {
        public HumanAIComponent(Agent agent) : base(agent) { }
        public bool IsMovingTo { get; set; }
    }

    public partial class DetachmentManager
    {
        public readonly System.Collections.Generic.List<Agent> ScoredAgents = new System.Collections.Generic.List<Agent>();
        public void RemoveScoresOfAgentFromDetachments(Agent agent) => ScoredAgents.Remove(agent);
    }

    public partial class Team
    {
        public DetachmentManager DetachmentManager { get; } = new DetachmentManager();
    }

    public partial class Agent
    {
        [Flags] public enum AIScriptedFrameFlags { None = 0, GoToPosition = 1, NoAttack = 2, ConsiderRotation = 4, NeverSlowDown = 8, DoNotRun = 16, GoWithoutMount = 32, RangerCanMoveForClearTarget = 128, InConversation = 256, Crouch = 512 }
        private AgentFlag _agentFlags = AgentFlag.CanJump | AgentFlag.CanAttack | AgentFlag.CanDefend | AgentFlag.CanBeInGroup | AgentFlag.CanSprint | AgentFlag.IsHumanoid | AgentFlag.CanRide | AgentFlag.CanWieldWeapon | AgentFlag.CanCrouch | AgentFlag.CanRetreat;
        public AgentFlag GetAgentFlags() => _agentFlags;
        public void SetAgentFlags(AgentFlag agentFlags) => _agentFlags = agentFlags;
        public AgentDrivenProperties AgentDrivenProperties { get; } = new AgentDrivenProperties();
        public void SetAgentDrivenPropertyValueFromConsole(DrivenProperty drivenProperty, float value) => AgentDrivenProperties.SetStat(drivenProperty, value);
        /// <summary>
        /// This has an empty body here, so values stored with
        /// SetAgentDrivenPropertyValueFromConsole stay only in the managed array. The game's method
        /// pushes the changed driven properties to the engine agent.
        /// </summary>
        public void UpdateCustomDrivenProperties() { }
        public HumanAIComponent HumanAIComponent => GetComponent<HumanAIComponent>();
        public bool IsScriptedMovementEnabled { get; private set; }
        public bool IsAIMovingToGameObject { get; private set; }
        public Vec3 TargetDirection { get; private set; }
        public AIScriptedFrameFlags ScriptedFlags { get; private set; }
        public bool WantsToYell { get; private set; }
        public AgentMovementLockedState MovementLockedState => TargetPosition.HasValue ? AgentMovementLockedState.PositionLocked : AgentMovementLockedState.None;
        public void DisableScriptedMovement() { IsScriptedMovementEnabled = false; TargetPosition = null; }
        public void AIMoveToGameObjectDisable() => IsAIMovingToGameObject = false;
        public void SetTargetPositionAndDirectionSynched(ref Vec2 targetPosition, ref Vec3 targetDirection) { TargetPosition = targetPosition; TargetDirection = targetDirection; IsScriptedMovementEnabled = true; }
        public void SetMovementDirection(ref Vec2 direction) => MovementDirection = direction;
        public void ClearTargetFrame() { TargetPosition = null; IsScriptedMovementEnabled = false; }
        public void SetScriptedFlags(AIScriptedFrameFlags flags) => ScriptedFlags = flags;
        /// <summary>
        /// Here this only sets a flag that nothing clears, and no yell plays, unlike the game,
        /// where the agent yells.
        /// </summary>
        public void SetWantsToYell() => WantsToYell = true;
    }
}
