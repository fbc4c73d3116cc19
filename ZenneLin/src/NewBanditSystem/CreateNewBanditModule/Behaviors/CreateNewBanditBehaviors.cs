/*
 * Keeps one tracked party per bandit clan and grows it by absorbing smaller parties of the same
 * clan. On session launch it collects each bandit clan's troop tree into BanditCharacters. Each
 * week it replaces a clan's tracked party with one from Spawn when that party is missing, inactive
 * or down to one member. Each day it pulls small parties of the same clan toward the tracked party
 * and merges them into it. BanditParty is static, is saved with the game and is cleared when a new
 * campaign finishes character creation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Function;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Roster;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends;

namespace ZenneLin.NewBanditSystem.CreateNewBanditModule.Behaviors
{
    internal class CreateNewBanditBehaviors : CampaignBehaviorBase
    {
        /// <summary>
        /// Keyed by clan StringId. A value is replaced weekly once its party is inactive or down to
        /// one member, and it is the party that GrowNewBandit merges others into.
        /// </summary>
        public static Dictionary<string, MobileParty> BanditParty = new Dictionary<string, MobileParty>();
        /// <summary>
        /// Not saved; it is rebuilt at each session launch. Clans whose id matches the same
        /// category share one list object, so troops of every matching clan collect in that list.
        /// </summary>
        public static Dictionary<Clan, List<CharacterObject>> BanditCharacters = new Dictionary<Clan, List<CharacterObject>>();

        /// <summary>
        /// One list per clan id category, filled by TroopGetRandomElement. BanditCharacters stores
        /// these same list instances, not copies.
        /// </summary>
        private List<CharacterObject> LooterCharacters = new List<CharacterObject>();
        private List<CharacterObject> DesertersCharacters = new List<CharacterObject>();
        private List<CharacterObject> SeaRaidersCharacters = new List<CharacterObject>();
        private List<CharacterObject> MountainBanditsCharacters = new List<CharacterObject>();
        private List<CharacterObject> ForestBandits = new List<CharacterObject>();
        private List<CharacterObject> DesertBandits = new List<CharacterObject>();
        public override void RegisterEvents()
        {
            CampaignEvents.WeeklyTickEvent.AddNonSerializedListener(this, CreateNewBandit);
            CampaignEvents.DailyTickPartyEvent.AddNonSerializedListener(this, GrowNewBandit);
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, OnSessionLaunched);
            CampaignEvents.OnCharacterCreationIsOverEvent.AddNonSerializedListener(this, NewFileInitialization);
        }

        public void NewFileInitialization()
        {
            // The dictionary is static, so without this a new campaign started in the same process
            // would still hold parties from an earlier one.
            BanditParty.Clear();
        }

        public override void SyncData(IDataStore dataStore)
        {
            // Only BanditParty is persisted; the troop lists are rebuilt from game data on launch.
            dataStore.SyncData("_allBanditParty", ref BanditParty);
        }

        /// <summary>
        /// Walks the upgrade tree from BasicTroop depth-first, appends each troop of Bandit
        /// occupation to characterObjects, and stores that list under clan in BanditCharacters. It
        /// does nothing when the clan's StringId lacks name. A non-Bandit troop is not added and
        /// ends the descent along its branch, but the list is still stored. The argument is
        /// returned unchanged. Example: a looters clan whose basic troop has two Bandit upgrade
        /// targets, each with no upgrades of its own, yields a list of three troops.
        /// </summary>
        public CharacterObject TroopGetRandomElement(CharacterObject BasicTroop, Clan clan, string name, List<CharacterObject> characterObjects)
        {
            if (clan.StringId.Contains(name))
            {
                if (BasicTroop.Occupation == Occupation.Bandit)
                {
                    characterObjects.Add(BasicTroop);
                    if (BasicTroop.UpgradeTargets != null && BasicTroop.UpgradeTargets.Length > 0)
                    {
                        for (int i = 0; i < BasicTroop.UpgradeTargets.Length; i++)
                        {
                            TroopGetRandomElement(BasicTroop.UpgradeTargets[i], clan, name, characterObjects);
                        }
                    }
                    BanditCharacters.ADD(clan, characterObjects);
                    return BasicTroop;
                }
                else
                {
                    BanditCharacters.ADD(clan, characterObjects);
                    return BasicTroop;
                }
            }
            return BasicTroop;
        }

        public void OnSessionLaunched(CampaignGameStarter campaignGameStarter)
        {

            // Each clan is tried against all six categories, and only a category whose text
            // appears in the clan id adds anything.
            foreach (var clan in Clan.BanditFactions)
            {
                TroopGetRandomElement(clan.BasicTroop, clan, "looters", LooterCharacters);
                TroopGetRandomElement(clan.BasicTroop, clan, "steppe_bandits", DesertersCharacters);
                TroopGetRandomElement(clan.BasicTroop, clan, "sea_raiders", SeaRaidersCharacters);
                TroopGetRandomElement(clan.BasicTroop, clan, "mountain_bandits", MountainBanditsCharacters);
                TroopGetRandomElement(clan.BasicTroop, clan, "forest_bandits", ForestBandits);
                TroopGetRandomElement(clan.BasicTroop, clan, "desert_bandits", DesertBandits);
            }
        }

        public void CreateNewBandit()
        {
            foreach (var clan in Clan.BanditFactions)
            {
                if (BanditParty != null && BanditParty.ContainsKey(clan.StringId))
                {
                    // A live party with at least two members is kept. A party down to a single
                    // member is replaced by a fresh spawn.
                    if (BanditParty[clan.StringId].IsActive && BanditParty[clan.StringId].Party.NumberOfAllMembers > 1)
                        continue;
                    var bandit = new Spawn().CreateNewBandit(clan);
                    BanditParty[clan.StringId] = bandit;
                }
                else
                {
                    MobileParty newbandit = new Spawn().CreateNewBandit(clan);
                    BanditParty.Add(clan.StringId, newbandit);
                }
            }
        }

        public void GrowNewBandit(MobileParty mobileParty)
        {
            // Only bandit parties with fewer than 10 members are affected, and only when their
            // clan has a tracked party. The tracked party itself is skipped.
            if (mobileParty.IsBandit && mobileParty.Party.NumberOfAllMembers < 10 && BanditParty != null && BanditParty.ContainsKey(mobileParty.ActualClan.StringId) && BanditParty[mobileParty.ActualClan.StringId] != null && BanditParty[mobileParty.ActualClan.StringId] != mobileParty)
            {
                var bandit = BanditParty[mobileParty.ActualClan.StringId];
                float distance = mobileParty.GetPosition().Distance(bandit.GetPosition());
                // The 800 check runs before the merge, so a tracked party of 799 can take in a
                // 9-member party and reach 808.
                if (distance < 5 && bandit.Party.NumberOfAllMembers < 800)
                {
                    foreach (TroopRosterElement item in mobileParty.MemberRoster.GetTroopRoster())
                    {
                        // Copies the healthy and wounded counts and the xp of each troop type
                        // before the small party is removed.
                        bandit.MemberRoster.AddToCounts(item.Character, item.Number, insertAtFront: false, item.WoundedNumber, item.Xp, removeDepleted: true);
                    }
                    mobileParty.RemoveParty();
                }
                else if (bandit.Party.NumberOfAllMembers < 800)
                {
                    // Locking AI decisions keeps the escort order in force until the tracked party
                    // reaches 800.
                    mobileParty.Ai.SetDoNotMakeNewDecisions(doNotMakeNewDecisions: true);
                    mobileParty.SetMoveEscortParty(bandit);
                }
                else
                {
                    // Once the tracked party holds 800 or more, the small party is released back
                    // to its own AI.
                    mobileParty.Ai.SetDoNotMakeNewDecisions(doNotMakeNewDecisions: false);
                }
            }
        }

        public void BanditAILogic()
        {
            foreach (var kvp in BanditParty.Values)
            {
                if (kvp != null)
                {
                    // The predicate accepts any non-null village, so each tracked party is sent to
                    // its nearest village.
                    var village  = Helpers.SettlementHelper.FindNearestVillage(x => x != null, kvp);
                    kvp.SetMoveGoToSettlement(village);
                }
            }
        }
    }
}
