/*
 * Turns every missile fired in a battle-mode mission into a burning, glowing projectile and strips
 * those effects on collision. The shoot hook gets no missile, so it scans the mission's live
 * missiles for any from the shooter that are not yet tracked. tempList is shared by both hooks: it
 * stops a missile from being lit twice and tells the collision hook what to clean up.
 */
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace BaseOverhaul.SceneMissionLogic
{
    internal class FirArrowLogic : MissionLogic
    {

        List<Mission.Missile> tempList = new List<Mission.Missile>();
        public override void OnAgentShootMissile(Agent shooterAgent, EquipmentIndex weaponIndex, Vec3 position, Vec3 velocity, Mat3 orientation, bool hasRigidBody, int forcedMissileIndex)
        {
            if (base.Mission.Mode == MissionMode.Battle)
            {
                foreach (Mission.Missile missile in Mission.Current.Missiles)
                {
                    // Tracking stops a second particle system and light from being added when the
                    // same shooter fires again while earlier missiles are still in the air.
                    if (missile.ShooterAgent == shooterAgent && !tempList.Contains(missile))
                    {
                        missile.Entity.AddParticleSystemComponent("psys_game_burning_agent");
                        Light light = Light.CreatePointLight(4f);
                        light.Intensity = 3f;
                        // Orange light with radius 4 and intensity 3.
                        light.LightColor = new Vec3(0.85f, 0.4f, 0f, -1f);
                        missile.Entity.AddLight(light);
                        tempList.Add(missile);
                    }      
                }
            }
        }
        public override void OnMissileCollisionReaction(Mission.MissileCollisionReaction collisionReaction, Agent attackerAgent, Agent attachedAgent, sbyte attachedBoneIndex)
        {
            if (Mission.Mode == MissionMode.Battle)
            {
                List<Mission.Missile> removeList = new List<Mission.Missile>();
                foreach (Mission.Missile tempMissile in tempList)
                {
                    // Every tracked live missile from the attacker is cleared, not only the one
                    // that collided.
                    if (Mission.Current.Missiles.Contains(tempMissile) && attackerAgent == tempMissile.ShooterAgent)
                    {
                        tempMissile.Entity.RemoveAllParticleSystems();
                        if (tempMissile.Entity.GetLight() != null)
                        {
                            tempMissile.Entity.RemoveComponent(tempMissile.Entity.GetLight());
                        }
                        removeList.Add(tempMissile);                        
                    }                    
                }
                // Removal waits until after the loop, because changing tempList while enumerating
                // it would throw.
                removeList.ForEach(missile => tempList.Remove(missile));
            }
        }
    }
}
