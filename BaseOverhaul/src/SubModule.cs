/*
 * Hooks the mod into the game's module lifecycle. On load it applies every Harmony patch in the
 * assembly. When a campaign starts it sets a static flag and registers the campaign behaviour. On
 * each mission start it reads that flag, classifies the mission and attaches behaviours by type.
 * Fog, torches, banners and fire arrows are decided per mission from a random roll, the scene's
 * time of day and the global custom settings, so OnGameStart must set the flag before any mission
 * logic can run.
 */
using BaseOverhaul.BehaviorBases;
using BaseOverhaul.GameData;
using BaseOverhaul.Utils;
using HarmonyLib;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ScreenSystem;
using BaseOverhaul.SceneMissionLogic;
using TaleWorlds.CampaignSystem;

namespace BaseOverhaul
{
    public class SubModule : MBSubModuleBase
    {
        /// <summary>
        /// Static, so it outlives a single game. This class only ever sets it to true, in
        /// OnGameStart when the game type is a campaign, and OnMissionBehaviorInitialize does
        /// nothing while it is false, for example in games that are not campaigns.
        /// </summary>
        public static bool ZaltavoSandBoxMode = false;

        protected override void OnSubModuleLoad()
        {
            // PatchAll scans this assembly for Harmony patch classes and applies them once at
            // module load, before any game starts; the id string is the owner name Harmony records
            // for these patches.
            Harmony h = new Harmony("PritaRex.MB2.TheLandOfZaltavo");
            h.PatchAll();
        }

        protected override void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
            base.OnGameStart(game, gameStarterObject);

            // Only campaign games reach this branch, which is what makes the cast to
            // CampaignGameStarter valid; other game types leave the flag unchanged and register
            // nothing.
            if (game.GameType is Campaign)
            {
                ZaltavoSandBoxMode = true;
                CampaignGameStarter campaignGameStarter;
                campaignGameStarter = (CampaignGameStarter)gameStarterObject;
                this.AddBehaviors(gameStarterObject as CampaignGameStarter);
            }
        }

        private void LoadXMLs(CampaignGameStarter campaignGameStarter)
        {
        }

        // 初始化游戏策略
        private void AddBehaviors(CampaignGameStarter gameInitializer)
        {
            gameInitializer.AddBehavior(new BaseBehaviour());
        }

        // 每次加载地图后执行
        public override void OnMissionBehaviorInitialize(Mission mission)
        {
            if (SubModule.ZaltavoSandBoxMode)
            {
                // Missions whose combat type is not Combat get no extra behaviours at all,
                // whatever their mission type.
                bool isMapMode = Mission.Current.CombatType == Mission.MissionCombatType.Combat;

                if (isMapMode)
                {
                    // The mission type picks the branch below; types outside the listed cases fall
                    // through to default and get nothing.
                    TorchFlagSetting.MissionType missionType = MissionUtils.GetMissionType(mission);

                    switch (missionType)
                    {
                        // 野战
                        case TorchFlagSetting.MissionType.FieldBattle:
                            // RandomInt draws from 1 up to but not including 100, so only values 1
                            // to 10 pass the test below, which gives fog to about one field battle
                            // in ten (10 of 99).
                            int randomNum = MBRandom.RandomInt(1, 100);

                            if (randomNum < 11)
                            {
                                Vec3 aa = new Vec3(10, 10, 10, 0f);
                                Mission.Current.Scene.SetFog(5, ref aa, 1);
                            }

                            mission.AddMissionBehavior((MissionBehavior)new AgentHealthLimitLogic());
                            // The night window wraps past midnight: a time of 22.5 or 3.9 counts
                            // as evening, while anything from 4.0 up to just below 21 does not;
                            // torches also need the torch setting to be on.
                            bool isEvening = (Mission.Current.Scene.TimeOfDay >= 21 || Mission.Current.Scene.TimeOfDay < 4);
                            bool isTorchOn = CustomGameSetting.customGameSetting.IsTorch;
                            if (isEvening && isTorchOn)
                            {
                                mission.AddMissionBehavior((MissionBehavior)new TorchLogic());
                            }

                            // Banner and fire-arrow behaviours depend only on their own settings,
                            // not on the time of day or the fog roll.
                            bool isFlagOn = CustomGameSetting.customGameSetting.IsFlag;
                            if (isFlagOn)
                            {
                                mission.AddMissionBehavior((MissionBehavior)new FlagLogic());
                            }

                            bool isFireArrowOn = CustomGameSetting.customGameSetting.IsFireArrow;
                            if (isFireArrowOn)
                            {
                                mission.AddMissionBehavior((MissionBehavior)new FirArrowLogic());
                            }
                            break;

                        // 攻城
                        case TorchFlagSetting.MissionType.Siege:
                            // Siege missions follow the field-battle rules exactly: the same fog
                            // odds, health limit, night torch window and setting checks.
                            int randomNumA = MBRandom.RandomInt(1, 100);

                            if (randomNumA < 11)
                            {
                                Vec3 aa = new Vec3(10, 10, 10, 0f);
                                Mission.Current.Scene.SetFog(5, ref aa, 1);
                            }

                            mission.AddMissionBehavior((MissionBehavior)new AgentHealthLimitLogic());
                            bool isEveningA = (Mission.Current.Scene.TimeOfDay >= 21 || Mission.Current.Scene.TimeOfDay < 4);
                            bool isTorchOnA = CustomGameSetting.customGameSetting.IsTorch;

                            if (isEveningA && isTorchOnA)
                            {
                                mission.AddMissionBehavior((MissionBehavior)new TorchLogic());
                            }

                            bool isFlagOnA = CustomGameSetting.customGameSetting.IsFlag;
                            if (isFlagOnA)
                            {
                                mission.AddMissionBehavior((MissionBehavior)new FlagLogic());
                            }

                            bool isFireArrowOnA = CustomGameSetting.customGameSetting.IsFireArrow;
                            if (isFireArrowOnA)
                            {
                                mission.AddMissionBehavior((MissionBehavior)new FirArrowLogic());
                            }
                            break;

                        // 匪巢
                        case TorchFlagSetting.MissionType.Hideout:
                            // Hideouts get the fog roll, the health limit and night torches, but
                            // never banners or fire arrows.
                            int randomNumB = MBRandom.RandomInt(1, 100);

                            if (randomNumB < 11)
                            {
                                Vec3 aa = new Vec3(10, 10, 10, 0f);
                                Mission.Current.Scene.SetFog(5, ref aa, 1);
                            }

                            mission.AddMissionBehavior((MissionBehavior)new AgentHealthLimitLogic());
                            bool isEveningB = (Mission.Current.Scene.TimeOfDay >= 21 || Mission.Current.Scene.TimeOfDay < 4);
                            bool isTorchOnB = CustomGameSetting.customGameSetting.IsTorch;

                            if (isEveningB && isTorchOnB)
                            {
                                mission.AddMissionBehavior((MissionBehavior)new TorchLogic());
                            }
                            break;

                        // 比赛
                        case TorchFlagSetting.MissionType.Tournament:
                            // Tournaments, village visits, custom battles and missions of unknown
                            // type get only the health-limit behaviour.
                            mission.AddMissionBehavior((MissionBehavior)new AgentHealthLimitLogic());
                            break;

                        // 量城
                        case TorchFlagSetting.MissionType.TownVisit:
                            // 修复空游戏区问题
                            mission.AddMissionBehavior((MissionBehavior)new FixedTownCenterMissionController());
                            // Town visits add the town-centre controller first and the health
                            // limit second, so the two behaviours are registered in that order.
                            mission.AddMissionBehavior((MissionBehavior)new AgentHealthLimitLogic());
                            break;

                        // 量村
                        case TorchFlagSetting.MissionType.VillageVisit:
                            mission.AddMissionBehavior((MissionBehavior)new AgentHealthLimitLogic());
                            break;

                        // 过场
                        case TorchFlagSetting.MissionType.CustomBattle:
                            mission.AddMissionBehavior((MissionBehavior)new AgentHealthLimitLogic());
                            break;

                        // 无名
                        case TorchFlagSetting.MissionType.Unknown:
                            mission.AddMissionBehavior((MissionBehavior)new AgentHealthLimitLogic());
                            break;

                        // 其他
                        default:

                            // Any other mission type keeps only the behaviours the game itself
                            // already added.
                            break;
                    }
                }
            }
        }

    }
}
