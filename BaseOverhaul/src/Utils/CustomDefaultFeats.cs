/*
 * Builds forty culture feat objects, five for each of eight cultures, and makes them reachable
 * through static properties. Constructing the shared Instance runs RegisterAll. RegisterAll first
 * registers every feat id with the current game's object manager through Create and stores the
 * returned objects in private fields. It then calls InitializeAll to give each object its name,
 * description text, effect value, positive flag and addition type. The nested Cultural class only
 * reads those fields through Instance, so reading any Cultural property forces the whole
 * registration to have happened, and Game.Current with its object manager must already exist when
 * the type is first used.
 */
using TaleWorlds.CampaignSystem.CharacterDevelopment;
using TaleWorlds.Core;

namespace BaseOverhaul.Utils
{
    /// <summary>
    /// Derives from the game's DefaultCulturalFeats, so the base constructor runs before this
    /// class's constructor calls RegisterAll.
    /// </summary>
    public class CustomDefaultFeats : DefaultCulturalFeats
    {
        /// <summary>
        /// Every culture has the same five slots in the same order: three positive, then two
        /// negative. Each field stays null until RegisterAll assigns it. Each is assigned exactly
        /// once there and then initialized by InitializeAll, and outside code reaches these fields
        /// only through the Cultural properties.
        /// </summary>
        private FeatObject _CustomcultureAseraiPositiveFeatOne;
        private FeatObject _CustomcultureAseraiPositiveFeatTwo;
        private FeatObject _CustomcultureAseraiPositiveFeatThree;
        private FeatObject _CustomcultureAseraiNegativeFeat;
        private FeatObject _CustomcultureAseraiNegativeFeatTwo;
        private FeatObject _CustomcultureBattaniaPositiveFeatOne;
        private FeatObject _CustomcultureBattaniaPositiveFeatTwo;
        private FeatObject _CustomcultureBattaniaPositiveFeatThree;
        private FeatObject _CustomcultureBattaniaNegativeFeat;
        private FeatObject _CustomcultureBattaniaNegativeFeatTwo;
        private FeatObject _CustomcultureEmpirePositiveFeatOne;
        private FeatObject _CustomcultureEmpirePositiveFeatTwo;
        private FeatObject _CustomcultureEmpirePositiveFeatThree;
        private FeatObject _CustomcultureEmpireNegativeFeat;
        private FeatObject _CustomcultureEmpireNegativeFeatTwo;
        private FeatObject _CustomcultureKhuzaitPositiveFeatOne;
        private FeatObject _CustomcultureKhuzaitPositiveFeatTwo;
        private FeatObject _CustomcultureKhuzaitPositiveFeatThree;
        private FeatObject _CustomcultureKhuzaitNegativeFeat;
        private FeatObject _CustomcultureKhuzaitNegativeFeatTwo;
        private FeatObject _CustomcultureSturgiaPositiveFeatOne;
        private FeatObject _CustomcultureSturgiaPositiveFeatTwo;
        private FeatObject _CustomcultureSturgiaPositiveFeatThree;
        private FeatObject _CustomcultureSturgiaNegativeFeat;
        private FeatObject _CustomcultureSturgiaNegativeFeatTwo;
        private FeatObject _CustomcultureVlandiaPositiveFeatOne;
        private FeatObject _CustomcultureVlandiaPositiveFeatTwo;
        private FeatObject _CustomcultureVlandiaPositiveFeatThree;
        private FeatObject _CustomcultureVlandiaNegativeFeat;
        private FeatObject _CustomcultureVlandiaNegativeFeatTwo;
        private FeatObject _CustomcultureLomocaPositiveFeatOne;
        private FeatObject _CustomcultureLomocaPositiveFeatTwo;
        private FeatObject _CustomcultureLomocaPositiveFeatThree;

        /// <summary>
        /// Lomoca and Yarian follow the same five-slot pattern as the six cultures above: an
        /// unnumbered first negative slot, then a "Two" slot.
        /// </summary>
        private FeatObject _CustomcultureLomocaNegativeFeat;
        private FeatObject _CustomcultureLomocaNegativeFeatTwo;
        private FeatObject _CustomcultureYarianPositiveFeatOne;
        private FeatObject _CustomcultureYarianPositiveFeatTwo;
        private FeatObject _CustomcultureYarianPositiveFeatThree;
        private FeatObject _CustomcultureYarianNegativeFeat;
        private FeatObject _CustomcultureYarianNegativeFeatTwo;
        /// <summary>
        /// Set by a static field initializer, so the constructor and all forty registrations run at
        /// or before the first read of this field. If Game.Current is null at that moment, the
        /// constructor throws, the type initializer fails, and every later use of the type raises
        /// TypeInitializationException. The field is not readonly, and the Cultural getters read it
        /// again on every call.
        /// </summary>
        public static CustomDefaultFeats Instance = new CustomDefaultFeats();
        /// <summary>
        /// A read-only facade over the private fields. Each property is an expression-bodied
        /// getter, so nothing is cached here and every read goes through whatever object Instance
        /// holds at that moment. Property names differ from field names. For example,
        /// CustomAseraiTraderFeat returns _CustomcultureAseraiPositiveFeatOne, the object
        /// registered under the id "CustomAseraiPositiveFeatOne".
        /// </summary>
        public static class Cultural
        {
            // Aserai
            public static FeatObject CustomAseraiTraderFeat =>
                CustomDefaultFeats.Instance._CustomcultureAseraiPositiveFeatOne;

            public static FeatObject CustomAseraiDesertFeat =>
               CustomDefaultFeats.Instance._CustomcultureAseraiPositiveFeatTwo;

            public static FeatObject CustomAseraiPostiveFeatThree =>
               CustomDefaultFeats.Instance._CustomcultureAseraiPositiveFeatThree;

            /// <summary>
            /// Negative slot one is exposed under a descriptive name, while slot two keeps the
            /// plain "NegativeFeatTwo" naming; the mapping to fields is always by slot position.
            /// </summary>
            public static FeatObject CustomAseraiNegativeWageFeat =>
                CustomDefaultFeats.Instance._CustomcultureAseraiNegativeFeat;

            public static FeatObject CustomAseraiNegativeFeatTwo =>
                CustomDefaultFeats.Instance._CustomcultureAseraiNegativeFeatTwo;

            // Battania

            public static FeatObject CustomBattanianForestFeat =>
                CustomDefaultFeats.Instance._CustomcultureBattaniaPositiveFeatOne;

            /// <summary>
            /// The Battanian properties map slot by slot just like the Aserai ones: Forest is
            /// positive slot one, Militia is slot two, and NegativeConstruction is the first
            /// negative slot.
            /// </summary>
            public static FeatObject CustomBattanianMilitiaFeat =>
                CustomDefaultFeats.Instance._CustomcultureBattaniaPositiveFeatTwo;

            public static FeatObject CustomBattanianPositiveFeatThree =>
                CustomDefaultFeats.Instance._CustomcultureBattaniaPositiveFeatThree;

            public static FeatObject CustomBattanianNegativeConstructionFeat =>
                CustomDefaultFeats.Instance._CustomcultureBattaniaNegativeFeat;

            public static FeatObject CustomBattanianNegativeFeatTwo =>
               CustomDefaultFeats.Instance._CustomcultureBattaniaNegativeFeatTwo;

            //Empire

            public static FeatObject CustomEmpireWageFeat =>
               CustomDefaultFeats.Instance._CustomcultureEmpirePositiveFeatOne;

            public static FeatObject CustomEmpireArmyInfluenceFeat =>
                CustomDefaultFeats.Instance._CustomcultureEmpirePositiveFeatTwo;

            public static FeatObject CustomEmpirePositiveFeatThree =>
                CustomDefaultFeats.Instance._CustomcultureEmpirePositiveFeatThree;

            public static FeatObject CustomEmpireNegativeHearthFeat =>
                CustomDefaultFeats.Instance._CustomcultureEmpireNegativeFeat;

            public static FeatObject CustomEmpireNegativeFeatTwo =>
                CustomDefaultFeats.Instance._CustomcultureEmpireNegativeFeatTwo;
            //Khuzait

            public static FeatObject CustomKhuzaitRecruitUpgradeFeat =>
                CustomDefaultFeats.Instance._CustomcultureKhuzaitPositiveFeatOne;

            public static FeatObject CustomKhuzaitAnimalProductionFeat =>
              CustomDefaultFeats.Instance._CustomcultureKhuzaitPositiveFeatTwo;

            public static FeatObject CustomKhuzaitPositiveFeatThree =>
                CustomDefaultFeats.Instance._CustomcultureKhuzaitPositiveFeatThree;

            public static FeatObject CustomKhuzaitNegativeTaxFeat =>
             CustomDefaultFeats.Instance._CustomcultureKhuzaitNegativeFeat;

            public static FeatObject CustomKhuzaitNegativeFeatTwo =>
              CustomDefaultFeats.Instance._CustomcultureKhuzaitNegativeFeatTwo;

            //Sturgia
            public static FeatObject CustomSturgianRecruitUpgradeFeat =>
                CustomDefaultFeats.Instance._CustomcultureSturgiaPositiveFeatOne;

            public static FeatObject CustomSturgianArmyCohesionFeat =>
              CustomDefaultFeats.Instance._CustomcultureSturgiaPositiveFeatTwo;

            public static FeatObject CustomSturgianPositiveFeatThree =>
                CustomDefaultFeats.Instance._CustomcultureSturgiaPositiveFeatThree;

            public static FeatObject CustomSturgianNegativeDecisionPenaltyFeat =>
               CustomDefaultFeats.Instance._CustomcultureSturgiaNegativeFeat;

            public static FeatObject CustomSturgianNegativeFeatTwo =>
              CustomDefaultFeats.Instance._CustomcultureSturgiaNegativeFeatTwo;

            //Vlandia
            public static FeatObject CustomVlandianRenownMercenaryFeat =>
               CustomDefaultFeats.Instance._CustomcultureVlandiaPositiveFeatOne;

            public static FeatObject CustomVlandianCastleVillageProductionFeat =>
             CustomDefaultFeats.Instance._CustomcultureVlandiaPositiveFeatTwo;

            /// <summary>
            /// Vlandia's positive slot three and negative slot two carry the words "Castle" and
            /// "Influence" in their property names, but they still return the plain slot fields
            /// _CustomcultureVlandiaPositiveFeatThree and _CustomcultureVlandiaNegativeFeatTwo.
            /// </summary>
            public static FeatObject CustomVlandianCastlePositiveFeatThree =>
                CustomDefaultFeats.Instance._CustomcultureVlandiaPositiveFeatThree;

            public static FeatObject CustomVlandianNegativeInfluenceFeat =>
               CustomDefaultFeats.Instance._CustomcultureVlandiaNegativeFeat;

            public static FeatObject CustomVlandianNegativeInfluenceFeatTwo =>
             CustomDefaultFeats.Instance._CustomcultureVlandiaNegativeFeatTwo;

            //Lomoca
            public static FeatObject CustomLomocaWageFeat =>
               CustomDefaultFeats.Instance._CustomcultureLomocaPositiveFeatOne;

            /// <summary>
            /// Lomoca properties reuse the Empire naming pattern (Wage, ArmyInfluence,
            /// NegativeHearth), but every getter returns a Lomoca field. That is a distinct object
            /// registered under a different id from its Empire counterpart.
            /// </summary>
            public static FeatObject CustomLomocaArmyInfluenceFeat =>
             CustomDefaultFeats.Instance._CustomcultureLomocaPositiveFeatTwo;

            public static FeatObject CustomLomocaPositiveFeatThree =>
                CustomDefaultFeats.Instance._CustomcultureLomocaPositiveFeatThree;

            public static FeatObject CustomLomocaNegativeHearthFeat =>
               CustomDefaultFeats.Instance._CustomcultureLomocaNegativeFeat;

            public static FeatObject CustomLomocaNegativeFeatTwo =>
             CustomDefaultFeats.Instance._CustomcultureLomocaNegativeFeatTwo;
            //Yarian

            public static FeatObject CustomYarianForestFeat =>
                CustomDefaultFeats.Instance._CustomcultureYarianPositiveFeatOne;

            /// <summary>
            /// Yarian names mirror the Battanian ones (Forest, Militia, NegativeConstruction), yet
            /// they resolve to the Yarian fields. These are separate objects with their own ids,
            /// for example "CustomYarianPositiveFeatOne" rather than
            /// "CustomBattanianPositiveFeatOne".
            /// </summary>
            public static FeatObject CustomYarianMilitiaFeat =>
              CustomDefaultFeats.Instance._CustomcultureYarianPositiveFeatTwo;

            public static FeatObject CustomYarianPositiveFeatThree =>
                CustomDefaultFeats.Instance._CustomcultureYarianPositiveFeatThree;

            public static FeatObject CustomYarianNegativeConstructionFeat =>
               CustomDefaultFeats.Instance._CustomcultureYarianNegativeFeat;

            public static FeatObject CustomYarianNegativeFeatTwo =>
              CustomDefaultFeats.Instance._CustomcultureYarianNegativeFeatTwo;




        }

        /// <summary>
        /// Registration and initialization both run synchronously inside the constructor, so the
        /// object is fully set up before the static initializer assigns it to Instance.
        /// </summary>
        public CustomDefaultFeats()
        {
            RegisterAll();
        }


        /// <summary>
        /// Works in two phases. Every field is assigned first, and only then does InitializeAll
        /// run, because InitializeAll dereferences all forty fields and would throw
        /// NullReferenceException on any that were still null. Adding a feat therefore needs four
        /// things: a field, a Create call here, an Initialize call in InitializeAll and, if callers
        /// should reach it, a Cultural property.
        /// </summary>
        private void RegisterAll()
        {
            // The string passed to Create becomes the object's registered id. It is independent of
            // both the field name and the name text set later, and each of the forty calls uses a
            // different id.
            _CustomcultureAseraiPositiveFeatOne = Create("CustomAseraiPositiveFeatOne");
            _CustomcultureAseraiPositiveFeatTwo = Create("CustomAseraiPositiveFeatTwo");
            _CustomcultureAseraiPositiveFeatThree = Create("CustomAseraiPositiveFeatThree");
            _CustomcultureAseraiNegativeFeat = Create("CustomAseraiNegativeFeat");
            _CustomcultureAseraiNegativeFeatTwo = Create("CustomAseraiNegativeFeatTwo");

            // Battania ids use "CustomBattanian" while the fields say "Battania". The ids here are
            // what any lookup by string id has to match.
            _CustomcultureBattaniaPositiveFeatOne = Create("CustomBattanianPositiveFeatOne");
            _CustomcultureBattaniaPositiveFeatTwo = Create("CustomBattanianPositiveFeatTwo");
            _CustomcultureBattaniaPositiveFeatThree = Create("CustomBattanianPositiveFeatThree");
            _CustomcultureBattaniaNegativeFeat = Create("CustomBattanianNegativeFeat");
            _CustomcultureBattaniaNegativeFeatTwo = Create("CustomBattanianNegativeFeatTwo");

            // Empire ids keep the "Custom" prefix here, although the name strings given to these
            // same objects in InitializeAll leave it out.
            _CustomcultureEmpirePositiveFeatOne = Create("CustomEmpirePositiveFeatOne");
            _CustomcultureEmpirePositiveFeatTwo = Create("CustomEmpirePositiveFeatTwo");
            _CustomcultureEmpirePositiveFeatThree = Create("CustomEmpirePositiveFeatThree");
            _CustomcultureEmpireNegativeFeat = Create("CustomEmpireNegativeFeat");
            _CustomcultureEmpireNegativeFeatTwo = Create("CustomEmpireNegativeFeatTwo");

            _CustomcultureKhuzaitPositiveFeatOne = Create("CustomKhuzaitPositiveFeatOne");
            _CustomcultureKhuzaitPositiveFeatTwo = Create("CustomKhuzaitPositiveFeatTwo");
            _CustomcultureKhuzaitPositiveFeatThree = Create("CustomKhuzaitPositiveFeatThree");
            _CustomcultureKhuzaitNegativeFeat = Create("CustomKhuzaitNegativeFeat");
            _CustomcultureKhuzaitNegativeFeatTwo = Create("CustomKhuzaitNegativeFeatTwo");

            // Sturgia and Vlandia ids use the culture name itself ("CustomSturgia...",
            // "CustomVlandia..."), while their Cultural properties say "Sturgian" and "Vlandian".
            _CustomcultureSturgiaPositiveFeatOne = Create("CustomSturgiaPositiveFeatOne");
            _CustomcultureSturgiaPositiveFeatTwo = Create("CustomSturgiaPositiveFeatTwo");
            _CustomcultureSturgiaPositiveFeatThree = Create("CustomSturgiaPositiveFeatThree");
            _CustomcultureSturgiaNegativeFeat = Create("CustomSturgiaNegativeFeat");
            _CustomcultureSturgiaNegativeFeatTwo = Create("CustomSturgiaNegativeFeatTwo");

            _CustomcultureVlandiaPositiveFeatOne = Create("CustomVlandiaPositiveFeatOne");
            _CustomcultureVlandiaPositiveFeatTwo = Create("CustomVlandiaPositiveFeatTwo");
            _CustomcultureVlandiaPositiveFeatThree = Create("CustomVlandiaPositiveFeatThree");
            _CustomcultureVlandiaNegativeFeat = Create("CustomVlandiaNegativeFeat");
            _CustomcultureVlandiaNegativeFeatTwo = Create("CustomVlandiaNegativeFeatTwo");

            _CustomcultureLomocaPositiveFeatOne = Create("CustomLomocaPositiveFeatOne");
            _CustomcultureLomocaPositiveFeatTwo = Create("CustomLomocaPositiveFeatTwo");
            _CustomcultureLomocaPositiveFeatThree = Create("CustomLomocaPositiveFeatThree");
            _CustomcultureLomocaNegativeFeat = Create("CustomLomocaNegativeFeat");
            _CustomcultureLomocaNegativeFeatTwo = Create("CustomLomocaNegativeFeatTwo");

            _CustomcultureYarianPositiveFeatOne = Create("CustomYarianPositiveFeatOne");
            _CustomcultureYarianPositiveFeatTwo = Create("CustomYarianPositiveFeatTwo");
            _CustomcultureYarianPositiveFeatThree = Create("CustomYarianPositiveFeatThree");
            _CustomcultureYarianNegativeFeat = Create("CustomYarianNegativeFeat");
            _CustomcultureYarianNegativeFeatTwo = Create("CustomYarianNegativeFeatTwo");
            
            // Must stay last, since it relies on every assignment above having already run.
            InitializeAll();
        }

        /// <summary>
        /// Builds a bare FeatObject that carries only its id and hands it to the current game's
        /// object manager. The value returned by RegisterPresumedObject is what gets stored, so the
        /// fields hold the object manager's registered instance. Game.Current is read on every
        /// call, so all forty calls need an active game.
        /// </summary>
        private FeatObject Create(string stringId)
        {
            return Game.Current.ObjectManager.RegisterPresumedObject(new FeatObject(stringId));
        }

        /// <summary>
        /// Each Initialize call takes, in order, the name text, the description text, the effect
        /// value, the positive flag and the addition type, and all forty pass AddFactor. The
        /// numbers written inside a description are display text only, while the float is passed as
        /// a separate argument. Editing the percentage in a description therefore leaves the stored
        /// value unchanged, and the other way round.
        /// </summary>
        private void InitializeAll()
        {
            // Name strings all start with the same "{=!}" prefix. Descriptions instead carry a
            // numbered localization key, counting 001 to 040 in the same culture order as
            // RegisterAll, ahead of the default English text.
            _CustomcultureAseraiPositiveFeatOne.Initialize("{=!}CustomAseraiPositiveFeatOne", "{=strZaltavoCultureFeat001}Slave Empire: Prisoner in your party consume 50% less food and prisoner trade generate 10% more revenue.",
                0.5f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureAseraiPositiveFeatTwo.Initialize("{=!}CustomAseraiPositiveFeatTwo", "{=strZaltavoCultureFeat002}Desert Wanderer: No speed penalty in the desert and spotting distance +1 in deserts.",
              1f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureAseraiPositiveFeatThree.Initialize("{=!}CustomAseraiPositiveFeatThree", "{=strZaltavoCultureFeat003}Plutocracy: Party size +10.",
              10f, isPositive: true, FeatObject.AdditionType.AddFactor);

            // Negative slots pass isPositive false. The flag is an argument of its own and does
            // not follow the sign of the value: here it is 2f with false.
            _CustomcultureAseraiNegativeFeat.Initialize("{=!}CustomAseraiNegativeFeat", "{=strZaltavoCultureFeat004}Freedom Cry: Party morale -2.",
                2f, isPositive: false, FeatObject.AdditionType.AddFactor);
            _CustomcultureAseraiNegativeFeatTwo.Initialize("{=!}CustomAseraiNegativeFeatTwo", "{=strZaltavoCultureFeat005}The Great Desert: Clan influence -0.5 per day.",
               1f, isPositive: false, FeatObject.AdditionType.AddFactor);


            _CustomcultureBattaniaPositiveFeatOne.Initialize("{=!}CustomBattanianPositiveFeatOne", "{=strZaltavoCultureFeat006}Tribal Alliance: Clan influence -0.5 per day.",
                0.5f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureBattaniaPositiveFeatTwo.Initialize("{=!}CustomBattanianPositiveFeatTwo", "{=strZaltavoCultureFeat007}Master Of wild: Heal rate +2.",
               1f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureBattaniaPositiveFeatThree.Initialize("{=!}CustomBattanianPositiveFeatThree", "{=strZaltavoCultureFeat008}Unbreakable Army: Party morale +3, speed +0.1.",
              0.1f, isPositive: true, FeatObject.AdditionType.AddFactor);

            _CustomcultureBattaniaNegativeFeat.Initialize("{=!}CustomBattanianNegativeFeat", "{=strZaltavoCultureFeat009}Barbarous: Town prosperity growth rate -5%.",
                -0.05f, isPositive: false, FeatObject.AdditionType.AddFactor);
            _CustomcultureBattaniaNegativeFeatTwo.Initialize("{=!}CustomBattanianNegativeFeatTwo", "{=strZaltavoCultureFeat010}Reckless Charge: Spotting distance -1.",
               -0.1f, isPositive: false, FeatObject.AdditionType.AddFactor);

            // These Empire name strings leave out the "Custom" prefix that the matching ids in
            // RegisterAll use, so for these five objects the name text and the registered id
            // differ.
            _CustomcultureEmpirePositiveFeatOne.Initialize("{=!}EmpirePositiveFeatOne", "{=strZaltavoCultureFeat011}Fertile land: village hearths increase rate +1 and villages generate 10% more recurits.",
                -0.2f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureEmpirePositiveFeatTwo.Initialize("{=!}EmpirePositiveFeatTwo", "{=strZaltavoCultureFeat012}Agricultural Master: 10% production bonus to food in villages.",
                0.25f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureEmpirePositiveFeatThree.Initialize("{=!}EmpirePositiveFeatThree", "{=strZaltavoCultureFeat013}Will to defend: 5% less troop wage.",
                0.25f, isPositive: true, FeatObject.AdditionType.AddFactor);

            _CustomcultureEmpireNegativeFeat.Initialize("{=!}EmpireNegativeFeat", "{=strZaltavoCultureFeat014}Corrupt: Tax income -5%.",
                -0.2f, isPositive: false, FeatObject.AdditionType.AddFactor);
            _CustomcultureEmpireNegativeFeatTwo.Initialize("{=!}EmpireNegativeFeatTwo", "{=strZaltavoCultureFeat015}Separation Factions: Armies cohesion increase cost -10%.",
               -0.2f, isPositive: false, FeatObject.AdditionType.AddFactor);


            // The value and the flag need not share a sign. This positive feat passes -0.1f with
            // isPositive true, so the value's sign and the flag carry separate information.
            _CustomcultureKhuzaitPositiveFeatOne.Initialize("{=!}CustomKhuzaitPositiveFeatOne", "{=strZaltavoCultureFeat016}Spirit Of Nomad: Recruiting and upgrading mounted troops are 10% cheaper.",
                -0.1f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureKhuzaitPositiveFeatTwo.Initialize("{=!}CustomKhuzaitPositiveFeatTwo", "{=strZaltavoCultureFeat017}Horse whispers: Party speed +0.15.",
                0.15f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureKhuzaitPositiveFeatThree.Initialize("{=!}CustomKhuzaitPositiveFeatThree", "{=strZaltavoCultureFeat018}Seasoned warriors: Troop daily experience +2.",
                0.25f, isPositive: true, FeatObject.AdditionType.AddFactor);

            _CustomcultureKhuzaitNegativeFeat.Initialize("{=!}CustomKhuzaitNegativeFeat", "{=strZaltavoCultureFeat019}Fragile Fortifications: Town security -1 per day.",
                -0.2f, isPositive: false, FeatObject.AdditionType.AddFactor);
            _CustomcultureKhuzaitNegativeFeatTwo.Initialize("{=!}CustomKhuzaitNegativeFeatTwo", "{=strZaltavoCultureFeat020}Agressor: 20% slower on town construction, 10% less tax income from towns.",
               -0.2f, isPositive: false, FeatObject.AdditionType.AddFactor);


            // A FeatObject holds a single effect value, so of the several numbers in this text
            // only 2f is stored on the object.
            _CustomcultureSturgiaPositiveFeatOne.Initialize("{=!}CustomSturgiaPositiveFeatOne", "{=strZaltavoCultureFeat021}Land Of Forst: Party morale +2, spotting distance +1, heal rate +0.5 in winter. party speed +0.05 on snow.",
                2f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureSturgiaPositiveFeatTwo.Initialize("{=!}CustomSturgiaPositiveFeatTwo", "{=strZaltavoCultureFeat022}Taiga Hunters: Archer recruit and upgrade cost -10%",
                -0.1f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureSturgiaPositiveFeatThree.Initialize("{=!}CustomSturgiaPositiveFeatThree", "{=strZaltavoCultureFeat023}Marauder: Gain 5% more money from battle loot and looting villages.",
                0.5f, isPositive: true, FeatObject.AdditionType.AddFactor);

            _CustomcultureSturgiaNegativeFeat.Initialize("{=!}CustomSturgiaNegativeFeat", "{=strZaltavoCultureFeat024}Loose Alliance: 10% more influence cost when call lord join armies, army speed -0.05 morale -1.",
                0.2f, isPositive: false, FeatObject.AdditionType.AddFactor);
            _CustomcultureSturgiaNegativeFeatTwo.Initialize("{=!}CustomSturgiaNegativeFeatTwo", "{=strZaltavoCultureFeat025}Greedy: Troop wage +5%.",
               0.5f, isPositive: false, FeatObject.AdditionType.AddFactor);


            _CustomcultureVlandiaPositiveFeatOne.Initialize("{=!}CustomVlandiaPositiveFeatOne", "{=strZaltavoCultureFeat026}Honor Of War: Gain 5% more influence and renown from battle.",
                0.05f, isPositive: true, FeatObject.AdditionType.AddFactor);
            // As with the Sturgian slot above, the text names two percentages but only the one
            // float, 2f, is stored.
            _CustomcultureVlandiaPositiveFeatTwo.Initialize("{=!}CustomVlandiaPositiveFeatTwo", "{=strZaltavoCultureFeat027}Master Merchant: Sell price penalty for trade goods -10%, sell price penalty for equipments -5%.",
                2f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureVlandiaPositiveFeatThree.Initialize("{=!}CustomVlandiaPositiveFeatThree", "{=strZaltavoCultureFeat028}Elite Leaders: Town loyalty +0.5 per day, prosperity growth +5%, project build speed +5%.",
                0.05f, isPositive: true, FeatObject.AdditionType.AddFactor);

            _CustomcultureVlandiaNegativeFeat.Initialize("{=!}CustomVlandiaNegativeFeat", "{=strZaltavoCultureFeat029}Lavish: Town food consume +10% , troop recruit cost +5%.",
                0.05f, isPositive: false, FeatObject.AdditionType.AddFactor);
            _CustomcultureVlandiaNegativeFeatTwo.Initialize("{=!}CustomVlandiaNegativeFeatTwo", "{=strZaltavoCultureFeat030}Chaotic Rule: Village daily production -5%, ruler income -5%.",
               0.2f, isPositive: false, FeatObject.AdditionType.AddFactor);


            // Lomoca's first positive slot stores 0.05f. It is unrelated to the Empire wage slot
            // whose property name pattern it shares, which stores -0.2f.
            _CustomcultureLomocaPositiveFeatOne.Initialize("{=!}CustomLomocaPositiveFeatOne", "{=strZaltavoCultureFeat031}Refromist: Town project build speed +10%, party morale +2.",
                0.05f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureLomocaPositiveFeatTwo.Initialize("{=!}CustomLomocaPositiveFeatTwo", "{=strZaltavoCultureFeat032}Monocultural Society: +1 security and 0.2 loyalty to towns that have the same culture with the owner clan.",
                2f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureLomocaPositiveFeatThree.Initialize("{=!}CustomLomocaPositiveFeatThree", "{=strZaltavoCultureFeat033}Shogunate: lord party speed +0.1, -5% recruit cost for lords.",
                0.05f, isPositive: true, FeatObject.AdditionType.AddFactor);

            _CustomcultureLomocaNegativeFeat.Initialize("{=!}CustomLomocaNegativeFeat", "{=strZaltavoCultureFeat034}Cruelty:-1 security and 0.5 loyalty to towns that have the same culture with the owner clan.",
                0.05f, isPositive: false, FeatObject.AdditionType.AddFactor);
            _CustomcultureLomocaNegativeFeatTwo.Initialize("{=!}CustomLomocaNegativeFeatTwo", "{=strZaltavoCultureFeat035}Unpopulated lands: 10% production penalty to food in villages.",
               0.2f, isPositive: false, FeatObject.AdditionType.AddFactor);


            _CustomcultureYarianPositiveFeatOne.Initialize("{=!}CustomYarianPositiveFeatOne", "{=strZaltavoCultureFeat036}Rule By Faith: Coming Soon!",
                0.5f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureYarianPositiveFeatTwo.Initialize("{=!}CustomYarianPositiveFeatTwo", "{=strZaltavoCultureFeat037}Jungel Dweller: Speed +0.5 in jungel, Archer upgrade cost -10%.",
                1f, isPositive: true, FeatObject.AdditionType.AddFactor);
            _CustomcultureYarianPositiveFeatThree.Initialize("{=!}CustomYarianPositiveFeatThree", "{=strZaltavoCultureFeat038}Primal Fighters: Troop Heal rate +5, army speed +0.2.",
              0.1f, isPositive: true, FeatObject.AdditionType.AddFactor);

            // Pairs a negative value, -0.05f, with isPositive false, the same pairing used by the
            // Battanian first negative slot.
            _CustomcultureYarianNegativeFeat.Initialize("{=!}CustomYarianNegativeFeat", "{=strZaltavoCultureFeat039}Primitive Craftsmanship: town prosperity growth +5%, project build speed +5%.",
                -0.05f, isPositive: false, FeatObject.AdditionType.AddFactor);
            _CustomcultureYarianNegativeFeatTwo.Initialize("{=!}CustomYarianNegativeFeatTwo", "{=strZaltavoCultureFeat040}Strategic Passivity: Coming Soon!",
               -0.1f, isPositive: false, FeatObject.AdditionType.AddFactor);

        }
    }
}
