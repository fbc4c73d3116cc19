/*
 * Builds new heroes from culture templates and turns one into a lord under a given name.
 * ZaltavoCreateHeroAtOccupation picks a home town, takes a template with the wanted occupation and
 * creates the hero. For non-wanderers it also activates the hero, places them in the town, pays
 * them and, as the last step, varies their traits. NewZaltavoLord keeps calling it for lords,
 * disposing of each noncombatant result, until it gets a combatant, then renames that one.
 */
using HarmonyLib;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;

namespace BaseOverhaul.ZaltavoAPI
{
    public static class CreateZaltavoNewHero
    {
        public static Hero ZaltavoCreateHeroAtOccupation(Occupation neededOccupation, Settlement forcedHomeSettlement = null)
        {
            // With no forced settlement a random town is used, and its culture decides which
            // templates are available.
            Settlement settlement = forcedHomeSettlement ?? Helpers.SettlementHelper.GetRandomTown();
            // The query is lazy, so the weight loop, Any and the selection loop each filter the
            // culture's template list again.
            IEnumerable<CharacterObject> source = from x in settlement.Culture.NotableAndWandererTemplates
                                                  where x.Occupation == neededOccupation
                                                  select x;
            int totalWeight = 0;
            foreach (CharacterObject template in source)
            {
                // A Frequency trait level of 3 gives weight 30, and a level of zero or below falls
                // back to 100.
                int weight = template.GetTraitLevel(DefaultTraits.Frequency) * 10;
                totalWeight += ((weight > 0) ? weight : 100);
            }
            // If the culture has no template with this occupation, no hero is made and callers get
            // null.
            if (!source.Any<CharacterObject>())
            {
                return null;
            }
            CharacterObject selectedTemplate = null;
            // Remaining starts at a random value below the total weight, and the template whose
            // weight takes it below zero is chosen, so each template is picked in proportion to
            // its weight.
            int remaining = MBRandom.RandomInt(totalWeight);
            foreach (CharacterObject candidate in source)
            {
                int candidateWeight = candidate.GetTraitLevel(DefaultTraits.Frequency) * 10;
                remaining -= ((candidateWeight > 0) ? candidateWeight : 100);
                if (remaining < 0)
                {
                    selectedTemplate = candidate;
                    break;
                }
            }
            Hero hero = HeroCreator.CreateSpecialHero(selectedTemplate, settlement, null, null, -1);
            // Heroes whose home is a village bound to a castle get between 0 and 20 extra power.
            if (hero.HomeSettlement.IsVillage && hero.HomeSettlement.Village.Bound != null && hero.HomeSettlement.Village.Bound.IsCastle)
            {
                float numPowerInc = MBRandom.RandomFloat * 20.0f;
                hero.AddPower(numPowerInc);
            }
            // This block and the next two skip wanderers, so only other occupations become active,
            // enter the town and receive 10,000 gold from no giver.
            if (neededOccupation != Occupation.Wanderer)
            {
                hero.ChangeState(Hero.CharacterStates.Active);
            }
            if (neededOccupation != Occupation.Wanderer)
            {
                EnterSettlementAction.ApplyForCharacterOnly(hero, settlement);
            }
            if (neededOccupation != Occupation.Wanderer)
            {
                int gold = 10000;
                GiveGoldAction.ApplyBetweenCharacters(null, hero, gold, true);
            }
            // A hero whose template's own hero belongs to a minor-faction clan supports that clan;
            // otherwise a random clan is chosen for them.
            if (((hero.Template != null) ? hero.Template.HeroObject : null) != null && hero.Template.HeroObject.Clan != null && hero.Template.HeroObject.Clan.IsMinorFaction)
            {
                hero.SupporterOf = hero.Template.HeroObject.Clan;
            }
            else
            {
                hero.SupporterOf = Helpers.HeroHelper.GetRandomClanForNotable(hero);
            }
            if (neededOccupation != Occupation.Wanderer)
            {
                ZaltavoAddRandomVarianceToTraits(hero);
            }
            return hero;
        }
        public static Hero NewZaltavoLord(string _fansName)
        {
            Hero zaltavoNewLord;
            do
            {
                zaltavoNewLord = ZaltavoCreateHeroAtOccupation(Occupation.Lord, null);
                // A noncombatant result is not reused. It gets a placeholder name and encyclopedia
                // text, is disabled, killed by murder and hidden from the encyclopedia, and then
                // the loop creates another lord.
                if (zaltavoNewLord.IsNoncombatant)
                {
                    zaltavoNewLord.SetName(new TextObject("无名氏", null), new TextObject("无名氏", null));
                    zaltavoNewLord.ChangeState(Hero.CharacterStates.Disabled);
                    KillCharacterAction.ApplyByMurder(zaltavoNewLord, null, false);
                    zaltavoNewLord.EncyclopediaText = new TextObject("无名氏", null);
                    // The encyclopedia-hiding setter is not public, so Harmony's Traverse calls it
                    // by its accessor name.
                    Traverse.Create(zaltavoNewLord).Method("set_HiddenInEncylopedia", new object[] { true }).GetValue();
                }
            } while (zaltavoNewLord.IsNoncombatant);
            // The caller's name becomes both the full name and the first name.
            zaltavoNewLord.SetName(new TextObject(_fansName, null), new TextObject(_fansName, null));
            return zaltavoNewLord;
        }
        private static void ZaltavoAddRandomVarianceToTraits(Hero hero)
        {
            foreach (TraitObject traitObject in TraitObject.All)
            {
                // Only Honor, Mercy, Generosity, Valor and Calculating pass this test and are
                // changed.
                if ((traitObject == (DefaultTraits.Honor)
                    || traitObject == (DefaultTraits.Mercy)
                    || traitObject == (DefaultTraits.Generosity)
                    || traitObject == (DefaultTraits.Valor))
                    || traitObject == (DefaultTraits.Calculating))
                {
                    int currentTraitLevel = hero.CharacterObject.GetTraitLevel(traitObject);

                    // A roll below 0.25 lowers the level by one, a roll above 0.75 raises it, and
                    // anything in between leaves it as it is, so a forced 0.5 keeps the level. A
                    // lowered level is raised back to −1 and a raised level is cut to 1, so a
                    // level 2 rolled 0.9 becomes 1, while with 0.5 it stays 2.
                    float rand = MBRandom.RandomFloat;
                    if (hero.IsPreacher && traitObject == (DefaultTraits.Generosity))
                    {
                        rand = 0.5f;
                    }
                    if (hero.IsMerchant && traitObject == (DefaultTraits.Calculating))
                    {
                        rand = 0.5f;
                    }
                    if (rand < 0.25)
                    {
                        currentTraitLevel--;
                        if (currentTraitLevel < -1)
                        {
                            currentTraitLevel = -1;
                        }
                    }
                    if (rand > 0.75)
                    {
                        currentTraitLevel++;
                        if (currentTraitLevel > 1)
                        {
                            currentTraitLevel = 1;
                        }
                    }
                    if (hero.IsGangLeader)
                    {
                        if ((traitObject == (DefaultTraits.Mercy)
                            || traitObject == (DefaultTraits.Honor))
                            && currentTraitLevel > 0)
                        {
                            currentTraitLevel = 0;
                        }

                    }
                    // The final clamp keeps the level inside the trait's own range before it is
                    // stored.
                    currentTraitLevel = MBMath.ClampInt(currentTraitLevel, traitObject.MinValue, traitObject.MaxValue);
                    hero.SetTraitLevel(traitObject, currentTraitLevel);
                }
            }
        }
    }
}
