/*
 * Drives a monster's idle wander. While its watch state is Patrolling, it picks a random point
 * around the position where patrolling began and sends the agent there every 4 to 10 seconds. The
 * patrol radius is copied from the owning InstanceZonesMonster at construction. Being hit switches
 * the agent to Alarmed, which stops the wander, and in any other state a locked movement target is
 * cleared.
 */
using System;
using System.Security.Cryptography;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage
{
    /// <summary>
    /// 怪物巡逻的AI，通过组件挂载，绑定怪物的AI
    /// </summary>
    internal class PatrolComponent : AgentComponent
    {
        public InstanceZonesMonster InstanceZonesMonster { get; set; }
        public float Range { get; private set; }
        public Vec3 BirthPoint { get; private set; }
        /// <summary>
        /// Static initializers run before instance ones, so the shared ran2 already exists here;
        /// Next(4, 11) gives a whole number of seconds from 4 to 10.
        /// </summary>
        private MissionTimer missionTimer = new MissionTimer(ran2.Next(4, 11));
        /// <summary>
        /// Seeded from four cryptographic random bytes rather than from the clock.
        /// </summary>
        private static Random ran2 = new Random(GetRandomSeed());
        private PatrolComponent(Agent agent) : base(agent)
        {
        }
        public PatrolComponent(Agent agent, InstanceZonesMonster instanceZonesMonster) : base(agent)
        {
            InstanceZonesMonster = instanceZonesMonster;
            Range = InstanceZonesMonster.Range;
        }
        private static int GetRandomSeed()
        {
            byte[] bytes = new byte[4];
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            rng.GetBytes(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }
        /// <summary>
        /// Truncates the radius and returns a whole offset from -r to r inclusive: range 2.7 gives
        /// Next(-2, 3), so -2 to 2, and range 0.5 gives Next(0, 1), so always 0.
        /// </summary>
        private float CalculationRange(float spawnRange)
        {
            float f = 0;
            f = ran2.Next((int)-spawnRange, (int)(spawnRange + 1));
            return f;
        }
        public override void OnHit(Agent affectorAgent, int damage, in MissionWeapon affectorWeapon)
        {
            Agent.SetWatchState(Agent.WatchState.Alarmed);
        }
        public override void OnTickAsAI(float dt)
        {
            if (Agent.CurrentWatchState == Agent.WatchState.Patrolling)
            {
                // The first patrolling tick fixes the centre of the wander, and later ticks keep
                // it.
                if (BirthPoint == Vec3.Zero)
                {
                    BirthPoint = Agent.Position;
                }
                // A fresh offset is drawn every tick, but only the one drawn on the tick when the
                // timer fires is used.
                var float_x = CalculationRange(Range);
                var float_y = CalculationRange(Range);
                // Height stays at the birth point's Z; only X and Y move, each by at most Range.
                Vec3 position = new Vec3(BirthPoint.X + float_x, BirthPoint.Y + float_y, BirthPoint.Z, BirthPoint.w);
                Vec2 position2 = position.AsVec2;

                Vec3 direction = position - Agent.Position;

                // Check(true) resets the timer when it fires, and the timer is also replaced with
                // a new random period of 4 to 10 seconds so the pauses vary.
                if (missionTimer.Check(true))
                {
                    missionTimer = new MissionTimer(ran2.Next(4, 11));
                    Agent.SetTargetPositionAndDirectionSynched(ref position2, ref direction);
                    Agent.SetLookToPointOfInterest(position);
                    Vec2 movementDirection = direction.AsVec2;
                    Agent.SetMovementDirection(ref movementDirection);
                }
            }
            else
            {
                // Outside patrol, the target frame and look targets are cleared only when movement
                // is locked.
                if (Agent.MovementLockedState != AgentMovementLockedState.None)
                {
                    Agent.ClearTargetFrame();
                    Agent.ResetLookAgent();
                    Agent.DisableLookToPointOfInterest();
                }
            }
        }
    }
}
