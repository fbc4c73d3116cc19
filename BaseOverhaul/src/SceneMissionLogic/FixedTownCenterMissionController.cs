/*
 * Extends the town-center mission so that, after start, the player's horse from their battle
 * equipment is spawned with its harness at the player agent's position, facing the way the player
 * looks. Nothing is spawned when the horse slot is empty.
 */
using SandBox.Missions.MissionLogics.Towns;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace BaseOverhaul.SceneMissionLogic
{
    public class FixedTownCenterMissionController : TownCenterMissionController
    {
        public override void AfterStart()
        {
            base.AfterStart();
            var mountArmor = Hero.MainHero.BattleEquipment.Horse;
            var mountHarness = Hero.MainHero.BattleEquipment.GetEquipmentFromSlot(EquipmentIndex.HorseHarness);
            var missionContext = Mission.Current;
            Vec2 vec2 = Agent.Main.LookDirection.AsVec2;
            if (!mountArmor.IsEmpty)
            {
                Vec3 position = Agent.Main.Position;
                missionContext.SpawnMonster(mountArmor, mountHarness, ref position, ref vec2);
            }
        }
    }
}
