/*
 * Provides extension helpers for mission scripting: they group agents into a column formation,
 * seat agents on tagged scene objects, give them torches with flames and point lights, steer or
 * chain their movement, and compare positions within fixed tolerances. The dictionary overloads
 * flatten every list in the dictionary's value order before acting, so "first agent" means the
 * first agent of the first group. Most helpers return their input so calls can be chained. The
 * Contrast methods supply the position matching used by the object-seating and go-to helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends;
using ZenneLin.Utils;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using static ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends.Extends;

namespace ZenneLin.ScenePresetMissionLogics
{
    public static class Extends
    {
        public static int count = 0;
        static float dt3;
        /// <summary>
        /// Builds a new formation on the first agent's team, sets a column arrangement, and moves
        /// every agent into it. It then subscribes the team's OnFormationAIActiveBehaviorChanged
        /// handler, read by field name, to the new formation's AI event. An empty list throws at
        /// First().
        /// </summary>
        public static Formation TransformationFormation(this List<Agent> agents, Vec2 LookDirection = new Vec2())
        {
            Formation formation = new Formation(agents.First().Team, 2);
            formation.ArrangementOrder = ArrangementOrder.ArrangementOrderColumn;
            // The default parameter is the zero vector, so an explicit zero argument also falls
            // back to the first agent's facing.
            if (LookDirection == new Vec2())
            {
                LookDirection = agents.First().LookDirection.AsVec2;
            }
            // The direction and the run restriction are written by field name through Invoke
            // rather than through a property.
            Invoke.SetFieldNotPublicPro(formation, "_direction", LookDirection);
            Invoke.SetFieldNotPublicPro(formation.ArrangementOrder, "_runRestriction", 0f);
            IFormationArrangement arrangement = formation.Arrangement;
            foreach (var item in agents)
            {
                item.Formation = formation;
            }
            formation.AI.OnActiveBehaviorChanged += (Action<Formation>)Invoke.GetFieldNotPublicPro(agents.First().Team, "OnFormationAIActiveBehaviorChanged");
            return formation;
        }
        /// <summary>
        /// This is the single-agent form of the formation builder above: it uses the same
        /// arrangement, the same direction fallback and the same team-handler hookup, for a
        /// formation that holds only this agent.
        /// </summary>
        public static Formation TransformationFormation(this Agent agent, Vec2 LookDirection = new Vec2())
        {
            Formation formation = new Formation(agent.Team, 2);
            formation.ArrangementOrder = ArrangementOrder.ArrangementOrderColumn;
            if (LookDirection == new Vec2())
            {
                LookDirection = agent.LookDirection.AsVec2;
            }
            Invoke.SetFieldNotPublicPro(formation, "_direction", LookDirection);
            Invoke.SetFieldNotPublicPro(formation.ArrangementOrder, "_runRestriction", 0f);
            agent.Formation = formation;
            formation.AI.OnActiveBehaviorChanged += (Action<Formation>)Invoke.GetFieldNotPublicPro(agent.Team, "OnFormationAIActiveBehaviorChanged");
            return formation;
        }
        /// <summary>
        /// Finds the first entity with the tag whose global position matches the agent's position
        /// on at least two axes within 0.1 (Vec3 Contrast), then makes the agent use an object from
        /// it. First() throws when nothing matches.
        /// </summary>
        public static Agent NewUseGameObject<T>(this Agent agent, String tag, bool IsChildren = false) where T : ScriptComponentBehavior
        {
            GameEntity entity = null;
            var list = Mission.Current.Scene.FindEntitiesWithTag(tag).ToList();
            if(!IsChildren)
            {
                entity = list.Where(x => x.GlobalPosition.Contrast(agent.Position)).First();
                // Without IsChildren, the used object is the first entry of the StandingPoints
                // list read from the entity's script of type T.
                agent.UseGameObject((UsableMissionObject)entity.GetFirstScriptOfType<T>().ReflectionAttribute<T, List<StandingPoint>>("StandingPoints").First());
                return agent;
            }
            else
            {
                // With IsChildren, the first child entity's own script of type T is cast to
                // UsableMissionObject and used directly.
                entity = list.Where(x => x.GlobalPosition.Contrast(agent.Position)).First().GetChildren().First();
                agent.UseGameObject((UsableMissionObject)(object)entity.GetFirstScriptOfType<T>());
                return agent;
            }
        }
        /// <summary>
        /// Concatenates every group into one new list in dictionary value order; the dictionary
        /// itself is left unchanged.
        /// </summary>
        public static List<Agent> ALLAgent(this Dictionary<int, List<Agent>> agents)
        {
            List<Agent> LAgents = new List<Agent>();
            foreach (var item in agents.Values)
            {
                LAgents.AddRange(item);
            }
            return LAgents;
        }
        public static List<Agent> ALLSetHealth(this List<Agent> agents,float Health)
        {
            foreach (var agent in agents)
            {
                agent.Health = Health;
            }
            return agents;
        }
        /// <summary>
        /// Only the first agent of the flattened groups is steered. If it, or its mount when
        /// riding, stands within 0.1 of vec3 on both horizontal axes, the agent is sent to vec32's
        /// horizontal position. An empty dictionary throws at First().
        /// </summary>
        public static Dictionary<int, List<Agent>> GoToPosition(this Dictionary<int, List<Agent>> agents, Vec3 vec3, Vec3 vec32)
        {
            List<Agent> LAgents = new List<Agent>();
            foreach (var item in agents.Values)
            {
                LAgents.AddRange(item);
            }
            if (LAgents.First().MountAgent != null)
            {
                if (LAgents.First().MountAgent.Position.AsVec2.Contrast(vec3.AsVec2))
                {
                    var v = vec32.AsVec2;
                    // The mount and the rider both receive the same target.
                    LAgents.First().MountAgent.SetTargetPositionSynched(ref v);
                    LAgents.First().SetTargetPositionSynched(ref v);
                }
            }
            else
            {
                if (LAgents.First().Position.AsVec2.Contrast(vec3.AsVec2))
                {
                    var v = vec32.AsVec2;
                    LAgents.First().SetTargetPositionSynched(ref v); ;
                }
            }
            return agents;
        }
        /// <summary>
        /// Every agent gets the mod_torch_2 item in the extra weapon slot, plus a point light of
        /// radius 20 and intensity 50 on the weapon entity. Unlike GetTorch, no flame particle is
        /// added and the torch is not wielded.
        /// </summary>
        public static List<Agent> GetTorch2(this List<Agent> agents)
        {
            foreach (var item in agents)
            {
                MissionWeapon weapon1 = new MissionWeapon(MBObjectManager.Instance.GetObject<ItemObject>("mod_torch_2"), null, null);
                item.EquipWeaponWithNewEntity(EquipmentIndex.ExtraWeaponSlot, ref weapon1);
                var light3 = Light.CreatePointLight(20f);
                light3.Intensity = 50f;               
                // The colour channels are 1, about 0.576 and about 0.216.
                light3.LightColor = new Vec3(1f, 147f / 255f, 55f / 255f, -1f);
                item.GetWeaponEntityFromEquipmentSlot(EquipmentIndex.ExtraWeaponSlot).AddLight(light3);
            }
            return agents;
        }
        /// <summary>
        /// This is the same setup as GetTorch2, but it applies only to agents whose index is a
        /// multiple of 5. For a list of 12 agents, indices 0, 5 and 10 get torches, 3 in all.
        /// </summary>
        public static List<Agent> GetTorch3(this List<Agent> agents)
        {
            for (int i = 0; i < agents.Count; i++)
            {
                if (i % 5 == 0)
                {
                    MissionWeapon weapon1 = new MissionWeapon(MBObjectManager.Instance.GetObject<ItemObject>("mod_torch_2"), null, null);
                    agents[i].EquipWeaponWithNewEntity(EquipmentIndex.ExtraWeaponSlot, ref weapon1);
                    var light3 = Light.CreatePointLight(20f);
                    light3.Intensity = 50f;
                    light3.LightColor = new Vec3(1f, 147f / 255f, 55f / 255f, -1f);
                    agents[i].GetWeaponEntityFromEquipmentSlot(EquipmentIndex.ExtraWeaponSlot).AddLight(light3);
                }
            }
                
            return agents;
        }
        /// <summary>
        /// Each agent gets a mod_torch_1 item, a small_torch_flame particle system on the
        /// skeleton's off-hand bone, and a point light of radius 50 and intensity 100. The torch is
        /// then wielded instantly.
        /// </summary>
        public static List<Agent> GetTorch(this List<Agent> agents)
        {
            foreach (var item in agents)
            {
                MissionWeapon weapon1 =new MissionWeapon(MBObjectManager.Instance.GetObject<ItemObject>("mod_torch_1"),null,null);
                item.EquipWeaponWithNewEntity(EquipmentIndex.ExtraWeaponSlot, ref weapon1);
                // The particle frame is the identity rotation with a 0.02 offset on the y axis,
                // then raised 0.3 by Elevate.
                var InitialGlobalScale = new MatrixFrame(Mat3.Identity, new Vec3(0, 0.02f, 0, -1)).Elevate(0.3f);
                ParticleSystem.CreateParticleSystemAttachedToBone("small_torch_flame", item.AgentVisuals.GetSkeleton(), item.Monster.OffHandItemBoneIndex, ref InitialGlobalScale);
                var light3 = Light.CreatePointLight(50f);
                
                light3.Intensity = 100f;
                // The light frame is offset 3 on y and 4 on z from the weapon entity.
                light3.Frame = new MatrixFrame(Mat3.Identity, new Vec3(0f, 3f, 4f, -1f));
                light3.LightColor = new Vec3(1f, 147f/255f, 55f/255f, -1f);
                item.GetWeaponEntityFromEquipmentSlot(EquipmentIndex.ExtraWeaponSlot).AddLight(light3);
                // Wielding happens last, after the item's entity and its light exist.
                item.TryToWieldWeaponInSlot(EquipmentIndex.ExtraWeaponSlot, Agent.WeaponWieldActionType.Instant,true);
            }
            return agents;
        }
        /// <summary>
        /// This is the single-agent form of the mod_torch_1 setup, with the same flame, light and
        /// instant wield.
        /// </summary>
        public static Agent GetTorch(this Agent agent)
        {
            MissionWeapon weapon1 = new MissionWeapon(MBObjectManager.Instance.GetObject<ItemObject>("mod_torch_1"), null, null);
            agent.EquipWeaponWithNewEntity(EquipmentIndex.ExtraWeaponSlot, ref weapon1);
            var InitialGlobalScale = new MatrixFrame(Mat3.Identity, new Vec3(0, 0.02f, 0, -1)).Elevate(0.3f);
            ParticleSystem.CreateParticleSystemAttachedToBone("small_torch_flame", agent.AgentVisuals.GetSkeleton(), agent.Monster.OffHandItemBoneIndex, ref InitialGlobalScale);
            var light3 = Light.CreatePointLight(50f);

            light3.Intensity = 100f;
            light3.Frame = new MatrixFrame(Mat3.Identity, new Vec3(0f, 3f, 4f, -1f));
            light3.LightColor = new Vec3(1f, 147f / 255f, 55f / 255f, -1f);
            agent.GetWeaponEntityFromEquipmentSlot(EquipmentIndex.ExtraWeaponSlot).AddLight(light3);
            agent.TryToWieldWeaponInSlot(EquipmentIndex.ExtraWeaponSlot, Agent.WeaponWieldActionType.Instant, true);
            return agent;
        }
        /// <summary>
        /// This is GetTorch restricted to every fifth index starting at 0, so an 11-agent list
        /// lights indices 0, 5 and 10.
        /// </summary>
        public static List<Agent> GetTorch4(this List<Agent> agents)
        {
            for (int i = 0; i < agents.Count; i++)
            {
                if (i % 5 == 0)
                {
                    MissionWeapon weapon1 = new MissionWeapon(MBObjectManager.Instance.GetObject<ItemObject>("mod_torch_1"), null, null);
                    agents[i].EquipWeaponWithNewEntity(EquipmentIndex.ExtraWeaponSlot, ref weapon1);
                    var InitialGlobalScale = new MatrixFrame(Mat3.Identity, new Vec3(0, 0.02f, 0, -1)).Elevate(0.3f);
                    ParticleSystem.CreateParticleSystemAttachedToBone("small_torch_flame", agents[i].AgentVisuals.GetSkeleton(), agents[i].Monster.OffHandItemBoneIndex, ref InitialGlobalScale);
                    var light3 = Light.CreatePointLight(50f);

                    light3.Intensity = 100f;
                    light3.Frame = new MatrixFrame(Mat3.Identity, new Vec3(0f, 3f, 4f, -1f));
                    light3.LightColor = new Vec3(1f, 147f / 255f, 55f / 255f, -1f);
                    agents[i].GetWeaponEntityFromEquipmentSlot(EquipmentIndex.ExtraWeaponSlot).AddLight(light3);
                    agents[i].TryToWieldWeaponInSlot(EquipmentIndex.ExtraWeaponSlot, Agent.WeaponWieldActionType.Instant, true);
                }
                
            }
            return agents;
        }
        /// <summary>
        /// Sets a new target only when the agent, or its mount when riding, is within 0.1 of vec3
        /// on both horizontal axes. Otherwise nothing changes, so repeated per-tick calls redirect
        /// the agent only while it sits at that spot.
        /// </summary>
        public static Agent GoToPosition(this Agent agent,Vec3 vec3, Vec3 vec32)
        {
            
            if (agent.MountAgent!=null)
            {
                if (agent.MountAgent.Position.AsVec2.Contrast(vec3.AsVec2))
                {
                    var v = vec32.AsVec2;
                    agent.MountAgent.SetTargetPositionSynched(ref v);
                    agent.SetTargetPositionSynched(ref v);
                }
            }
            else
            {
                if (agent.Position.AsVec2.Contrast(vec3.AsVec2))
                {
                    var v = vec32.AsVec2;
                    agent.SetTargetPositionSynched(ref v);
                }
            }        
            return agent;
        }
        /// <summary>
        /// Chains the list so that each agent follows the one before it, with offset (0, 3). Index
        /// 0 has no leader, and lists of 0 or 1 agents are unchanged.
        /// </summary>
        public static List<Agent> AllSetColumnwiseFollowAgent(this List<Agent> agents)
        {
            var flag = new Vec2(0, 3);
            for (int i = 0; i < agents.Count; i++)
            {
                if (i - 1 >= 0)
                {
                    agents[i].SetColumnwiseFollowAgent(agents[i - 1], ref flag);
                }

            }
            return agents;
        }
        /// <summary>
        /// Flattens all groups before chaining, so the first agent of one group follows the last
        /// agent of the previous group in dictionary order.
        /// </summary>
        public static Dictionary<int, List<Agent>> AllSetColumnwiseFollowAgent(this Dictionary<int, List<Agent>> agents)
        {
            List<Agent> LAgents = new List<Agent>();
            foreach (var item in agents.Values)
            {
                LAgents.AddRange(item);
            }
            var flag = new Vec2(0, 3);
            for (int i =0;i< LAgents.Count; i++)
            {
                if (i - 1 >= 0)
                {
                    LAgents[i].SetColumnwiseFollowAgent(LAgents[i-1], ref flag);
                }

            }
            return agents;
        }
        /// <summary>
        /// Returns true only when both components differ by less than 0.1. For example, (1, 2) and
        /// (1.05, 2.09) match, while (1, 2) and (1.1, 2) do not.
        /// </summary>
        public static bool Contrast(this Vec2 x, Vec2 x2)
        {
            int f0 = 0;
            float epsilon = 0.1f;
            Vec2 v0 = x;
            Vec2 v = x2;
            if (Math.Abs(v0[0] - v[0]) < epsilon)
            {
                f0++;
            }
            if (Math.Abs(v0[1] - v[1]) < epsilon)
            {
                f0++;
            }
            if (f0 >= 2) return true;
            return false;
        }
        /// <summary>
        /// Needs only two of the three components within 0.1. For example, (0, 0, 5) against (0.05,
        /// 0.05, 0) is true even though the third axes are 5 apart.
        /// </summary>
        public static bool Contrast(this Vec3 x, Vec3 x2)
        {
            int f0 = 0;
            float epsilon = 0.1f;
            Vec3 v0 = x;
            Vec3 v = x2;
            if (Math.Abs(v0[0] - v[0]) < epsilon)
            {
                f0++;
            }
            if (Math.Abs(v0[1] - v[1]) < epsilon)
            {
                f0++;
            }
            if (Math.Abs(v0[2] - v[2]) < epsilon)
            {
                f0++;
            }
            if (f0 >= 2) return true;
            return false;
        }
        /// <summary>
        /// Needs all three components within 10. For example, (0, 0, 0) against (9, 9, 9) is true,
        /// but a difference of 10 on any one axis gives false.
        /// </summary>
        public static bool Contrast2(this Vec3 x, Vec3 x2)
        {
            int f0 = 0;
            float epsilon = 10f;
            Vec3 v0 = x;
            Vec3 v = x2;
            if (Math.Abs(v0[0] - v[0]) < epsilon)
            {
                f0++;
            }
            if (Math.Abs(v0[1] - v[1]) < epsilon)
            {
                f0++;
            }
            if (Math.Abs(v0[2] - v[2]) < epsilon)
            {
                f0++;
            }
            if (f0 >= 3) return true;
            return false;
        }
        /// <summary>
        /// Both branches are one-shot, driven by the ref flags, so the method can be called every
        /// tick. While flag is set, the movement order to vec3 is issued once and flag is cleared.
        /// While flag3 is set, the action runs once dt2 falls within 0 to 0.26 seconds above the
        /// timer's ElapsedSeconds; then flag2 is raised and flag3 is cleared.
        /// </summary>
        public static Formation ContainJudgementSetMovementOrder(this Formation formation, Vec3 vec3,ref bool flag, ref bool flag2,ref bool flag3,Action action = null,MissionTimer missionTimer = null,float dt2 = 0f)
        {
            if(flag)
            {
                flag = false;
                formation.SetMovementOrder(MovementOrder.MovementOrderMove(new WorldPosition(Mission.Current.Scene, vec3)));
            }
            if (flag3)
            {
                // The action and the timer must be non-null whenever flag3 is true. For example,
                // with dt2 = 5, an elapsed time of 4.8 gives 0.2 and fires the action, 4.7 gives
                // 0.3 and waits, and 5.1 gives -0.1 and never fires on later ticks.
                if (dt2 - missionTimer.GetStartTime().ElapsedSeconds <= 0.26f && dt2 - missionTimer.GetStartTime().ElapsedSeconds >= 0f)
                {
                    action();
                    flag2 = true;
                    flag3 = false;
                }
            }
            return formation;
        }
    }
}
