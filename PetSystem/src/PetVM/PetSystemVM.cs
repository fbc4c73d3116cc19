/*
 * Drives the pet management screen for the single player pet held in the static
 * PetsData.PlayerPet. The constructor creates and registers a default pet when none exists, stores
 * this instance's PetAuto delegate on the PetBehaiour campaign behavior, and copies the pet's
 * stats into "value/100" display strings. Feed, Drink, Fondle, Play and Train each check a cap and
 * a resource, then show a confirmation inquiry. On confirm the matching PosAct method spends the
 * resource, raises one stat by a random amount that grows with hero level, clamps it, and calls
 * RefreshPetData so the bound UI text updates. Play and Train share a level-up rule: once fidelity
 * and training both reach 100, both reset to 0 and the pet level rises, up to 10.
 */
using System;
using System.Collections.Generic;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using TaleWorlds.Core.ViewModelCollection;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.CampaignBehaviors;
using PetSystem.PetManagment;

namespace PetSystem.PetVM
{
    /// <summary>
    /// Gauntlet view model; properties marked DataSourceProperty are bound by the UI, and their
    /// notification names must match the property names for bindings to update.
    /// </summary>
    internal class PetSystemVM : ViewModel
    {
        /// <summary>
        /// The order matters: the pet must exist before the tableau and display strings read from
        /// PetsData.PlayerPet, or those reads would hit a null pet.
        /// </summary>
        public PetSystemVM()
        {
            // The first time the screen opens without a pet, a dog item and a pet named from the
            // localized "Dog" text are built, with 1 as the third PetsData argument.
            if(PetsData.PlayerPet == null)
            {
                ItemObject dog = new ItemObject("dog");
                TextObject petName = new TextObject("{=strPetSystemName001}Dog");

                PetsData.PlayerPet = new PetsData(petName.ToString(), dog, 1);
                // The new pet is added to the behavior's NewPetsData.AllPets list, so it lives in
                // that list as well as in the static field.
                Campaign.Current.GetCampaignBehavior< Behaviour.PetBehaiour > ().NewPetsData.AllPets.Add(PetsData.PlayerPet);
                Campaign.Current.GetCampaignBehavior<Behaviour.PetBehaiour>().PetAuto = PetAuto;


            }
            // Runs whether or not a pet was just created, so the behavior holds a delegate bound
            // to the most recently constructed view model, and that delegate reads this instance's
            // AutoAdministration2 field.
            Campaign.Current.GetCampaignBehavior<Behaviour.PetBehaiour>().PetAuto = PetAuto;

            // The 3D preview is filled from the pet's item object with no item modifier and an
            // empty banner code.
            ItemTableau = new ItemCollectionElementViewModel();
            EquipmentElement itemEquipmentElement = new EquipmentElement(PetsData.PlayerPet.PetItemObject, null);


            ItemTableau.FillFrom(itemEquipmentElement, "");
            // The pan rotation is read from the freshly filled tableau so InitialPanRotation
            // starts at the tableau's own value.
            this._initialPanRotation = ItemTableau.InitialPanRotation;

            // These copies replace the field defaults declared at the bottom of the class, so the
            // toggles start out matching the saved pet state.
            this._autoAdministration = PetsData.PlayerPet.AutoAdministration;
            this._autoAdministration2 = PetsData.PlayerPet.AutoAdministration2;


            // Both ItemName and PetName back onto the pet's name; their getters add different
            // localized labels in front of it.
            this._itemName = PetsData.PlayerPet.Name;
            this._petName = PetsData.PlayerPet.Name;
            // The "/100" suffix is appended to every stat, so level 3 displays as "3/100" even
            // though the level cap in PlayPosAct and TrainPosAct is 10.
            this._petLevel = PetsData.PlayerPet.Level + _petCommonNumber;
            this._petHealthy = PetsData.PlayerPet.Healthy + _petCommonNumber;
            // "{0:F}" formats with the culture's default number of decimals, typically two, so a
            // hunger of 75 shows as "75.00/100".
            this._petHunger = String.Format("{0:F}", PetsData.PlayerPet.PetHunger) + this._petCommonNumber;
            this._petWater = String.Format("{0:F}",PetsData.PlayerPet.PetWater) + this._petCommonNumber;
            this._petMood = String.Format("{0:F}", PetsData.PlayerPet.PetMood) + this._petCommonNumber;
            this._petFidelity = String.Format("{0:F}", PetsData.PlayerPet.PetFidelity) + this._petCommonNumber;
            this._petTraining = String.Format("{0:F}", PetsData.PlayerPet.PetTraining) + this._petCommonNumber;


            // Called only after every display field has been filled from the pet.
            PetsData.updatePetBase(PetsData.PlayerPet);

        }

        /// <summary>
        /// Every label getter builds a fresh TextObject on each read, so the text follows the
        /// current language without any cached state.
        /// </summary>
        [DataSourceProperty]
        public string PetManagmentText
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM000}Pet Managment", null);
                return textObject.ToString();
            }
        }

        /// <summary>
        /// The getter returns the localized label followed by the raw name, while the setter
        /// compares against and stores the raw field, so the getter's value is not the stored
        /// value.
        /// </summary>
        [DataSourceProperty]
        public string ItemName
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM100}Pet:", null);
                return textObject.ToString() + this._itemName;
            }
            set
            {
                if (value != this._itemName)
                {
                    this._itemName = value;
                    base.OnPropertyChangedWithValue(value, "ItemName");
                }
            }
        }

        /// <summary>
        /// Holds the preview element built in the constructor; it is replaced only through this
        /// setter.
        /// </summary>
        [DataSourceProperty]
        public ItemCollectionElementViewModel ItemTableau
        {
            get
            {
                return this._itemTableau;
            }
            set
            {
                if (value != this._itemTableau)
                {
                    this._itemTableau = value;
                    base.OnPropertyChangedWithValue(value, "ItemTableau");
                }
            }
        }

        /// <summary>
        /// Nothing in this class assigns this value; it is exposed for binding only.
        /// </summary>
        [DataSourceProperty]
        public string ItemModifierId
        {
            get
            {
                return this._itemModifierId;
            }
            set
            {
                if (this._itemModifierId != value)
                {
                    this._itemModifierId = value;
                    base.OnPropertyChangedWithValue(value, "ItemModifierId");
                }
            }
        }

        /// <summary>
        /// Starts as "cat" from its field initializer and changes only through the setter.
        /// </summary>
        [DataSourceProperty]
        public string StringId
        {
            get
            {
                return this._stringId;
            }
            set
            {
                if (this._stringId != value)
                {
                    this._stringId = value;
                    base.OnPropertyChangedWithValue(value, "StringId");
                }
            }
        }

        /// <summary>
        /// Nothing in this class assigns this value; the tableau is filled with an empty banner
        /// code instead.
        /// </summary>
        [DataSourceProperty]
        public string BannerCode
        {
            get
            {
                return this._bannerCode;
            }
            set
            {
                if (value != this._bannerCode)
                {
                    this._bannerCode = value;
                    base.OnPropertyChangedWithValue(value, "BannerCode");
                }
            }
        }

        /// <summary>
        /// The five action labels below are read-only, so they raise no change notifications.
        /// </summary>
        [DataSourceProperty]
        public string PetActionFeed
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM001}Feed", null);
                return textObject.ToString();
            }
        }

        [DataSourceProperty]
        public string PetActionWater
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM002}Drink", null);
                return textObject.ToString();
            }
        }

        [DataSourceProperty]
        public string PetActionFondle
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM003}Pet", null);
                return textObject.ToString();
            }
        }

        [DataSourceProperty]
        public string PetActionPlay
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM004}Play", null);
                return textObject.ToString();
            }
        }

        [DataSourceProperty]
        public string PetActionTrain
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM005}Train", null);
                return textObject.ToString();
            }
        }

        [DataSourceProperty]
        public string PetAttribute
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM006}Pet Attribute", null);
                return textObject.ToString();
            }
        }

        /// <summary>
        /// As with ItemName, the getter adds a label in front of the raw name stored in _petName.
        /// </summary>
        [DataSourceProperty]
        public string PetName
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM101}Pet:", null);
                return textObject.ToString() + this._petName;
            }
            set
            {
                if (value != this._petName)
                {
                    this._petName = value;
                    base.OnPropertyChangedWithValue(value, "PetName");
                }
            }
        }

        /// <summary>
        /// Each stat getter returns label plus stored text, such as "PetLevel:" followed by
        /// "3/100"; RefreshPetData announces these full getter values.
        /// </summary>
        [DataSourceProperty]
        public string PetLevel
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM102}PetLevel:", null);
                return textObject.ToString() + this._petLevel;
            }
            set
            {
                if (value != this._petLevel)
                {
                    this._petLevel = value;
                    base.OnPropertyChangedWithValue(value, "PetLevel");
                }
            }
        }

        [DataSourceProperty]
        public string PetHealthy
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM103}PetHealthy:", null);
                return textObject.ToString() + this._petHealthy;
            }
            set
            {
                if (value != this._petHealthy)
                {
                    this._petHealthy = value;
                    base.OnPropertyChangedWithValue(value, "PetHealthy");
                }
            }
        }

        [DataSourceProperty]
        public string PetHunger
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM104}PetHunger:", null);
                return textObject.ToString() + this._petHunger;
            }
            set
            {
                if (value != this._petHunger)
                {
                    this._petHunger = value;
                    base.OnPropertyChangedWithValue(value, "PetHunger");
                }
            }
        }

        [DataSourceProperty]
        public string PetWater
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM105}PetWater:", null);
                return textObject.ToString() + this._petWater;
            }
            set
            {
                if (value != this._petWater)
                {
                    this._petWater = value;
                    base.OnPropertyChangedWithValue(value, "PetWater");
                }
            }
        }

        [DataSourceProperty]
        public string PetMood
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM106}PetMood:", null);
                return textObject.ToString() + this._petMood;
            }
            set
            {
                if (value != this._petMood)
                {
                    this._petMood = value;
                    base.OnPropertyChangedWithValue(value, "PetMood");
                }
            }
        }

        [DataSourceProperty]
        public string PetFidelity
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM107}PetFidelity:", null);
                return textObject.ToString() + this._petFidelity;
            }
            set
            {
                if (value != this._petFidelity)
                {
                    this._petFidelity = value;
                    base.OnPropertyChangedWithValue(value, "PetFidelity");
                }
            }
        }

        /// <summary>
        /// The property name and the notification string are both spelled "PetTrainging", and
        /// RefreshPetData uses the same string, so renaming it means changing all three together.
        /// </summary>
        [DataSourceProperty]
        public string PetTrainging
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM108}PetTrainging:", null);
                return textObject.ToString() + this._petTraining;
            }
            set
            {
                if (value != this._petTraining)
                {
                    this._petTraining = value;
                    base.OnPropertyChangedWithValue(value, "PetTrainging");
                }
            }
        }

        [DataSourceProperty]
        public string PetManagmentClose
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM007}Close", null);
                return textObject.ToString();
            }
        }

        /// <summary>
        /// This label is read-only and has no action wired to it inside this class.
        /// </summary>
        [DataSourceProperty]
        public string PetManagmentAntoFeed
        {
            get
            {
                TextObject textObject = new TextObject("{=strPetSystemVM268}AutoFeed", null);
                return textObject.ToString();
            }
        }

        /// <summary>
        /// Picks one of three dialogs: pet already full, grain available, or no grain. Only the
        /// grain case wires FeedPosAct to the confirm button.
        /// </summary>
        public void Feed()
        {
            TextObject strFeedPost;
            TextObject strFeedInfo;

            TextObject strFeedYes;
            TextObject strFeedNo;
            // Set to 1 only when feeding can go ahead; it decides which inquiry is built below.
            int tag = 0;

            // Anything above 99 counts as full. The stat is clamped at 100 elsewhere, so in
            // practice this case is exactly 100.
            if (PetsData.PlayerPet.PetHunger>99)
            {
                strFeedPost = new TextObject("{=strPetSystemVM200}No Need To Feed");
                strFeedInfo = new TextObject("{=strPetSystemVM201}Your pet is well fed.");
                strFeedYes = new TextObject("{=strPetSystemVM202}Stop Feeding");
                // In the blocked cases both button texts are the same, because only one button is
                // shown.
                strFeedNo = new TextObject("{=strPetSystemVM202}Stop Feeding");

                TextObject strFull = new TextObject("{=strPetSystemVM201}Your pet is well fed.");

                InformationManager.DisplayMessage(new InformationMessage(strFull.ToString(), Colors.Green));

            }
            else
            {
                // One grain is enough to open the confirm dialog, since FeedPosAct removes exactly
                // one.
                if (MobileParty.MainParty.ItemRoster.GetItemNumber(DefaultItems.Grain) > 0)
                {
                  strFeedPost = new TextObject("{=strPetSystemVM203}Pet Feeding");
                  strFeedInfo =new TextObject("{=strPetSystemVM204}Feed your pet with grain, rise its hunger.");
                  strFeedYes =new TextObject("{=strPetSystemVM205}Feed");
                  strFeedNo =new TextObject("{=strPetSystemVM206}Stop Feeding");
                  tag = 1;
                        }
                else
                {
                    strFeedPost = new TextObject("{=strPetSystemVM207}Lack: grain");
                    strFeedInfo = new TextObject("{=strPetSystemVM208}Not enough grains!");
                    strFeedYes = new TextObject("{=strPetSystemVM209}Stop Feeding");
                    strFeedNo = new TextObject("{=strPetSystemVM209}Stop Feeding");

                    TextObject strLack = new TextObject("{=strPetSystemVM208}Not enough grains!");
                    InformationManager.DisplayMessage(new InformationMessage(strLack.ToString(), Colors.Green));
                   
                }
            }

            // In the tag 1 case both buttons are shown. In the other case only the affirmative
            // button is shown, and both actions point to the empty FeedNegAct, so confirming
            // changes nothing.
            if (tag==1)
            {
                InquiryData feeddata = new InquiryData(strFeedPost.ToString(), strFeedInfo.ToString(), true, true, strFeedYes.ToString(), strFeedNo.ToString(), new Action(this.FeedPosAct), new Action(this.FeedNegAct), "", 0f, null);
                InformationManager.ShowInquiry(feeddata, true);
            }
            else
            {
                InquiryData feeddata = new InquiryData(strFeedPost.ToString(), strFeedInfo.ToString(), true, false, strFeedYes.ToString(), strFeedNo.ToString(), new Action(this.FeedNegAct), new Action(this.FeedNegAct), "", 0f, null);
                InformationManager.ShowInquiry(feeddata, true);
            }
 
        }

        /// <summary>
        /// Also called directly from PetAuto with no dialog, so the grain check must happen before
        /// this method is entered.
        /// </summary>
        private void FeedPosAct()
        {
            // Hero level is divided by 5 and floored at 1. RandomInt's upper bound is exclusive,
            // so ramd runs from 1 to main_level: at level 23, main_level is 4, ramd is 1 to 4, and
            // add is 8 to 11. At level 4, add is always 8.
            int main_level = Math.Max(Hero.MainHero.Level / 5, 1);
            int ramd = MBRandom.RandomInt(1, main_level+1);

                int add = 7 + ramd;

                // Exactly one grain is removed from the main party's roster per feeding.
                ItemRosterElement grainRoster = new ItemRosterElement(DefaultItems.Grain, 1, null);
                MobileParty.MainParty.ItemRoster.Remove(grainRoster);
                PetsData.PlayerPet.PetHunger += add;
                // The clamp runs after the addition, so hunger 95 plus 9 becomes 100, while the
                // message below still reports the full 9.
                if (PetsData.PlayerPet.PetHunger > 100) PetsData.PlayerPet.PetHunger = 100;

                TextObject resoult = new TextObject("{=strPetSystemVM266}You feed your pet with 1 grain, increase ");
                TextObject resoult1 = new TextObject("{=strPetSystemVM267}hunger");

                InformationManager.DisplayMessage(new InformationMessage(resoult.ToString() + add.ToString() + resoult1.ToString(), Colors.Green));

            // Needed because the stat fields are plain strings; without this call the screen would
            // keep showing the old values.
            RefreshPetData();
        }

        /// <summary>
        /// A no-op target for cancel and for single-button dialogs.
        /// </summary>
        private void FeedNegAct()
        {

        }

        /// <summary>
        /// Same three-way structure as Feed, with gold as the resource and PetWater as the capped
        /// stat.
        /// </summary>
        public void Drink()
        {
            TextObject strDrinkPost;
            TextObject strDrinkInfo;

            TextObject strDrinkYes;
            TextObject strDrinkNo;
            int tag = 0;

            if (PetsData.PlayerPet.PetWater > 99)
            {
                strDrinkPost = new TextObject("{=strPetSystemVM211}No Need To Drink");
                strDrinkInfo = new TextObject("{=strPetSystemVM212}You may lead your pet to the water, but you cannot make it drink.");
                strDrinkYes = new TextObject("{=strPetSystemVM213}Stop Drinking");
                strDrinkNo = new TextObject("{=strPetSystemVM213}Stop Drinking");

                TextObject strFull = new TextObject("{=strPetSystemVM212}You may lead your pet to the water, but you cannot make it drink.");

                InformationManager.DisplayMessage(new InformationMessage(strFull.ToString(), Colors.Green));

            }
            else
            {
                // The check is strictly greater than 100 while the cost is 100, so a hero with
                // exactly 100 gold is refused.
                if (Hero.MainHero.Gold > 100)
                {
                    strDrinkPost = new TextObject("{=strPetSystemVM210}Drinking");
                    strDrinkInfo = new TextObject("{=strPetSystemVM214}Buy a barrel of water for your pet, cost 100 dinars, rise 10 thirst.");
                    strDrinkYes = new TextObject("{=strPetSystemVM215}Drinking");
                    strDrinkNo = new TextObject("{=strPetSystemVM216}Stop Drinking");
                    tag = 1;
                }
                else
                {
                    strDrinkPost = new TextObject("{=strPetSystemVM217}Lack: dinars");
                    strDrinkInfo = new TextObject("{=strPetSystemVM218}Not enough dinars to buy water!");
                    strDrinkYes = new TextObject("{=strPetSystemVM219}Stop drinking");
                    strDrinkNo = new TextObject("{=strPetSystemVM219}Stop drinking");

                    TextObject strLack = new TextObject("{=strPetSystemVM220}Not enough dinars to feed your pet!");
                    InformationManager.DisplayMessage(new InformationMessage(strLack.ToString(), Colors.Green));
                }
            }

            if (tag == 1)
            {
                InquiryData drinkdata = new InquiryData(strDrinkPost.ToString(), strDrinkInfo.ToString(), true, true, strDrinkYes.ToString(), strDrinkNo.ToString(), new Action(this.DrinkPosAct), new Action(this.DrinkNegAct), "", 0f, null);
                InformationManager.ShowInquiry(drinkdata, true);
            }
            else
            {
                // In the blocked case only the affirmative button shows, and it calls the empty
                // DrinkNegAct.
                InquiryData drinkdata = new InquiryData(strDrinkPost.ToString(), strDrinkInfo.ToString(), true, false, strDrinkYes.ToString(), strDrinkNo.ToString(), new Action(this.DrinkNegAct), new Action(this.DrinkNegAct), "", 0f, null);
                InformationManager.ShowInquiry(drinkdata, true);
            }

        
        }

        /// <summary>
        /// Also reached from PetAuto, which repeats the same more-than-100-gold check before
        /// calling it.
        /// </summary>
        private void DrinkPosAct()
        {

                // Same level scaling as feeding, but with a base of 9: under level 10, add is
                // always 10; at levels 10 to 14, add is 10 or 11.
                int main_level = Math.Max(Hero.MainHero.Level / 5, 1);

                int ramd = MBRandom.RandomInt(1, main_level + 1);
                int add = 9 + ramd;

                // Gold is set directly to 100 less, with no purchase transaction.
                Hero.MainHero.Gold = Hero.MainHero.Gold - 100;
                PetsData.PlayerPet.PetWater += add;
                // Thirst is clamped to 100 after adding, matching the 99 cap check in Drink.
                if (PetsData.PlayerPet.PetWater > 100) PetsData.PlayerPet.PetWater = 100;


                TextObject resoult = new TextObject("{=strPetSystemVM221}You spend 100 dinars for a barrel of water, increase your pet ");
                TextObject resoult1 = new TextObject("{=strPetSystemVM222}thirst");

                InformationManager.DisplayMessage(new InformationMessage(resoult.ToString() + add.ToString() + resoult1.ToString(), Colors.Green));

            RefreshPetData();
        }

        private void DrinkNegAct()
        {

        }

        /// <summary>
        /// Uses the hero's crafting stamina as the resource for raising mood.
        /// </summary>
        public void Fondle()
        {
            TextObject strFondlePost;
            TextObject strFondleInfo;

            TextObject strFondleYes;
            TextObject strFondleNo;
            int tag = 0;

            // Fetched before the branch because the resource check below needs it.
            CraftingCampaignBehavior crafting = Campaign.Current.GetCampaignBehavior<CraftingCampaignBehavior>();

            if (PetsData.PlayerPet.PetMood > 99)
            {
                strFondlePost = new TextObject("{=strPetSystemVM223}No Need To Pet");
                strFondleInfo = new TextObject("{=strPetSystemVM224}Now your pet is very happy, no need to pet.");
                strFondleYes = new TextObject("{=strPetSystemVM225}Stop Petting");
                strFondleNo = new TextObject("{=strPetSystemVM225}Stop Petting");

                TextObject strFull = new TextObject("{=strPetSystemVM224}Now your pet is very happy, no need to pet.");

                InformationManager.DisplayMessage(new InformationMessage(strFull.ToString(), Colors.Green));

            }
            else
            {
                // The check is strictly greater than 10 while the cost is 10, so exactly 10
                // stamina is refused.
                if (crafting.GetHeroCraftingStamina(Hero.MainHero) > 10)
                {
                    strFondlePost = new TextObject("{=strPetSystemVM226}Petting");
                    strFondleInfo = new TextObject("{=strPetSystemVM227}Spend 10 stamina to pet your pet, increase 10 mood!");
                    strFondleYes = new TextObject("{=strPetSystemVM228}Petting");
                    strFondleNo = new TextObject("{=strPetSystemVM229}Stop Petting");
                    tag = 1;
                }
                else
                {
                    strFondlePost = new TextObject("{=strPetSystemVM230}Lack: stamina");
                    strFondleInfo = new TextObject("{=strPetSystemVM231}Not enough stamina to pet your pet.");
                    strFondleYes = new TextObject("{=strPetSystemVM232}Stop Petting");
                    strFondleNo = new TextObject("{=strPetSystemVM232}Stop Petting");

                    TextObject strLack = new TextObject("{=strPetSystemVM231}Not enough stamina to pet your pet.");
                    InformationManager.DisplayMessage(new InformationMessage(strLack.ToString(), Colors.Green));
                }
            }

            if (tag == 1)
            {
                InquiryData fondledata = new InquiryData(strFondlePost.ToString(), strFondleInfo.ToString(), true, true, strFondleYes.ToString(), strFondleNo.ToString(), new Action(this.FondlePosAct), new Action(this.FondleNegAct), "", 0f, null);
                InformationManager.ShowInquiry(fondledata, true);
            }
            else
            {
                InquiryData fondledata = new InquiryData(strFondlePost.ToString(), strFondleInfo.ToString(), true, false, strFondleYes.ToString(), strFondleNo.ToString(), new Action(this.FondleNegAct), new Action(this.FondleNegAct), "", 0f, null);
                InformationManager.ShowInquiry(fondledata, true);
            }
        }

        /// <summary>
        /// Also reached from PetAuto after its own stamina check.
        /// </summary>
        private void FondlePosAct()
        {

                int main_level = Math.Max(Hero.MainHero.Level / 5, 1);

                // The upper bound here is main_level + 2, so ramd runs from 1 to main_level + 1:
                // at level 4, add is 7 or 8; at level 23, add is 7 to 11.
                int ramd = MBRandom.RandomInt(1, main_level + 2);
                int add = 6 + ramd;
                CraftingCampaignBehavior crafting = Campaign.Current.GetCampaignBehavior<CraftingCampaignBehavior>();
                // Stamina is set to the current value minus 10 through the crafting behavior, so
                // it changes the same stamina the smithing system uses.
                crafting.SetHeroCraftingStamina(Hero.MainHero, crafting.GetHeroCraftingStamina(Hero.MainHero) - 10);
                PetsData.PlayerPet.PetMood += add;
                if (PetsData.PlayerPet.PetMood > 100) PetsData.PlayerPet.PetMood = 100;

                TextObject resoult = new TextObject("{=strPetSystemVM233}Spend 10 stamina to pet your pet, increase ");
                TextObject resoult1 = new TextObject("{=strPetSystemVM234}mood");

                InformationManager.DisplayMessage(new InformationMessage(resoult.ToString() + add.ToString() + resoult1.ToString(), Colors.Green));

            RefreshPetData();
        }

        private void FondleNegAct()
        {

        }

        /// <summary>
        /// Raises fidelity, shown as "relation", for gold. Unlike the first three actions, PetAuto
        /// never triggers it.
        /// </summary>
        public void Play()
        {
            TextObject strPlayPost;
            TextObject strPlayInfo;

            TextObject strPlayYes;
            TextObject strPlayNo;
            int tag = 0;
            if (PetsData.PlayerPet.PetFidelity > 99)
            {
                strPlayPost = new TextObject("{=strPetSystemVM235}No Need To Play");
                strPlayInfo = new TextObject("{=strPetSystemVM236}You have already built a solid relation with your pet, no need to play with it for now.");
                strPlayYes = new TextObject("{=strPetSystemVM237}Stop Playing");
                strPlayNo = new TextObject("{=strPetSystemVM237}Stop Playing");

                TextObject strFull = new TextObject("{=strPetSystemVM236}You have already built a solid relation with your pet, no need to play with it for now.");

                InformationManager.DisplayMessage(new InformationMessage(strFull.ToString(), Colors.Green));

            }
            else
            {
                // Requires more than 1000 gold, so exactly 1000 is refused.
                if (Hero.MainHero.Gold > 1000)
                {
                    strPlayPost = new TextObject("{=strPetSystemVM238}Playing");
                    strPlayInfo= new TextObject("{=strPetSystemVM239}Spend 1000 dinars to buy some toys and play with pet, increase 5 relation.");
                    strPlayYes= new TextObject("{=strPetSystemVM240}Playing");
                    strPlayNo =new TextObject("{=strPetSystemVM241}Stop Playing");
                    tag = 1;
                }
                else
                {
                    strPlayPost = new TextObject("{=strPetSystemVM242}Lack: dinars");
                    strPlayInfo = new TextObject("{=strPetSystemVM243}Not enough dinars to buy toys for your pet!");
                    strPlayYes = new TextObject("{=strPetSystemVM244}Stop Playing");
                    strPlayNo = new TextObject("{=strPetSystemVM244}Stop Playing");

                    TextObject strLack = new TextObject("{=strPetSystemVM243}Not enough dinars to buy toys for your pet!");
                    InformationManager.DisplayMessage(new InformationMessage(strLack.ToString(), Colors.Green));
                }
            }

            if (tag == 1)
            {
                InquiryData playdata = new InquiryData(strPlayPost.ToString(), strPlayInfo.ToString(), true, true, strPlayYes.ToString(), strPlayNo.ToString(), new Action(this.PlayPosAct), new Action(this.PlayNegAct), "", 0f, null);
                InformationManager.ShowInquiry(playdata, true);
            }
            else
            {
                InquiryData playdata = new InquiryData(strPlayPost.ToString(), strPlayInfo.ToString(), true, false, strPlayYes.ToString(), strPlayNo.ToString(), new Action(this.PlayNegAct), new Action(this.PlayNegAct), "", 0f, null);
                InformationManager.ShowInquiry(playdata, true);
            }

         
        }


        /// <summary>
        /// Spends 1000 gold, raises fidelity, and may level up the pet.
        /// </summary>
        private void PlayPosAct()
        {

                int main_level = Math.Max(Hero.MainHero.Level / 5, 1);

                // This range is the same as petting, with a base of 3: at level 4, add is 4 or 5.
                int ramd = MBRandom.RandomInt(1, main_level + 2);
                int add = 3 + ramd;

                Hero.MainHero.Gold = Hero.MainHero.Gold - 1000;
                PetsData.PlayerPet.PetFidelity += add;
                // Level-up needs fidelity at 100 or more together with training at exactly 100.
                // Example: fidelity 98, training 100, level 3, add 5 gives 103, so both stats
                // reset to 0 and the level becomes 4.
                if (PetsData.PlayerPet.PetFidelity >= 100 && PetsData.PlayerPet.PetTraining == 100)
                {
                    // The cap is 10. At level 10 only the message is shown, and the clamp in the
                    // else-if branch below is not reached.
                    if (PetsData.PlayerPet.Level < 10)
                    {
                        PetsData.PlayerPet.PetTraining = 0;
                        PetsData.PlayerPet.PetFidelity = 0;
                        PetsData.PlayerPet.Level += 1;

                        TextObject petLevelUp = new TextObject("{=strPetSystemVM245}Pet Upgraded!");
                        InformationManager.DisplayMessage(new InformationMessage(petLevelUp.ToString(), Colors.Green));
                    }
                    else
                    {
                        TextObject petLevellimit = new TextObject("{=strPetSystemVM246}Maxium level reached.");
                        InformationManager.DisplayMessage(new InformationMessage(petLevellimit.ToString(), Colors.Green));
                    }
                }
                else if (PetsData.PlayerPet.PetFidelity > 100)
                {
                    PetsData.PlayerPet.PetFidelity = 100;
                }


                TextObject resoult = new TextObject("{=strPetSystemVM247}Spend 1000 dinars to buy some toys and play with pet, increase ");
                TextObject resoult1 = new TextObject("{=strPetSystemVM248}relation.");

                InformationManager.DisplayMessage(new InformationMessage(resoult.ToString() + add.ToString() + resoult1.ToString(), Colors.Green));

            // Also announces the new level text when a level-up happened above.
            RefreshPetData();
        }

        private void PlayNegAct()
        {

        }

        /// <summary>
        /// Needs both gold and stamina, checked together, so the dialog cannot tell which one is
        /// short.
        /// </summary>
        public void Train()
        {
            TextObject strTrainPost;
            TextObject strTrainInfo;

            TextObject strTrainYes;
            TextObject strTrainNo;
            int tag = 0;

            CraftingCampaignBehavior crafting = Campaign.Current.GetCampaignBehavior<CraftingCampaignBehavior>();

            if (PetsData.PlayerPet.PetTraining > 99)
            {
                strTrainPost = new TextObject("{=strPetSystemVM249}No Need For Training");
                strTrainInfo = new TextObject("{=strPetSystemVM250}Your pet has reached its full potential, no need for further training.");
                strTrainYes = new TextObject("{=strPetSystemVM251}Stop Training");
                strTrainNo = new TextObject("{=strPetSystemVM251}Stop Training");

                TextObject strFull = new TextObject("{=strPetSystemVM250}Your pet has reached its full potential, no need for further training.");

                InformationManager.DisplayMessage(new InformationMessage(strFull.ToString(), Colors.Green));

            }
            else
            {
                // Both checks are strict: more than 1000 gold and more than 10 stamina.
                if (Hero.MainHero.Gold > 1000 && crafting.GetHeroCraftingStamina(Hero.MainHero) > 10)
                {
                    strTrainPost = new TextObject("{=strPetSystemVM252}Training");
                    strTrainInfo = new TextObject("{=strPetSystemVM253}Spend 1000 dinars and 10 stamina to train your pet, increase 5 pet experience.");
                    strTrainYes = new TextObject("{=strPetSystemVM254}Training");
                    strTrainNo = new TextObject("{=strPetSystemVM255}Stop Training");
                    tag = 1;
                }
                else
                {
                    strTrainPost = new TextObject("{=strPetSystemVM256}Lack: dinars or stamina");
                    strTrainInfo = new TextObject("{=strPetSystemVM257}You don't have enough stamina or dinars to train your pet.");
                    strTrainYes = new TextObject("{=strPetSystemVM258}Stop Training");
                    strTrainNo = new TextObject("{=strPetSystemVM258}Stop Training");

                    TextObject strLack = new TextObject("{=strPetSystemVM257}You don't have enough stamina or dinars to train your pet.");
                    InformationManager.DisplayMessage(new InformationMessage(strLack.ToString(), Colors.Green));
                }
            }

            if (tag == 1)
            {
                InquiryData traindata = new InquiryData(strTrainPost.ToString(), strTrainInfo.ToString(), true, true, strTrainYes.ToString(), strTrainNo.ToString(), new Action(this.TrainPosAct), new Action(this.TrainNegAct), "", 0f, null);
                InformationManager.ShowInquiry(traindata, true);
            }
            else
            {
                InquiryData traindata = new InquiryData(strTrainPost.ToString(), strTrainInfo.ToString(), true, false, strTrainYes.ToString(), strTrainNo.ToString(), new Action(this.TrainNegAct), new Action(this.TrainNegAct), "", 0f, null);
                InformationManager.ShowInquiry(traindata, true);
            }

        }

        /// <summary>
        /// Mirror of PlayPosAct with the roles of training and fidelity swapped.
        /// </summary>
        private void TrainPosAct()
        {

                int main_level = Math.Max(Hero.MainHero.Level / 5, 1);

                // The bound is main_level + 1, so add runs from 4 to 3 + main_level: under level
                // 10 it is always 4.
                int ramd = MBRandom.RandomInt(1, main_level + 1);
                int add = 3 + ramd;
                CraftingCampaignBehavior crafting = Campaign.Current.GetCampaignBehavior<CraftingCampaignBehavior>();
                // Both costs are applied before the stat changes, so the pet stats are updated
                // only after the player has paid.
                crafting.SetHeroCraftingStamina(Hero.MainHero, crafting.GetHeroCraftingStamina(Hero.MainHero) - 10);

                Hero.MainHero.Gold = Hero.MainHero.Gold - 1000;
                PetsData.PlayerPet.PetTraining += add;

                // Level-up needs training at 100 or more together with fidelity at exactly 100,
                // which is the value PlayPosAct clamps fidelity to. Both stats then restart at 0.
                if (PetsData.PlayerPet.PetTraining >= 100 && PetsData.PlayerPet.PetFidelity == 100)
                {
                    if (PetsData.PlayerPet.Level < 10)
                    {
                        PetsData.PlayerPet.PetTraining = 0;
                        PetsData.PlayerPet.PetFidelity = 0;
                        PetsData.PlayerPet.Level += 1;

                        TextObject petLevelUp = new TextObject("{=strPetSystemVM245}Pet Upgraded!");
                        InformationManager.DisplayMessage(new InformationMessage(petLevelUp.ToString(), Colors.Green));
                    }
                    else
                    {
                        TextObject petLevellimit = new TextObject("{=strPetSystemVM246}Maxium level reached.");
                        InformationManager.DisplayMessage(new InformationMessage(petLevellimit.ToString(), Colors.Green));
                    }
                }
                else if (PetsData.PlayerPet.PetTraining > 100)
                {
                    PetsData.PlayerPet.PetTraining = 100;
                }


                TextObject resoult = new TextObject("{=strPetSystemVM259}Spend 1000 dinars and 10 stamina to train your pet, increase ");
                TextObject resoult1 = new TextObject("{=strPetSystemVM260}pet experience");

                InformationManager.DisplayMessage(new InformationMessage(resoult.ToString() + add.ToString() + resoult1.ToString(), Colors.Green));

            RefreshPetData();
        }

        private void TrainNegAct()
        {

        }

        /// <summary>
        /// Opens a text input dialog. The entered string goes to OnChangeClanNameDone, and cancel
        /// has no action.
        /// </summary>
        public void ExecuteChangePetName()
        {
            // These are global GameTexts variables set just before the dialog, with a maximum of
            // 50 and a minimum of 1.
            GameTexts.SetVariable("MAX_LETTER_COUNT", 50);
            GameTexts.SetVariable("MIN_LETTER_COUNT", 1);
            TextObject titleText = new TextObject("{=strPetSystemVM261}Change Pet Name");

            InformationManager.ShowTextInquiry(new TextInquiryData(titleText.ToString(), string.Empty, true, true, GameTexts.FindText("str_done", null).ToString(), GameTexts.FindText("str_cancel", null).ToString(), new Action<string>(this.OnChangeClanNameDone), null, false, null, "", ""), false);
        }

        /// <summary>
        /// Despite its name, this handler renames the pet. It stores the entered text as is, then
        /// refreshes so both name labels change.
        /// </summary>
        private void OnChangeClanNameDone(string newClanName)
        {
            PetsData.PlayerPet.Name = newClanName.ToString();

            RefreshPetData();
        }

        /// <summary>
        /// Closing is handed to PetMain.DeleteVMLayer; this view model keeps no reference to its
        /// layer.
        /// </summary>
        public void Close()
        {
            PetMain.DeleteVMLayer();
        }

        /// <summary>
        /// Seeded from the tableau in the constructor; nothing else in this class changes it.
        /// </summary>
        [DataSourceProperty]
        public float InitialPanRotation
        {
            get
            {
                return this._initialPanRotation;
            }
            set
            {
                if (value != this._initialPanRotation)
                {
                    this._initialPanRotation = value;
                    base.OnPropertyChangedWithValue(value, "InitialPanRotation");
                }
            }
        }

        /// <summary>
        /// Mirrors the pet's AutoAdministration flag. Within this class, only AutoAdministration2
        /// affects behavior, through PetAuto.
        /// </summary>
        [DataSourceProperty]
        public bool AutoAdministration
        {
            get
            {
                return this._autoAdministration;
            }
            set
            {
                if (value != this._autoAdministration)
                {
                    this._autoAdministration = value;
                    base.OnPropertyChangedWithValue(value, "AutoAdministration");
                }
            }
        }

        /// <summary>
        /// This is the flag PetAuto checks. Its on or off state is what the auto-feeding message
        /// reports.
        /// </summary>
        [DataSourceProperty]
        public bool AutoAdministration2
        {
            get
            {
                return this._autoAdministration2;
            }
            set
            {
                if (value != this._autoAdministration2)
                {
                    this._autoAdministration2 = value;
                    base.OnPropertyChangedWithValue(value, "AutoAdministration2");
                }
            }
        }

        /// <summary>
        /// Flips the view model flags and the pet flags together. Since the view flags are copied
        /// from the pet in the constructor and in RefreshPetData, they start equal and stay equal
        /// after each toggle. Going through the setters raises the change notifications.
        /// </summary>
        private void AutoAdministrationMethod()
        {
            this.AutoAdministration = !this.AutoAdministration;
            PetsData.PlayerPet.AutoAdministration = !PetsData.PlayerPet.AutoAdministration;

            this.AutoAdministration2 = !this.AutoAdministration2;
            PetsData.PlayerPet.AutoAdministration2 = !PetsData.PlayerPet.AutoAdministration2;
            // The quick message follows the new value: when it becomes true, "on" is shown.
            if (this.AutoAdministration2)
            {
                MBInformationManager.AddQuickInformation(new TextObject("{=strPetSystemVM262}Auto feeding: on", null), 0, null, "");

            }
            else
            {
                MBInformationManager.AddQuickInformation(new TextObject("{=strPetSystemVM263}Auto feeding: off", null), 0, null, "");

            }
        
        }

        /// <summary>
        /// Runs through the delegate stored on the behavior and reads this instance's flag. The
        /// three needs are checked one after another, so one call can spend a grain, 100 gold and
        /// 10 stamina.
        /// </summary>
        private void PetAuto()
        {
            if (AutoAdministration2)
            {
                // A threshold of 50 or below. One feed of 8 or more usually lifts hunger above it,
                // so the next call may skip feeding.
                if (PetsData.PlayerPet.PetHunger <= 50)
                {
                    if (MobileParty.MainParty.ItemRoster.GetItemNumber(DefaultItems.Grain) > 0)
                    {
                        FeedPosAct();
                    }
                    else
                    {
                        TextObject strLack = new TextObject("{=strPetSystemVM208}Not enough grains!");
                        InformationManager.DisplayMessage(new InformationMessage(strLack.ToString(), Colors.Green));
                    }
                }
                // Checked after feeding, independently, with the same more-than-100-gold rule as
                // Drink.
                if (PetsData.PlayerPet.PetWater <= 50)
                {

                    if (Hero.MainHero.Gold > 100)
                    {

                        DrinkPosAct();

                    }
                    else
                    {
                        TextObject strLack = new TextObject("{=strPetSystemVM220}Not enough dinars to feed your pet!");
                        InformationManager.DisplayMessage(new InformationMessage(strLack.ToString(), Colors.Green));
                    }
                }
                // The crafting behavior is looked up only when mood is low, and the same
                // more-than-10 stamina rule as Fondle applies.
                if (PetsData.PlayerPet.PetMood <= 50)
                {
                    CraftingCampaignBehavior crafting = Campaign.Current.GetCampaignBehavior<CraftingCampaignBehavior>();
                    if (crafting.GetHeroCraftingStamina(Hero.MainHero) > 10)
                    {
                        FondlePosAct();
                    }
                    else
                    {
                        TextObject strLack = new TextObject("{=strPetSystemVM264}You don't have enough stamina to tend your pet.");
                        InformationManager.DisplayMessage(new InformationMessage(strLack.ToString(), Colors.Green));
                    }
                }
            }

        }

        /// <summary>
        /// Writes the backing fields directly, then announces each text property using its getter's
        /// labelled value. Going through the setters would compare raw values and could skip
        /// notifications.
        /// </summary>
        private void RefreshPetData()
        {
            this._itemName = PetsData.PlayerPet.Name;
            this._petName = PetsData.PlayerPet.Name;
            this._petLevel = PetsData.PlayerPet.Level + _petCommonNumber;
            this._petHealthy = PetsData.PlayerPet.Healthy + _petCommonNumber;
            this._petHunger = String.Format("{0:F}", PetsData.PlayerPet.PetHunger) + this._petCommonNumber;
            this._petWater = String.Format("{0:F}", PetsData.PlayerPet.PetWater) + this._petCommonNumber;
            this._petMood = String.Format("{0:F}", PetsData.PlayerPet.PetMood) + this._petCommonNumber;
            this._petFidelity = String.Format("{0:F}", PetsData.PlayerPet.PetFidelity) + this._petCommonNumber;
            this._petTraining = String.Format("{0:F}", PetsData.PlayerPet.PetTraining) + this._petCommonNumber;
            // The two flag fields are refreshed here without their own notifications; only the
            // nine text properties below are announced.
            this._autoAdministration = PetsData.PlayerPet.AutoAdministration;
            this._autoAdministration2 = PetsData.PlayerPet.AutoAdministration2;

           base.OnPropertyChangedWithValue(ItemName, "ItemName");
            base.OnPropertyChangedWithValue(PetName, "PetName");
            base.OnPropertyChangedWithValue(PetLevel, "PetLevel");
            base.OnPropertyChangedWithValue(PetHealthy, "PetHealthy");
            base.OnPropertyChangedWithValue(PetHunger, "PetHunger");
            base.OnPropertyChangedWithValue(PetWater, "PetWater");
            base.OnPropertyChangedWithValue(PetMood, "PetMood");
            base.OnPropertyChangedWithValue(PetFidelity, "PetFidelity");
            base.OnPropertyChangedWithValue(PetTrainging, "PetTrainging");
        }

        /// <summary>
        /// Shows a hover hint with the rules text. ExecuteEndHint hides it again.
        /// </summary>
        public void ShowPetInformation()
        {
            TextObject infomations = new TextObject("{=strPetSystemVM265}When the hunger, thirst and mood is above 80, your pet is in perfect condition, when above 50,it\'s in normal condition, when lower than 50, it's in poor condition, the pet will provide speed, morale, heal rate and spotting bonus to your party based on its condition. when relation and pet experience all reached 100, it will upgrade, the pet can be upgrade to 10 level, each level above 1 will increase your party size for 5 and reduce party wage for 1%.");

            MBInformationManager.ShowHint(infomations.ToString());
        }

        /// <summary>
        /// The counterpart to ShowPetInformation; it closes the tooltip opened on hover.
        /// </summary>
        public void ExecuteEndHint()
        {
            InformationManager.HideTooltip();
        }



        /// <summary>
        /// The default value "cat" stays until a binding sets StringId.
        /// </summary>
        private string _stringId = "cat";

        private string _itemModifierId;

        private string _bannerCode;

        private float _initialPanRotation;

        private ItemCollectionElementViewModel _itemTableau;

        private string _itemName;

        private string _petName;

        private string _petLevel;

        private string _petHealthy;

        private string _petHunger;

        private string _petWater;

        private string _petMood;

        private string _petFidelity;

        private string _petTraining;

        /// <summary>
        /// Shared suffix appended to every stat string, including the level.
        /// </summary>
        private string _petCommonNumber = "/100";

        /// <summary>
        /// These initializers are overwritten from PetsData.PlayerPet in the constructor before the
        /// screen is bound.
        /// </summary>
        private bool _autoAdministration = true;

        private bool _autoAdministration2 = false;
    }
}
