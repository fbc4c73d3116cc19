/*
 * Populates the player's home with companions earned through earlier quests. This happens after
 * the mission starts, in the player_home scene or any scene whose name contains
 * player_golden_palace. It checks three quest states and spawns the matching character for each
 * quest that is far enough along, then flips the main agent's invulnerability.
 */
using System;
using System.Linq;
using ZenneLin;
using ZenneLin.DialogBox.Core;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;

namespace QuestSystem.QuestMissionLogic
{
    //特殊情况处理1：
    public partial class QuestPlayerHomeLogic : MissionLogic
    {
        //在触发场景时，战役模式虽然也可以触发，并且也可以刷npc，但是由于战役模式下的毛主角控制，当玩家和npc聊天时，不能走动了。
        //如果强行走动会导致走出范围变成第二pp，这样不行了，战斗模式才能走动对话
        public override void EarlyStart()
        {
        }


        // 启动之后的
        public override void AfterStart()
        {
            // Outside these scenes no companion spawns, but the invulnerability toggle below still
            // runs.
            if (Mission.Current != null && (Mission.Current.SceneName == "player_home" || Mission.Current.SceneName.Contains("player_golden_palace")))
            { //进入主角的家
              //刷出来
                if (QuestManager.QuestMeetZaltavoKnight.questMeetZaltavoKnight != null && QuestManager.QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState > 5)
                { //锡克勇士
                    // A null quest object is skipped, and the knight needs that quest past state
                    // 5.
                    AddSpawnSikaknightNPCAfter();
                }
                if (QuestManager.QuestMysteriousWitch.questMysteriousWitch != null && QuestManager.QuestMysteriousWitch.questMysteriousWitch.QuestState > 5)
                { //小巫婆副本
                    AddSpawnWitchStudentNPCAfter();
                }
                if (QuestManager.QuestBanishLand.questBanishLand != null && QuestManager.QuestBanishLand.questBanishLand.QuestState > 2)
                { //艾琳族长的女儿
                    // This quest's threshold is lower, so the daughter appears once its state
                    // passes 2.
                    AddSpawnElinDaughterNPCAfter();
                }

            }

            //20240317 修改
            if (Agent.Main != null)
            {
                // A toggle, not a set, so the outcome depends on the main agent's state on entry.
                Agent.Main.ToggleInvulnerable(); //启动的时候有，都是主角神明的状态
            }


        }

        private void AddSpawnSikaknightNPCAfter()
        {
            // The three companions share y 3 at x 2, 4 and 6, so any subset can appear without
            // overlapping.
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("zaltavo_knight_derian")).InitialPosition(new Vec3(2f, 3f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        private void AddSpawnWitchStudentNPCAfter()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_witch_apprentice")).InitialPosition(new Vec3(4f, 3f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        private void AddSpawnElinDaughterNPCAfter()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_elin_leader_daughter")).InitialPosition(new Vec3(6f, 3f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
    }
}
