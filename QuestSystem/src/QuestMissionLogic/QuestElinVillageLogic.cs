/*
 * Stages the Elin settlement scene. Before the mission starts it spawns the leader's daughter, a
 * scout and every character whose id contains elin_villager. Once the village quest reaches state
 * 5, it takes movement away from the player and plays a six-line scripted conversation. When that
 * conversation ends it gives control back and moves the quest to state 6. A one-shot flag keeps
 * the conversation from being queued again on later ticks.
 */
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
    public partial class QuestElinVillageLogic : MissionLogic
    {
        //在触发场景时，战役模式虽然也可以触发，并且也可以刷npc，但是由于战役模式下的毛主角控制，当玩家和npc聊天时，不能走动了。
        //如果强行走动会导致走出范围变成第二pp，这样不行了，战斗模式才能走动对话
        // 额外的生成Miss林，
        public override void EarlyStart()
        {
            // All spawns use fixed scene coordinates, so the daughter, the scout and the villager
            // row stand at known spots when the mission begins.
            AddSpawnNPC1();//少女，跟随者
            AddSpawnNPC4();//Geliran
            AddSpawnVillager(); //村民
        }


        // 启动之后的
        public override void AfterStart()
        {
            //这里不得不加Before处理了，因为在Start里面处理的话，这个时候主角的对象没出来，因为类LoadMissionLogicBase加载要略晚于类MissionLogic，
            //初始化包含CharacterObject.PlayerCharacter，导致在这个这个区域内使用CharacterObject.PlayerCharacter为NULL

            //如果在痊愈的情况下每次重新进入该村落，主角都是不死的真正玩家的身份
            if (Mission.Current != null && Mission.Current.SceneName == "Levente_Theloserin")
            {
            }

            //20240317 修改
            if (Agent.Main != null)
            {
                // ToggleInvulnerable flips the agent's current state rather than setting it, so
                // the result depends on the state the main agent enters with; this logic calls it
                // once per mission.
                Agent.Main.ToggleInvulnerable(); //启动的时候有，都是主角神明的状态
            }
        }




        //如果一开始进入的时候就要进行对话，只能在任务行为OnMissionTick里面进行控制，里面一定要加个限制，想去想少次数
        private bool IsInitialization = false; //是否已经进行初始化

        /// <summary>
        /// Polled every frame, but does nothing until the village quest object exists and its state
        /// is exactly 5.
        /// </summary>
        public override void OnMissionTick(float dt)
        {
            // 生成的时候，使当前主角隐形，控制行为瘫痪，
            if (!IsInitialization && QuestManager.QuestElinVillage.questElinVillage != null && QuestManager.QuestElinVillage.questElinVillage.QuestState == 5) //开始强制对话的时候
            {
                // The flag is set before queuing, so the six lines are added only once even while
                // the dialog stays open on later ticks.
                IsInitialization = true;
                #region 做某些事情
                // Handing the main agent to the AI controller stops the player walking off
                // mid-conversation; dialogBoxEnds hands it back.
                Agent.Main.Controller = Agent.ControllerType.AI; //控制主角瘫痪

                //显示提示
                var NPC1 = CharacterObject.Find("story_elin_leader_daughter");
                var NPC2 = CharacterObject.Find("story_witch_apprentice");
                // These lookups only pick the speaker shown for each line.
                var NPC3 = CharacterObject.Find("zaltavo_knight_derian");

                DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkElinLeaderDaughter1201}Welcome to Elin's Settlement!"), 0, NPC1);
                DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkElinLeaderDaughter1202}Wow, it's so beautiful here."), 0, NPC2);
                DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkElinLeaderDaughter1203}Indeed, it deserves to be the settlement of the Elin."), 0, NPC3);
                DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkElinLeaderDaughter1204}Of course! Our Elin people have lived here for generations, which is our proudest place."), 0, NPC1);
                DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkElinLeaderDaughter1205}Who should we go to now?"), 0, CharacterObject.PlayerCharacter);
                // Only this last box carries the callback, so control returns and the quest
                // advances after the sixth line, not after each one.
                DialogBoxEvent.AddDialogBox(new TextObject("{=strTalkElinLeaderDaughter1206}Go to the village and find Geliran. She should have finished reporting to my mother."), 0, NPC1, "", dialogBoxEnds);
                #endregion
            }
        }


        /// <summary>
        /// IsComplete is not read, so control returns and the quest advances whether the
        /// conversation finished or not.
        /// </summary>
        void dialogBoxEnds(bool IsComplete)
        {
            //做对话结束之后的动作，瘫痪状态取消
            Agent.Main.Controller = Agent.ControllerType.Player;
            // Moving off state 5 means a later visit, which creates a fresh logic with the flag
            // reset, no longer matches the trigger in OnMissionTick.
            QuestManager.QuestElinVillage.questElinVillage.QuestState = 6; //进入了就加载
            QuestManager.QuestElinVillage.questElinVillage.OnZaltavoQuestUpdated();
        }

        private void AddSpawnNPC1()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_elin_leader_daughter")).InitialPosition(new Vec3(100f, 102f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        private void AddSpawnNPC4()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_elin_scout")).InitialPosition(new Vec3(104f, 104f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        private void AddSpawnVillager()
        {
            float offset = 0f;
            // Scans every character object, so any number of matching villagers, including none,
            // is handled.
            foreach (CharacterObject villager in CharacterObject.All)
            {
                if (villager.StringId.Contains("elin_villager"))
                {
                    Mission.Current.SpawnAgent(new AgentBuildData(villager).InitialPosition(new Vec3(100f + offset, 110f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
                    // Villagers line up along x at y 110, two units apart. For example, the first
                    // match stands at x 100 and the third at x 104.
                    offset += 2f;
                }
            }
        }
    }
}
