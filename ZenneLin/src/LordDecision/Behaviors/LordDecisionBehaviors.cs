/*
 * Runs the party's daily random decision events and turns each player choice into its outcome. A
 * new campaign creates the shared event containers in `Globals`, and every session launch fills
 * them with candidate events and outcome events. On each daily tick the `Globals.DailyEvents`
 * container is run. A candidate built with a condition and a hint method can open a two-button
 * `EventView` window. Each button is bound to one outcome container, whose entries wrap the result
 * methods below. Those methods change the main party's troops, items, morale, gold, renown or
 * relations, then post a quick notice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenneLin;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;

using Helpers;
using System.Security.Cryptography;
using ZenneLin.LordDecision.Behaviors;
using ZenneLin.LordDecision.Language;
using ZenneLin.UISystem.ViewModels;
using ZenneLin.UISystem.Layer;
using ZenneLin.NewRandomEvents.RandomEventSetting;
using ZenneLin.LordDecision.MyRandomEvents;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.Localization;
using TaleWorlds.CampaignSystem.Map;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.ObjectSystem;
using TaleWorlds.ScreenSystem;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.LordDecision.Behaviors
{
    /// <summary>
    /// Campaign behavior that holds no state of its own; everything it shares with the event system
    /// goes through static containers on `Globals`.
    /// </summary>
    public class LordDecisionBehaviors : CampaignBehaviorBase
    {
        /// <summary>
        /// Wires the behavior to campaign events. All four subscriptions are non-serialized, so
        /// they are set up again on each load and never stored in the save.
        /// </summary>
        public override void RegisterEvents()
        {
            // `MenuItems` and `Initialization` both hang off session launch.
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, MenuItems);
            // Fires only once, at the end of character creation for a fresh campaign, so the
            // containers are created from scratch only on that path.
            CampaignEvents.OnCharacterCreationIsOverEvent.AddNonSerializedListener(this, NewFileInitialization);
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, Initialization);
            CampaignEvents.DailyTickEvent.AddNonSerializedListener(this, DailyTickEvents);
        }

        /// <summary>
        /// Builds the fourteen `Globals` containers and then fills them. The containers must exist
        /// before `SameInitialization` runs, because that method only calls `Add` on them.
        /// </summary>
        public void NewFileInitialization()
        {
            // The daily container differs from the others: its third argument is 3 rather than 1,
            // and it is given `Globals.KingsAndTerritoriesNo` in the slot where `GameInTheForest`
            // passes its "No" action.
            Globals.DailyEvents = new MyRandomEvent("DailyEvents", true, 3, true, 1f, null, null, false, new Action(Globals.KingsAndTerritoriesNo), default(ValueTuple<int, int>), 0f);
            // The twelve containers below come in Yes/No pairs, one pair for each decision window.
            // Their constructor arguments are identical apart from the name.
            Globals.GoHunting = new MyRandomEvent("GoHunting", true, 1, true, 1f, null, null, false, null, default(ValueTuple<int, int>), 0f);
            Globals.NoGoHunting = new MyRandomEvent("NoGoHunting", true, 1, true, 1f, null, null, false, null, default(ValueTuple<int, int>), 0f);
            Globals.NoMediation = new MyRandomEvent("NoMediation", true, 1, true, 1f, null, null, false, null, default(ValueTuple<int, int>), 0f);
            Globals.Mediation = new MyRandomEvent("Mediation", true, 1, true, 1f, null, null, false, null, default(ValueTuple<int, int>), 0f);
            Globals.NoHelp = new MyRandomEvent("NoHelp", true, 1, true, 1f, null, null, false, null, default(ValueTuple<int, int>), 0f);
            Globals.Help = new MyRandomEvent("Help", true, 1, true, 1f, null, null, false, null, default(ValueTuple<int, int>), 0f);
            Globals.NoProbe = new MyRandomEvent("NoProbe", true, 1, true, 1f, null, null, false, null, default(ValueTuple<int, int>), 0f);
            Globals.Probe = new MyRandomEvent("Probe", true, 1, true, 1f, null, null, false, null, default(ValueTuple<int, int>), 0f);
            Globals.NoManage = new MyRandomEvent("NoManage", true, 1, true, 1f, null, null, false, null, default(ValueTuple<int, int>), 0f);
            Globals.Manage = new MyRandomEvent("Manage", true, 1, true, 1f, null, null, false, null, default(ValueTuple<int, int>), 0f);
            Globals.NoReward = new MyRandomEvent("NoReward", true, 1, true, 1f, null, null, false, null, default(ValueTuple<int, int>), 0f);
            Globals.Reward = new MyRandomEvent("Reward", true, 1, true, 1f, null, null, false, null, default(ValueTuple<int, int>), 0f);

            // Fills the freshly made containers with candidates and outcomes, the same work a
            // session launch does.
            SameInitialization();
        }                                              

        /// <summary>
        /// Nothing is written to or read from the save here, so the `Globals` containers and their
        /// contents are not persisted by this behavior.
        /// </summary>
        public override void SyncData(IDataStore dataStore)
        {
        }

        /// <summary>
        /// Session-launch entry point. It only forwards to the shared setup and ignores the starter
        /// argument.
        /// </summary>
        public void Initialization(CampaignGameStarter campaignGameSystemStarter)
        {
            SameInitialization();
        }

        /// <summary>
        /// Creates every candidate and outcome event and adds them to the containers in `Globals`.
        /// Each daily candidate gets a condition, a hint method that opens a window, the tuple (10,
        /// 20) and -0.1f. Each outcome gets only a float and the result method to call. Within
        /// every outcome group the floats add up to 1, for example 0.4 + 0.4 + 0.2 for hunting.
        /// </summary>
        public void SameInitialization()
        {
            // Forest hunt candidate. It is the only daily candidate that also supplies a "No"
            // action, `GameInTheForestOperationNo`, which has an empty body.
            MyRandomEvent GameInTheForest = new MyRandomEvent("GameInTheForest", true, 1, true, 1f, new Func<bool>(GameInTheForestOperatingConditions), new Action(GameInTheForestOperationHint), false, new Action(GameInTheForestOperationNo), new ValueTuple<int, int>(10, 20), -0.1f);
            // Every daily candidate goes into the single shared `DailyEvents` container, which the
            // daily tick runs.
            Globals.DailyEvents.Add(new RandomEventBase[]
            {
                GameInTheForest
            });

            // Outcomes for choosing to hunt. The floats are 0.4 for the meat gain, 0.4 for one
            // wounded troop and 0.2 for one dead troop.
            MyRandomEvent GoHuntingResultOne = new MyRandomEvent("GoHuntingResultone", true, 1, true, 0.4f, null, new Action(GoHuntingResult1), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent GoHuntingResultTwo = new MyRandomEvent("GoHuntingResultTwo", true, 1, true, 0.4f, null, new Action(GoHuntingResult2), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent GoHuntingResultThree = new MyRandomEvent("GoHuntingResultThree", true, 1, true, 0.2f, null, new Action(GoHuntingResult3), false, null, default(ValueTuple<int, int>), 0f);

            Globals.GoHunting.Add(new RandomEventBase[]
            {
                GoHuntingResultOne,
                GoHuntingResultTwo,
                GoHuntingResultThree
            });

            // Outcomes for declining the hunt. The floats are 0.2 for losing food, 0.3 for a
            // morale loss and 0.5 for nothing happening.
            MyRandomEvent NoGoHuntingResultOne = new MyRandomEvent("NoGoHuntingResultOne", true, 1, true, 0.2f, null, new Action(NoGoHuntingResult1), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent NoGoHuntingResultTwo = new MyRandomEvent("NoGoHuntingResultTwo", true, 1, true, 0.3f, null, new Action(NoGoHuntingResult2), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent NoGoHuntingResultThree = new MyRandomEvent("NoGoHuntingResultThree", true, 1, true, 0.5f, null, new Action(NoGoHuntingResult3), false, null, default(ValueTuple<int, int>), 0f);

            Globals.NoGoHunting.Add(new RandomEventBase[]
            {
                NoGoHuntingResultOne,
                NoGoHuntingResultTwo,
                NoGoHuntingResultThree
            });


            // Riot candidate. Its condition requires more than 50 men in the party.
            MyRandomEvent ArmyRiot = new MyRandomEvent("ArmyRiot", true, 1, true, 1f, new Func<bool>(ArmyRiotOperatingConditions), new Action(ArmyRiotOperationHint), false, null, new ValueTuple<int, int>(10, 20), -0.1f);
            Globals.DailyEvents.Add(new RandomEventBase[]
            {
                ArmyRiot
            });

            // Outcomes for not mediating. Floats 0.4, 0.3 and 0.3 lead to wounding, to a death
            // plus a wound, and to an upgrade plus a wound.
            MyRandomEvent NoMediationResultOne = new MyRandomEvent("NoMediationResultOne", true, 1, true, 0.4f, null, new Action(NoMediationResult1), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent NoMediationResultTwo = new MyRandomEvent("NoMediationResultTwo", true, 1, true, 0.3f, null, new Action(NoMediationResult2), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent NoMediationResultThree = new MyRandomEvent("NoMediationResultThree", true, 1, true, 0.3f, null, new Action(NoMediationResult3), false, null, default(ValueTuple<int, int>), 0f);

            Globals.NoMediation.Add(new RandomEventBase[]
            {
                NoMediationResultOne,
                NoMediationResultTwo,
                NoMediationResultThree
            });

            // Outcomes for mediating. Floats 0.4, 0.2 and 0.4 lead to a paid feast, a worsened
            // riot, and nothing.
            MyRandomEvent MediationResultOne = new MyRandomEvent("MediationResultOne", true, 1, true, 0.4f, null, new Action(MediationResult1), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent MediationResultTwo = new MyRandomEvent("MediationResultTwo", true, 1, true, 0.2f, null, new Action(MediationResult2), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent MediationResultThree = new MyRandomEvent("MediationResultThree", true, 1, true, 0.4f, null, new Action(MediationResult3), false, null, default(ValueTuple<int, int>), 0f);

            Globals.Mediation.Add(new RandomEventBase[]
            {
                MediationResultOne,
                MediationResultTwo,
                MediationResultThree
            });



            // Wanderer candidate. It needs free party space, at least 200 gold, and the hero not
            // being a prisoner.
            MyRandomEvent LonelyWanderers = new MyRandomEvent("LonelyWanderers", true, 1, true, 1f, new Func<bool>(LonelyWanderersOperatingConditions), new Action(LonelyWanderersOperationHint), false, null, new ValueTuple<int, int>(10, 20), -0.1f);
            Globals.DailyEvents.Add(new RandomEventBase[]
            {
                LonelyWanderers
            });

            // Outcomes for helping the wanderers. The floats fall from 0.5 for simply paying 200
            // gold, to 0.3 for a bandit recruit and 0.15 for a culture basic troop, down to 0.05
            // for an elite troop.
            MyRandomEvent HelpResultOne = new MyRandomEvent("HelpResultOne", true, 1, true, 0.5f, null, new Action(HelpResultResult1), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent HelpResultTwo = new MyRandomEvent("HelpResultTwo", true, 1, true, 0.3f, null, new Action(HelpResultResult2), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent HelpResultThree = new MyRandomEvent("HelpResultThree", true, 1, true, 0.15f, null, new Action(HelpResultResult3), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent HelpResultFour = new MyRandomEvent("HelpResultFour", true, 1, true, 0.05f, null, new Action(HelpResultResult4), false, null, default(ValueTuple<int, int>), 0f);

            Globals.Help.Add(new RandomEventBase[]
            {
                HelpResultOne,
                HelpResultTwo,
                HelpResultThree,
                HelpResultFour
            });

            // Refusing has a single outcome with float 1, which only reports that nothing
            // happened.
            MyRandomEvent NoHelpResultOne = new MyRandomEvent("NoHelpResultOne", true, 1, true, 1f, null, new Action(NoHelpResultResult1), false, null, default(ValueTuple<int, int>), 0f);

            Globals.NoHelp.Add(new RandomEventBase[]
            {
                NoHelpResultOne
            });


            // Camp candidate. It is gated on party morale of at least 50.
            MyRandomEvent AbandonedCamp = new MyRandomEvent("AbandonedCamp", true, 1, true, 1f, new Func<bool>(AbandonedCampOperatingConditions), new Action(AbandonedCampOperationHint), false, null, new ValueTuple<int, int>(10, 20), -0.1f);
            Globals.DailyEvents.Add(new RandomEventBase[]
            {
                AbandonedCamp
            });

            // Outcomes for probing the camp. They reuse the `Help` event name strings, but each is
            // bound to its own `ProbeResult` method. The floats run 0.5 for a morale loss, 0.3 for
            // 800 gold, 0.15 for 2000 gold and 0.05 for 5000 gold.
            MyRandomEvent ProbeResultOne = new MyRandomEvent("HelpResultOne", true, 1, true, 0.5f, null, new Action(ProbeResultResult1), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent ProbeResultTwo = new MyRandomEvent("HelpResultTwo", true, 1, true, 0.3f, null, new Action(ProbeResultResult2), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent ProbeResultThree = new MyRandomEvent("HelpResultThree", true, 1, true, 0.15f, null, new Action(ProbeResultResult3), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent ProbeResultFour = new MyRandomEvent("HelpResultFour", true, 1, true, 0.05f, null, new Action(ProbeResultResult4), false, null, default(ValueTuple<int, int>), 0f);

            Globals.Probe.Add(new RandomEventBase[]
            {
                ProbeResultOne,
                ProbeResultTwo,
                ProbeResultThree,
                ProbeResultFour
            });

            // Single outcome for leaving the camp alone.
            MyRandomEvent NoProbeResultOne = new MyRandomEvent("NoHelpResultOne", true, 1, true, 1f, null, new Action(NoProbeResultResult1), false, null, default(ValueTuple<int, int>), 0f);

            Globals.NoProbe.Add(new RandomEventBase[]
            {
                NoProbeResultOne
            });

            // Messenger candidate. It needs a clan tier above 1 and at least 500 gold, which
            // covers the largest cost among its outcomes.
            MyRandomEvent NobleMessenger = new MyRandomEvent("NobleMessenger", true, 1, true, 1f, new Func<bool>(NobleMessengerOperatingConditions), new Action(NobleMessengerOperationHint), false, null, new ValueTuple<int, int>(10, 20), -0.1f);
            Globals.DailyEvents.Add(new RandomEventBase[]
            {
                NobleMessenger
            });

            // Outcomes for dealing with the messenger. Floats 0.4, 0.3, 0.2 and 0.1 widen the
            // relation gain from one notable, to one clan member, to all notables, to all lords of
            // a clan.
            MyRandomEvent ManageResultOne = new MyRandomEvent("ManageResultOne", true, 1, true, 0.4f, null, new Action(ManageResultResult1), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent ManageResultTwo = new MyRandomEvent("ManageResultTwo", true, 1, true, 0.3f, null, new Action(ManageResultResult2), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent ManageResultThree = new MyRandomEvent("ManageResultThree", true, 1, true, 0.2f, null, new Action(ManageResultResult3), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent ManageResultFour = new MyRandomEvent("ManageResultFour", true, 1, true, 0.1f, null, new Action(ManageResultResult4), false, null, default(ValueTuple<int, int>), 0f);

            Globals.Manage.Add(new RandomEventBase[]
            {
                ManageResultOne,
                ManageResultTwo,
                ManageResultThree,
                ManageResultFour
            });

            // Single outcome for declining the messenger.
            MyRandomEvent NoManageResultOne = new MyRandomEvent("NoManageResultOne", true, 1, true, 1f, null, new Action(NoManageResultResult1), false, null, default(ValueTuple<int, int>), 0f);

            Globals.NoManage.Add(new RandomEventBase[]
            {
                NoManageResultOne
            });

            // Bard candidate. It needs at least 500 gold, which is the fee every reward outcome
            // deducts.
            MyRandomEvent Bard = new MyRandomEvent("Bard", true, 1, true, 1f, new Func<bool>(BardOperatingConditions), new Action(BardOperationHint), false, null, new ValueTuple<int, int>(10, 20), -0.1f);
            Globals.DailyEvents.Add(new RandomEventBase[]
            {
                Bard
            });

            // Outcomes for paying the bard. All cost 500 gold, with renown gains of +5, +10, +15
            // and +20 at floats 0.5, 0.3, 0.15 and 0.05.
            MyRandomEvent RewardResultOne = new MyRandomEvent("RewardResultOne", true, 1, true, 0.5f, null, new Action(RewardResultResult1), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent RewardResultTwo = new MyRandomEvent("RewardResultTwo", true, 1, true, 0.3f, null, new Action(RewardResultResult2), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent RewardResultThree = new MyRandomEvent("RewardResultThree", true, 1, true, 0.15f, null, new Action(RewardResultResult3), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent RewardResultFour = new MyRandomEvent("RewardResultFour", true, 1, true, 0.05f, null, new Action(RewardResultResult4), false, null, default(ValueTuple<int, int>), 0f);

            Globals.Reward.Add(new RandomEventBase[]
            {
                RewardResultOne,
                RewardResultTwo,
                RewardResultThree,
                RewardResultFour
            });

            // Outcomes for not paying the bard. Float 0.8 leads to nothing and 0.2 to a loss of 5
            // renown.
            MyRandomEvent NoRewardResultOne = new MyRandomEvent("NoRewardResultOne", true, 1, true, 0.8f, null, new Action(NoRewardResultResult1), false, null, default(ValueTuple<int, int>), 0f);
            MyRandomEvent NoRewardResultTwo = new MyRandomEvent("NoRewardResultTwo", true, 1, true, 0.2f, null, new Action(NoRewardResultResult2), false, null, default(ValueTuple<int, int>), 0f);

            Globals.NoReward.Add(new RandomEventBase[]
            {
                NoRewardResultOne,
                NoRewardResultTwo
            });
        }

        #region
        /// <summary>
        /// True only when the main party stands on a forest navigation face and the main hero is
        /// not held prisoner.
        /// </summary>
        public bool GameInTheForestOperatingConditions()
        {
            // Terrain is read from the navigation face under the party, so the result follows the
            // party's exact map position.
            if (Campaign.Current.MapSceneWrapper.GetFaceTerrainType(MobileParty.MainParty.CurrentNavigationFace) == TerrainType.Forest && !Hero.MainHero.IsPrisoner )
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Opens the hunt decision window. The first button is bound to `Globals.GoHunting` and the
        /// second to `Globals.NoGoHunting`, so a click hands control to one of those outcome
        /// containers.
        /// </summary>
        public void GameInTheForestOperationHint()
        {
            EventView myEvents = new EventView();
            // Fluent setters fill in the view, and the text comes from localized `GlobalText`
            // entries. Criticality is fixed at 1 for every window in this file.
            myEvents.SetVenue(GlobalText.GameInTheForestVenue.ToString())
                .SetTitle(GlobalText.Title.ToString())
                .SetEventTitle(GlobalText.GameInTheForestEventTitle.ToString())
                .SetEventDescribe(GlobalText.GameInTheForestEventDescribe.ToString())
                .SetCriticalityText(GlobalText.CriticalityText.ToString()).SetCriticality(1)
                .AddButtonEvent(Globals.GoHunting, GlobalText.GameInTheForestButtonEventOne.ToString())
                .AddButtonEvent(Globals.NoGoHunting, GlobalText.GameInTheForestButtonEventTwo.ToString())
                ;
            // The window is pushed as a global screen layer, so it sits on top of the current
            // screen.
            ScreenManager.AddGlobalLayer(new ZaltavoEventManager(myEvents), false);
        }

        /// <summary>
        /// Supplied as the forest candidate's "No" action. It has no effect.
        /// </summary>
        public void GameInTheForestOperationNo()
        {
        }

        /// <summary>
        /// Fills four bytes from the cryptographic generator and reads them as a
        /// little-endian-agnostic Int32. The result can be any int value, negative included.
        /// </summary>
        private static int GetRandomSeed()
        {
            byte[] array = new byte[4];
            new RNGCryptoServiceProvider().GetBytes(array);
            return BitConverter.ToInt32(array, 0);
        }

        /// <summary>
        /// Hunt outcome: adds 30 units of the "meat" item to the party inventory and announces it.
        /// </summary>
        public void GoHuntingResult1()
        {
            // Looks the item up by string id in the object manager. The same lookup is repeated
            // for the message text.
            MobileParty.MainParty.ItemRoster.AddToCounts(MBObjectManager.Instance.GetObject<ItemObject>("meat"), 30);

            TextObject _textOne = new TextObject("{=strRandomEvents1001}Get 30:", null);
            // Joins the localized prefix and the item's display name into one notice.
            MBInformationManager.AddQuickInformation(new TextObject(_textOne.ToString() + MBObjectManager.Instance.GetObject<ItemObject>("meat").Name, null), 0, null, "");
        }

        /// <summary>
        /// Hunt outcome that wounds one regular troop. It collects the indices of roster stacks
        /// that are neither heroes nor the player's character, then picks one at random. With an
        /// empty list it only reports that nothing came of the hunt.
        /// </summary>
        public void GoHuntingResult2()
        {
            var resultList = new List<int>();
            // The roster is fetched again on each access. The loop bound is taken from the same
            // call, so the indices stay valid as long as nothing changes during the scan.
            for (int i = 0; i < MobileParty.MainParty.MemberRoster.GetTroopRoster().Count; i++)
            {
                // Heroes and the player character are skipped, so only ordinary troop stacks can
                // be hurt.
                if (!MobileParty.MainParty.MemberRoster.GetTroopRoster()[i].Character.IsHero && (MobileParty.MainParty.MemberRoster.GetTroopRoster()[i].Character != CharacterObject.PlayerCharacter))
                {
                    resultList.Add(i);
                }
            }
            if (resultList.Count > 0)
            {
                // `Value` is an index into the troop roster, not a count.
                int Value = resultList.GetRandomElement();
                TextObject _textOne = new TextObject("{=strRandomEvents1002}is injured in the hunting.", null);
                // The troop name is read before the count changes, while the index still points at
                // the chosen stack.
                MBInformationManager.AddQuickInformation(new TextObject(((MobileParty.MainParty.MemberRoster.GetTroopRoster()[Value].Character.Name)?.ToString()) + _textOne.ToString(), null), 0, null, "");
                // Arguments are index, count change 0, wounded change +1, xp change 0, and removal
                // of depleted stacks. One troop in the chosen stack becomes wounded and the stack
                // size stays the same.
                MobileParty.MainParty.MemberRoster.AddToCountsAtIndex(Value, 0, 1, 0, true);
            }
            else
            {
                // Shown when the party holds no eligible regular troops.
                MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1003}Your man get nothing...", null), 0, null, "");
            }
        }

        /// <summary>
        /// Hunt outcome that kills one regular troop. Eligibility matches `GoHuntingResult2`:
        /// non-hero stacks other than the player character.
        /// </summary>
        public void GoHuntingResult3()
        {
            var resultList = new List<int>();
            for (int i = 0; i < MobileParty.MainParty.MemberRoster.GetTroopRoster().Count; i++)
            {
                if (!MobileParty.MainParty.MemberRoster.GetTroopRoster()[i].Character.IsHero && (MobileParty.MainParty.MemberRoster.GetTroopRoster()[i].Character != CharacterObject.PlayerCharacter))
                {
                    resultList.Add(i);
                }
            }
            if (resultList.Count > 0)
            {
                int Value = resultList.GetRandomElement();
                // The name is built before the removal. With a stack of 1, the count change below
                // empties the stack and removes it, so reading by index afterwards would no longer
                // hit the same stack.
                MBInformationManager.AddQuickInformation(new TextObject(((MobileParty.MainParty.MemberRoster.GetTroopRoster()[Value].Character.Name)?.ToString()) + new TextObject("{=strRandomEvents1004}died in the hunting.", null).ToString(), null), 0, null, "");
                // Count change -1, with depleted stacks removed. For example, a stack of 3 becomes
                // 2, and a stack of 1 disappears from the roster.
                MobileParty.MainParty.MemberRoster.AddToCountsAtIndex(Value, -1, 0, 0, true);
            }
            else
            {
                MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1003}Your man get nothing...", null), 0, null, "");
            }
        }

        /// <summary>
        /// Outcome for declining the hunt that takes 2 units from one random food stack holding at
        /// least 2. With no such stack it reports that nothing happened.
        /// </summary>
        public void NoGoHuntingResult1()
        {
            var resultList = new List<int>();
            for (int i = 0; i < MobileParty.MainParty.ItemRoster.Count; i++)
            {
                // The `Amount >= 2` filter guarantees that the -2 change below never drives a
                // stack below zero. For example, 2 grain becomes 0, while a stack of 1 is never
                // chosen.
                if (MobileParty.MainParty.ItemRoster[i].EquipmentElement.Item.IsFood && MobileParty.MainParty.ItemRoster[i].Amount >= 2)
                {
                    resultList.Add(i);
                }
            }
            if (resultList.Count > 0)
            {
                int Value = resultList.GetRandomElement();
                // The item name is read before the removal, because the index can stop pointing at
                // that stack once it reaches zero.
                MBInformationManager.AddQuickInformation(new TextObject(((MobileParty.MainParty.ItemRoster[Value].EquipmentElement.Item.Name)?.ToString()) + new TextObject("{=strRandomEvents1005}:reduce 2", null).ToString(), null), 0, null, "");
                // Removes by equipment element rather than by index, which affects every roster
                // entry with that same element.
                MobileParty.MainParty.ItemRoster.AddToCounts(MobileParty.MainParty.ItemRoster[Value].EquipmentElement, -2);
            }
            else
            {
                MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1006}Nothing happened", null), 0, null, "");
            }
        }

        /// <summary>
        /// Applies a flat -5 to the party's recent-events morale.
        /// </summary>
        public void NoGoHuntingResult2()
        {
            MobileParty.MainParty.RecentEventsMorale += -5f;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1007}Decrease 5 morale."), 0, null, "");
        }

        /// <summary>
        /// Outcome in which nothing changes except the notice.
        /// </summary>
        public void NoGoHuntingResult3()
        {
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1006}Nothing happened", null), 0, null, "");
        }

        #endregion

        #region
        /// <summary>
        /// True when the party holds more than 50 men in total and the hero is free. A party of
        /// exactly 50 does not qualify.
        /// </summary>
        public bool ArmyRiotOperatingConditions()
        {
            // `TotalManCount` counts every member, heroes and wounded included.
            if (MobileParty.MainParty.MemberRoster.TotalManCount > 50 && !Hero.MainHero.IsPrisoner)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Opens the riot window. Unlike the other windows, the first button leads to the "No"
        /// container (`NoMediation`) and the second to `Mediation`.
        /// </summary>
        public void ArmyRiotOperationHint()
        {
            EventView myEvents = new EventView();
            myEvents.SetVenue(GlobalText.ArmyRiotVenue.ToString())
                .SetTitle(GlobalText.Title.ToString())
                .SetEventTitle(GlobalText.ArmyRiotEventTitle.ToString())
                .SetEventDescribe(GlobalText.ArmyRiotEventDescribe.ToString())
                .SetCriticalityText(GlobalText.CriticalityText.ToString()).SetCriticality(1)
                .AddButtonEvent(Globals.NoMediation, GlobalText.ArmyRiotButtonEventOne.ToString())
                .AddButtonEvent(Globals.Mediation, GlobalText.ArmyRiotButtonEventTwo.ToString())
                ;
            // Shown as a global layer, like the other windows.
            ScreenManager.AddGlobalLayer(new ZaltavoEventManager(myEvents), false);
        }

        /// <summary>
        /// Riot outcome for not mediating that wounds one member of a random non-hero stack. The
        /// player character is not excluded here because it is a hero.
        /// </summary>
        public void NoMediationResult1()
        {
            var resultList = new List<int>();
            for (int i = 0; i < MobileParty.MainParty.MemberRoster.GetTroopRoster().Count; i++)
            {
                // Only `IsHero` is checked, unlike the hunt results, which also exclude the player
                // character explicitly.
                if (!MobileParty.MainParty.MemberRoster.GetTroopRoster()[i].Character.IsHero)
                {
                    resultList.Add(i);
                }
            }

            if (resultList.Count > 0)
            {
                // Default arguments leave the count as it is and add one wound to the chosen
                // stack.
                MobileParty.MainParty.MemberRoster.AddToCountsAtIndex(resultList.GetRandomElement(), 0, 1);
                MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1017}Some solders wounded is the argument.", null), 0, null, "");
            }
            else
            {
                MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1006}Nothing happened", null), 0, null, "");
            }
        }

        /// <summary>
        /// Riot outcome that kills one troop from a random non-hero stack, then wounds one more
        /// troop chosen by the roster itself.
        /// </summary>
        public void NoMediationResult2()
        {
            var resultList = new List<int>();
            for (int i = 0; i < MobileParty.MainParty.MemberRoster.GetTroopRoster().Count; i++)
            {
                if (!MobileParty.MainParty.MemberRoster.GetTroopRoster()[i].Character.IsHero)
                {
                    resultList.Add(i);
                }
            }

            if (resultList.Count > 0)
            {
                // Count -1 on the chosen stack. The second call below picks its own target, which
                // can be any stack.
                MobileParty.MainParty.MemberRoster.AddToCountsAtIndex(resultList.GetRandomElement(), -1);
                // Library call that wounds one troop selected at random across the roster.
                MobileParty.MainParty.MemberRoster.WoundNumberOfTroopsRandomly(1);
                MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1018}Some solders died and wounded is the argument.", null), 0, null, "");
            }
            else
            {
                MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1006}Nothing happened", null), 0, null, "");
            }
        }

        /// <summary>
        /// Riot outcome that upgrades one troop: it adds one unit of a random upgrade target,
        /// removes one of the original troop, and wounds one troop at random.
        /// </summary>
        public void NoMediationResult3()
        {
            var resultList = new List<int>();
            for (int i = 0; i < MobileParty.MainParty.MemberRoster.GetTroopRoster().Count; i++)
            {
                // Only non-hero stacks whose character has at least one upgrade target qualify, so
                // the random pick below always has a choice.
                if (!MobileParty.MainParty.MemberRoster.GetTroopRoster()[i].Character.IsHero && MobileParty.MainParty.MemberRoster.GetTroopRoster()[i].Character.UpgradeTargets != null && MobileParty.MainParty.MemberRoster.GetTroopRoster()[i].Character.UpgradeTargets.Count() > 0)
                {
                    resultList.Add(i);
                }
            }

            if (resultList.Count > 0)
            {
                int value = resultList.GetRandomElement();
                // The new troop is added before the old one is removed. The stack is then read
                // again by `value` and removed by character, so `value` must still point at the
                // original stack after the add.
                MobileParty.MainParty.MemberRoster.AddToCounts(MobileParty.MainParty.MemberRoster.GetTroopRoster()[value].Character.UpgradeTargets.ToList().GetRandomElement(), 1);
                // Removes one of the source character. For a stack of 1 the stack disappears.
                MobileParty.MainParty.MemberRoster.RemoveTroop(MobileParty.MainParty.MemberRoster.GetTroopRoster()[value].Character, 1);
                MobileParty.MainParty.MemberRoster.WoundNumberOfTroopsRandomly(1);
                MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1019}Some solders wounded is the argument, some are lucky to get more expeirence.", null), 0, null, "");
            }
            else
            {
                MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1006}Nothing happened", null), 0, null, "");
            }
        }

        /// <summary>
        /// Feast outcome that charges 10 gold per party member and raises morale by 5. For example,
        /// 60 men cost 600 gold.
        /// </summary>
        public void MediationResult1()
        {
            // The cost is computed from the total man count, which includes heroes and wounded.
            Hero.MainHero.Gold -= 10  * MobileParty.MainParty.MemberRoster.TotalManCount;
            MobileParty.MainParty.RecentEventsMorale += 5f;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1032}You invite the soldiers to have a big meal, the soldiers feel very happy.", null), 0, null, "");
        }

        /// <summary>
        /// Failed mediation: it wounds four random picks and kills one more among eligible stacks,
        /// then always applies -5 morale.
        /// </summary>
        public void MediationResult2()
        {
            var resultList = new List<int>();
            for (int i = 0; i < MobileParty.MainParty.MemberRoster.GetTroopRoster().Count; i++)
            {
                // The party-size test sits inside the loop. Below 50 men no stack is collected,
                // the casualty block is skipped, and only the morale loss applies. A stack
                // qualifies only if it still has an unwounded member.
                if (MobileParty.MainParty.MemberRoster.TotalManCount >= 50 && MobileParty.MainParty.MemberRoster.GetTroopRoster()[i].WoundedNumber != MobileParty.MainParty.MemberRoster.GetTroopRoster()[i].Number && !MobileParty.MainParty.MemberRoster.GetTroopRoster()[i].Character.IsHero)
                {
                    resultList.Add(i);
                }
            }

            if (resultList.Count > 0)
            {
                // The four picks are independent, so the same stack can receive more than one
                // wound.
                for (int i = 0; i < 4; i++)
                {
                    MobileParty.MainParty.MemberRoster.AddToCountsAtIndex(resultList.GetRandomElement(), 0, 1);
                }
                // One death is drawn from the same list built before the wounds were applied.
                MobileParty.MainParty.MemberRoster.AddToCountsAtIndex(resultList.GetRandomElement(), -1);
            }


            // The morale loss and the notice apply whether or not any casualties were made.
            MobileParty.MainParty.RecentEventsMorale += -5f;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1033}Not only did your speech not calm things down, but they made things worse.", null), 0, null, "");
        }

        /// <summary>
        /// Mediation outcome with no effect.
        /// </summary>
        public void MediationResult3()
        {
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1006}Nothing happened", null), 0, null, "");
        }

        #endregion

        #region
        /// <summary>
        /// True when the party has at least one free slot under its size limit, the hero holds at
        /// least 200 gold, and the hero is free. For example, a limit of 100 with 100 men fails.
        /// </summary>
        public bool LonelyWanderersOperatingConditions()
        {
            // The 200-gold minimum matches what `HelpResultResult1` deducts.
            if (MobileParty.MainParty.LimitedPartySize - MobileParty.MainParty.MemberRoster.TotalManCount > 0  && Hero.MainHero.Gold >= 200 && !Hero.MainHero.IsPrisoner)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Opens the wanderer window. The first button leads to `Help` and the second to `NoHelp`.
        /// </summary>
        public void LonelyWanderersOperationHint()
        {
            EventView myEvents = new EventView();
            myEvents.SetVenue(GlobalText.FieldVenue.ToString())
                .SetTitle(GlobalText.Title.ToString())
                .SetEventTitle(GlobalText.LonelyWanderersEventTitle.ToString())
                .SetEventDescribe(GlobalText.LonelyWanderersEventDescribe.ToString())
                .SetCriticalityText(GlobalText.CriticalityText.ToString()).SetCriticality(1)
                .AddButtonEvent(Globals.Help, GlobalText.LonelyWanderersButtonEventOne.ToString())
                .AddButtonEvent(Globals.NoHelp, GlobalText.LonelyWanderersButtonEventTwo.ToString());
            ScreenManager.AddGlobalLayer(new ZaltavoEventManager(myEvents), false);
        }

        /// <summary>
        /// Help outcome that only costs 200 gold. The candidate's condition ensures the hero had at
        /// least that much when it was checked.
        /// </summary>
        public void HelpResultResult1()
        {
            Hero.MainHero.Gold -= 200;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1025}You helped the lonely wanderer.", null), 0, null, "");
        }

        /// <summary>
        /// Help outcome that adds one basic troop of a randomly chosen bandit faction.
        /// </summary>
        public void HelpResultResult2()
        {
            // `BanditFactions` is materialized into a list so that a random element can be drawn.
            MobileParty.MainParty.MemberRoster.AddToCounts(Clan.BanditFactions.ToList().GetRandomElement().BasicTroop, 1);
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1026}Lonely wanderers joined your team.", null), 0, null, "");
        }

        public void HelpResultResult3()
        {
            // Adds one basic troop of the main hero's culture.
            MobileParty.MainParty.MemberRoster.AddToCounts(Hero.MainHero.Culture.BasicTroop, 1);
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1026}Lonely wanderers joined your team.", null), 0, null, "");
        }

        public void HelpResultResult4()
        {
            // Rarest help outcome: adds one elite basic troop of the hero's culture.
            MobileParty.MainParty.MemberRoster.AddToCounts(Hero.MainHero.Culture.EliteBasicTroop, 1);
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1026}Lonely wanderers joined your team.", null), 0, null, "");
        }

        /// <summary>
        /// Only outcome for refusing the wanderers. It has no effect besides the notice.
        /// </summary>
        public void NoHelpResultResult1()
        {
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1006}Nothing happened", null), 0, null, "");
        }

        #endregion

        #region
        /// <summary>
        /// True when party morale is at least 50 and the hero is free. Probing can cost 10 morale.
        /// </summary>
        public bool AbandonedCampOperatingConditions()
        {
            if (MobileParty.MainParty.Morale >= 50f && !Hero.MainHero.IsPrisoner)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Opens the camp window. The first button leads to `Probe` and the second to `NoProbe`.
        /// </summary>
        public void AbandonedCampOperationHint()
        {
            EventView myEvents = new EventView();
            myEvents.SetVenue(GlobalText.AbandonedCampVenue.ToString())
                .SetTitle(GlobalText.Title.ToString())
                .SetEventTitle(GlobalText.AbandonedCampEventTitle.ToString())
                .SetEventDescribe(GlobalText.AbandonedCampEventDescribe.ToString())
                .SetCriticalityText(GlobalText.CriticalityText.ToString()).SetCriticality(1)
                .AddButtonEvent(Globals.Probe, GlobalText.AbandonedCampButtonEventOne.ToString())
                .AddButtonEvent(Globals.NoProbe, GlobalText.AbandonedCampButtonEventTwo.ToString());
            ScreenManager.AddGlobalLayer(new ZaltavoEventManager(myEvents), false);
        }

        /// <summary>
        /// Probe outcome that costs 10 recent-events morale. It posts a quick notice and also a log
        /// message stating the loss.
        /// </summary>
        public void ProbeResultResult1()
        {
            MobileParty.MainParty.RecentEventsMorale += -10f;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1008}You spend a few time, end up with nothing.", null), 0, null, "");

            TextObject temp = new TextObject("{=strRandomEvents1009}Your party lost 10 morale.");
            // Writes a separate message line in addition to the quick notice above.
            TaleWorlds.Library.InformationManager.DisplayMessage(new TaleWorlds.Library.InformationMessage(temp.ToString()));
        }

        /// <summary>
        /// Probe outcomes 2 to 4 follow one pattern: add gold (800, 2000 or 5000), show a treasure
        /// notice, and log the amount.
        /// </summary>
        public void ProbeResultResult2()
        {
            Hero.MainHero.Gold += 800;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1010}Get a Treasure", null), 0, null, "");

            TextObject temp = new TextObject("{=strRandomEvents1011}You earned 800 dinars.", null);
            TaleWorlds.Library.InformationManager.DisplayMessage(new TaleWorlds.Library.InformationMessage(temp.ToString()));
        }

        public void ProbeResultResult3()
        {
            Hero.MainHero.Gold += 2000;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1010}Get a Treasure", null), 0, null, "");

            TextObject temp = new TextObject("{=strRandomEvents1012}You earned 2000 dinars.", null);
            TaleWorlds.Library.InformationManager.DisplayMessage(new TaleWorlds.Library.InformationMessage(temp.ToString()));
        }

        /// <summary>
        /// Largest gold outcome, at the smallest float of the probe group (0.05).
        /// </summary>
        public void ProbeResultResult4()
        {
            Hero.MainHero.Gold += 5000;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1010}Get a Treasure", null), 0, null, "");

            TextObject temp = new TextObject("{=strRandomEvents1013}You earned 5000 dinars.", null);
            TaleWorlds.Library.InformationManager.DisplayMessage(new TaleWorlds.Library.InformationMessage(temp.ToString()));
        }

        public void NoProbeResultResult1()
        {
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1006}Nothing happened", null), 0, null, "");
        }
        #endregion

        #region
        /// <summary>
        /// True when the clan tier is above 1, the hero has at least 500 gold, and the hero is
        /// free. The gold floor covers the 300 and 500 costs of the outcomes.
        /// </summary>
        public bool NobleMessengerOperatingConditions()
        {
            // Reads `Hero.MainHero.Clan` directly, without a separate check on the clan.
            if (Hero.MainHero.Clan.Tier > 1 && Hero.MainHero.Gold >= 500 && !Hero.MainHero.IsPrisoner)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Opens the messenger window. The first button leads to `Manage` and the second to
        /// `NoManage`.
        /// </summary>
        public void NobleMessengerOperationHint()
        {
            EventView myEvents = new EventView();
            myEvents.SetVenue(GlobalText.FieldVenue.ToString())
                .SetTitle(GlobalText.Title.ToString())
                .SetEventTitle(GlobalText.NobleMessengerEventTitle.ToString())
                .SetEventDescribe(GlobalText.NobleMessengerEventDescribe.ToString())
                .SetCriticalityText(GlobalText.CriticalityText.ToString()).SetCriticality(1)
                .AddButtonEvent(Globals.Manage, GlobalText.NobleMessengerButtonEventOne.ToString())
                .AddButtonEvent(Globals.NoManage, GlobalText.NobleMessengerButtonEventTwo.ToString());
            ScreenManager.AddGlobalLayer(new ZaltavoEventManager(myEvents), false);
        }

        /// <summary>
        /// Pays 300 gold and raises relation by 3 with one random notable of the nearest village,
        /// then names the village and the notable.
        /// </summary>
        public void ManageResultResult1()
        {
            Hero.MainHero.Gold -= 300;
            // Searches for the nearest settlement to the main party that is a village.
            Settlement center = SettlementHelper.FindNearestSettlement(p => p != null && p.IsVillage, MobileParty.MainParty);
            // The relation change is applied to whichever notable the random pick returns.
            Hero hero = center.Notables.GetRandomElement();
            // The relation is set to its current value plus 3, truncated to int. For example, 12
            // becomes 15.
            hero.SetPersonalRelation(Hero.MainHero, (int)hero.GetRelationWithPlayer() + 3);
            TextObject _textOne = new TextObject("{=strRandomEvents1020}You get:", null);
            TextObject _textTwo = new TextObject("{=strRandomEvents1021} ", null);
            TextObject _textThree = new TextObject("{=strRandomEvents1022}favors.", null);
            MBInformationManager.AddQuickInformation(new TextObject(_textOne.ToString() + center.Name?.ToString() + _textTwo.ToString() + hero.Name.ToString()+ _textThree.ToString(), null), 0, null, "");
        }

        /// <summary>
        /// Pays 300 gold and raises relation by 3 with one random hero of the clan that owns the
        /// nearest settlement.
        /// </summary>
        public void ManageResultResult2()
        {
            Hero.MainHero.Gold -= 300;
            // The predicate accepts only settlements whose owner clan has at least one hero, so
            // the random pick below draws from a non-empty list.
            Settlement center = SettlementHelper.FindNearestSettlement(p => p != null && p.OwnerClan != null && p.OwnerClan.Heroes.Any(), MobileParty.MainParty);
            Hero hero = center.OwnerClan.Heroes.ToList().GetRandomElement();
            hero.SetPersonalRelation(Hero.MainHero, (int)hero.GetRelationWithPlayer() + 3);
            TextObject _textOne = new TextObject("{=strRandomEvents1020}You get:", null);
            TextObject _textTwo = new TextObject("{=strRandomEvents1022}favors", null);
            MBInformationManager.AddQuickInformation(new TextObject(_textOne.ToString() + hero.Name.ToString() + _textTwo.ToString(), null), 0, null, "");
        }

        /// <summary>
        /// Pays 500 gold and raises relation by 3 with every notable of the nearest village.
        /// </summary>
        public void ManageResultResult3()
        {
            Hero.MainHero.Gold -= 500;
            Settlement center = SettlementHelper.FindNearestSettlement(p => p != null && p.IsVillage, MobileParty.MainParty);
            // Each notable's own current relation gets +3, so the notables keep their differences.
            // For example, 0 and 20 become 3 and 23.
            foreach (var item in center.Notables)
            {
                item.SetPersonalRelation(Hero.MainHero, (int)item.GetRelationWithPlayer() + 3);
            }
            TextObject _textOne = new TextObject("{=strRandomEvents1020}You get:", null);
            TextObject _textTwo = new TextObject("{=strRandomEvents1023}all notables favors.", null);
            MBInformationManager.AddQuickInformation(new TextObject(_textOne.ToString() + center.Name?.ToString() + _textTwo.ToString(), null), 0, null, "");
        }

        /// <summary>
        /// Pays 500 gold and raises relation by 3 with every hero of the clan of the nearest
        /// village's owner.
        /// </summary>
        public void ManageResultResult4()
        {
            Hero.MainHero.Gold -= 500;
            Settlement center = SettlementHelper.FindNearestSettlement(p => p != null && p.IsVillage, MobileParty.MainParty);
            // The clan is reached through `center.Owner.Clan`, the owner hero's clan, not through
            // `OwnerClan` as in `ManageResultResult2`.
            foreach (var item in center.Owner.Clan.Heroes)
            {
                item.SetPersonalRelation(Hero.MainHero, (int)item.GetRelationWithPlayer() + 3);
            }
            TextObject _textOne = new TextObject("{=strRandomEvents1020}You get:", null);
            TextObject _textTwo = new TextObject("{=strRandomEvents1024}all lord favors.", null);
            MBInformationManager.AddQuickInformation(new TextObject(_textOne.ToString() + center.Owner.Clan?.ToString() + _textTwo.ToString(), null), 0, null, "");
        }

        public void NoManageResultResult1()
        {
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1006}Nothing happened", null), 0, null, "");
        }
        #endregion

        #region
        /// <summary>
        /// Opens the bard window. The first button leads to `Reward` and the second to `NoReward`.
        /// </summary>
        public void BardOperationHint()
        {
            EventView myEvents = new EventView();
            myEvents.SetVenue(GlobalText.FieldVenue.ToString())
                .SetTitle(GlobalText.Title.ToString())
                .SetEventTitle(GlobalText.BardEventTitle.ToString())
                .SetEventDescribe(GlobalText.BardEventDescribe.ToString())
                .SetCriticalityText(GlobalText.CriticalityText.ToString()).SetCriticality(1)
                .AddButtonEvent(Globals.Reward, GlobalText.BardButtonEventOne.ToString())
                .AddButtonEvent(Globals.NoReward, GlobalText.BardButtonEventTwo.ToString());
            ScreenManager.AddGlobalLayer(new ZaltavoEventManager(myEvents), false);
        }

        /// <summary>
        /// True when the hero has at least 500 gold and is free, which covers the 500-gold fee of
        /// every reward outcome.
        /// </summary>
        public bool BardOperatingConditions()
        {
            if (Hero.MainHero.Gold >= 500 && !Hero.MainHero.IsPrisoner)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Reward outcomes 1 to 4 all deduct 500 gold and add renown to the clan (+5, +10, +15 or
        /// +20). The larger gains come with the smaller floats.
        /// </summary>
        public void RewardResultResult1()
        {
            Hero.MainHero.Gold -= 500;
            // Renown is added to the hero's clan, not to the hero.
            Hero.MainHero.Clan.Renown += 5f;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1027}The story about you is spreading around. (clan renown +5)", null), 0, null, "");
        }

        public void RewardResultResult2()
        {
            Hero.MainHero.Gold -= 500;
            Hero.MainHero.Clan.Renown += 10f;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1028}The children in the village hum your story intentionally or unintentionally. (clan renown +10)", null), 0, null, "");
        }

        public void RewardResultResult3()
        {
            Hero.MainHero.Gold -= 500;
            Hero.MainHero.Clan.Renown += 15f;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1029}I don't know how far away from home, but I can still hear familiar songs. (clan renown +15)", null), 0, null, "");
        }

        public void RewardResultResult4()
        {
            Hero.MainHero.Gold -= 500;
            Hero.MainHero.Clan.Renown += 20f;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1030}Occasionally, I will go to the pub, order a pot of wine, come to several stacks of dishes, and listen to others tell their own stories. (clan renown +20)", null), 0, null, "");
        }

        public void NoRewardResultResult1()
        {
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1006}Nothing happened", null), 0, null, "");
        }

        /// <summary>
        /// Turning the bard away can cost 5 clan renown, at a float of 0.2.
        /// </summary>
        public void NoRewardResultResult2()
        {
            Hero.MainHero.Clan.Renown -= 5f;
            MBInformationManager.AddQuickInformation(new TextObject("{=strRandomEvents1031}Why does it feel like someone has been looking at me recently? (clan renown -5)", null), 0, null, "");
        }
        #endregion

        #region
        /// <summary>
        /// Daily tick handler that runs the shared daily container. The candidate conditions and
        /// hint windows above are reached only through this call.
        /// </summary>
        public void DailyTickEvents()
        {
            Globals.DailyEvents.Run();
        }
        #endregion
        /// <summary>
        /// Subscribed to session launch alongside `Initialization`. Its body is empty, so the call
        /// changes nothing.
        /// </summary>
        private void MenuItems(CampaignGameStarter campaignGameSystemStarter)
        {

        }
    }
}
