// Stand-in for the host game's API (not the host itself): bandit parties, hideouts, hero members, party movement, encounters and helpers the bandit armies use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Map;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.CampaignSystem.Map
{
    public partial interface IMapPoint
    {
        Vec2 Position2D { get; }
    }
}

namespace TaleWorlds.CampaignSystem
{
    public partial class Clan
    {
        public CharacterObject BasicTroop => Culture?.BasicTroop;
    }

    public partial class CharacterObject
    {
        public bool HiddenInEncylopedia { get; private set; }
    }

    public partial class Hero
    {
        private readonly Dictionary<PerkObject, bool> _perks = new Dictionary<PerkObject, bool>();
        public void UpdatePlayerGender(bool isFemale) => IsFemale = isFemale;
        private void SetSkillValueInternal(SkillObject skill, int value) => SetSkillValue(skill, value);
        private void SetPerkValueInternal(PerkObject perk, bool value) => _perks[perk] = value;
        public bool GetPerkValue(PerkObject perk) => _perks.TryGetValue(perk, out bool v) && v;
    }
}

namespace TaleWorlds.CampaignSystem.CharacterDevelopment
{
    public partial class PerkObject : MBObjectBase
    {
        public PerkObject(string stringId) : base(stringId) { }
    }

    public static partial class DefaultPerks
    {
        public static partial class Leadership
        {
            public static PerkObject VeteransRespect { get; } = new PerkObject("LeadershipVeteransRespect");
        }
    }
}

namespace TaleWorlds.Core
{
    public static partial class DefaultSkills
    {
        public static SkillObject Leadership => MBObjectManager.Instance.GetOrCreatePresumed<SkillObject>("Leadership");
    }

    public partial class ItemObject
    {
        public bool HasWeaponComponent => Weapons.Count > 0;
    }

    public partial class WeaponComponentData
    {
        public string ItemUsage { get; set; } = "";
    }
}

namespace TaleWorlds.CampaignSystem.Extensions
{
    public static partial class Items
    {
        public static MBReadOnlyList<ItemObject> All => MBObjectManager.Instance.GetObjectTypeList<ItemObject>();
    }
}

namespace TaleWorlds.CampaignSystem.Settlements
{
    public partial class Settlement : IMapPoint
    {
        private List<Hero> _heroesWithoutPartyCache = new List<Hero>();
        public int RandomIntWithSeed(uint seed, int min, int max) => new Random((int)seed ^ (StringId ?? "").GetHashCode()).Next(min, max);
    }
}

namespace TaleWorlds.CampaignSystem.Party
{
    public partial class MobilePartyAi
    {
        public bool DoNotMakeNewDecisions { get; private set; }
        public void SetDoNotMakeNewDecisions(bool isTrue) => DoNotMakeNewDecisions = isTrue;
    }

    /// <summary>The same call under the parameter name that part 005 gives it (part 003 names it isTrue).</summary>
    public static partial class MobilePartyAiExtensions
    {
        public static void SetDoNotMakeNewDecisions(this MobilePartyAi ai, bool doNotMakeNewDecisions) => ai.SetDoNotMakeNewDecisions(doNotMakeNewDecisions);
    }

    public partial class MobileParty : IMapPoint
    {
        public MobilePartyAi Ai { get; } = new MobilePartyAi();
        public bool ShouldJoinPlayerBattles { get; set; }
        public MobileParty TargetParty { get; private set; }
        public Settlement TargetSettlement { get; private set; }
        /// <summary>
        /// These two setters only record the target and clear the other one. Unlike the game's
        /// calls, they give the party's AI no escort or settlement-visit behaviour, so nothing
        /// moves.
        /// </summary>
        public void SetMoveEscortParty(MobileParty mobileParty) { TargetParty = mobileParty; TargetSettlement = null; }
        public void SetMoveGoToSettlement(Settlement settlement) { TargetSettlement = settlement; TargetParty = null; }
        public void ChangePartyLeader(Hero newLeader)
        {
            int n = MemberRoster.GetTroopCount(newLeader.CharacterObject);
            MemberRoster.AddToCounts(newLeader.CharacterObject, -n);
            MemberRoster.AddToCounts(newLeader.CharacterObject, Math.Max(n, 1), insertAtFront: true);
            newLeader.PartyBelongedTo = this;
        }
        public void InitializeMobilePartyAroundPosition(TroopRoster memberRoster, TroopRoster prisonerRoster, Vec2 position, float spawnRadius, float minSpawnRadius = 0f)
        {
            MemberRoster.Add(memberRoster);
            PrisonRoster.Add(prisonerRoster);
            float r = MBRandom.RandomFloatRanged(minSpawnRadius, spawnRadius), a = MBRandom.RandomFloatRanged(0f, 2f * (float)Math.PI);
            Position2D = position + new Vec2(r * (float)Math.Cos(a), r * (float)Math.Sin(a));
        }
    }
}

namespace TaleWorlds.CampaignSystem.Party.PartyComponents
{
    public partial class BanditPartyComponent : WarPartyComponent
    {
        public Hideout Hideout { get; }
        public bool IsBossParty { get; }
        public override Settlement HomeSettlement => Hideout?.Settlement;
        protected BanditPartyComponent(Hideout hideout, bool isBossParty) { Hideout = hideout; IsBossParty = isBossParty; }
        public static MobileParty CreateBanditParty(string stringId, Clan clan, Hideout hideout, bool isBossParty) => MobileParty.CreateParty(stringId, new BanditPartyComponent(hideout, isBossParty), p => p.ActualClan = clan);
    }
}

namespace TaleWorlds.CampaignSystem.Encounters
{
    public partial class PlayerEncounter
    {
        internal void DoMeeting() => DoMeetingInternal();

        /// <summary>The meeting talk; when it ends with the encounter still standing and no menu opened by it, or when there is
        /// no one to talk to, the menu that the encounter model names.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoMeetingInternal()
        {
            CharacterObject partner = _encounteredParty.LeaderHero?.CharacterObject ?? _encounteredParty.MemberRoster.GetTroopRoster().FirstOrDefault().Character;
            if (partner == null) { ActivateEncounterMenu(); return; }
            string menuBefore = Campaign.Current.GameMenuManager.CurrentMenuId;
            Campaign.Current.ConversationManager.ConversationEndOneShot += () =>
            {
                if (Current != this) return;
                Update();
                if (Current == this && Campaign.Current.GameMenuManager.CurrentMenuId == menuBefore) ActivateEncounterMenu();
            };
            CampaignMapConversation.OpenConversation(new ConversationCharacterData(CharacterObject.PlayerCharacter, PartyBase.MainParty), new ConversationCharacterData(partner, _encounteredParty));
        }

        private void ActivateEncounterMenu()
            => GameMenu.ActivateGameMenu(Campaign.Current.Models.EncounterGameMenuModel.GetEncounterMenu(_attackerParty, DefenderParty, out _, out _));
    }

    public static partial class EncounterManager
    {
        public static void StartPartyEncounter(PartyBase attackerParty, PartyBase defenderParty)
        {
            PlayerEncounter.Start();
            PlayerEncounter.Current.Init(attackerParty, defenderParty);
            PlayerEncounter.Current.DoMeeting();
        }
    }
}

namespace Helpers
{
    public static partial class SettlementHelper
    {
        public static Settlement FindNearestSettlement(Func<Settlement, bool> condition, IMapPoint toMapPoint = null) => Settlement.All.Where(condition).OrderBy(s => s.Position2D.Distance((toMapPoint ?? MobileParty.MainParty).Position2D)).FirstOrDefault();
        public static Settlement FindNearestVillage(Func<Settlement, bool> condition = null, IMapPoint toMapPoint = null) => FindNearestSettlement(s => s.IsVillage && (condition == null || condition(s)), toMapPoint);
    }

    public static partial class StringHelpers
    {
        /// <summary>
        /// Only NAME and GENDER are set, and includeDetails is ignored. The game's helper also
        /// fills further variables, such as the character's first name and encyclopedia link.
        /// </summary>
        public static TextObject SetCharacterProperties(string tag, CharacterObject character, TextObject parent = null, bool includeDetails = false)
        {
            var t = new TextObject(character.Name?.ToString() ?? "");
            t.SetTextVariable("NAME", character.Name);
            t.SetTextVariable("GENDER", character.IsFemale ? 1 : 0);
            if (parent != null) parent.SetTextVariable(tag, t); else MBTextManager.SetTextVariable(tag, t);
            return t;
        }
    }

    public static partial class EquipmentHelper
    {
        public static void AssignHeroEquipmentFromEquipment(Hero hero, Equipment equipment) => hero.BattleEquipment.FillFrom(equipment);
    }
}
