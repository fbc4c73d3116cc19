/*
 * Declares the contract for a warband unit: a game character plus its enable flag, linked upgrade
 * units, price settings, skill and gear strategies, and a save snapshot. MyUnit implements every
 * member. A new unit kind must supply all of them to be used through this type.
 */
using ZenneLin.NewCreateMyWarband.DataStructure;
using ZenneLin.NewCreateMyWarband.ViewModels;

using System.Collections.Generic;

using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;

namespace ZenneLin.NewCreateMyWarband.MyWarbandUnit
{
    public abstract class MyWarbandUnitBase
    {
        public abstract bool IsEnable { get; set; }
        public abstract string Name { get; set; }
        public abstract string Id { get; }
        public abstract int SkillPoints { get; set; }
        public abstract EquipmentPriceMultiple UnitEquipmentPriceMultiple { get; set; }
        public abstract UpgradeGearMethods.UpgradeGearBase UnitUpgradeGearBase { get; set; }
        public abstract int EquipmentPriceBase { get; set; }
        /// <summary>
        /// Receives the current IsEnable value and returns the new one. EnableJudge is where the
        /// result is applied.
        /// </summary>
        public abstract System.Func<bool, bool> EnableJudgeAction { get; set; }
        public abstract bool EnableJudge();
        public abstract void IsCharacterObjectUpdata();
        public abstract CharacterObject CharacterObject { get; set; }
        /// <summary>
        /// These are the units whose characters may be listed as this unit's upgrade targets once
        /// they are enabled.
        /// </summary>
        public abstract List<MyWarbandUnitBase> CharacterObjectUpdata { get; set; }
        public abstract SkillPointChangeMethods.SkillPointChangeBase MySkillPointChange { get; set; }
        public abstract SaveCharacterObject MySaveCharacterObject { get; set; }
        public abstract void SkillChange(SkillObject skillObject, bool CounterEffect = false);
        public abstract void ReadSaveCharacterObject();
        public abstract void SaveCharacterObject();
        public abstract void UpgradeGear(EquipmentIndex equipmentIndex, CreateMyWarbandBaseVM createMyWarbandBaseVM);

    }
}
