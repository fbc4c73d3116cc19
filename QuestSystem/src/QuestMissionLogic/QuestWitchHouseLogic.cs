/*
 * Mission logic for the witch house, driven by the state of QuestMysteriousWitch. At state 4,
 * AfterStart spawns the apprentice in the witch_house scene. On the first tick at state 4, the
 * player is teleported beside her, handed to AI control, and shown two dialog boxes. When the
 * second box ends, control returns to the player, the quest moves to state 5 and is notified.
 * Leaving the mission is refused until the quest reaches state 6.
 */
using ZenneLin.DialogBox.Core;


using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.CampaignSystem;
using static TaleWorlds.CampaignSystem.Hero;
using TaleWorlds.SaveSystem;
using TaleWorlds.CampaignSystem.Party;
using QuestSystem.QuestManager;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.Engine;
using TaleWorlds.InputSystem;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.Engine.GauntletUI;
using Helpers;
using static TaleWorlds.MountAndBlade.ArrangementOrder;
using TaleWorlds.ObjectSystem;



using PetSystem;
using System.Numerics;
using System.Media;
using SandBox.View.Map;
using ZenneLin.DialogBox;
using ZenneLin;
using System.Security.Cryptography;




namespace QuestSystem.QuestMissionLogic
{
    public partial class QuestWitchHouseLogic : MissionLogic
    {
        public override void AfterStart()
        {
            if (Mission.Current != null)
            {
                // The apprentice appears only in the witch_house scene and only at state 4, the
                // same state the first-tick setup waits for.
                if (Mission.Current.SceneName == "witch_house")
                {
                    if (QuestMysteriousWitch.questMysteriousWitch != null)
                    {
                        if (QuestMysteriousWitch.questMysteriousWitch.QuestState == 4)
                        {
                            AddSpawnWitchGirlNPCAfter();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Set to true before the setup steps run, so the teleport and dialog run once per logic
        /// instance. While the quest is missing or at another state, the flag stays false and every
        /// tick checks again.
        /// </summary>
        private bool IsInitialization = false;
        public override void OnMissionTick(float dt)
        {
            if (!IsInitialization)
            {
                if (QuestMysteriousWitch.questMysteriousWitch != null)
                {
                    if (QuestMysteriousWitch.questMysteriousWitch.QuestState == 4)
                    {
                        IsInitialization = true;
                        // The point lies one unit short of the apprentice on both x and y. The
                        // player keeps no control until dialogBoxEnds hands it back.
                        Agent.Main.TeleportToPosition(new Vec3(92, 60, 6.5f));
                        Agent.Main.Controller = Agent.ControllerType.AI;
                        ZenneLin.DialogBox.Core.DialogBoxEvent.AddDialogBox(new TaleWorlds.Localization.TextObject("{=strTalkWitchStudent1201}Am I dead? Or? What happened?"), 0, CharacterObject.PlayerCharacter);
                        // Only the second box carries the callback, so control returns and the
                        // state advances after both lines have been shown.
                        ZenneLin.DialogBox.Core.DialogBoxEvent.AddDialogBox(new TaleWorlds.Localization.TextObject("{=strTalkWitchStudent1202}There is some noise outside the door. It's better to go out and see what's going on."), 0, CharacterObject.PlayerCharacter, "", dialogBoxEnds);
                    }
                }
            }
        }
        private void dialogBoxEnds(bool IsComplete)
        {
            // The state-4 guard keeps a repeated callback from moving the quest again after it
            // reaches 5. The IsComplete argument is not read.
            if (QuestMysteriousWitch.questMysteriousWitch.QuestState == 4)
            {
                Agent.Main.Controller = Agent.ControllerType.Player;
                QuestMysteriousWitch.questMysteriousWitch.QuestState = 5;
                QuestMysteriousWitch.questMysteriousWitch.OnZaltavoQuestUpdated();
            }
        }
        public override InquiryData OnEndMissionRequest(out bool canLeave)
        {
            // Leaving is allowed only at state 6. With no quest, or at any other state, the player
            // stays and a short reminder is shown. Null is returned, so no inquiry popup is built
            // here.
            if (QuestMysteriousWitch.questMysteriousWitch != null && QuestMysteriousWitch.questMysteriousWitch.QuestState == 6)
            {
                canLeave = true;
            }
            else
            {
                canLeave = false;
                var t = new TextObject("{=strReminderBanner1001}Find out what happened first.");
                MBInformationManager.AddQuickInformation(t, 0, null, "");
            }
            return null;
        }
        private void AddSpawnWitchGirlNPCAfter()
        {
            // One agent faces along +y at (93, 61, 6.5), next to the point the player is
            // teleported to.
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_witch_apprentice")).InitialPosition(new Vec3(93f, 61f, 6.5f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
    }
}
