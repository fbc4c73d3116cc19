/*
 * Adds PetBehaiour to the game when a campaign starts. On every frame, if the campaign map is the
 * active state, pressing U calls PetMain.CreateVMLayer.
 */
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.GameState;
using TaleWorlds.InputSystem;
using PetSystem.Behaviour;
using PetSystem.PetManagment;

namespace PetSystem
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
                campaignStarter.AddBehavior(new PetBehaiour()); //添加行为
            }
        }

        /// <summary>
        /// This runs every frame in every game state. The map-state check keeps the U key from
        /// doing anything in missions, menus or other screens. The null-conditional covers the case
        /// where no GameStateManager exists yet.
        /// </summary>
        protected override void OnApplicationTick(float dt)
        {
            //在大地图上按下“U键”，打开或关闭宠物界面
            if (GameStateManager.Current?.ActiveState is MapState)
            {
                if (Input.IsKeyPressed(InputKey.U))
                {
                    PetMain.CreateVMLayer();
                }
            }
        }
    }
}
