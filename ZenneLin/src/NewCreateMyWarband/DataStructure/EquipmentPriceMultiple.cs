/*
 * Groups one integer per equipment category into a value that MyUnit stores and passes, together
 * with its base price, to its gear upgrade strategy. The outer struct only wraps the inner one.
 * Its constructor fills sixteen categories, while Goods, Pistol, Musket, Bullets, Animal, Book and
 * ChestArmor keep the default 0.
 */
namespace ZenneLin.NewCreateMyWarband.DataStructure
{
    public struct EquipmentPriceMultiple
    {
        /// <summary>
        /// Because this struct is exposed through a property, reading equipmentPriceMultipleStruct
        /// gives a copy. To change one category, copy it out, set the field and assign the whole
        /// struct back.
        /// </summary>
        public struct EquipmentPriceMultipleStruct
        {

            public int Horse { get; set; }
            public int OneHandedWeapon { get; set; }
            public int TwoHandedWeapon { get; set; }

            public int Polearm { get; set; }
            public int Arrows { get; set; }
            public int Bolts { get; set; }
            public int Shield { get; set; }
            public int Bow { get; set; }
            public int Crossbow { get; set; }
            public int Thrown { get; set; }
            public int Goods { get; set; }
            public int HeadArmor { get; set; }
            public int BodyArmor { get; set; }
            public int LegArmor { get; set; }
            public int HandArmor { get; set; }
            public int Pistol { get; set; }
            public int Musket { get; set; }
            public int Bullets { get; set; }
            public int Animal { get; set; }
            public int Book { get; set; }

            public int ChestArmor { get; set; }
            public int Cape { get; set; }

            public int HorseHarness { get; set; }

        }
        public EquipmentPriceMultipleStruct equipmentPriceMultipleStruct { get; set; }


        /// <summary>
        /// Parameter order differs from field order: Thrown comes first, then Horse through
        /// HandArmor, then Cape and HorseHarness. Positional callers must follow this list rather
        /// than the field layout.
        /// </summary>
        public EquipmentPriceMultiple(int Thrown, int Horse, int OneHandedWeapon, int TwoHandedWeapon, int Polearm, int Arrows, int Bolts, int Shield, int Bow, int Crossbow, int HeadArmor, int BodyArmor, int LegArmor, int HandArmor,int Cape, int HorseHarness)
        {
            EquipmentPriceMultipleStruct equipmentPriceMultipleStruct = new EquipmentPriceMultipleStruct();
            equipmentPriceMultipleStruct.Horse = Horse;
            equipmentPriceMultipleStruct.OneHandedWeapon = OneHandedWeapon;
            equipmentPriceMultipleStruct.TwoHandedWeapon = TwoHandedWeapon;
            equipmentPriceMultipleStruct.Polearm = Polearm;
            equipmentPriceMultipleStruct.Thrown = Thrown;
            equipmentPriceMultipleStruct.Arrows = Arrows;
            equipmentPriceMultipleStruct.Bolts = Bolts;
            equipmentPriceMultipleStruct.Shield = Shield;
            equipmentPriceMultipleStruct.Bow = Bow;
            equipmentPriceMultipleStruct.Crossbow = Crossbow;
            equipmentPriceMultipleStruct.HeadArmor = HeadArmor;
            equipmentPriceMultipleStruct.BodyArmor = BodyArmor;
            equipmentPriceMultipleStruct.LegArmor = LegArmor;
            equipmentPriceMultipleStruct.HandArmor = HandArmor;
            equipmentPriceMultipleStruct.Cape = Cape;
            equipmentPriceMultipleStruct.HorseHarness = HorseHarness;
            // Assigning the finished local replaces the property's value in one step, whereas
            // setting fields through the property would only change a copy.
            this.equipmentPriceMultipleStruct = equipmentPriceMultipleStruct;
        }
    }
}
