/*
 * Attaches blacksmith-flame particle effects to an agent and to its wielded weapon.
 * SetOneHitEffectEnable lights both hand bones. For swords, maces, axes and polearms it then adds
 * a row of flames along the weapon, with the count taken from the weapon's length in tenths.
 * Finally it drops the weapon, hands it back through the pickup call and keeps the weapon entity.
 * The removal and tick handlers do nothing.
 */
using System;
using System.Collections.Generic;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using SandBox.Missions.MissionLogics;
using TaleWorlds.ObjectSystem;

namespace BaseOverhaul.SceneMissionLogic
{
    internal class AgentHealthLimitLogic : MissionLogic
    {
        private MissionAgentHandler _missionAgentHandler;
        private List<Agent> _playerSideAgents;
        private List<Agent> _opponentSideAgents;
        private GameEntity _weaponEntity;
        private ParticleSystem _mainHandParticle;
        private ParticleSystem _offHandParticle;
        /// <summary>
        /// Holds only the most recently created weapon flame; earlier ones stay attached to the
        /// bone but are no longer referenced here.
        /// </summary>
        public ParticleSystem _oneHitSwordParticle;
        public ParticleSystem[] particles;

        public override void OnAgentRemoved(Agent affectedAgent, Agent affectorAgent, AgentState agentState, KillingBlow blow)
        {
        }
        public override void OnMissionTick(float dt)
        {
        }
        public void SetOneHitEffectEnable(Agent _agent)
        {
            if (_agent != null)
            {
                Skeleton skeleton = _agent.AgentVisuals.GetSkeleton();
                // Identity frame at the bone or entity origin; the fourth Vec3 argument is the w
                // component.
                MatrixFrame matrixFrame = new MatrixFrame(Mat3.Identity, new Vec3(0f, 0f, 0f, -1f));
                // The hand flames are created before any weapon check, so they stay even when the
                // method returns early for an empty hand, an empty weapon or an unsupported weapon
                // class.
                _mainHandParticle = ParticleSystem.CreateParticleSystemAttachedToBone("psys_game_blacksmith_flame", skeleton, Game.Current.DefaultMonster.MainHandItemBoneIndex, ref matrixFrame);
                _offHandParticle = ParticleSystem.CreateParticleSystemAttachedToBone("psys_game_blacksmith_flame", skeleton, Game.Current.DefaultMonster.OffHandItemBoneIndex, ref matrixFrame);
                EquipmentIndex wieldedItemIndex = _agent.GetWieldedItemIndex(Agent.HandIndex.MainHand);
                if (wieldedItemIndex == EquipmentIndex.None) return;
                GameEntity weaponEntityFromEquipmentSlot = _agent.GetWeaponEntityFromEquipmentSlot(wieldedItemIndex);
                MissionWeapon missionWeapon = _agent.WieldedWeapon;
                if (missionWeapon.IsEmpty) return;
                MBAgentVisuals agentVisual = _agent.AgentVisuals;
                if (agentVisual == null) return;
                int weaponLength = missionWeapon.GetWeaponStatsData()[0].WeaponLength;
                // The first usage's WeaponLength is divided by ten and rounded, so 112 gives 11.
                // Math.Round sends halves to the even number, so 105 gives 10.
                int size = (int)Math.Round((double)((float)weaponLength / 10f));
                switch (missionWeapon.CurrentUsageItem.WeaponClass)
                {
                    
                    case WeaponClass.OneHandedSword:
                    case WeaponClass.TwoHandedSword:
                    case WeaponClass.Mace:
                    case WeaponClass.TwoHandedMace:
                        particles = new ParticleSystem[size];
                        // The loop starts at 1, so it places size − 1 flames 0.1 apart up the
                        // frame; size 11 gives ten flames from 0.1 to 1.0.
                        for (int i = 1; i < size; i++)
                        {
                            matrixFrame = new MatrixFrame(Mat3.Identity, new Vec3(0f, 0f, 0f, -1f)).Elevate((i) * 0.1f);
                            // Each flame is created on the weapon entity's frame and is also added
                            // to the skeleton's main-hand bone.
                            _oneHitSwordParticle = ParticleSystem.CreateParticleSystemAttachedToEntity("psys_game_blacksmith_flame", weaponEntityFromEquipmentSlot, ref matrixFrame);
                            skeleton.AddComponentToBone(Game.Current.DefaultMonster.MainHandItemBoneIndex, _oneHitSwordParticle);
                        }
                        break;
                        
                    case WeaponClass.OneHandedAxe:
                    case WeaponClass.TwoHandedAxe:
                    case WeaponClass.OneHandedPolearm:
                    case WeaponClass.TwoHandedPolearm:
                    case WeaponClass.LowGripPolearm:
                        // Longer axes and polearms get more flames, but only near the head:
                        // partSize − 1 flames, counting down from size − 1. Example: size 14 gives
                        // partSize 5, with flames at steps 13, 12, 11 and 10, which is 1.3 down to
                        // 1.0.
                        int partSize = size > 19 ? 9 : size > 15 ? 6 : size > 12 ? 5 : size > 10 ? 4 : 3;
                        particles = new ParticleSystem[partSize];
                        for (int i = size - 1; i > 0 && i > size - partSize; i--)
                        {
                            matrixFrame = new MatrixFrame(Mat3.Identity, new Vec3(0f, 0f, 0f, -1f)).Elevate((i) * 0.1f);
                            _oneHitSwordParticle = ParticleSystem.CreateParticleSystemAttachedToEntity("psys_game_blacksmith_flame", weaponEntityFromEquipmentSlot, ref matrixFrame);
                            skeleton.AddComponentToBone(Game.Current.DefaultMonster.MainHandItemBoneIndex, _oneHitSwordParticle);
                        }
                        break;
                    default:
                        return;
                        
                }
                // Drops the main-hand item, or the off-hand item when the main hand is empty, and
                // stops if both hands are empty.
                EquipmentIndex wieldedItemIndexTemp = _agent.GetWieldedItemIndex(Agent.HandIndex.MainHand);
                if (wieldedItemIndexTemp == EquipmentIndex.None)
                {
                    wieldedItemIndexTemp = EquipmentIndex.None;
                    wieldedItemIndexTemp = _agent.GetWieldedItemIndex(Agent.HandIndex.OffHand);
                    if (wieldedItemIndexTemp == EquipmentIndex.None)
                    {
                        return;
                    }
                }
                _agent.DropItem(wieldedItemIndexTemp);
                // If the entity read from the main-hand slot carries a spawned-item script, it
                // goes back to the agent through OnItemPickup.
                SpawnedItemEntity firstScriptOfType = weaponEntityFromEquipmentSlot.GetFirstScriptOfType<SpawnedItemEntity>();
                if (firstScriptOfType != null)
                {
                    _agent.OnItemPickup(firstScriptOfType, EquipmentIndex.None, out bool removeWeapon);
                }
                // The entity kept here is the one read from the main-hand slot before the drop.
                _weaponEntity = weaponEntityFromEquipmentSlot;
            }
        }

    }
}
