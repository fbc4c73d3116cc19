/*
 * Creates a hero from a randomly chosen wanderer template and sets it up in a settlement.
 * Templates are weighted by their Frequency trait, and one is drawn with a seed taken from the
 * settlement's notable count. Unless the requested occupation is Lord, the hero is activated,
 * placed in the settlement and given gold, and its main personality traits are nudged at random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Library;

namespace ZenneLin.NewBanditSystem.CreateNewBanditModule.Function
{
    public static class ZaltavoHeroCreator
    {
        public static Hero ZaltavoCreateHeroAtOccupation(Occupation neededOccupation, Settlement forcedHomeSettlement = null)
        {
            // With no settlement given, a random town serves as both home and entry point.
            Settlement settlement = forcedHomeSettlement ?? SettlementHelper.GetRandomTown();
            IEnumerable<CharacterObject> source = from x in CharacterObject.All
                                                  where x.IsTemplate && x.Occupation == Occupation.Wanderer
                                                  select x;
            int num = 0;
            foreach (CharacterObject item in source)
            {
                // Weight is the Frequency level times 10, or 100 when that is zero or negative.
                // Templates at levels 0, 3 and 0 weigh 100, 30 and 100, for a total of 230.
                int traitLevel = item.GetTraitLevel(DefaultTraits.Frequency) * 10;
                num += ((traitLevel <= 0) ? 100 : traitLevel);
            }

            // With no wanderer template at all, no hero is created and null is returned.
            if (!source.Any())
                return null;

            CharacterObject template = null;
            // The seed is the settlement's notable count, so the draw depends on how many notables
            // the settlement has.
            int num2 = settlement.RandomIntWithSeed((uint)settlement.Notables.Count(), 1, num);

            foreach (CharacterObject item2 in source)
            {
                int traitLevel2 = item2.GetTraitLevel(DefaultTraits.Frequency) * 10;
                // Subtracting weights in order selects the template whose range holds the draw.
                // With weights 100, 30 and 100, a draw of 120 leaves 20 after the first and -10
                // after the second, so the second template is chosen.
                num2 -= ((traitLevel2 <= 0) ? 100 : traitLevel2);
                if (num2 < 0)
                {
                    template = item2;
                    break;
                }
            }
            Hero hero = HeroCreator.CreateSpecialHero(template, settlement);
            // Heroes whose home is a village bound to a castle get up to 20 extra power.
            if (hero.HomeSettlement.IsVillage && hero.HomeSettlement.Village.Bound != null && hero.HomeSettlement.Village.Bound.IsCastle)
            {
                hero.AddPower(MBRandom.RandomFloat * 20f);
            }

            // Lord requests skip activation, placement, gold and trait variance. The template pick
            // and the supported clan are handled the same way for every occupation.
            if (neededOccupation != Occupation.Lord)
                hero.ChangeState(Hero.CharacterStates.Active);
            
            if (neededOccupation != Occupation.Lord)
                EnterSettlementAction.ApplyForCharacterOnly(hero, settlement);
            
            if (neededOccupation != Occupation.Lord)
            {
                int num3 = 10000;
                GiveGoldAction.ApplyBetweenCharacters(null, hero, num3);
            }

            // A template backed by a hero of a minor faction passes that clan on as the supported
            // clan. Otherwise a clan is picked at random for a notable.
            if (hero.Template?.HeroObject != null && hero.Template.HeroObject.Clan != null &&
                hero.Template.HeroObject.Clan.IsMinorFaction)
                hero.SupporterOf = hero.Template.HeroObject.Clan;
            else
                hero.SupporterOf = HeroHelper.GetRandomClanForNotable(hero);
            if (neededOccupation != Occupation.Lord)
                AddRandomVarianceToTraits(hero);

                return hero;
        }

        /// <summary>
        /// Adjusts only Honor, Mercy, Generosity, Valor and Calculating; every other trait fails
        /// the condition.
        /// </summary>
        private static void AddRandomVarianceToTraits(Hero hero)
        {
            foreach (TraitObject item in TraitObject.All.ToList())
            {
                if (!(item != DefaultTraits.Honor && item != DefaultTraits.Mercy && item !=
                    DefaultTraits.Generosity && item != DefaultTraits.Valor) || item ==
                    DefaultTraits.Calculating)
                {
                    int num = hero.CharacterObject.GetTraitLevel(item);
                    float randomFloat = MBRandom.RandomFloat;
                    if (hero.IsPreacher && item == DefaultTraits.Generosity)
                        randomFloat = 0.5f;
                    if (hero.IsMerchant && item == DefaultTraits.Calculating)
                        randomFloat = 0.5f;
                    // A roll under 0.25 lowers the level by one and a roll over 0.75 raises it,
                    // bounded at -1 or 1. A roll in between leaves it unchanged, which is why the
                    // forced 0.5 fixes preacher Generosity and merchant Calculating. Example:
                    // level 1 with a roll of 0.9 becomes 2, then is held at 1.
                    if (randomFloat < 0.25)
                    {
                        num--;
                        if (num < -1)
                            num = -1;
                    }

                    if (randomFloat > 0.75)
                    {
                        num++;
                        if (num > 1)
                            num = 1;
                    }

                    // Gang leaders never keep positive Mercy or Honor.
                    if (hero.IsGangLeader && (item == DefaultTraits.Mercy || item == DefaultTraits.Honor) && num > 0)
                        num = 0;
                    // Final clamp to the trait's own allowed range.
                    num = MBMath.ClampInt(num, item.MinValue, item.MaxValue);
                    hero.SetTraitLevel(item, num);
                }
            }
        }
    }
}
