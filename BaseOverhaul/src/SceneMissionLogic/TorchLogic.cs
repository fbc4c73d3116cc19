/*
 * Gives a lit torch to every tenth non-hero, AI-controlled human agent as it is built, whatever
 * its side, using one counter shared by all of them.
 */
using SandBox.Missions.MissionLogics;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;

namespace BaseOverhaul.SceneMissionLogic
{
    public class TorchLogic : MissionLogic
    {
        /// <summary>
        /// Because the count starts above 9, the first eligible agent with an empty extra slot gets
        /// a torch; after each reset to 0, the tenth agent that follows gets one.
        /// </summary>
        private int _totalNumberTorch = 20;

        public override void OnAgentBuild(Agent agent, Banner banner)
        {
            base.OnAgentBuild(agent, banner);
            if (agent.IsHuman)
            {
                bool isHero = agent.Character.IsHero;
                bool isPlayerControlled = agent.IsPlayerControlled;
                bool shouldRaiseTorch = !isHero && !isPlayerControlled;
                if (shouldRaiseTorch)
                {
                    RaiseTorch(agent,banner);
                }
            }
        }
        public void RaiseTorch(Agent agent, Banner banner)
        {
            this._totalNumberTorch++;
            if (this._totalNumberTorch > 9 && agent.Equipment[EquipmentIndex.ExtraWeaponSlot].IsEmpty)
            {
                this._totalNumberTorch = 0;
                MissionWeapon missionWeapon = new MissionWeapon(MBObjectManager.Instance.GetObject<ItemObject>("mod_torch_2"), null, banner);
                agent.EquipWeaponWithNewEntity(EquipmentIndex.ExtraWeaponSlot, ref missionWeapon);
                // A warm point light with radius 20 and intensity 50 is attached to the torch
                // entity just equipped in the extra slot.
                Light light = Light.CreatePointLight(20f);
                light.Intensity = 50f;
                light.LightColor = new Vec3(1.0f, 0.58f, 0.2160f, -1f );
                agent.GetWeaponEntityFromEquipmentSlot(EquipmentIndex.ExtraWeaponSlot).AddLight(light);
            }
        }
    }
}
