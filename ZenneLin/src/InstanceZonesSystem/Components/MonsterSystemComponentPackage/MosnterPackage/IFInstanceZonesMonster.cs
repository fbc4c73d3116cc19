/*
 * Contract for a dungeon monster bound to a game agent. It holds health-change callbacks typed
 * with the engine's agent and mount delegates, its own agent, the enemy it has noticed together
 * with an IsDiscoverEnemy flag, and a list of ISkill effects. CharacterObjectId is read-only, so
 * each implementation fixes which character the monster uses. Die receives an agent with its old
 * and new health, the values a health-change callback carries.
 */
using System.Collections.Generic;
using ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.SkillPackage;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.InstanceZonesSystem.Components.MonsterSystemComponentPackage.MosnterPackage
{
    /// <summary>
    /// The Skills list may mix SkillType categories, and each entry's Run takes the self and enemy
    /// agents.
    /// </summary>
    internal interface IFInstanceZonesMonster
    {
        /// <summary>
        /// the OnAgentHealthChanged event is triggered when the agent's HP changes
        /// </summary>
        Agent.OnAgentHealthChangedDelegate OnAgentHealthChanged { get; set; }

        /// <summary>
        /// the OnMountHealthChanged event is triggered when the mount's HP changes
        /// </summary>
        Agent.OnMountHealthChangedDelegate OnMountHealthChanged { get; set; }

        /// <summary>
        /// the SelfAgent is used to fetch self agent
        /// </summary>
        Agent SelfAgent { get; set; }

        /// <summary>
        /// the EnemyAgent is used to fetch discovered enemy agent
        /// </summary>
        Agent EnemyAgent { get; set; }

        /// <summary>
        /// the characterObjectID is used to fetch monster character obj id
        /// </summary>
        string CharacterObjectId { get;}

        /// <summary>
        /// the Skills is set of skills
        /// </summary>
        List<ISkill> Skills { get; set; }

        /// <summary>
        /// the IsDiscoverEnemy is a flag of discovering enemy
        /// </summary>
        bool IsDiscoverEnemy { get; set; }

        /// <summary>
        /// the Die method is triggered when agent die
        /// </summary>
        /// <param name="agent">the agent</param>
        /// <param name="oldHealth">the old health</param>
        /// <param name="newHealth">the new health</param>
        void Die(Agent agent, float oldHealth, float newHealth);
    }
}
