/*
 * Defines a warband unit bound to one game character looked up by id, with pluggable strategies
 * for skill point changes and gear upgrades. Construction trims the character's equipment roster
 * to its first set. EnableJudge and IsCharacterObjectUpdata then decide which linked units appear
 * as upgrade targets. SaveCharacterObject and ReadSaveCharacterObject move the character's name,
 * skills, equipment and formation data to and from a snapshot registered under the unit's id.
 */
using ZenneLin.NewCreateMyWarband.DataStructure;
using ZenneLin.NewCreateMyWarband.Globals;
using ZenneLin.NewCreateMyWarband.SkillPointChangeMethods;
using ZenneLin.NewCreateMyWarband.UpgradeGearMethods;
using ZenneLin.NewCreateMyWarband.ViewModels;
using ZenneLin.Utils;

using System;
using System.Collections.Generic;
using System.Linq;

using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;

using ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends;
using BaseOverhaul.GameData;

namespace ZenneLin.NewCreateMyWarband.MyWarbandUnit
{
    public class MyUnit : MyWarbandUnitBase
    {
        public override Func<bool, bool> EnableJudgeAction { get; set; }
        public override bool IsEnable { get; set; } = false;

        public override CharacterObject CharacterObject { get; set; }

        public override string Name { get; set; }
        public override string Id { get; }

        public override int SkillPoints { get; set; }
        public override List<MyWarbandUnitBase> CharacterObjectUpdata { get; set; } = new List<MyWarbandUnitBase>();
        public List<CharacterObject> UpgradeTargets { get; private set; } = new List<CharacterObject>();
        public override SaveCharacterObject MySaveCharacterObject { get; set; }
        public override int EquipmentPriceBase { get; set; }

        public override UpgradeGearBase UnitUpgradeGearBase { get; set; }
        public override EquipmentPriceMultiple UnitEquipmentPriceMultiple { get; set; }
        public override SkillPointChangeBase MySkillPointChange { get; set; }
        /// <summary>
        /// Id must name an existing CharacterObject, since the lookup result is used at once for
        /// its name and roster. The linked units are the upgrade candidates that
        /// IsCharacterObjectUpdata filters.
        /// </summary>
        public MyUnit(string Id, Func<bool, bool> enableJudgeAction, UpgradeGearBase unitUpgradeGearBase, SkillPointChangeBase mySkillPointChange, EquipmentPriceMultiple unitEquipmentPriceMultiple,  int equipmentPriceBase = 1000, int SkillPoints = 20, params MyWarbandUnitBase[] characterObjectUpdata)
        {

            this.Id = Id;
            CharacterObject =Game.Current.ObjectManager.GetObject<CharacterObject>(this.Id);

            this.Name = CharacterObject.GetName().ToString();
            
            this.SkillPoints = SkillPoints;


            MySkillPointChange = mySkillPointChange;



            // An omitted params list arrives as an empty array. Only an explicit null is skipped,
            // which leaves the empty default list in place.
            if (characterObjectUpdata != null)
            {
                CharacterObjectUpdata = characterObjectUpdata.ToList();
            }



            MBEquipmentRoster equipmentRoster = (MBEquipmentRoster)CharacterObject.GetFieldNotPublicPro("_equipmentRoster");

            List<Equipment> equipments = (List<Equipment>)equipmentRoster.GetFieldNotPublicPro("_equipments");

            // The first equipment set is kept and the roster gets a new one-element list, so only
            // set 0 survives. The roster must hold at least one set, or the index throws.
            Equipment equipment = equipments[0];
            equipments.Clear();
            equipmentRoster.SetFieldNotPublicPro("_equipments", new List<Equipment>() { equipment });



            EquipmentPriceBase = equipmentPriceBase;


            EnableJudgeAction = enableJudgeAction;

         
            UnitUpgradeGearBase = unitUpgradeGearBase;

          

            UnitEquipmentPriceMultiple = unitEquipmentPriceMultiple;
        }

        /// <summary>
        /// The delegate receives the current flag and its result is stored, so a judge can keep or
        /// flip earlier state. Without a delegate, the stored flag is returned, which starts as
        /// false.
        /// </summary>
        public override bool EnableJudge()
        {
            if (EnableJudgeAction != null)
            {
                IsEnable = EnableJudgeAction.Invoke(IsEnable);
            }

            return IsEnable;
        }

        public override void IsCharacterObjectUpdata()
        {
            // The list is cleared first so that units which are no longer enabled drop out. Each
            // linked unit's EnableJudge runs here and may update that unit's own flag.
            UpgradeTargets.Clear();
            foreach (var item in CharacterObjectUpdata)
            {
                if (item.EnableJudge())
                {
                    UpgradeTargets.Add(item.CharacterObject);
                }
            }
            CharacterObject.ReflectionAttribute("UpgradeTargets", (CharacterObject[])UpgradeTargets.ToArray());
        }

        /// <summary>
        /// With no snapshot nothing changes. Otherwise the snapshot is applied onto the current
        /// character, and Name and SkillPoints are refreshed from it.
        /// </summary>
        public override void ReadSaveCharacterObject()
        {

            if (MySaveCharacterObject != null)
            {
                CharacterObject basicCharacterObject = CharacterObject;

                MySaveCharacterObject.getBasicCharacterObject(ref basicCharacterObject);

                CharacterObject = basicCharacterObject;


                Name = basicCharacterObject.GetName().ToString();
                SkillPoints = MySaveCharacterObject.SkillPoints;
            }


        }
        public override void SaveCharacterObject()
        {
            // The name is pushed into the character before the snapshot is built, so the snapshot
            // reads the current name.
            CharacterObject.InvokeNonPublicMethod("SetName", new TaleWorlds.Localization.TextObject(Name));
            MySaveCharacterObject = new SaveCharacterObject(CharacterObject);
            MySaveCharacterObject.SkillPoints = SkillPoints;
            MySaveCharacterObject.name = new TaleWorlds.Localization.TextObject(Name);

            GlobalsDatas.SaveCharacterObjects.ADD(Id, MySaveCharacterObject);

        }
        public override void UpgradeGear(EquipmentIndex equipmentIndex, CreateMyWarbandBaseVM createMyWarbandBaseVM)
        {

            if (UnitUpgradeGearBase != null)
            {
                UnitUpgradeGearBase.UpgradeGear(equipmentIndex, CharacterObject, EquipmentPriceBase,UnitEquipmentPriceMultiple, createMyWarbandBaseVM);
            }
        }

        public override void SkillChange(SkillObject skillObject, bool CounterEffect = false)
        {
            // Saving after the strategy runs makes the stored snapshot include the new skill
            // values.
            MySkillPointChange.StartUp(this, skillObject, CounterEffect);
            SaveCharacterObject();
        }


    }



}
