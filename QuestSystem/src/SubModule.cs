/*
 * Hooks the quest module into the game. At campaign start it adds an encounter menu model and
 * three quest behaviors. On every application tick it polls the campaign map for a
 * settlement-building key press and for a finished slave-rescue stage. When a mission starts, it
 * attaches quest mission logic chosen by the hero's settlement and the scene name. The key press
 * opens an inquiry whose confirm callback builds the player's settlement; the rescue check shows
 * an intro screen whose callback opens a conversation with the knight leader.
 */
using System;
using System.Linq;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using TaleWorlds.CampaignSystem;
using QuestSystem.GameModels;
using QuestSystem.Behaviour;
using TaleWorlds.CampaignSystem.GameState;
using TaleWorlds.CampaignSystem.Conversation;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.InputSystem;
using SettlementSelfBuild.Behaviors;
using TaleWorlds.ObjectSystem;
using QuestSystem.QuestManager;

namespace QuestSystem
{
    public class SubModule : MBSubModuleBase
    {
        //第一次进入游戏时候的行为
        protected override void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
            base.OnGameStart(game, gameStarterObject);
            if (game.GameType is Campaign) //只在战役模式下才执行这个函数
            {
                CampaignGameStarter campaignStarter = (CampaignGameStarter)gameStarterObject;
                AddModels(campaignStarter);  //添加模型
                AddBehaviors(campaignStarter); //添加行为
            }
        }
        /// <summary>
        /// Template id handed to CreateAmbitionSettlement when building is confirmed; as a public
        /// static field, other code can replace it before that happens.
        /// </summary>
        public static string DefaultTemplateVillageSettlement = "castle_village_EW3_1"; //记录村落存在的名字

        private void AddModels(CampaignGameStarter campaignStarter)
        {
            campaignStarter.AddModel(new ZaltavoEncounterGameMenuModel());
        }
        private void AddBehaviors(CampaignGameStarter gameInitializer)
        {
            gameInitializer.AddBehavior(new QuestInitBehaviour());
            gameInitializer.AddBehavior(new QuestMainBehaviour());
            gameInitializer.AddBehavior(new QuestUpdateBehaviour());
        }


        /// <summary>
        /// Runs every frame, so every check is guarded; nothing happens unless the map is the
        /// active game state.
        /// </summary>
        protected override void OnApplicationTick(float dt)
        {
            //检测是否在非任务情况下，按下“H键”，如果是，消息框，确认是否在原地建立村落
            if (GameStateManager.Current?.ActiveState is MapState mapState)
            {
                if (Input.IsKeyPressed(InputKey.H))//按下H键
                {
                    // Offered only while the settlement quest exists, is still at stage 0, and the
                    // resource tool quest has not been created. Without the null check, reading
                    // the stage would throw before the quests are set up.
                    if (QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null && QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 0 &&
                        QuestManager.QuestResourceTool.questResourceTool == null) //已经初始化
                    {
                        TextObject text1 = new TextObject("{=strQuestSystem000}Confirm Building New Settlement");
                        TextObject text2 = new TextObject("{=strQuestSystem001}Are you sure you want to establish your settlement here? The Zaltavo clan will help you build your own village here and can continuously develop your settlement. Are you sure to build here?");
                        TextObject text3 = new TextObject("{=strQuestSystem002}Confirm Building");
                        TextObject text4 = new TextObject("{=strQuestSystem003}Cancel Building");
                        // Both buttons are shown with localised labels; confirm calls
                        // ConfirmbuildSettlementButton and cancel calls
                        // CancelbuildSettlementButton.
                        InquiryData data = new InquiryData(text1.ToString(), text2.ToString(), true, true, text3.ToString(), text4.ToString(),
                           ConfirmbuildSettlementButton, CancelbuildSettlementButton, "");
                        InformationManager.ShowInquiry(data, true);
                    }
                }


                //检测是否再非任务线情况下，并且任务，已经解放奴隶了，找到锡克勇士


                if (GameStateManager.Current?.ActiveState is MapState mapState1 && !mapState.MapConversationActive)
                {

                    // Checked only while no map conversation is open, so the intro screen does not
                    // start on top of a dialogue.
                    if (QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves != null && QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState == 6) //已经成功解决奴隶任务
                    {
                        // The stage is raised to 7 before the screen is shown, so the check fails
                        // on the next frame and the screen and its callback start only once.
                        QuestManager.ZaltavoQuestSaveSlaves.zaltavoQuestSaveSlaves.QuestState = 7;
                        //显示几秒钟的开始画面
                        ZenneLin.SceneUI.Achieve.SceneUIOne(ZaltavoKnightButton);
                    }
                }
            }




        }

        #region
        //确认建立城市任务的完成
        private void ConfirmbuildSettlementButton()
        {
            // The settlement quest is updated first, before the settlement exists. The settlement
            // is then created at the main party's current map position from the template.
            QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.OnPlayerSettlementQuestUpdated();
            string settlementTemplate = DefaultTemplateVillageSettlement;
            Vec2 pos = Campaign.Current.MainParty.Position2D;
            ZaltavoSettlementBehavior.CreateAmbitionSettlement(pos, settlementTemplate);
            // Looks up the new settlement by the fixed id MySettlement_0, the same id
            // OnMissionBehaviorInitialize uses to detect the player's own village. A null result
            // just skips the link.
            var settlement = Settlement.Find($"MySettlement_0");
            if (settlement != null)
            {
                // Only the first settlement found is stored; an existing link is never
                // overwritten.
                if (QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.PlayerSettlment == null)
                { //让玩家的据点去跟踪这个势力
                    QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.PlayerSettlment = settlement;
                }
            }


            var sally1 = CharacterObject.Find("slave_sally");
            TextObject msg1 = new TextObject("{=strQuestSystem004}Congratulations, master. You have successfully established your own settlement!");
            MBInformationManager.AddQuickInformation(msg1, 100, sally1, "event:/ui/mission/multiplayer/roundstart");

            //显示提示
            CharacterObject characterObject1 = Hero.MainHero.CharacterObject;
            // The hero and Sally are wrapped as conversation participants with no party, and the
            // map conversation opens right after the notice.
            ConversationCharacterData herocharacterData = new ConversationCharacterData(characterObject1, null);
            ConversationCharacterData npccharacterData1 = new ConversationCharacterData(sally1, null);

            CampaignMapConversation.OpenConversation(herocharacterData, npccharacterData1);
        }
        //取消建立城市任务的完成
        private void CancelbuildSettlementButton()
        {
            //取消什么也不做
        }
        #endregion

        // 模式初始化
        public override void OnMissionBehaviorInitialize(Mission mission)
        {
            //增加自己任务建立领地，如果在领地末尾的时候，增加一个提示的地方，提醒锡克勇士来访问自己
            if (Campaign.Current == null)
            {
                // Without a campaign there is no main hero to check, so no quest logic is
                // attached.
                return;
            }
            // Fetched once and compared by reference with the hero's current settlement. If the
            // player has not built a settlement, the result is null and the own-village rule is
            // skipped.
            Settlement zaltavoSettlement = Settlement.Find($"MySettlement_0");
            if (Hero.MainHero.CurrentSettlement != null)
            {
                if (zaltavoSettlement != null)
                {
                    if (Hero.MainHero.CurrentSettlement == zaltavoSettlement)
                    { //进入自己的村子
                        mission.AddMissionBehavior(new QuestMissionLogic.SelfSettlementMission());
                    }
                }
            }

            //第一个入侵Sika的村子Paal, 入侵自己临时敌对的领地的对应的第一个人
            if (Hero.MainHero.CurrentSettlement != null && ((QuestMeetZaltavoKnight.questMeetZaltavoKnight != null && Hero.MainHero.CurrentSettlement == QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestSettlement) || (
                   ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter != null && Hero.MainHero.CurrentSettlement == ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter.QuestSettlement)))
            { //恶魔村落Derian就在城市内
                // Added when the hero is in the settlement stored by the knight quest or by the
                // secret letter quest. Each quest reference is null-checked first, so a quest that
                // has not been created never matches.
                mission.AddMissionBehavior(new QuestMissionLogic.QuestSpawnNPCMission());
            }
            //离开锡克村落，第一个村落是在Lang
            if (Hero.MainHero.CurrentSettlement != null && QuestZaltavoLord.questZaltavoLord != null && Hero.MainHero.CurrentSettlement == QuestZaltavoLord.questZaltavoLord.QuestVillage)
            { //恶魔村落Derian就在城市内
                // Uses the village stored by the lord quest. The rules in this method are not
                // exclusive, so one mission can collect several behaviors.
                mission.AddMissionBehavior(new QuestMissionLogic.QuestSpawnNPCMission());
            }

            //巫婆家
            if (Hero.MainHero.CurrentSettlement != null && Mission.Current.SceneName.Contains("witch_house"))
            { //进入巫婆家
                // Scene names are matched by substring, so any scene whose name contains
                // witch_house gets both the spawn behavior and the witch house logic.
                mission.AddMissionBehavior(new QuestMissionLogic.QuestSpawnNPCMission());
                mission.AddMissionBehavior(new QuestMissionLogic.QuestWitchHouseLogic());
            }
            //艾琳村落
            if (Hero.MainHero.CurrentSettlement != null && Mission.Current.SceneName.Contains("Levente_Theloserin"))
            { //进入艾琳村落
                mission.AddMissionBehavior(new QuestMissionLogic.QuestElinVillageLogic());
            }
            //玩家家园
            if (Hero.MainHero.CurrentSettlement != null && (Mission.Current.SceneName.Contains("player_home") || Mission.Current.SceneName.Contains("player_golden_palace")))
            { //进入玩家
                mission.AddMissionBehavior(new QuestMissionLogic.QuestPlayerHomeLogic());
            }
        }


        #region
        //成功向锡克勇士登记领土
        private void ZaltavoKnightButton()
        {
            //删掉上面锡克勇士的方队
            var nearbyParty = MobileParty.All.Where(x => x.StringId.Contains($"story_SlaveLeader_")).GetRandomElementInefficiently();
            // Picks one random mobile party whose string id contains story_SlaveLeader_. If
            // several match, only that one is removed; if none is returned, the removal is
            // skipped.
            if (nearbyParty != null)
            {
                nearbyParty.RemoveParty(); //移除他
            }


            //显示提示
            CharacterObject characterObject1 = Hero.MainHero.CharacterObject;
            // The conversation partner is looked up by a fixed character id. This method is the
            // callback handed to the intro screen started in OnApplicationTick.
            var ZaltavoKnightLeader = CharacterObject.Find("story_zaltavo_knight_leader");
            ConversationCharacterData herocharacterData = new ConversationCharacterData(characterObject1, null);
            ConversationCharacterData npccharacterData = new ConversationCharacterData(ZaltavoKnightLeader, null);
            CampaignMapConversation.OpenConversation(herocharacterData, npccharacterData);
        }
        #endregion
    }
}
