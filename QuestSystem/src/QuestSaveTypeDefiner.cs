/*
 * Registers this module's quest classes with the game's save system so their saveable properties
 * can be written and restored. The base id 30030000 sets this definer's id range, and each class
 * gets a local number within it.
 */
using System.Collections.Generic;
using QuestSystem.QuestManager;
using TaleWorlds.SaveSystem;

namespace QuestSystem
{
    public class QuestSaveTypeDefiner : SaveableTypeDefiner
    {
        public QuestSaveTypeDefiner() : base(30030000) { }

        protected override void DefineClassTypes()
        {
            base.DefineClassTypes();
            // Numbers 1 to 17 are each used once. Keep each type on its number, since saved games
            // record types by these ids.
            AddClassDefinition(typeof(QuestBase), 1);
            AddClassDefinition(typeof(ZaltavoQuestFirst), 2);
            AddClassDefinition(typeof(ZaltavoQuestPlayerSettlement), 3);
            AddClassDefinition(typeof(ZaltavoQuestSaveSlaves), 4);
            AddClassDefinition(typeof(ZaltavoQuestSecretLetter), 5);
            AddClassDefinition(typeof(QuestPlayerHouse), 6);
            AddClassDefinition(typeof(QuestResourceTool), 7);
            AddClassDefinition(typeof(QuestZaltavoLord), 8);
            AddClassDefinition(typeof(QuestWiseSage), 9);
            AddClassDefinition(typeof(QuestBanditXiang), 10);
            AddClassDefinition(typeof(QuestZaltavoHistoryKajer), 11);
            AddClassDefinition(typeof(QuestRaisingLord), 12);
            AddClassDefinition(typeof(QuestMeetZaltavoKnight), 13);
            AddClassDefinition(typeof(QuestBlueIce), 14);
            AddClassDefinition(typeof(QuestMysteriousWitch), 15);
            AddClassDefinition(typeof(QuestElinVillage), 16);
            AddClassDefinition(typeof(QuestBanishLand), 17);
        }

        protected override void DefineContainerDefinitions()
        {
            base.DefineContainerDefinitions();
            // Registers Dictionary<int, bool> as a saveable container type.
            ConstructContainerDefinition(typeof(Dictionary<int, bool>));
        }
    }
}
