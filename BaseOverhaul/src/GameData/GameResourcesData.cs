/*
 * Keeps the player's gathered resource counts and own-settlement state in two plain classes. Each
 * class is reached through a static shared instance rather than passed around. The gathering hit
 * handler reads and updates GameResourcesData.instance directly, adding wood and stone and
 * tracking how much each resource object has left. Fields with SaveableField carry numeric IDs for
 * the save system, numbered per class; fields without one are not marked for saving.
 */
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Roster;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Localization;
using TaleWorlds.SaveSystem;

namespace BaseOverhaul.GameData
{
    public class GameResourcesData
    {
        public static GameResourcesData instance = new GameResourcesData();

        [SaveableField(1)]
        public int PlayerRock = 0;//玩家石头

        [SaveableField(2)]
        public int PlayerTree = 0;//玩家木头

        /// <summary>
        /// Remaining yield per resource object, keyed by scene entity. The hit handler treats a
        /// missing key as zero and removes an entry once its yield drops below one. Unlike its
        /// neighbours, it has no SaveableField.
        /// </summary>
        public Dictionary<GameEntity, int> EntityNumbers = new Dictionary<GameEntity, int>();//资源属性

        [SaveableField(4)]
        public  int PlayerFood = 0;//玩家食物

        [SaveableField(5)]
        public Dictionary<ItemObject, int> ItemNumbers = new Dictionary<ItemObject, int>();

        [SaveableField(6)]
        public int PlayerChaosStone = 0;

    }

    public class GameSelfSettlementData
    {
        public static GameSelfSettlementData instance = new GameSelfSettlementData();

        [SaveableField(1)]
        public int PlayerSettlementVillageLevel = 0;

        [SaveableField(2)]
        public int PlayerSettlementLordShallLevel = 0;

        [SaveableField(3)]
        public int PlayerSettlementInnerHouseLevel = 0;

        [SaveableField(4)]
        public int PlayerSettlementFarmlandLevel = 0;

        [SaveableField(5)]
        public int PlayerSettlementQuarryLevel = 0;

        [SaveableField(6)]
        public int PlayerSettlementLoggingYardLevel = 0;

        [SaveableField(7)]
        public int PlayerSettlementArmyLevel = 0;

        [SaveableField(8)]
        public int PlayerSettlementMarketLevel = 0;

        [SaveableField(9)]
        public int PlayerSettlementCurePlaceLevel = 0;

        [SaveableField(10)]
        public int PlayerSettlementPlayerHouseLevel = 0;

        //StartingProject
        [SaveableField(98)]
        public int PlayerSettlementCurrentProjectRemainTime = 0;
        /// <summary>
        /// Defaults to the localized text for strPlayerSettlementCurrentProjectName, resolved once
        /// when the instance is created.
        /// </summary>
        [SaveableField(99)]
        public string PlayerSettlementCurrentProjectName = new TextObject("{=strPlayerSettlementCurrentProjectName}Nothing").ToString();
        [SaveableField(96)]
        public string PlayerSettlementCurrentProjectSpriteID;
        [SaveableField(97)]
        public CampaignTime PlayerSettlementCurrentProjectStartTime;
        //StartingProject
        [SaveableField(100)]
        public string PlayerSettlementName;
        [SaveableField(101)]
        public string PlayerLordName;

        [SaveableField(102)]
        public MobileParty playerSettlementMobileParty;

    }
}
