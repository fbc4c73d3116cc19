/*
 * Stores one pet's saveable stats and derives two grades from them. updatePetBase sets
 * PetBaseGrade (0–4) from hunger, water and mood. It sets PetTrainGrade (0–2) from training and
 * fidelity, but only while every need stays above 20. The static PlayerPet holds the player's
 * active pet.
 */
using System.Collections.Generic;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.SaveSystem;

namespace PetSystem.PetManagment
{
    public class PetsData
    {
        /// <summary>
        /// Static and not marked saveable; it is persisted through the campaign behaviour's
        /// SyncData.
        /// </summary>
        public static PetsData PlayerPet;

        /// <summary>
        /// The numeric ids tag members in save data, so changing an id breaks loading of older
        /// saves.
        /// </summary>
        [SaveableProperty(1)]
        public string Name { get; set; }

        [SaveableProperty(2)]
        public ItemObject PetItemObject { get; set; }

        [SaveableProperty(3)]
        public int Level { get; set; }

        [SaveableProperty(5)]
        public int Healthy { get; set; }

        [SaveableProperty(6)]
        public float PetHunger { get; set; }

        [SaveableProperty(7)]
        public float PetWater { get; set; }

        [SaveableProperty(8)]
        public float PetMood { get; set; }

        [SaveableProperty(9)]
        public float PetFidelity { get; set; }

        [SaveableProperty(10)]
        public float PetTraining { get; set; }

        [SaveableField(11)]
        public List<PetsData> AllPets = new List<PetsData>();

        [SaveableProperty(12)]
        public int PetBaseGrade { get; set; }

        [SaveableProperty(13)]
        public int PetTrainGrade { get; set; }

        [SaveableProperty(14)]
        public bool AutoAdministration { get; set; } = true;

        [SaveableProperty(15)]
        public bool AutoAdministration2 { get; set; } = false;

        /// <summary>
        /// Leaves every numeric stat at zero; AutoAdministration is still true and
        /// AutoAdministration2 false from their initializers.
        /// </summary>
        public PetsData()
        {

        }
        /// <summary>
        /// A new pet starts with full needs (100) and grades of 0 until updatePetBase runs.
        /// </summary>
        public PetsData(string name, ItemObject itemObject, int level)
        {
            this.Name = name;
            this.PetItemObject = itemObject;
            this.Level = level;
            this.Healthy = 100;
            this.PetHunger = 100f;
            this.PetWater = 100f;
            this.PetMood = 100f;
            this.PetFidelity = 0f;
            this.PetTraining = 0f;
            this.PetBaseGrade = 0;
            this.PetTrainGrade = 0;
            this.AutoAdministration = true;
            this.AutoAdministration2 = false;
        }
        public static void updatePetBase(PetsData petData)
        {
            // The lowest need sets the grade: hunger 90, water 85 and mood 70 fail S because of
            // mood but pass A, giving grade 3. Thresholds are strict, so a need of exactly 80 does
            // not count for S.
            bool isGradeS = petData.PetHunger > 80f && petData.PetWater > 80f && petData.PetMood > 80f;
            bool isGradeA = petData.PetHunger > 60f && petData.PetWater > 60f && petData.PetMood > 60f;
            bool isGradeB = petData.PetHunger > 40f && petData.PetWater > 40f && petData.PetMood > 40f;
            // Each need must exceed 1, so any need at or below 1 drops the base grade to 0.
            bool isGradeC = petData.PetHunger > 1f && petData.PetWater > 1f && petData.PetMood > 1f;
            if (isGradeS)
            {
                petData.PetBaseGrade = 4;
            } 
            else if (isGradeA)
            {
                petData.PetBaseGrade = 3;
            }
            else if (isGradeB)
            {
                petData.PetBaseGrade = 2;
            }
            else if (isGradeC)
            {
                petData.PetBaseGrade = 1;
            }
            else
            {
                petData.PetBaseGrade = 0;
            }

            bool isTrainGradeS = petData.PetTraining > 80f && petData.PetFidelity > 80f;
            bool isTrainGradeA = petData.PetTraining > 50f && petData.PetFidelity > 50f;
            // Low needs cancel training: with training 90 and fidelity 90 but hunger 15, the train
            // grade is 0.
            bool isTrainCondition = petData.PetHunger > 20f && petData.PetWater > 20f && petData.PetMood > 20f;
            if (isTrainCondition && isTrainGradeS)
            {
                petData.PetTrainGrade = 2;
            }
            else if (isTrainCondition && isTrainGradeA)
            {
                petData.PetTrainGrade = 1;
            }
            else
            {
                petData.PetTrainGrade = 0;
            }
        }
    }
}
