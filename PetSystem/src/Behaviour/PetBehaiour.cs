/*
 * Advances the player's pet through campaign time. Every hour it drains hunger, water and mood
 * toward zero and recomputes the pet's grades. Every day it warns about any need that has reached
 * zero and, when the player's clan belongs to a kingdom, changes clan influence by the pet's base
 * grade. The pet lives in the static PetsData.PlayerPet, so the tick handlers and save sync all
 * work on that one shared object. A separate daily listener runs whatever callback is stored in
 * PetAuto.
 */
using PetSystem.PetManagment;
using PetSystem.PetVM;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.SaveSystem;

namespace PetSystem.Behaviour
{
    public class PetBehaiour: CampaignBehaviorBase
    {
        /// <summary>
        /// Persisted through SyncData under its own key, separately from the static PlayerPet.
        /// </summary>
        public PetsData NewPetsData = new PetsData();
        public bool isAuto = false;

        /// <summary>
        /// Optional daily callback run by PetAuto2; left null, the daily tick does nothing extra.
        /// </summary>
        public PetBehaiour.petAutos PetAuto = null;
        public override void RegisterEvents()
        {
            CampaignEvents.HourlyTickEvent.AddNonSerializedListener(this, PetHourlyEvent);
            CampaignEvents.DailyTickEvent.AddNonSerializedListener(this, PetDailyEvent);
            CampaignEvents.DailyTickEvent.AddNonSerializedListener(this, PetAuto2);
        }
        public void PetAuto2()
        {
            if (PetAuto != null)
                PetAuto();
        }

        public override void SyncData(IDataStore dataStore)
        {
            // The string keys identify these values in save data, so renaming a key stops earlier
            // saves from restoring that value.
            dataStore.SyncData("_NewPetsData", ref this.NewPetsData);
            // Synced by ref, so loading a save replaces the shared static pet that every handler
            // reads.
            dataStore.SyncData("_zaltavoQuestFirst", ref PetsData.PlayerPet);
        }


        private void PetHourlyEvent()
        {
            if (PetsData.PlayerPet != null)
            {
                // Min clamps the drain so a need lands exactly on 0 and never goes negative:
                // hunger 0.05 loses 0.05 and becomes 0. The daily exact-zero checks rely on this.
                if (PetsData.PlayerPet.PetHunger > 0)
                    PetsData.PlayerPet.PetHunger -= MathF.Min(0.1f, PetsData.PlayerPet.PetHunger);
                if (PetsData.PlayerPet.PetWater > 0)
                    PetsData.PlayerPet.PetWater -= MathF.Min(0.1f, PetsData.PlayerPet.PetWater);
                if (PetsData.PlayerPet.PetMood > 0)
                    PetsData.PlayerPet.PetMood -= MathF.Min(0.1f, PetsData.PlayerPet.PetMood);

                // Grades are recomputed every hour so they follow the drained needs.
                PetsData.updatePetBase(PetsData.PlayerPet);
            }
        }
        private void PetDailyEvent()
        {
            if (PetsData.PlayerPet != null)
            {
                // Exact equality works because the hourly drain stops at exactly 0.
                if (PetsData.PlayerPet.PetHunger == 0)
                {
                    TextObject notEnoughFoodTxt = new TextObject("{=strPetDailyEvent001}Your pet is starving.");
                    InformationManager.DisplayMessage(new InformationMessage(notEnoughFoodTxt.ToString(), Colors.Green));
                }
                if (PetsData.PlayerPet.PetWater == 0)
                {
                    TextObject notEnoughFoodTxt = new TextObject("{=strPetDailyEvent002}Your pet is thirsting.");
                    InformationManager.DisplayMessage(new InformationMessage(notEnoughFoodTxt.ToString(), Colors.Green));
                }
                if (PetsData.PlayerPet.PetMood == 0)
                {
                    TextObject notEnoughFoodTxt = new TextObject("{=strPetDailyEvent003}Your pet is unhappy.");
                    InformationManager.DisplayMessage(new InformationMessage(notEnoughFoodTxt.ToString(), Colors.Green));
                }
                PetsData.updatePetBase(PetsData.PlayerPet);
                if (Hero.MainHero.Clan.Kingdom != null)
                    PetDailyInfluence();

            }
        }
        private void PetDailyInfluence()
        {
            // Grade 4 gives +3 influence a day, 3 gives +1.5, 2 gives +1, 1 gives -0.2, and any
            // other grade (0) gives -0.5.
            if (PetsData.PlayerPet.PetBaseGrade == 4)
            {
                Hero.MainHero.Clan.Influence += 3;
            }
            else if (PetsData.PlayerPet.PetBaseGrade == 3)
            {
                Hero.MainHero.Clan.Influence += 1.5f;
            }
            else if (PetsData.PlayerPet.PetBaseGrade == 2)
            {
                Hero.MainHero.Clan.Influence += 1f;
            }
            else if (PetsData.PlayerPet.PetBaseGrade == 1)
            {
                Hero.MainHero.Clan.Influence -= 0.2f;
            }
            else
            {
                Hero.MainHero.Clan.Influence -= 0.5f;
            }
        }
        public delegate void petAutos();

    }
}
