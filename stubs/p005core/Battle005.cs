// Stand-in for the host game's API (not the host itself): agent origins, troop seeds, face seeds, culture colours, scene contents given by the host's driver, the mission conversation start.
using System;
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;

namespace TaleWorlds.Core
{
    public partial interface IAgentOriginBase
    {
        BasicCharacterObject Troop { get; }
        IBattleCombatant BattleCombatant { get; }
        void OnScoreHit(BasicCharacterObject victim, BasicCharacterObject captain, int damage, bool isFatal, bool isTeamKill, WeaponComponentData attackerWeapon);
    }

    public partial class BasicCharacterObject
    {
        public int GetDefaultFaceSeed(int rank) => (StringId ?? "").GetHashCode() * 6791 + rank * 197;
        public float GetStepSize() => 1f;
    }

    public partial class BasicCultureObject
    {
        public uint Color { get; set; }
        public uint Color2 { get; set; }
    }
}

namespace TaleWorlds.MountAndBlade
{
    public partial class BasicBattleAgentOrigin : IAgentOriginBase
    {
        public BasicBattleAgentOrigin(BasicCharacterObject troop) { Troop = troop; }
        public BasicCharacterObject Troop { get; }
        public IBattleCombatant BattleCombatant => null;
        public void OnScoreHit(BasicCharacterObject victim, BasicCharacterObject captain, int damage, bool isFatal, bool isTeamKill, WeaponComponentData attackerWeapon) { }
    }
}

namespace SandBox.Conversation.MissionLogics
{
    public partial class MissionConversationLogic
    {
        public Agent ConversationAgent { get; private set; }
        public void StartConversation(Agent agent, bool setActionsInstantly, bool isInitialization = false)
        {
            ConversationAgent = agent;
            // This stub ignores setActionsInstantly and isInitialization: it only records the
            // agent and starts the campaign conversation with the agent's character.
            Campaign.Current.ConversationManager.StartConversation((CharacterObject)agent.Character);
        }
    }
}
