/*
 * Builds a hidden bandit leader hero and attaches it to a mobile party. The constructor stores its
 * optional Func<Hero, Hero> delegates, then runs a fixed chain of steps, each passing the hero by
 * reference to Enable together with a matching default method. The steps run in this order:
 * character object, clan, gender, gold, roster entry, equipment, training, culture and extra
 * features.
 */
using HarmonyLib;
using Helpers;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends;
using ZenneLin.NewBanditSystem.NewBanditGlobals;
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Core;
using TaleWorlds.ObjectSystem;

namespace ZenneLin.NewBanditSystem.CreateNewBanditModule.Function
{
    public class CreateHero
    {
        /// <summary>
        /// _hero is passed by ref so the hero built inside the chain reaches the caller;
        /// mobileParty must not be null, since its ActualClan and MemberRoster are read.
        /// </summary>
        public CreateHero(ref Hero _hero, MobileParty mobileParty,
                            Func<Hero, Hero> HeroExtraFeaturesEvent = null,
                            Func<Hero, Hero> HeroEquipmentEvent = null,
                            Func<Hero, Hero> HeroCharacterObjectEvent = null,
                            Func<Hero, Hero> HeroGenderEvent = null,
                            Func<Hero, Hero> HeroTrainEvent = null,
                            Func<Hero, Hero> HeroCultureEvent = null)
        {
            this.HeroEquipmentEvent = HeroEquipmentEvent;
            this.HeroCharacterObjectEvent = HeroCharacterObjectEvent;
            this.HeroGenderEvent = HeroGenderEvent;
            this.HeroTrainEvent = HeroTrainEvent;
            this.HeroCultureEvent = HeroCultureEvent;
            this.HeroExtraFeaturesEvent = HeroExtraFeaturesEvent;

            // Runs first because its default returns a brand-new hero rather than the one passed
            // in, and every later step works on _hero.
            HeroCharacterObjectEvent.Enable(ref _hero,HeroCharacterObjectDefault);
            // Comes before the culture step, whose default reads _hero.MapFaction.
            _hero.Clan = mobileParty.ActualClan;
            HeroGenderEvent.Enable(ref _hero,HeroGenderDefault);
            HeroGoldEvent.Enable(ref _hero, HeroGoldDefault);
            mobileParty.MemberRoster.AddToCounts(_hero.CharacterObject, 1);
            HeroEquipmentEvent.Enable(ref _hero, HeroEquipmentDefault);
            HeroTrainEvent.Enable(ref _hero, HeroTrainDefault);
            HeroCultureEvent.Enable(ref _hero, HeroCultureDefault);
            // Extra features has no default method, so null is passed in its place.
            HeroExtraFeaturesEvent.Enable(ref _hero, null);
        }

        
        /// <summary>
        /// Ignores the incoming hero: creates a Lord-occupation hero, appends Bandit_Militia to its
        /// StringId, sets it Disabled and returns it.
        /// </summary>
        private Hero HeroCharacterObjectDefault(Hero _hero)
        {
            var hero = ZaltavoHeroCreator.ZaltavoCreateHeroAtOccupation(Occupation.Lord, null);
            hero.StringId += "Bandit_Militia";
            var current = hero;
            current.ChangeState(Hero.CharacterStates.Disabled);
            // Invokes the HiddenInEncylopedia property setter through Harmony's Traverse with
            // true.
            Traverse.Create(current.CharacterObject).Method("set_HiddenInEncylopedia", new object[]
            {
            true
            }).GetValue();
            _hero = hero;
            return _hero;
        }
        /// <summary>
        /// With a one-in-two chance from RandomInt(0, 2) == 0, calls UpdatePlayerGender(true), sets
        /// the FEMALE text variable to 1 and re-applies the HERO text properties; otherwise the
        /// hero is unchanged.
        /// </summary>
        private Hero HeroGenderDefault(Hero _hero)
        {
            var NormalMale = MBRandom.RandomInt(0, 2) == 0;
            if (NormalMale)
            {
                _hero.UpdatePlayerGender(true);
                _hero.FirstName.SetTextVariable("FEMALE", 1);
                StringHelpers.SetCharacterProperties("HERO", _hero.CharacterObject, _hero.FirstName, false);
            }
            return _hero;
        }

        /// <summary>
        /// Only when the CanTrain setting is on: uses Traverse to call internal setters, giving
        /// Leadership a value of 150 and granting the VeteransRespect perk.
        /// </summary>
        private Hero HeroTrainDefault(Hero _hero)
        {
            var IsTrain = BanditSystemDatas._settings.CanTrain;
            if (IsTrain)
            {
                Traverse.Create(_hero).Method("SetSkillValueInternal", new object[]
                {
                DefaultSkills.Leadership,
                150
                }).GetValue();

                Traverse.Create(_hero).Method("SetPerkValueInternal", new object[]
                {
                    DefaultPerks.Leadership.VeteransRespect,
                    true
                }).GetValue();
            }

            return _hero;
        }

        /// <summary>
        /// Takes the culture of the bandit faction whose Name equals the map faction's name; with
        /// no match, the first bandit faction's culture is used, and with no bandit factions it
        /// becomes null.
        /// </summary>
        private Hero HeroCultureDefault(Hero _hero)
        {
            var clan = (from x in Clan.BanditFactions
                        where _hero.MapFaction.Name == x.Name
                        select x).FirstOrDefault();
            _hero.Culture = clan != null ? clan.Culture : Clan.BanditFactions.FirstOrDefault()?.Culture;

            return _hero;
        }

        /// <summary> InitializeHeroEquipmnt </summary>
        private Hero HeroEquipmentDefault(Hero _hero)
        {
            // Draws one random loadout from the pool that PrependGetEquipmentSettings fills.
            EquipmentHelper.AssignHeroEquipmentFromEquipment(_hero, BanditSystemDatas._banditEquipment.GetRandomElement());
            return _hero;
        }

        private Hero HeroGoldDefault(Hero _hero)
        {
            // Starting gold comes from MBRandom.RandomInt(1000, 10000).
            _hero.Gold = MBRandom.RandomInt(1000, 10000);
            return _hero;
        }

        
        /// <summary>
        /// The constructor copies its six delegate parameters into these; HeroGoldEvent has no
        /// matching parameter.
        /// </summary>
        private event Func<Hero, Hero> HeroGoldEvent;
        private event Func<Hero, Hero> HeroEquipmentEvent;
        private event Func<Hero, Hero> HeroCharacterObjectEvent;
        private event Func<Hero, Hero> HeroGenderEvent;
        private event Func<Hero, Hero> HeroTrainEvent;
        private event Func<Hero, Hero> HeroCultureEvent;
        private event Func<Hero, Hero> HeroExtraFeaturesEvent;
        
    }
}
