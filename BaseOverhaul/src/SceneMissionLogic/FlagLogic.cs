/*
 * Gives a banner item carrying the agent's banner to some non-hero, AI-controlled soldiers as they
 * are built. Attackers and defenders keep separate counters. Each eligible soldier raises its
 * side's count, and once the count passes 14 a soldier with an empty extra weapon slot gets the
 * banner and the count resets to zero.
 */
using SandBox.Missions.MissionLogics;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;

namespace BaseOverhaul.SceneMissionLogic
{
    public class FlagLogic : MissionLogic
    {
        /// <summary>
        /// Because the count starts at 14, the first eligible soldier on each side who has a free
        /// extra slot gets a banner.
        /// </summary>
        private int _totalNumberAttacker = 14;

        private int _totalNumberDefender = 14;

        public override void OnAgentBuild(Agent agent, Banner banner)
        {
            base.OnAgentBuild(agent, banner);
            if (agent.IsHuman)
            {
                bool isHero = agent.Character.IsHero;
                bool isPlayerControlled = agent.IsPlayerControlled;
                bool isSoldier = agent.Character.IsSoldier;
                bool shouldRaiseBanner = !isHero && !isPlayerControlled && isSoldier;
                if (shouldRaiseBanner)
                {
                    RaiseBanner(agent, banner);
                }
            }
        }
        public void RaiseBanner(Agent agent, Banner banner)
        {
            if (agent.Team.IsAttacker)
            {
                this._totalNumberAttacker++;
                if (this._totalNumberAttacker > 14 && agent.Equipment[EquipmentIndex.ExtraWeaponSlot].IsEmpty)
                {
                    this._totalNumberAttacker = 0;
                    MissionWeapon missionWeapon = new MissionWeapon(MBObjectManager.Instance.GetObject<ItemObject>("mod_banner_2"), null, banner);
                    agent.EquipWeaponWithNewEntity(EquipmentIndex.ExtraWeaponSlot, ref missionWeapon);
                }
            }
            if (!agent.Team.IsAttacker)
            {
                this._totalNumberDefender++;
                // After a reset, the fifteenth soldier that follows brings the count to 15 and
                // gets the next banner. If that soldier's slot is full, the count keeps rising and
                // the next soldier with an empty slot gets it.
                if (this._totalNumberDefender > 14 && agent.Equipment[EquipmentIndex.ExtraWeaponSlot].IsEmpty)
                {
                    this._totalNumberDefender = 0;
                    MissionWeapon missionWeapon2 = new MissionWeapon(MBObjectManager.Instance.GetObject<ItemObject>("mod_banner_2"), null, banner);
                    agent.EquipWeaponWithNewEntity(EquipmentIndex.ExtraWeaponSlot, ref missionWeapon2);
                }
            }
        }
    }
}
