using ZenneLin.DialogBox.Core;
using ZenneLin.Helper;


using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.CampaignSystem;
using static TaleWorlds.CampaignSystem.Hero;
using static TaleWorlds.CampaignSystem.Romance;
using static TaleWorlds.CampaignSystem.HeroDeveloper;
using TaleWorlds.SaveSystem;
using TaleWorlds.CampaignSystem.SandBox;
using TaleWorlds.CampaignSystem.Party;
using QuestSystem.QuestManager;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.Engine;
using TaleWorlds.InputSystem;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.Core.ImageIdentifiers;
using static TaleWorlds.CampaignSystem.Actions.StartUpgradeAction;
using TaleWorlds.CampaignSystem.MapEvents;
using SettlementSelfBuild.SettlementBuild;
using SandBox.GauntletUI;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.GauntletUI.PrefabSystem;
using TaleWorlds.CampaignSystem.Inventory;
using Helpers;
using SandBox.ViewModelCollection.Nameplate;
using static TaleWorlds.MountAndBlade.ArrangementOrder;
using TaleWorlds.CampaignSystem.LogEntries;
using TaleWorlds.ObjectSystem;



using PetSystem;
using SettlementSelfBuild.SettlementBuild.SettlementFacilities;
using System.Numerics;
using System.Media;
using SandBox.View.Map;
using ZenneLin.DialogBox;
using ZenneLin.Quests;
using ZenneLin;
using TaleWorlds.MountAndBlade.GauntletUI.Widgets;
using System.Security.Cryptography;




namespace QuestSystem.QuestMissionLogic
{
    public partial class QuestWitchHouseLogic : MissionLogic
    {
        public override void AfterStart()
        {
            if (Mission.Current != null)
            {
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
                        Agent.Main.TeleportToPosition(new Vec3(92, 60, 6.5f));
                        Agent.Main.Controller = Agent.ControllerType.AI;
                        ZenneLin.DialogBox.Core.DialogBoxEvent.AddDialogBox(new TaleWorlds.Localization.TextObject("{=strTalkWitchStudent1201}Am I dead? Or? What happened?"), 0, CharacterObject.PlayerCharacter);
                        ZenneLin.DialogBox.Core.DialogBoxEvent.AddDialogBox(new TaleWorlds.Localization.TextObject("{=strTalkWitchStudent1202}There is some noise outside the door. It's better to go out and see what's going on."), 0, CharacterObject.PlayerCharacter, "", dialogBoxEnds);
                    }
                }
            }
        }
        private void dialogBoxEnds(bool IsComplete)
        {
            if (QuestMysteriousWitch.questMysteriousWitch.QuestState == 4)
            {
                Agent.Main.Controller = Agent.ControllerType.Player;
                QuestMysteriousWitch.questMysteriousWitch.QuestState = 5;
                QuestMysteriousWitch.questMysteriousWitch.OnZaltavoQuestUpdated();
            }
        }
        public override InquiryData OnEndMissionRequest(out bool canLeave)
        {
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
    }
}
