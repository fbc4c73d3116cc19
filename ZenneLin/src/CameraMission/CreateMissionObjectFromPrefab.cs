/*
 * Spawns a prefab as an entity in the running mission and glides it, one step per mission tick,
 * from its spawn frame toward a target frame. CreatePrefab stores the frames, speed and victim
 * agent, then spawns the entity and arms trigger. Each tick, OnMissionTick runs MovePrefab, which
 * moves the working frame frame3 through PointToPointMove and applies it to the entity. Once
 * DifferenceJudgment finds that position and rotation are close enough, it wounds the agent and
 * replaces the entity's components with a blood particle.
 */
namespace ZenneLin.CameraMission
{
    using System.Collections.Generic;
    using ZenneLin.CameraControlSystem;
    using TaleWorlds.Core;
    using TaleWorlds.Engine;
    using TaleWorlds.Library;
    using TaleWorlds.MountAndBlade;

    public class CreateMissionObjectFromPrefab : MissionLogic
    {
        public bool trigger { get; set; } = false;

        /// <summary>
        /// Stays false until MovePrefab has taken one step, so arrival is never tested on the first
        /// tick after spawning.
        /// </summary>
        public bool trigger2 { get; set; } = false;

        public GameEntity gameEntity { get; set; }

        public Mission mission { get; set; }

        public MatrixFrame frame { get; set; }

        public MatrixFrame frame2 { get; set; }

        /// <summary>
        /// The working frame, which starts as the spawn frame; it is a field rather than a property
        /// so it can be passed by ref to PointToPointMove.Move.
        /// </summary>
        public MatrixFrame frame3;

        public string prefab { get; set; }

        public float speed { get; set; }

        public Agent agent { get; set; }

        public GameEntity CreatePrefab(Mission mission, string prefab, MatrixFrame frame, MatrixFrame frame2, float speed, Agent agent)
        {
            this.mission = mission;
            this.frame = frame;
            this.prefab = prefab;
            this.frame2 = frame2;
            frame3 = this.frame;
            this.speed = speed;
            this.agent = agent;
            MatrixFrame matrixFrame = this.frame2;
            // The target keeps its origin, but its up vector is negated, e.g. u = (0, 0, 1)
            // becomes (0, 0, -1).
            matrixFrame.rotation.u = -this.frame2.rotation.u;
            this.frame2 = matrixFrame;
            // On a client or replay nothing is spawned, null is returned and trigger stays false,
            // so MovePrefab does nothing.
            if (!GameNetwork.IsClientOrReplay)
            {
                gameEntity = GameEntity.Instantiate(mission.Scene, prefab, frame);
                MissionObject firstScriptOfType = gameEntity.GetFirstScriptOfType<MissionObject>();
                List<MissionObjectId> list = new List<MissionObjectId>();
                // Child MissionObject ids are collected so that the broadcast and the mission
                // record describe the whole hierarchy; children without such a script are skipped.
                foreach (GameEntity child in gameEntity.GetChildren())
                {
                    MissionObject firstScriptOfType2;
                    if ((firstScriptOfType2 = child.GetFirstScriptOfType<MissionObject>()) != null)
                    {
                        list.Add(firstScriptOfType2.Id);
                    }
                }
                // Only a server or recorder broadcasts the root id, prefab name, frame and child
                // ids, and registers the same data as a dynamically spawned object.
                if (GameNetwork.IsServerOrRecorder)
                {
                    GameNetwork.BeginBroadcastModuleEvent();
                    GameNetwork.WriteMessage(new NetworkMessages.FromServer.CreateMissionObject(firstScriptOfType.Id, prefab, frame, list));
                    GameNetwork.EndBroadcastModuleEvent(GameNetwork.EventBroadcastFlags.AddToMissionRecord, null);
                    mission.AddDynamicallySpawnedMissionObjectInfo(new Mission.DynamicallyCreatedEntity(prefab, firstScriptOfType.Id, frame, ref list));
                }
                trigger = true;
                return gameEntity;
            }
            return null;
        }

        /// <summary>
        /// Returns true when two Vec3 values differ by less than 0.1 on each axis, e.g. (1, 2, 3)
        /// and (1.05, 2.09, 3) match but (1.15, 2, 3) does not. For Mat3 values, only the absolute
        /// diagonal entries are compared, within 0.01, so 1 and -1 count as equal. Any other type
        /// gives false.
        /// </summary>
        private bool DifferenceJudgment<T>(T ob1, T ob2)
        {
            int judgmentNumber = 0;
            float matrixFrame = 0.1f;

            float Matdistance = 0.01f;
            if (ob1.GetType() == typeof(Vec3) && ob1.GetType() == typeof(Vec3))
            {
                Vec3 v1 = (Vec3)(object)ob1;
                Vec3 v2 = (Vec3)(object)ob2;
                if (System.Math.Abs(v1[0] - v2[0]) < matrixFrame)
                {
                    judgmentNumber++;
                }
                if (System.Math.Abs(v1[1] - v2[1]) < matrixFrame)
                {
                    judgmentNumber++;
                }
                if (System.Math.Abs(v1[2] - v2[2]) < matrixFrame)
                {
                    judgmentNumber++;
                }
                if (judgmentNumber == 3)
                {
                    return true;
                }
            }
            if (ob1.GetType() == typeof(Mat3) && ob1.GetType() == typeof(Mat3))
            {
                Mat3 m1 = (Mat3)(object)ob1;
                Mat3 m2 = (Mat3)(object)ob2;
                if (System.Math.Abs(System.Math.Abs(m1[0][0]) - System.Math.Abs(m2[0][0])) < Matdistance)
                {
                    judgmentNumber++;
                }
                if (System.Math.Abs(System.Math.Abs(m1[1][1]) - System.Math.Abs(m2[1][1])) < Matdistance)
                {
                    judgmentNumber++;
                }
                if (System.Math.Abs(System.Math.Abs(m1[2][2]) - System.Math.Abs(m2[2][2])) < Matdistance)
                {
                    judgmentNumber++;
                }
                if (judgmentNumber == 3)
                {
                    return true;
                }
            }
            return false;
        }

        public override void OnMissionTick(float dt)
        {
            base.OnMissionTick(dt);
            MovePrefab();
        }

        public void MovePrefab()
        {
            if (trigger)
            {

                if (trigger2 && DifferenceJudgment(frame3.origin, frame2.origin) && DifferenceJudgment(frame3.rotation, frame2.rotation))
                {
                    trigger = false;
                    trigger2 = false;
                    // The bone frame is converted from skeleton space to world space before the
                    // burst, which has a size of 0.1 plus up to 0.1 more at random.
                    MatrixFrame localFrame = agent.AgentVisuals.GetSkeleton().GetBoneEntitialFrameWithIndex(agent.BoneMappingArray[(HumanBone)21]);
                    Vec3 vec = agent.AgentVisuals.GetGlobalFrame().TransformToParent(localFrame.origin);
                    agent.CreateBloodBurstAtLimb((sbyte)21, ref vec, 0.1f + MBRandom.RandomFloat * 0.1f);
                    localFrame = agent.AgentVisuals.GetSkeleton().GetBoneEntitialFrameWithIndex(agent.BoneMappingArray[(HumanBone)10]);
                    vec = agent.AgentVisuals.GetGlobalFrame().TransformToParent(localFrame.origin);
                    agent.CreateBloodBurstAtLimb((sbyte)10, ref vec, 0.2f + MBRandom.RandomFloat * 0.2f);
                    // The blow deals 9 damage to the chest, none of it absorbed by armor, and is
                    // registered with collision data built by the engine's debug helper.
                    Blow blow = default(Blow);
                    blow.VictimBodyPart = BoneBodyPartType.Chest;
                    blow.InflictedDamage = 9;
                    blow.SelfInflictedDamage = 1;
                    blow.AbsorbedByArmor = 0f;
                    blow.DamageCalculated = true;
                    AttackCollisionData attackCollisionData = AttackCollisionData.GetAttackCollisionDataForDebugPurpose(false, false, false, false, false, true, false, true, true, true, false, false, CombatCollisionResult.StrikeAgent, 1, 1, 1, blow.BoneIndex, blow.VictimBodyPart, blow.BoneIndex, Agent.UsageDirection.None, 1, CombatHitResultFlags.None, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, Vec3.Invalid, Vec3.Invalid, Vec3.Invalid, Vec3.Invalid, Vec3.Invalid, Vec3.Invalid, Vec3.Invalid);
                    agent.RegisterBlow(blow, ref attackCollisionData);
                    // The blood particle replaces the entity's visuals at its last frame.
                    gameEntity.ClearComponents();
                    gameEntity.AddParticleSystemComponent("psys_game_blood_1");
                }
                // Rotation is stepped at ten times the position speed, then position; both update
                // frame3, which SetFrame applies. These steps also run on the arrival tick.
                PointToPointMove.Move(ref  frame3, frame2.rotation, speed*10);
                PointToPointMove.Move(ref frame3, frame2.origin, speed);
                gameEntity.SetFrame(ref frame3);
                trigger2 = true;
            }
        }
    }
}
