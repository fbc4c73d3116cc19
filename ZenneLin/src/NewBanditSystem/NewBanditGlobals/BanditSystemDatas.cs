/*
 * Holds the bandit system's shared state as static members of one class, so every behavior and
 * patch reads and writes the same lists and maps without passing them around. Collections start
 * empty, while _recruits, NumberOfRobbers2, Mounts and Saddles start null, so readers must check
 * them before use. The difficulty experience and gold tables are fixed when the type initializes,
 * and the hideout list is rebuilt whenever the map screen initializes.
 */
using HarmonyLib;
using SandBox.ViewModelCollection.Map;
using System;
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.SaveSystem;

namespace ZenneLin.NewBanditSystem.NewBanditGlobals
{
    internal class BanditSystemDatas
    {
        [SaveableField(0)]
        internal static List<Banner> _banners = new List<Banner>();
        [SaveableField(1)]
        internal static Dictionary<MobileParty, ImageIdentifierVM> _partyImageMap = new Dictionary<MobileParty, ImageIdentifierVM>();
        /// <summary>
        /// Replaced by a new list of every hideout settlement each time the map screen initializes,
        /// so it stays empty until the map screen first opens.
        /// </summary>
        [SaveableField(3)]
        internal static List<Settlement> _hideouts = new List<Settlement>();
        [SaveableField(4)]
        internal static MapMobilePartyTrackerVM _mobilePartyTrackerVM;
        [SaveableField(5)]
        internal static Random _rng = new Random();
        [SaveableField(6)]
        internal static List<Equipment> _banditEquipment = new List<Equipment>();

        [SaveableField(7)]
        internal static float _banditPowerPercent;
        [SaveableField(8)]
        internal static IEnumerable<CharacterObject> _recruits;

        [SaveableField(9)]
        internal static float _calculatedDatasPowerLimit;
        [SaveableField(10)]
        internal static float _datasBanditPower;

        [SaveableField(11)]
        internal static double _lastCalculated;

        private static Dictionary<Clan, MobileParty> _numberOfRobbers;

        [SaveableProperty(30)]
        public static Dictionary<Clan, MobileParty> NumberOfRobbers
        {
            // Builds a new dictionary on every read, with each bandit faction mapped to null, so
            // edits to the returned dictionary are never kept, and a faction listed twice would
            // make Add throw.
            get
            {
                Dictionary<Clan,MobileParty> tmpdic = new Dictionary<Clan,MobileParty>();
                foreach(var item in Clan.BanditFactions)
                {
                    tmpdic.Add(item, null);
                }
                return tmpdic;
            }
            set
            {
                _numberOfRobbers = value;
            }
        }

        [SaveableField(12)]
        internal static Dictionary<ItemObject.ItemTypeEnum, List<ItemObject>> _itemTypes = new Dictionary<ItemObject.ItemTypeEnum, List<ItemObject>>();

        // 物品表
        [SaveableField(13)]
        internal static List<EquipmentElement> _equipmentItems = new List<EquipmentElement>();
        [SaveableField(14)]
        internal static float _calculatedMaxPartyStrength;
        [SaveableField(15)]
        internal static float _calculatedMaxPartySize;

        [SaveableField(16)]
        internal static int _minSplitSize = 0;
        // Helper field to access cached heroes
        [SaveableField(17)]
        internal static AccessTools.FieldRef<Settlement, List<Hero>> _heroesWithoutParty = AccessTools.FieldRefAccess<Settlement, List<Hero>>("_heroesWithoutPartyCache");

        // 弓箭、弩箭
        [SaveableField(18)]
        internal static List<ItemObject> _arrows = new List<ItemObject>();
        [SaveableField(19)]
        internal static List<ItemObject> _bolts = new List<ItemObject>();
        [SaveableField(20)]
        internal static Settings _settings = new Settings();

        /// <summary>
        /// Maps each settlement to the distance of each party from it; the inner dictionaries are
        /// not created here, so a settlement needs its own entry before any distance can be stored
        /// under it.
        /// </summary>
        [SaveableField(21)]
        public static Dictionary<Settlement, Dictionary<MobileParty,float>> _settlementDistanceOfTheMobilePartyFromTheHideout
            = new Dictionary<Settlement, Dictionary<MobileParty, float>>();
        [SaveableField(22)]
        public static Dictionary<Settlement,int> _refugeesCountOfHideout = new Dictionary<Settlement, int>();

        [SaveableField(23)]
        public static Dictionary<MobileParty, Settlement> _equal = new Dictionary<MobileParty, Settlement>();

        [SaveableField(24)]
        public static List<MobileParty> mobileParties = new List<MobileParty>();
        [SaveableField(25)]
        public static List<MobileParty> mobileParties2 = new List<MobileParty>();
        

        [SaveableField(26)]
        public static Dictionary<Clan,MobileParty> NumberOfRobbers3 = new Dictionary<Clan, MobileParty>();

        [SaveableField(27)]
        public static Dictionary<Clan, MobileParty> NumberOfRobbers2;

        [SaveableField(28)]
        public static bool equalPosition2D = false;
        [SaveableField(29)]
        public static bool open = true;

        /// <summary>
        /// Each read draws a new value from 0.8 to 1.2, so scaling 100 by it gives anywhere from 80
        /// to 120, and two reads in one expression usually differ.
        /// </summary>
        [SaveablePropertyAttribute(31)]
        internal static float Variance => MBRandom.RandomFloatRanged(0.8f, 1.2f);

        /// <summary>
        /// 难度等级对应的经验值
        /// </summary>
        [SaveableField(32)]
        internal static readonly Dictionary<string, int> _difficultyXpMap = new Dictionary<string, int>
        {
            { "关闭", 0 },
            { "一般", 300 },
            { "Hard", 600 },
            { "非常困难", 900 }
        };

        /// <summary>
        /// Gold amounts keyed by reward label; reading a label not listed here through the indexer
        /// throws KeyNotFoundException, so callers must pass one of these four keys exactly.
        /// </summary>
        [SaveableField(33)]
        internal static readonly Dictionary<string, int> _goldMap = new Dictionary<string, int>
        {
            { "微薄", 250 },
            { "一般", 500 },
            { "丰厚", 900 },
            { "非常丰厚", 2000 }
        };

        [SaveableField(34)]
        public static int count = 0;
        /// <summary>
        /// Keyed by string, so Add throws on a key already present while the indexer overwrites the
        /// earlier entry; the same holds for _createMyHero.
        /// </summary>
        [SaveableField(36)]
        public static Dictionary<string, CharacterObject> _createMyCharacterObject = new Dictionary<string, CharacterObject>();
        [SaveableField(37)]
        public static Dictionary<string,Hero> _createMyHero = new Dictionary<string, Hero>();
        [SaveableField(38)]
        public static List<ItemObject> Mounts;
        [SaveableField(39)]
        public static List<ItemObject> Saddles;
    }
}
