/*
 * Mission logic that creates two teams once the mission starts and spawns the player character at
 * the origin. It also offers two helpers that build a single agent, one from a character and one
 * from a troop origin, and hand it to Mission.SpawnAgent.
 */
namespace ZenneLin.CameraMission
{
    using TaleWorlds.CampaignSystem;
    using TaleWorlds.Core;
    using TaleWorlds.Library;
    using TaleWorlds.MountAndBlade;

    public class SpawnAgent : MissionLogic
    {
        private readonly IMissionTroopSupplier[] _troopSuppliers;

        public SpawnAgent(IMissionTroopSupplier[] troopSuppliers)
        {
            _troopSuppliers = troopSuppliers;
        }

        public override void AfterStart()
        {
            base.AfterStart();
            // The defender team is added as the player team, and it must exist before the player
            // agent below is assigned to it.
            Team playerTeam = base.Mission.AddTeam(BattleSideEnum.Defender, null, true);
            base.Mission.AddTeam(BattleSideEnum.Attacker);
            // The player spawns at Vec3.Zero facing along the positive Y axis, under player
            // control and without civilian equipment.
            SpawnAgents(CharacterObject.PlayerCharacter, playerTeam, Vec3.Zero, new Vec2(0f, 1f), true, false, false, false, false, false, "");
        }

        public Agent SpawnAgents(CharacterObject troop, Team team, Vec3 initialPosition, Vec2 initialDirection, bool isPlayer, bool isMounted, bool noHorses, bool noWeapons, bool civilianEquipment, bool isAlarmed, string specialActionSetSuffix)
        {
            AgentBuildData agentBuildData = new AgentBuildData(troop).Team(team).InitialPosition(initialPosition).InitialDirection(initialDirection).CivilianEquipment(civilianEquipment).Controller(isPlayer ? Agent.ControllerType.Player : Agent.ControllerType.AI);
            return base.Mission.SpawnAgent(agentBuildData);
        }

        public Agent SpawnTroop(IAgentOriginBase origin, bool isPlayerSide, bool isMounted, bool hasClippingPlane, bool isFemale, bool clothingFromOutfitSelection, int formationTroopCount, int formationTroopIndex, bool spawnAtFrontEntryPoint, bool adjustY, bool specifiedFormationUnitPosition, Vec3? initialPosition, Vec2? initialDirection, string specialActionSetSuffix)
        {
            // The side flag picks the mission's player team or its enemy team, so the teams must
            // be set up first, as AfterStart does.
            Team team = isPlayerSide ? base.Mission.PlayerTeam : base.Mission.PlayerEnemyTeam;
            // A null position or direction falls back to the origin and the positive Y axis, the
            // same spot and facing that AfterStart gives the player.
            AgentBuildData agentBuildData = new AgentBuildData(origin.Troop).Team(team).InitialPosition(initialPosition ?? Vec3.Zero).InitialDirection(initialDirection ?? new Vec2(0f, 1f));
            return base.Mission.SpawnAgent(agentBuildData);
        }
    }
}
