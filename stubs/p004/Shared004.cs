// Stand-in for the host game's API (not the host itself): battle sides, troop suppliers, mission opening (with the views named for the mission), goods, lords, notables.
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.Core
{
    public enum FormationClass { Infantry, Ranged, Cavalry, HorseArcher, NumberOfRegularFormations = 8 }

    public partial interface IBattleCombatant
    {
        Banner Banner { get; }
        BasicCultureObject BasicCulture { get; }
    }

    public partial class AtmosphereInfo
    {
        public string AtmosphereName { get; set; }
        public TimeInformation TimeInfo { get; set; }
    }

    public partial struct TimeInformation
    {
        public int Season { get; set; }
    }

    public static partial class DefaultItems
    {
        public static ItemObject Grain => MBObjectManager.Instance.GetObject<ItemObject>("grain") ?? MBObjectManager.Instance.RegisterObject(new ItemObject { StringId = "grain", Name = new TextObject("Grain"), IsFood = true });
        public static ItemObject Meat => MBObjectManager.Instance.GetObject<ItemObject>("meat") ?? MBObjectManager.Instance.RegisterObject(new ItemObject { StringId = "meat", Name = new TextObject("Meat"), IsFood = true });
        public static ItemObject HardWood => MBObjectManager.Instance.GetObject<ItemObject>("hardwood") ?? MBObjectManager.Instance.RegisterObject(new ItemObject { StringId = "hardwood", Name = new TextObject("Hardwood") });
    }
}

namespace TaleWorlds.CampaignSystem
{
    public partial class Clan
    {
        public IEnumerable<Hero> Lords => Heroes.Where(h => h.IsLord);
    }

    public partial class CharacterObject
    {
        public bool IsTemplate { get; set; }
    }

    public static partial class HeroCreator
    {
        /// <summary>A new notable of that occupation from a template character, living in the settlement with some power.</summary>
        public static Hero CreateHeroAtOccupation(Occupation neededOccupation, Settlements.Settlement forcedHomeSettlement = null)
        {
            CharacterObject template = CharacterObject.All.Where(c => c.IsTemplate && c.Occupation == neededOccupation).ToList().GetRandomElement();
            if (template == null) return null;
            Hero hero = CreateSpecialHero(template, forcedHomeSettlement);
            if (forcedHomeSettlement != null) Actions.EnterSettlementAction.ApplyForCharacterOnly(hero, forcedHomeSettlement);
            hero.AddPower(50f);
            return hero;
        }
    }
}

namespace TaleWorlds.MountAndBlade
{
    [AttributeUsage(AttributeTargets.Class)] public partial class MissionManagerAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public partial class MissionMethodAttribute : Attribute { }

    public partial class CustomBattleCombatant : IBattleCombatant
    {
        private readonly List<BasicCharacterObject> _characters = new List<BasicCharacterObject>();
        public CustomBattleCombatant(TextObject name, BasicCultureObject culture, Banner banner) { Name = name; BasicCulture = culture; Banner = banner; }
        public TextObject Name { get; }
        public BasicCultureObject BasicCulture { get; }
        public Banner Banner { get; }
        public BattleSideEnum Side { get; set; }
        public BasicCharacterObject General { get; private set; }
        public IEnumerable<BasicCharacterObject> Characters => _characters;
        public void AddCharacter(BasicCharacterObject characterObject, int number) { for (int i = 0; i < number; i++) _characters.Add(characterObject); }
        public void SetGeneral(BasicCharacterObject generalCharacter) => General = generalCharacter;
    }

    public partial interface IMissionTroopSupplier { }

    public partial class CustomBattleTroopSupplier : IMissionTroopSupplier
    {
        public partial class Limits
        {
            public readonly Dictionary<FormationClass, int> TroopSizeLimits = new Dictionary<FormationClass, int>();
            public void AddTroopSizeLimitForFormation(FormationClass formationClass, int limit) => TroopSizeLimits[formationClass] = limit;
        }

        /// <summary>
        /// The isPlayerGeneral argument is dropped in this stub, while the game's supplier keeps it
        /// and uses it when it supplies the general.
        /// </summary>
        public CustomBattleTroopSupplier(CustomBattleCombatant customBattleCombatant, bool isPlayerSide, bool isPlayerGeneral, Limits limits) { Combatant = customBattleCombatant; IsPlayerSide = isPlayerSide; TroopLimits = limits; }
        public CustomBattleCombatant Combatant { get; }
        public bool IsPlayerSide { get; }
        public Limits TroopLimits { get; }
    }

    public partial struct MissionInitializerRecord
    {
        public string SceneName;
        public bool DoNotUseLoadingScreen;
        public bool PlayingInCampaignMode;
        public float TimeOfDay;
        public AtmosphereInfo AtmosphereOnCampaign;
        public MissionInitializerRecord(string name) : this() { SceneName = name; }
    }

    public partial class MissionState
    {
        public delegate IEnumerable<MissionBehavior> InitializeMissionBehaviorsDelegate(Mission mission);

        /// <summary>Opens the mission with the creator's behaviours, then the views that [ViewMethod(missionName)] creators give it.</summary>
        public static Mission OpenNew(string missionName, MissionInitializerRecord rec, InitializeMissionBehaviorsDelegate handler, bool addDefaultMissionBehaviors = true, bool needsMemoryCleanup = true)
        {
            // Only SceneName and TimeOfDay are read from the record, the combat type is fixed, and
            // addDefaultMissionBehaviors and needsMemoryCleanup are ignored. The game's OpenNew
            // passes the whole record on and honours both flags.
            Mission mission = Mission.StartMission(rec.SceneName, Mission.MissionCombatType.Combat, m => handler(m));
            mission.MissionName = missionName;
            mission.Scene.TimeOfDay = rec.TimeOfDay;
            foreach (var view in TaleWorlds.MountAndBlade.View.ViewCreatorManager.CreateMissionViews(missionName, mission)) mission.AddMissionBehavior(view);
            return mission;
        }
    }

    public partial class Mission
    {
        public string MissionName { get; set; }
    }
}

namespace TaleWorlds.MountAndBlade.Source.Missions
{
    public partial class MissionOptionsComponent : MissionLogic { }
}

namespace SandBox.Missions.MissionLogics
{
    public partial class CampaignMissionComponent : MissionLogic { }
    public partial class MissionSettlementPrepareLogic : MissionLogic { }
    public partial class EquipmentControllerLeaveLogic : MissionLogic { }
}

namespace SandBox.Conversation.MissionLogics
{
    public partial class MissionConversationLogic : MissionLogic
    {
        public MissionConversationLogic() { }
        public MissionConversationLogic(CharacterObject teleportNearChar) { TeleportNearCharacter = teleportNearChar; }
        public CharacterObject TeleportNearCharacter { get; }
    }
}
