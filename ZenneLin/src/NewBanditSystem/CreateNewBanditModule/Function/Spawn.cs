/*
 * Creates one bandit party for a clan and returns it. CreateNewBandit runs the steps in order: it
 * makes a bandit hero and a party, names the party and sets its leader, fills its troops, places
 * it on the map, announces it and updates its tracker. The hideout list and the size and tracker
 * settings come from BanditSystemDatas. Each clan's troop list comes from
 * CreateNewBanditBehaviors.BanditCharacters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Helpers;
using SandBox.View.Map;
using SandBox.ViewModelCollection.Map;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Behaviors;
using ZenneLin.NewBanditSystem.NewBanditGlobals;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Map;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Party.PartyComponents;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;


namespace ZenneLin.NewBanditSystem.CreateNewBanditModule.Function
{
        internal class Spawn
        {
               /// <summary>
               /// Only TroopGetRandomElement uses this generator, for its coin flips.
               /// </summary>
               private Random random = new Random();
                public MobileParty CreateNewBandit(Clan clan)
                {            
                        var settlementsListOfAll = Settlement.FindAll(x => x.IsHideout).ToList();
                        // The hero's birthplace is drawn from every hideout settlement, not from
                        // the BanditSystemDatas hideout list used for the party.
                        Hero aimHero = HeroCreator.CreateHeroAtOccupation(Occupation.Bandit, settlementsListOfAll.GetRandomElement());
                        MobileParty mobileParty = BanditPartyComponent.CreateBanditParty("Bandit_Militia", clan, BanditSystemDatas._hideouts.GetRandomElement<Settlement>().Hideout, false); //Party genaration at hideouts

                        mobileParty.ActualClan = clan;
                        // aimHero is passed by ref, so whatever hero this constructor leaves in it
                        // is the one MobilePartyAttribute names the party after and makes leader.
                        new CreateHero(ref aimHero, mobileParty);
                        this.MobilePartyAttribute(ref aimHero, ref mobileParty); //Party attribute setting - name, leader
                        TroopRoster memberRoster = TroopRoster.CreateDummyTroopRoster(); 
                        TroopRoster prisonerRoster = TroopRoster.CreateDummyTroopRoster();
                        // With a ratio of 0.5, each troop tier gets half as many men as the tier
                        // before it.
                        CreateTroopRoster(ref clan, ref memberRoster, ref prisonerRoster,0.5); //Init party troop 
                        // This draws a second random hideout, so the party can be placed around a
                        // different hideout from the one it was created at.
                        mobileParty.InitializeMobilePartyAroundPosition(memberRoster, prisonerRoster, BanditSystemDatas._hideouts.GetRandomElement<Settlement>().Hideout.Settlement.Position2D, 10f, 5f);
                        this.InformationMessage(mobileParty);
                        this.CreateMobilePartyTrackerVM(ref mobileParty);
                        return mobileParty;
                }
        
               public void CreateTroopRoster(ref Clan clan, ref TroopRoster memberRoster, ref TroopRoster prisonerRoster,double ratio)
                {
                        // If the clan has no troop characters, nothing is added and the rosters
                        // stay empty.
                        for(int i=0; i < CreateNewBanditBehaviors.BanditCharacters[clan].Count; i++)
                        {
                                // Tier i gets MinPartySize × ratio^(i+1), cut down to a whole
                                // number. With MinPartySize 40 and three characters, that is 20,
                                // 10 and 5.
                                int members = (int)((float)BanditSystemDatas._settings.MinPartySize * Math.Pow(ratio, (double)(i + 1)));
                                if (i!= CreateNewBanditBehaviors.BanditCharacters[clan].Count-1)
                                {
                                        memberRoster.AddToCounts(CreateNewBanditBehaviors.BanditCharacters[clan][i], members, false, 0, 0, true, -1);     
                                }
                                else
                                {
                                        memberRoster.AddToCounts(CreateNewBanditBehaviors.BanditCharacters[clan][i], members, false, 0, 0, true, -1);
                                        // After the last tier, the first character is topped up by
                                        // whatever is still short of MinPartySize. In the example,
                                        // 40 − 35 = 5 more are added, giving 25, 10 and 5.
                                        memberRoster.AddToCounts(CreateNewBanditBehaviors.BanditCharacters[clan][0], BanditSystemDatas._settings.MinPartySize - memberRoster.TotalManCount, false, 0, 0, true, -1);
                                }

                        }
                }

                public CharacterObject TroopGetRandomElement(CharacterObject BasicTroop)
                { 
                        // This walks up the upgrade tree. At each level there is a one-in-two
                        // chance to stop, and it always stops at a troop with no upgrade targets.
                        if (random.Next(0, 2) == 0 || BasicTroop.UpgradeTargets is null || BasicTroop.UpgradeTargets.Length==0)
                                return BasicTroop;
                        return TroopGetRandomElement(BasicTroop.UpgradeTargets.GetRandomElement());              
                }

                public void MobilePartyAttribute(ref Hero hero, ref MobileParty mobileParty)
                { 
                        mobileParty.ShouldJoinPlayerBattles = true;
                        TextObject textObject = new TextObject("{=strNewBanditSystem1001}Bandit Army ");
                        // The localized suffix is turned into a string and joined to the hero's
                        // first name. The result is wrapped again as a new TextObject for the
                        // custom name.
                        var partyName = hero.FirstName.ToString() + textObject;
                        mobileParty.SetCustomName(new TextObject(partyName));
                        mobileParty.ChangePartyLeader(hero);
                }

                public void InformationMessage(MobileParty mobileParty)
                {
                        // The message names the fortification nearest to the new party's position.
                        Settlement settlement = SettlementHelper.FindNearestSettlement((Settlement p) => p != null && p.IsFortification, mobileParty);
                        TextObject textObject = new TextObject("{=strNewBanditSystem1002}Hear about that ");
                        TextObject textObject2 = new TextObject("{=strNewBanditSystem1003}hang around ");
                        InformationManager.DisplayMessage(new InformationMessage(textObject.ToString() + mobileParty.Name + textObject2 + settlement.Name, Colors.Red));
                }

                public void CreateMobilePartyTrackerVM(ref MobileParty mobileParty1)
                {
                        MobileParty party = mobileParty1;
                        // The null-conditional chain gives null when the tracker VM or its list is
                        // missing, which counts the same as the party not being tracked yet.
                        MobilePartyTrackItemVM fromParty = BanditSystemDatas._mobilePartyTrackerVM?.Trackers?.FirstOrDefault((MobilePartyTrackItemVM t) => t.TrackedParty == party);
                        // A tracker is added only when trackers are enabled, the party is not
                        // already tracked and its man count is at least TrackedSizeMinimum. In any
                        // other case, an existing tracker is removed.
                        if (BanditSystemDatas._settings.Trackers && fromParty == null && party.MemberRoster.TotalManCount >= BanditSystemDatas._settings.TrackedSizeMinimum)
                        {
                                fromParty = new MobilePartyTrackItemVM(party, MapScreen.Instance.MapCamera, null);
                                MapMobilePartyTrackerVM _mobilePartyTrackerVM = BanditSystemDatas._mobilePartyTrackerVM;
                                if (_mobilePartyTrackerVM?.Trackers != null)
                                {
                                        _mobilePartyTrackerVM.Trackers.Add(fromParty);
                                }
                        }
                        else if (fromParty != null)
                        {
                                BanditSystemDatas._mobilePartyTrackerVM.Trackers.Remove(fromParty);
                        }
                        // This writes the same party back to the ref argument, so the caller's
                        // reference is unchanged.
                        mobileParty1 = party;
                }
        }  

}
