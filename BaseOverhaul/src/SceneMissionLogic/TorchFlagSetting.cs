/*
 * Declares only a nested enum of mission kinds, from field battles and sieges to visits, custom
 * battles and an unknown case.
 */
namespace BaseOverhaul.SceneMissionLogic
{
    public class TorchFlagSetting
    {
        public TorchFlagSetting()
        {
        }
        public enum MissionType
        {
            FieldBattle,
            Siege,
            Hideout,
            Tournament,
            TownVisit,
            VillageVisit,
            CustomBattle,
            Unknown
        }
    }
}
