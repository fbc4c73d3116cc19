// Part 002 (PetSystem): each job through the module as the example starts it, the pet screen opened by its U key.
using System.Linq;
using PetSystem.Behaviour;
using PetSystem.PetManagment;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.CampaignBehaviors;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Core;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.GauntletUI.Data;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ScreenSystem;
using Xunit;

namespace Tests
{
    public class PetSystemTests
    {
        /// <summary>
        /// Host.NewCampaign does not clear the pet screen's layer or the static PlayerPet, so both
        /// are cleared here. With PlayerPet null, the next U press creates a fresh level 1 "Dog",
        /// as the first test checks.
        /// </summary>
        private static Campaign NewCampaign()
        {
            Campaign campaign = Host.NewCampaignOnTheMap();
            PetMain.DeleteVMLayer();
            PetsData.PlayerPet = null;
            return campaign;
        }

        /// <summary>
        /// One press as the player makes it: U is held for a single 0.1 s application tick, then
        /// released and the input advanced a frame. Each call is one press and release, so
        /// consecutive calls open and shut the screen in turn.
        /// </summary>
        private static void PressU()
        {
            Input.Press(InputKey.U);
            Host.Module.ApplicationTick(0.1f);
            Input.Release(InputKey.U);
            Input.NextFrame();
        }

        /// <summary>
        /// The open pet movie on the top screen, or null when the screen is shut. The tests use
        /// null to mean the screen is closed.
        /// </summary>
        private static GauntletMovie Screen => ScreenManager.TopScreen.Layers.OfType<GauntletLayer>().SelectMany(l => l.Movies).FirstOrDefault(m => m.MovieName == "PetsManagement");
        /// <summary>
        /// Reads a view-model property by reflection, so the text checked is the text bound to the
        /// screen; for example, "PetName" gives "Pet:Dog".
        /// </summary>
        private static string Shown(string property) => (string)Screen.DataSource.GetType().GetProperty(property).GetValue(Screen.DataSource);
        private static bool Said(string text) => InformationManager.Messages.Any(m => m.Information.StartsWith(text));
        private static int Grain => MobileParty.MainParty.ItemRoster.GetItemNumber(DefaultItems.Grain);
        private static int Stamina => Campaign.Current.GetCampaignBehavior<CraftingCampaignBehavior>().GetHeroCraftingStamina(Hero.MainHero);
        /// <summary>
        /// Formats a need the way the screen shows it with two decimals: 58f gives "58.00/100".
        /// </summary>
        private static string Value(float v) => string.Format("{0:F}", v) + "/100";

        /// <summary>
        /// Opens the screen, which creates the pet on a fresh campaign, and overwrites the three
        /// needs so each test starts from known values. The screen is left open, so tests that let
        /// time pass press U again first.
        /// </summary>
        private static PetsData OpenWithPet(float hunger, float water, float mood)
        {
            PressU();
            PetsData pet = PetsData.PlayerPet;
            pet.PetHunger = hunger; pet.PetWater = water; pet.PetMood = mood;
            return pet;
        }

        /// <summary>
        /// Runs a screen command, then answers the confirmation or text box it raised, if one is
        /// pending; answer and text are ignored otherwise. Feed asks before acting, so answering
        /// false leaves grain and hunger as they were (see the rename test).
        /// </summary>
        private static void Click(string command, bool answer = true, string text = null)
        {
            Screen.ExecuteCommand(command);
            if (InformationManager.Inquiries.Count > 0) InformationManager.AnswerInquiry(answer, text);
        }

        /// <summary>
        /// Checks the toggle. The first press opens the screen with a single pet, the second closes
        /// it, and the third reopens the same pet object. The Close command shuts the screen
        /// without adding a pet, and during a field battle U opens nothing.
        /// </summary>
        [Fact]
        public void CampaignStartAddsThePetBehaviourAndUOpensAndClosesTheScreenWithItsOwnFirstPet()
        {
            Campaign campaign = NewCampaign();
            PetBehaiour behaviour = campaign.GetCampaignBehavior<PetBehaiour>();
            Assert.NotNull(behaviour);
            PressU();
            Assert.NotNull(Screen);
            Assert.Equal("Dog", PetsData.PlayerPet.Name);
            Assert.Equal(1, PetsData.PlayerPet.Level);
            Assert.Same(PetsData.PlayerPet, behaviour.NewPetsData.AllPets.Single());
            Assert.Equal("Pet:Dog", Shown("PetName"));
            Assert.Equal("dog", ((TaleWorlds.Core.ViewModelCollection.ItemCollectionElementViewModel)Screen.DataSource.GetType().GetProperty("ItemTableau").GetValue(Screen.DataSource)).StringId);
            PetsData pet = PetsData.PlayerPet;
            PressU();
            Assert.Null(Screen);
            PressU();
            Assert.Same(pet, PetsData.PlayerPet);
            Click("Close");
            Assert.Null(Screen);
            Assert.Single(behaviour.NewPetsData.AllPets);
            Mission battle = Example.World.StartFieldBattle(12f, 2);
            PressU();
            Assert.Null(Screen);
        }

        /// <summary>
        /// Decay is 0.1 per hour for each need. Ten hourly ticks take 100 to 99, and mood 0.05
        /// stops at 0 instead of going to -0.95. With mood 0 the base grade is 0; mood 81.1 decays
        /// to 81.0 in one hour and, with hunger and water near 99, the grade becomes 4.
        /// </summary>
        [Fact]
        public void HourlyDecayLowersEachNeedByATenthNeverBelowZeroAndRegrades()
        {
            Campaign campaign = NewCampaign();
            PetsData pet = OpenWithPet(100f, 100f, 0.05f);
            PressU();
            campaign.Tick(10);
            Assert.Equal(99f, pet.PetHunger, 3);
            Assert.Equal(99f, pet.PetWater, 3);
            Assert.Equal(0f, pet.PetMood);
            Assert.Equal(0, pet.PetBaseGrade);
            pet.PetMood = 81.1f;
            campaign.Tick(1);
            Assert.Equal(4, pet.PetBaseGrade);
        }

        /// <summary>
        /// The base grade follows the lowest need after one hour of decay: water 80.05 becomes
        /// 79.95 and gives 3, 59.95 gives 2, 39.95 gives 1 and 0.95 gives 0. For the train grade,
        /// training and relation both at 81 give 2, relation 60 drops it to 1, training 51 gives 1
        /// and 50 gives 0. Water at 19.95 gives 0 even with both at 90.
        /// </summary>
        [Fact]
        public void GradesFollowTheLowestNeedAndTrainingNeedsFedPet()
        {
            Campaign campaign = NewCampaign();
            PetsData pet = OpenWithPet(100f, 100f, 100f);
            PressU();
            foreach (var (need, grade) in new[] { (80.05f, 3), (60.05f, 2), (40.05f, 1), (1.05f, 0) })
            {
                pet.PetWater = need;
                campaign.Tick(1);
                Assert.Equal(grade, pet.PetBaseGrade);
            }
            pet.PetWater = 100f;
            foreach (var (training, fidelity, water, grade) in new[] { (81f, 81f, 100f, 2), (81f, 60f, 100f, 1), (51f, 90f, 100f, 1), (50f, 90f, 100f, 0), (90f, 90f, 20.05f, 0) })
            {
                pet.PetTraining = training; pet.PetFidelity = fidelity; pet.PetWater = water;
                campaign.Tick(1);
                Assert.Equal(grade, pet.PetTrainGrade);
            }
        }

        /// <summary>
        /// The asserted influence is cumulative. A day at full needs (about 97.6 after decay) adds
        /// 3. A day with every need at 0 posts the three warnings and takes 0.5 off that. Needs at
        /// 30, which fall to 27.6 by day's end, take 0.2 more. Once the clan has no kingdom, the
        /// day changes nothing.
        /// </summary>
        [Fact]
        public void DailyTickWarnsOfEmptyNeedsAndChangesInfluenceByGradeOnlyInAKingdom()
        {
            Campaign campaign = NewCampaign();
            PetsData pet = OpenWithPet(100f, 100f, 100f);
            PressU();
            float influence = Clan.PlayerClan.Influence;
            campaign.Tick(24);
            Assert.Equal(influence + 3f, Clan.PlayerClan.Influence, 3);
            pet.PetHunger = 0f; pet.PetWater = 0f; pet.PetMood = 0f;
            campaign.Tick(24);
            Assert.True(Said("Your pet is starving.") && Said("Your pet is thirsting.") && Said("Your pet is unhappy."));
            Assert.Equal(influence + 2.5f, Clan.PlayerClan.Influence, 3);
            pet.PetHunger = 30f; pet.PetWater = 30f; pet.PetMood = 30f;
            campaign.Tick(24);
            Assert.Equal(influence + 2.3f, Clan.PlayerClan.Influence, 3);
            Clan.PlayerClan.Kingdom = null;
            campaign.Tick(24);
            Assert.Equal(influence + 2.3f, Clan.PlayerClan.Influence, 3);
        }

        /// <summary>
        /// Turning auto care on posts "Auto feeding: on". After a day, needs of 40 have decayed to
        /// 37.6 (24 × 0.1). The daily care then feeds once for one grain (+8), waters once for 100
        /// gold (1000 to 900, +10) and pets once for 10 stamina (+7 to +8 mood).
        /// </summary>
        [Fact]
        public void AutoCareSwitchedOnInTheScreenFeedsWatersAndPetsDaily()
        {
            Campaign campaign = NewCampaign();
            MobileParty.MainParty.ItemRoster.AddToCounts(DefaultItems.Grain, 3);
            PetsData pet = OpenWithPet(40f, 40f, 40f);
            Click("AutoAdministrationMethod");
            Assert.Contains("Auto feeding: on", MBInformationManager.QuickInformations);
            Assert.True(pet.AutoAdministration2);
            PressU();
            campaign.Tick(24);
            Assert.Equal(2, Grain);
            Assert.Equal(900, Hero.MainHero.Gold);
            Assert.Equal(90, Stamina);
            Assert.Equal(37.6f + 8f, pet.PetHunger, 3);
            Assert.Equal(37.6f + 10f, pet.PetWater, 3);
            Assert.InRange(pet.PetMood, 37.6f + 7f - 0.001f, 37.6f + 8f + 0.001f);
        }

        /// <summary>
        /// With auto care off, a day only decays needs to 37.6 and spends nothing. Three clicks
        /// switch it on, off ("Auto feeding: off") and on again. Then, with no grain, 100 gold and
        /// 0 stamina, the daily care reports each lack and gives nothing: hunger is 40 − 48 × 0.1 =
        /// 35.2 and gold stays at 100.
        /// </summary>
        [Fact]
        public void AutoCareIsOffUntilSwitchedOnAndReportsEachLack()
        {
            Campaign campaign = NewCampaign();
            PetsData pet = OpenWithPet(40f, 40f, 40f);
            PressU();
            campaign.Tick(24);
            Assert.Equal(37.6f, pet.PetHunger, 3);
            Assert.Equal(1000, Hero.MainHero.Gold);
            PressU();
            Click("AutoAdministrationMethod");
            Click("AutoAdministrationMethod");
            Assert.Contains("Auto feeding: off", MBInformationManager.QuickInformations);
            Click("AutoAdministrationMethod");
            PressU();
            campaign.Tick(23);
            Hero.MainHero.Gold = 100;
            Campaign.Current.GetCampaignBehavior<CraftingCampaignBehavior>().SetHeroCraftingStamina(Hero.MainHero, 0);
            campaign.Tick(1);
            Assert.True(Said("Not enough grains!") && Said("Not enough dinars to feed your pet!") && Said("You don't have enough stamina to tend your pet."));
            Assert.Equal(35.2f, pet.PetHunger, 3);
            Assert.Equal(100, Hero.MainHero.Gold);
        }

        /// <summary>
        /// Manual care has the same costs and gains as the daily care: Feed gives +8 for one of the
        /// two grain, Drink +10 for 100 gold, and Fondle +7 to +8 for 10 stamina. PropertyChanges
        /// shows that a changed need is pushed to the view. Feed from 95 stops at 100, not 103.
        /// </summary>
        [Fact]
        public void FeedDrinkAndFondleTakeGrainGoldAndStaminaAndTheScreenShowsEachValueOnce()
        {
            NewCampaign();
            MobileParty.MainParty.ItemRoster.AddToCounts(DefaultItems.Grain, 2);
            PetsData pet = OpenWithPet(50f, 50f, 50f);
            Click("Feed");
            Click("Drink");
            Click("Fondle");
            Assert.Equal(1, Grain);
            Assert.Equal(58f, pet.PetHunger);
            Assert.Equal(900, Hero.MainHero.Gold);
            Assert.Equal(60f, pet.PetWater);
            Assert.Equal(90, Stamina);
            Assert.InRange(pet.PetMood, 57f, 58f);
            Assert.Equal("Pet:Dog", Shown("ItemName"));
            Assert.Equal("PetHunger:" + Value(58f), Shown("PetHunger"));
            Assert.Equal("PetWater:" + Value(60f), Shown("PetWater"));
            Assert.Equal("PetLevel:1/100", Shown("PetLevel"));
            Assert.Contains("PetHunger", Screen.PropertyChanges);
            pet.PetHunger = 95f;
            Click("Feed");
            Assert.Equal(100f, pet.PetHunger);
        }

        /// <summary>
        /// At 100, each of the five commands refuses with its own message. At 50, with no grain,
        /// 100 gold and 10 stamina, each is refused for lack of resources and no need, gold or
        /// stamina changes. So 100 gold and 10 stamina both fall short of what these commands
        /// require.
        /// </summary>
        [Fact]
        public void FullNeedsNeedNothingAndShortResourcesAreRefused()
        {
            NewCampaign();
            PetsData pet = OpenWithPet(100f, 100f, 100f);
            pet.PetFidelity = 100f; pet.PetTraining = 100f;
            foreach (string command in new[] { "Feed", "Drink", "Fondle", "Play", "Train" }) Click(command);
            Assert.True(Said("Your pet is well fed.") && Said("You may lead your pet to the water") && Said("Now your pet is very happy")
                && Said("You have already built a solid relation") && Said("Your pet has reached its full potential"));
            pet.PetHunger = 50f; pet.PetWater = 50f; pet.PetMood = 50f; pet.PetFidelity = 50f; pet.PetTraining = 50f;
            Hero.MainHero.Gold = 100;
            Campaign.Current.GetCampaignBehavior<CraftingCampaignBehavior>().SetHeroCraftingStamina(Hero.MainHero, 10);
            foreach (string command in new[] { "Feed", "Drink", "Fondle", "Play", "Train" }) Click(command);
            Assert.True(Said("Not enough grains!") && Said("Not enough dinars to feed your pet!") && Said("Not enough stamina to pet your pet.")
                && Said("Not enough dinars to buy toys") && Said("You don't have enough stamina or dinars to train your pet."));
            Assert.Equal(new[] { 50f, 50f, 50f, 50f, 50f }, new[] { pet.PetHunger, pet.PetWater, pet.PetMood, pet.PetFidelity, pet.PetTraining });
            Assert.Equal(100, Hero.MainHero.Gold);
            Assert.Equal(10, Stamina);
        }

        /// <summary>
        /// Play adds 4 to 5 relation and Train adds 4 training; together they cost 2000 gold and 10
        /// stamina. When a step brings both relation and training to 100 (99 plus Play, or 97 plus
        /// Train at relation 100), the pet levels up and both reset to 0. Otherwise relation stops
        /// at 100 (98 plus Play). At level 10 the same step only says "Maxium level reached." and
        /// the level stays.
        /// </summary>
        [Fact]
        public void PlayAndTrainRaiseRelationAndTrainingAndLevelUpToTen()
        {
            NewCampaign();
            Hero.MainHero.Gold = 10000;
            PetsData pet = OpenWithPet(100f, 100f, 100f);
            pet.PetFidelity = 50f; pet.PetTraining = 50f;
            Click("Play");
            Assert.InRange(pet.PetFidelity, 54f, 55f);
            Click("Train");
            Assert.Equal(54f, pet.PetTraining);
            Assert.Equal(8000, Hero.MainHero.Gold);
            Assert.Equal(90, Stamina);
            pet.PetFidelity = 99f; pet.PetTraining = 100f;
            Click("Play");
            Assert.True(Said("Pet Upgraded!"));
            Assert.Equal((2, 0f, 0f), (pet.Level, pet.PetFidelity, pet.PetTraining));
            Assert.Equal("PetLevel:2/100", Shown("PetLevel"));
            pet.PetFidelity = 100f; pet.PetTraining = 97f;
            Click("Train");
            Assert.Equal((3, 0f, 0f), (pet.Level, pet.PetFidelity, pet.PetTraining));
            pet.PetFidelity = 98f; pet.PetTraining = 50f;
            Click("Play");
            Assert.Equal(100f, pet.PetFidelity);
            pet.Level = 10; pet.PetFidelity = 99f; pet.PetTraining = 100f;
            Click("Play");
            Assert.True(Said("Maxium level reached."));
            Assert.Equal(10, pet.Level);
        }

        /// <summary>
        /// The rename box takes the answer's text ("Rex"), and a refused box keeps the name. A
        /// refused Feed takes no grain and feeds nothing. Opening and closing the hint, then Close,
        /// leaves no screen.
        /// </summary>
        [Fact]
        public void RenameHintAndCancelWork()
        {
            NewCampaign();
            PetsData pet = OpenWithPet(50f, 50f, 50f);
            Click("ExecuteChangePetName", true, "Rex");
            Assert.Equal("Rex", pet.Name);
            Assert.Equal("Pet:Rex", Shown("PetName"));
            Click("ExecuteChangePetName", false);
            Assert.Equal("Rex", pet.Name);
            MobileParty.MainParty.ItemRoster.AddToCounts(DefaultItems.Grain, 1);
            Click("Feed", false);
            Assert.Equal((50f, 1), (pet.PetHunger, Grain));
            Click("ShowPetInformation");
            Click("ExecuteEndHint");
            Click("Close");
            Assert.Null(Screen);
        }

        /// <summary>
        /// PlayerPet is nulled before loading, so the asserted name, level, needs, relation,
        /// auto-care flag and "dog" item must all come from the save. After the load, a rename
        /// shows both in PlayerPet and in the behaviour's single pet.
        /// </summary>
        [Fact]
        public void SaveAndLoadKeepThePetAndItsValues()
        {
            NewCampaign();
            PetsData pet = OpenWithPet(42f, 43f, 44f);
            Click("ExecuteChangePetName", true, "Rex");
            Click("AutoAdministrationMethod");
            pet.Level = 3; pet.PetFidelity = 12f;
            PressU();
            var save = Host.Module.SaveCampaign();
            PetsData.PlayerPet = null;
            Campaign loaded = Host.Module.LoadCampaign(save);
            PetsData back = PetsData.PlayerPet;
            Assert.Equal(("Rex", 3, 42f, 43f, 44f, 12f, true), (back.Name, back.Level, back.PetHunger, back.PetWater, back.PetMood, back.PetFidelity, back.AutoAdministration2));
            Assert.Equal("dog", back.PetItemObject.StringId);
            PressU();
            Assert.Equal("Pet:Rex", Shown("PetName"));
            Click("ExecuteChangePetName", true, "Max");
            Assert.Equal(("Max", "Max"), (PetsData.PlayerPet.Name, loaded.GetCampaignBehavior<PetBehaiour>().NewPetsData.AllPets.Single().Name));
            PressU();
        }
    }
}
