/*
 * Hooks three campaign events. When character creation ends, it passes the scene id
 * "zaltavo_first_night" to NewSelfSettlementMissionMethod.OpenZaltavoFirstNight. When a
 * conversation ends with a matching story caravan character, it raises FirstScenePreset.flag10. On
 * each mission start it clears a one-shot flag, and SyncData stores nothing.
 */
using System;
using System.Linq;

using TaleWorlds.CampaignSystem;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;


using ZenneLin.Utils;
using ZenneLin.ScenePresetMissionLogics;

namespace ZenneLin.CampaignBehaviors
{
    class TryTry : CampaignBehaviorBase
    {
        public bool useOne = true;
        public bool SkipTutorialMission { get; private set; }

        public override void RegisterEvents()
        {
            CampaignEvents.OnCharacterCreationIsOverEvent.AddNonSerializedListener(this, OnCharacterCreationIsOver);
            CampaignEvents.OnMissionStartedEvent.AddNonSerializedListener(this, FindBattle);
            CampaignEvents.ConversationEnded.AddNonSerializedListener(this, OnConversationEnded);
        }
        public override void SyncData(IDataStore dataStore) { }

        private void OnConversationEnded(CharacterObject obj)
        {
            // The substring test counts any character whose StringId contains the text; the null
            // check covers conversations that end without a character.
            if (obj != null && obj.StringId.Contains("story_caravan_master"))
            {
                FirstScenePreset.flag10 = true;
            }
        }

        public void FindBattle(IMission misson)
        {
            // useOne turns false on the first mission start and stays false for as long as this
            // behaviour instance lives.
            if (useOne)
            {
                useOne = false;
            }
        }

        private void OnCharacterCreationIsOver()
        {
            NewSelfSettlementMissionMethod.OpenZaltavoFirstNight("zaltavo_first_night");
        }
    }
}
