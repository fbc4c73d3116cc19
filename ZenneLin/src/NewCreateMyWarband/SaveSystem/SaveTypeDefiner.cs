/*
 * Registers the feature's types with the game's save system so the saved-character dictionary can
 * be written into save files and read back from them.
 */
using Helpers;
using ZenneLin.NewCreateMyWarband.MyWarbandUnit;
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;
using TaleWorlds.SaveSystem;

namespace ZenneLin.NewCreateMyWarband.SaveSystem
{
    public class SaveTypeDefiner : SaveableTypeDefiner
    {
        /// <summary>
        /// The base number scopes the local ids passed below. Saved data identifies types by these
        /// ids, so they must stay fixed once saves exist.
        /// </summary>
        public SaveTypeDefiner() : base(2022218) { }

        protected override void DefineClassTypes()
        {
            base.DefineClassTypes();
            AddStructDefinition(typeof(ExplainedNumber), 2);

            AddClassDefinition(typeof(MBCharacterSkills),3);
            AddClassDefinition(typeof(MBBodyProperty), 4);
            AddClassDefinition(typeof(MBEquipmentRoster),5);
            AddEnumDefinition(typeof(ItemObject.ItemTypeEnum),6);
            AddClassDefinition(typeof(SaveCharacterObject), 9);
        }

        protected override void DefineContainerDefinitions()
        {
            base.DefineGenericClassDefinitions();
            ConstructContainerDefinition(typeof(Dictionary<string, SaveCharacterObject>));//必须的
        }
    }
}
