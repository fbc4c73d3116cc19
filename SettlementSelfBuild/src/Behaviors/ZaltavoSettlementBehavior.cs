/*
 * Creates new settlements on the campaign map while a game is running, saves them, and rebuilds
 * them when a save is loaded. Each Create*Settlement method copies the scene entity of a template
 * settlement to a new position and builds a Settlement object from an inline XML spec through
 * MBObjectManager. It then adds that settlement to the campaign's private lists by reflection and
 * records the spec and the id-to-template pair in NewSettlementsData, which SyncData persists. On
 * load, loadZaltavoSettlementEntity replays the stored specs first and then recreates the
 * entities, because the entity step reads each settlement's position from the rebuilt object. Town
 * creation also runs helper routines that seed buildings, notables, workshops, common areas and
 * notable relations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.CampaignSystem.MapEvents;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;
using TaleWorlds.Engine;
using System.Xml;
using System.Reflection;
using SandBox;
using SandBox.View.Map;
using TaleWorlds.CampaignSystem.Settlements.Workshops;
using Helpers;
using TaleWorlds.Localization;
using BaseOverhaul.GameData;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.CampaignBehaviors;
using TaleWorlds.CampaignSystem.Settlements.Buildings;
using TaleWorlds.CampaignSystem.Party.PartyComponents;
using TaleWorlds.CampaignSystem.Party;
using System.Security.Policy;
using SettlementSelfBuild.SettlementData;

namespace SettlementSelfBuild.Behaviors
{
    /// <summary>
    /// Campaign behavior that owns the saved settlement data. Its static helpers read and write
    /// that data through Campaign.Current.GetCampaignBehavior, so they need this behavior to be
    /// registered in the running campaign.
    /// </summary>
    public class ZaltavoSettlementBehavior: CampaignBehaviorBase
    {
        /// <summary>
        /// The listener is non-serialized, so it is added again through this method in each session
        /// rather than being stored in the save.
        /// </summary>
        public override void RegisterEvents()
        {
            CampaignEvents.DailyTickEvent.AddNonSerializedListener(this, this.SettlementDailyEvent);
        }

        public override void SyncData(IDataStore dataStore)
        {
            // When saving, this writes the whole data object under the key "_NewSettlementsData".
            // When loading, it replaces the field with the stored object.
            dataStore.SyncData<ZaltavoSettlementData>("_NewSettlementsData", ref this.NewSettlementsData);
            // Makes anotherData refer to the same object that SyncData just saved or loaded.
            // loadZaltavoSettlementEntity reads from this alias, not from NewSettlementsData.
            this.anotherData = this.NewSettlementsData;
        }




        /// <summary>
        /// Shared persistent state: the id counter, the list of XML specs and the id-to-template
        /// map. Every create method writes to it.
        /// </summary>
        public ZaltavoSettlementData NewSettlementsData = new ZaltavoSettlementData();
        /// <summary>
        /// Stays null until SyncData has run, and loadZaltavoSettlementEntity does nothing while it
        /// is null.
        /// </summary>
        public ZaltavoSettlementData anotherData;
        /// <summary>
        /// Daily tick handler. It only affects the settlement with the fixed id MySettlement_0,
        /// which is the id the create methods build from counter value 0. No other settlement is
        /// changed.
        /// </summary>
        public void SettlementDailyEvent()
        {
            var settlement = Settlement.Find("MySettlement_0");
            // If no settlement has that id yet, the tick does nothing.
            if (settlement != null)
            {
                // With the upper bound exclusive, as in MBRandom, this draws 1 to 10. Each of the
                // values 10, 9, 8, 7 and 6 adds one unit of a different good, so five of the ten
                // outcomes add an item and the rest add nothing.
                int i=MBRandom.RandomInt(1,11);
                if (i == 10)
                {
                    var grainRoister = new ItemRosterElement(DefaultItems.Grain, 1);
                    settlement.ItemRoster.Add(grainRoister);
                }
                else if (i == 9)
                {
                    var grainRoister = new ItemRosterElement(DefaultItems.Meat, 1);
                    settlement.ItemRoster.Add(grainRoister);
                }
                else if (i == 8)
                {
                    var grainRoister = new ItemRosterElement(DefaultItems.HardWood, 1);
                    settlement.ItemRoster.Add(grainRoister);
                }
                else if (i == 7)
                {
                    var grainRoister = new ItemRosterElement(DefaultItems.IronOre, 1);
                    settlement.ItemRoster.Add(grainRoister);
                }
                else if (i == 6)
                {
                    var grainRoister = new ItemRosterElement(DefaultItems.Tools, 1);
                    settlement.ItemRoster.Add(grainRoister);
                }
                else
                { 
                
                }
            }
        }
            
            /// <summary>
            /// Rebuilds saved settlements during loading. The order matters: the specs must be
            /// parsed first so each Settlement object exists in MBObjectManager.
            /// CreateSettlementGameEntityWhenLoading then looks each one up by id to read its
            /// position.
            /// </summary>
            public void loadZaltavoSettlementEntity()
        {
            if (this.anotherData != null)
            {
                foreach (string spec in this.anotherData.SettlementSpecs) LoadSettlementSpec(spec);
                ZaltavoSettlementBehavior.CreateSettlementGameEntityWhenLoading(this.anotherData);
            }
        }

        /// <summary>
        /// Uses reflection to reach CampaignBehaviorManager's private _campaignBehaviorDataStore.
        /// It then calls that store's non-public LoadBehaviorData with this behavior, so this
        /// behavior's saved data is loaded when this method is called. If the field, type or method
        /// cannot be found by these names, the following calls act on null and throw.
        /// </summary>
        public void EarlyLoad()
        {
            var campaignBehaviorDataStore = typeof(CampaignBehaviorManager).GetField("_campaignBehaviorDataStore", BindingFlags.NonPublic | BindingFlags.Instance);
            var instance = campaignBehaviorDataStore.GetValue(Campaign.Current.CampaignBehaviorManager);
            // The store's type is found by scanning the game assembly for a type whose simple name
            // matches. FirstOrDefault takes the first match.
            var campBehaviorMngrType = Assembly.GetAssembly(typeof(CampaignBehaviorManager)).GetTypes()
                    .FirstOrDefault(t => t.Name == "CampaignBehaviorDataStore");
            var loadBehaviorData = campBehaviorMngrType.GetMethod("LoadBehaviorData", BindingFlags.NonPublic | BindingFlags.Instance);
            loadBehaviorData.Invoke(instance, new object[] { this });
        }


        /// <summary>
        /// Creates a player-clan town at pos that looks like the template settlement. The order is:
        /// take a new id, check the template, copy the entity, build the settlement data, then
        /// record the template in the map so loading can recreate the entity.
        /// </summary>
        public static void CreateTownSettlement(Vec2 pos, string templateSettlementName)
        {
            var pl = Campaign.Current.GetCampaignBehavior<ZaltavoSettlementBehavior>();
            // Post-increment: the id uses the old counter value. For example, a counter of 0 gives
            // MySettlement_0 and leaves the counter at 1. The counter is raised before the
            // template check, so a missing template still uses up a number.
            int num = pl.NewSettlementsData.NewSettlementId++;
            string id = $"MySettlement_{num}";
            var templateSettlement = Campaign.Current.Settlements.FirstOrDefault(s => s.StringId == templateSettlementName);
            if (templateSettlement == null)
            {
                InformationManager.DisplayMessage(new InformationMessage("Settlement " + templateSettlementName + " is not found!"));
                return;
            }
            // The new gate keeps the template's offset from its own centre. For example, a
            // template at (100,200) with its gate at (103,198) gives an offset of (3,-2), so pos
            // (50,60) puts the gate at (53,58).
            Vec2 vec = templateSettlement.GatePosition - templateSettlement.Position2D;
            Vec2 gatePos = pos + vec;
            CreateSettlementGameEntity(id, pos, templateSettlementName);
            CreateTownSettlementData(id, pos, gatePos, Clan.PlayerClan);

            (Campaign.Current.GetCampaignBehavior<ZaltavoSettlementBehavior>()).NewSettlementsData.SettlementTemplateMapping[id] = templateSettlementName;
        }
        /// <summary>
        /// Same steps as CreateTownSettlement, except the settlement is built from the village
        /// spec. That spec binds the village to a fixed castle and adds no owner clan.
        /// </summary>
        public static void CreateVillageSettlement(Vec2 pos, string templateSettlementName)
        {
            var pl = Campaign.Current.GetCampaignBehavior<ZaltavoSettlementBehavior>();
            int num = pl.NewSettlementsData.NewSettlementId++;
            string id = $"MySettlement_{num}";
            var templateSettlement = Campaign.Current.Settlements.FirstOrDefault(s => s.StringId == templateSettlementName);
            if (templateSettlement == null)
            {
                InformationManager.DisplayMessage(new InformationMessage("Settlement " + templateSettlementName + " is not found!"));
                return;
            }
            Vec2 vec = templateSettlement.GatePosition - templateSettlement.Position2D;
            Vec2 gatePos = pos + vec;
            CreateSettlementGameEntity(id, pos, templateSettlementName);
            CreateVillageSettlementData(id, pos, gatePos, Clan.PlayerClan);
            (Campaign.Current.GetCampaignBehavior<ZaltavoSettlementBehavior>()).NewSettlementsData.SettlementTemplateMapping[id] = templateSettlementName;
        }


        /// <summary>
        /// Same steps as CreateTownSettlement, but the settlement uses the custom component spec
        /// and is named after the main hero. It also fills in the player-settlement fields of
        /// GameSelfSettlementData.
        /// </summary>
        public static void CreateAmbitionSettlement(Vec2 pos, string templateSettlementName)
        {
            var pl = Campaign.Current.GetCampaignBehavior<ZaltavoSettlementBehavior>();
            int num = pl.NewSettlementsData.NewSettlementId++;
            string id = $"MySettlement_{num}";
            var templateSettlement = Campaign.Current.Settlements.FirstOrDefault(s => s.StringId == templateSettlementName);
            if (templateSettlement == null)
            {
                InformationManager.DisplayMessage(new InformationMessage("Settlement " + templateSettlementName + " is not found!"));
                return;
            }
            Vec2 vec = templateSettlement.GatePosition - templateSettlement.Position2D;
            Vec2 gatePos = pos + vec;
            CreateSettlementGameEntity(id, pos, templateSettlementName); 
            TextObject AmbritionSettlementName = new TextObject("{=strSettlementSelf005}’s Settlement");
            // The hero's name is joined directly to the localized suffix. For a hero named Arin
            // this gives "Arin’s Settlement". If Name is null, the null-conditional yields null
            // and only the suffix remains.
            string SettlmentName = Hero.MainHero.Name?.ToString() + AmbritionSettlementName.ToString();
            CreateZaltavoSettlementData(id, SettlmentName, pos, gatePos, Clan.PlayerClan);
            (Campaign.Current.GetCampaignBehavior<ZaltavoSettlementBehavior>()).NewSettlementsData.SettlementTemplateMapping[id] = templateSettlementName;
        }


        /// <summary>
        /// Creates a neutral-faction settlement with an id and name given by the caller instead of
        /// taken from the counter. When loading, entities whose ids contain "elf" or "witch" are
        /// rebuilt through CreateSpecialSettlementGameEntity, the same method used here.
        /// </summary>
        public static void CreateSpecialAmbitionSettlement(string id, Vec2 pos, string templateSettlementName, string settlmentname)
        {
            string originalId = id;
            var templateSettlement = Campaign.Current.Settlements.FirstOrDefault(s => s.StringId == templateSettlementName);
            if (templateSettlement == null)
            {
                InformationManager.DisplayMessage(new InformationMessage("Settlement " + templateSettlementName + " is not found!"));
                return;
            }
            Vec2 vec = templateSettlement.GatePosition - templateSettlement.Position2D;
            Vec2 gatePos = pos + vec;
            CreateSpecialSettlementGameEntity(originalId, pos, templateSettlementName);
            // The caller's string becomes a TextObject, so a leading {=...} localization tag in
            // settlmentname is resolved before ToString is used as the name.
            TextObject AmbritionSettlementName = new TextObject(settlmentname);
            string SettlmentName = AmbritionSettlementName.ToString();
            CreateSpecialZaltavoSettlementData(originalId, SettlmentName, pos, gatePos, CampaignData.NeutralFaction);
            (Campaign.Current.GetCampaignBehavior<ZaltavoSettlementBehavior>()).NewSettlementsData.SettlementTemplateMapping[id] = templateSettlementName;
        }

        /// <summary>
        /// Copies the template's map entity and places the copy at pos, with its height taken from
        /// the terrain there. Only the frame origin is changed, so the copy keeps the template's
        /// rotation and scale.
        /// </summary>
        private static void CreateSettlementGameEntity(string id, Vec2 pos, string templateSettlementName)
        {
            // The map scene wrapper is cast to SandBox.MapScene to reach the engine Scene. It is
            // used directly after the cast without a null check.
            var mapScene = Campaign.Current.MapSceneWrapper as SandBox.MapScene;
            var scene = mapScene.Scene;
            var height = scene.GetTerrainHeight(pos, true);
            Vec3 pos3d = pos.ToVec3(height);

            var originalEntity = scene.GetCampaignEntityWithName(templateSettlementName);
            var newSettlementEntity = GameEntity.CopyFromPrefab(originalEntity);
            // The copy is named with the settlement id, and the loader uses that same id as the
            // key for each copied entity.
            newSettlementEntity.Name = id;
            // The copy is attached under the root of the template's entity hierarchy, not under
            // the template entity itself.
            originalEntity.Root.AddChild(newSettlementEntity);
            var newFrame = newSettlementEntity.GetGlobalFrame();
            newFrame.origin = pos3d;
            newSettlementEntity.SetGlobalFrame(newFrame);

            // Collects every descendant and then adds the copy itself, so the flag change and the
            // physics call below reach the whole hierarchy, including the top entity.
            List<GameEntity> childrenRecursive = new List<GameEntity>();
            newSettlementEntity.GetChildrenRecursive(ref childrenRecursive);
            childrenRecursive.Add(newSettlementEntity);
            foreach (var v in childrenRecursive)
            {
                // Clears only the ForceNotAddToMissionSync bit and leaves the other entity flags
                // as they were.
                v.EntityFlags &= ~EntityFlags.ForceNotAddToMissionSync;
                v.SetPhysicsState(true, true);
            }
        }


        /// <summary>
        /// Performs the same entity copy, naming, placement and flag and physics steps as
        /// CreateSettlementGameEntity. It is the variant used for special settlements when creating
        /// and when loading.
        /// </summary>
        private static void CreateSpecialSettlementGameEntity(string id, Vec2 pos, string templateSettlementName)
        {
            MatrixFrame matrixFrame = new MatrixFrame();
            var mapScene = Campaign.Current.MapSceneWrapper as SandBox.MapScene;
            var scene = mapScene.Scene;
            var height = scene.GetTerrainHeight(pos, true);
            Vec3 pos3d = pos.ToVec3(height);

            var originalEntity = scene.GetCampaignEntityWithName(templateSettlementName);
            var newSettlementEntity = GameEntity.CopyFromPrefab(originalEntity);
            newSettlementEntity.Name = id;
            originalEntity.Root.AddChild(newSettlementEntity);
            var newFrame = newSettlementEntity.GetGlobalFrame();
            newFrame.origin = pos3d;
            newSettlementEntity.SetGlobalFrame(newFrame);

            List<GameEntity> childrenRecursive = new List<GameEntity>();
            newSettlementEntity.GetChildrenRecursive(ref childrenRecursive);
            childrenRecursive.Add(newSettlementEntity);
            foreach (var v in childrenRecursive)
            {
                v.EntityFlags &= ~EntityFlags.ForceNotAddToMissionSync;
                v.SetPhysicsState(true, true);
            }
        }



        /// <summary>
        /// Builds a town from a fixed XML spec: empire culture, prosperity 4700, the id as its
        /// name, and fixed location scenes. It then runs the setup steps in a set order. Notables
        /// must be spawned before the follow-up loop, because workshop owners and common-area
        /// holders are chosen from settlement.Notables.
        /// </summary>
        private static void CreateTownSettlementData(string id, Vec2 pos, Vec2 gatePos, Clan clan)
        {
            // In this interpolated string, doubled braces produce literal braces, so {{=*}}{id}
            // becomes a name such as {=*}MySettlement_0. The position and gate values are written
            // using the current culture's number formatting.
            var settlementSpec = $@"<?xml version=""1.0"" encoding=""utf-8""?>
            <Settlements>
              <Settlement id=""{id}"" name=""{{=*}}{id}"" posX=""{pos.x}"" posY=""{pos.y}"" culture=""Culture.empire"" prosperity=""4700"" gate_posX=""{gatePos.x}"" gate_posY=""{gatePos.y}"" text=""{{=wKMo2CUP}}Diathma, the city of the Divine Decree, was erected by an imperial general on the ruins of a Dryatic shrine overlooking Lake Laconis. It was the last stand of the Dryatics, the northernmost of the Palaic peoples, who rebelled against the Empire and were overcome. According to legend they were pushed back into the shallows of the lake and fought until they were exhausted and the bloody waters engulfed them."">
                <Components>
                  <Town id=""{id}"" is_castle=""false"" level=""1"" background_crop_position=""0.0"" background_mesh=""menu_empire_seaside_1"" wait_mesh=""wait_empire_town"" gate_rotation=""0.408"" />
                </Components>
                <Locations complex_template=""LocationComplexTemplate.town_complex"">
                  <Location id=""center"" scene_name=""empire_town_l"" scene_name_1=""empire_town_l"" scene_name_2=""empire_town_l"" scene_name_3=""empire_town_l"" />
                  <Location id=""arena"" scene_name=""arena_empire_a"" />
                  <Location id=""tavern"" scene_name=""empire_house_c_tavern_a"" />
                  <Location id=""lordshall"" scene_name_1=""empire_castle_keep_a_l1_interior"" scene_name_2=""empire_castle_keep_a_l2_interior"" scene_name_3=""empire_castle_keep_a_l3_interior"" />
                  <Location id=""prison"" scene_name=""empire_dungeon_a"" />
                  <Location id=""house_1"" scene_name=""empire_house_d_interior_house"" />
                  <Location id=""house_2"" scene_name=""empire_house_d_interior_house"" />
                  <Location id=""house_3"" scene_name=""empire_house_d_interior_house"" />
                </Locations>
                <CommonAreas>
                  <Area type=""Backstreet"" name=""{{=a0MVffcN}}Backstreet"" />
                  <Area type=""Clearing"" name=""{{=LWHIVshb}}Clearing"" />
                  <Area type=""Waterfront"" name=""{{=Rr1cy5Sk}}Waterfront"" />
                </CommonAreas>
              </Settlement>
            </Settlements>
            ";
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(settlementSpec);
            // XmlDocument drops whitespace between top-level nodes by default. So ChildNodes[0] is
            // the XML declaration, ChildNodes[1] is the Settlements element, and its FirstChild is
            // the single Settlement element.
            XmlNode node = xmlDocument.ChildNodes[1].FirstChild;
            Settlement settlement = MBObjectManager.Instance.CreateObjectFromXmlNode(node) as Settlement;
            // The owner clan is set right after the object is created and before the settlement is
            // registered or initialized.
            settlement.Town.OwnerClan = clan;
            AddSettlementToList(settlement);
            settlement.Party.OnGameInitialized();
            settlement.OnGameCreated();
            // Widens the campaign's settlement bounding box so that it includes the new position.
            UpdateSettlementRange(settlement);
            settlement.Party.UpdateVisibilityAndInspected(0f, false);
            BuildingsCampaignBehavior_OnNewGameCreated(settlement);
            UrbanCharactersCampaignBehavior_OnNewGameCreated(settlement);
            AmbitionOnNewGameCreatedPartialFollowUpEnd(settlement);
            // Imitates a 100-step staged setup by passing each step index to the follow-up
            // helpers. Workshops start at step 10 and run at every multiple of 5 from 10 to 95,
            // which is 18 runs. Relations and supporters are handled at step 1. The common-area
            // step fires in the one batch that holds the last town or village.
            for (int i = 0; i < 100; i++)
            {
                WorkshopsCampaignBehavior_OnNewGameCreatedPartialFollowUp(settlement, i);
                CommonAreaCampaignBehavior_OnNewGameCreatedPartialFollowUp(settlement, i);
                UrbanCharactersCampaignBehavior_OnNewGameCreatedPartialFollowUp(settlement, i);
            }
            // The spec is stored only after setup has finished. loadZaltavoSettlementEntity
            // replays it through LoadSettlementSpec to rebuild the object.
            Campaign.Current.GetCampaignBehavior<ZaltavoSettlementBehavior>().NewSettlementsData.SettlementSpecs.Add(settlementSpec);
        }

        /// <summary>
        /// Builds a silk-plant village with a fixed hearth and a fixed castle as both its bound and
        /// trade bound. The clan parameter is not used here. The building step has no effect on a
        /// village, because settlement.Town is null, and the notable step spawns headmen and rural
        /// notables.
        /// </summary>
        private static void CreateVillageSettlementData(string id, Vec2 pos, Vec2 gatePos, Clan clan)
        {
            var settlementSpec = $@"<?xml version=""1.0"" encoding=""utf-8""?>
            <Settlements>
              <Settlement id=""{id}"" name=""{{=*}}{id}"" posX=""{pos.x}"" posY=""{pos.y}"" culture=""Culture.empire"" text=""{{=wKMo2CUP}}Diathma, the city of the Divine Decree, was erected by an imperial general on the ruins of a Dryatic shrine overlooking Lake Laconis. It was the last stand of the Dryatics, the northernmost of the Palaic peoples, who rebelled against the Empire and were overcome. According to legend they were pushed back into the shallows of the lake and fought until they were exhausted and the bloody waters engulfed them."">
                <Components>
                  <Village id=""{id}"" village_type=""VillageType.silk_plant"" hearth=""322"" gate_rotation=""0.008"" trade_bound=""Settlement.castle_EN1"" bound=""Settlement.castle_EN1"" background_crop_position=""0.0"" background_mesh=""gui_bg_village_empire"" wait_mesh=""wait_empire_village"" castle_background_mesh=""gui_bg_castle_empire""/>
                </Components>
                <Locations complex_template=""LocationComplexTemplate.village_complex"">
                  <Location id=""village_center"" scene_name=""empire_village_003"" max_prosperity=""70"" />
                </Locations>
                <CommonAreas>
                  <Area type=""Pasture"" name=""{{=fOUsLdZR}}Pasture"" />
                  <Area type=""Thicket"" name=""{{=66Mzk0NZ}}Thicket"" />
                  <Area type=""Bog"" name=""{{=iXA5SttU}}Bog"" />
                </CommonAreas>
              </Settlement>
            </Settlements>
            ";
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(settlementSpec);
            XmlNode node = xmlDocument.ChildNodes[1].FirstChild;
            Settlement settlement = MBObjectManager.Instance.CreateObjectFromXmlNode(node) as Settlement;
            AddSettlementToList(settlement);
            settlement.OnGameCreated();
            UpdateSettlementRange(settlement);
            BuildingsCampaignBehavior_OnNewGameCreated(settlement);
            UrbanCharactersCampaignBehavior_OnNewGameCreated(settlement);
            Campaign.Current.GetCampaignBehavior<ZaltavoSettlementBehavior>().NewSettlementsData.SettlementSpecs.Add(settlementSpec);
        }

        /// <summary>
        /// Builds the main hero's own settlement with ZaltavoSettlementComponent, owner
        /// Faction.player_faction and the player clan's culture. It also resets the shared
        /// GameSelfSettlementData singleton for this settlement: name, levels of 1 and a new
        /// garrison party.
        /// </summary>
        private static void CreateZaltavoSettlementData(string id, string name, Vec2 pos, Vec2 gatePos, Clan clan)
        {
            var settlementSpec = $@"<?xml version=""1.0"" encoding=""utf-8""?>
            <Settlements>
              <Settlement id=""{id}"" name=""{{=*}}{name}"" owner=""Faction.player_faction"" posX =""{pos.x}"" posY=""{pos.y}"" culture=""Culture.{clan.Culture.StringId}"" text =""{{=wKMo2CUP}}Diathma, the city of the Divine Decree, was erected by an imperial general on the ruins of a Dryatic shrine overlooking Lake Laconis. It was the last stand of the Dryatics, the northernmost of the Palaic peoples, who rebelled against the Empire and were overcome. According to legend they were pushed back into the shallows of the lake and fought until they were exhausted and the bloody waters engulfed them."" >
                <Components>
                  <ZaltavoSettlementComponent id=""{id}"" hearth=""322"" gate_rotation=""0.008"" background_crop_position=""0.0"" background_mesh=""gui_bg_village_empire"" wait_mesh=""wait_empire_village"" />
                </Components>
                <Locations complex_template=""LocationComplexTemplate.player_settlement_complex"">
                </Locations>
              </Settlement>
            </Settlements>
            ";
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(settlementSpec);
            XmlNode node = xmlDocument.ChildNodes[1].FirstChild;
            object obj = MBObjectManager.Instance.CreateObjectFromXmlNode(node);
            Settlement settlement = (Settlement)obj;
            // The party visuals are started right after the object is created and before the
            // settlement is registered.
            settlement.Party.Visuals.OnStartup(settlement.Party);
            settlement.Party.SetCustomOwner(Hero.MainHero);
            // The singleton holds one name. On load, LoadSettlementSpec applies this stored name
            // to every spec with the player_faction owner.
            GameSelfSettlementData.instance.PlayerSettlementName = name;
            GameSelfSettlementData.instance.PlayerSettlementVillageLevel = 1;
            GameSelfSettlementData.instance.PlayerSettlementFarmlandLevel = 1;
            GameSelfSettlementData.instance.PlayerSettlementLoggingYardLevel = 1;
            GameSelfSettlementData.instance.PlayerSettlementQuarryLevel = 1;
            AddSettlementToList(settlement);
            settlement.OnGameCreated();
            UpdateSettlementRange(settlement);
            // Starting stock is 100 grain and 10 items looked up by the string id "mule".
            ItemRosterElement itemRosterElement = new ItemRosterElement(DefaultItems.Grain, 100);
            ItemRosterElement mule = new ItemRosterElement(Game.Current.ObjectManager.GetObject<ItemObject>("mule"), 10);
            settlement.ItemRoster.Add(itemRosterElement);
            settlement.ItemRoster.Add(mule);

            // Creates a new MobileParty kept in the singleton, with a custom name and one troop of
            // the character with id "pru_t0_inf_01". It is stored only in the singleton and not in
            // NewSettlementsData.
            GameSelfSettlementData.instance.playerSettlementMobileParty = new MobileParty();
            GameSelfSettlementData.instance.playerSettlementMobileParty.SetCustomName(new TextObject("{=strQuestPartyName010}Garrsion Troops"));
            GameSelfSettlementData.instance.playerSettlementMobileParty.AddElementToMemberRoster(CharacterObject.Find("pru_t0_inf_01"), 1, false);
            Campaign.Current.GetCampaignBehavior<ZaltavoSettlementBehavior>().NewSettlementsData.SettlementSpecs.Add(settlementSpec);
        }


        /// <summary>
        /// Builds a settlement with the same component spec but owner Faction.neutral. It gives the
        /// same starting stock but does not touch GameSelfSettlementData, set a custom owner, start
        /// visuals or create a garrison.
        /// </summary>
        private static void CreateSpecialZaltavoSettlementData(string id, string name, Vec2 pos, Vec2 gatePos, Clan clan)
        {
            var settlementSpec = $@"<?xml version=""1.0"" encoding=""utf-8""?>
            <Settlements>
              <Settlement id=""{id}"" name=""{{=*}}{name}"" owner=""Faction.neutral"" posX =""{pos.x}"" posY=""{pos.y}"" culture=""Culture.{clan.Culture.StringId}"" text =""{{=wKMo2CUP}}Diathma, the city of the Divine Decree, was erected by an imperial general on the ruins of a Dryatic shrine overlooking Lake Laconis. It was the last stand of the Dryatics, the northernmost of the Palaic peoples, who rebelled against the Empire and were overcome. According to legend they were pushed back into the shallows of the lake and fought until they were exhausted and the bloody waters engulfed them."" >
                <Components>
                  <ZaltavoSettlementComponent id=""{id}"" hearth=""322"" gate_rotation=""0.008"" background_crop_position=""0.0"" background_mesh=""gui_bg_village_empire"" wait_mesh=""wait_empire_village"" />
                </Components>
                <Locations complex_template=""LocationComplexTemplate.player_settlement_complex"">
                </Locations>
              </Settlement>
            </Settlements>
            ";
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(settlementSpec);
            XmlNode node = xmlDocument.ChildNodes[1].FirstChild;
            object obj = MBObjectManager.Instance.CreateObjectFromXmlNode(node);
            Settlement settlement = (Settlement)obj;
            AddSettlementToList(settlement);
            settlement.OnGameCreated();
            UpdateSettlementRange(settlement);
            ItemRosterElement itemRosterElement = new ItemRosterElement(DefaultItems.Grain, 100);
            ItemRosterElement mule = new ItemRosterElement(Game.Current.ObjectManager.GetObject<ItemObject>("mule"), 10);
            settlement.ItemRoster.Add(itemRosterElement);
            settlement.ItemRoster.Add(mule);

            Campaign.Current.GetCampaignBehavior<ZaltavoSettlementBehavior>().NewSettlementsData.SettlementSpecs.Add(settlementSpec);
        }


        /// <summary>
        /// Rebuilds one stored settlement object from its XML spec during loading. This only
        /// creates the object; entities are restored afterwards by
        /// CreateSettlementGameEntityWhenLoading.
        /// </summary>
        public static void LoadSettlementSpec(string spec)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(spec);
            XmlNode node = xmlDocument.ChildNodes[1].FirstChild;
            Settlement settlement = (Settlement)MBObjectManager.Instance.CreateObjectFromXmlNode(node);
            // The null-conditional means town and village specs, which have no owner attribute,
            // keep their XML name. Player-faction specs take
            // GameSelfSettlementData.instance.PlayerSettlementName when that singleton and its
            // name are both set.
            if (node.Attributes["owner"]?.Value == "Faction.player_faction" && GameSelfSettlementData.instance != null && GameSelfSettlementData.instance.PlayerSettlementName != null)
            {
                settlement.Name = new TextObject(GameSelfSettlementData.instance.PlayerSettlementName);
            }
        }

        /// <summary>
        /// Walks every saved id-to-template pair and copies the template entity again at the loaded
        /// settlement's position. A null data object is ignored.
        /// </summary>
        public static void CreateSettlementGameEntityWhenLoading(ZaltavoSettlementData data)
        {
            if (data != null)
            {
                foreach (var v in data.SettlementTemplateMapping)
                {

                    var id = v.Key;
                    var templateSettlementName = v.Value;
                    // The settlement must already have been created from its spec, because its
                    // Position2D is read to place the entity.
                    var settlement = MBObjectManager.Instance.GetObject<TaleWorlds.CampaignSystem.Settlements.Settlement>(id);

                    // The check is case-sensitive and substring-based. An id such as "witch_hut_1"
                    // takes the special path, while "Elf_1" does not.
                    if (id.Contains("elf") || id.Contains("witch"))
                    {
                        CreateSpecialSettlementGameEntity(id, settlement.Position2D, templateSettlementName);
                    }
                    else
                    {
                        CreateSettlementGameEntity(id, settlement.Position2D, templateSettlementName);
                    }


                }
            }
        }


        /// <summary>
        /// Widens the campaign's min and max settlement X and Y separately so that they include
        /// this settlement's position. For example, a MinSettlementX of 10 with a new settlement at
        /// x=5 becomes 5, while the other three bounds change only if they are exceeded.
        /// </summary>
        private static void UpdateSettlementRange(Settlement settlement)
        {
            if (settlement.Position2D.x < Campaign.Current.MinSettlementX)
                Campaign.Current.MinSettlementX = settlement.Position2D.x;

            if (settlement.Position2D.y < Campaign.Current.MinSettlementY)
                Campaign.Current.MinSettlementY = settlement.Position2D.y;

            if (settlement.Position2D.x > Campaign.Current.MaxSettlementX)
                Campaign.Current.MaxSettlementX = settlement.Position2D.x;

            if (settlement.Position2D.y > Campaign.Current.MaxSettlementY)
                Campaign.Current.MaxSettlementY = settlement.Position2D.y;
        }


        /// <summary>
        /// Adds the settlement's component to the matching private list on Campaign by reflection.
        /// The four checks are independent, so a settlement that matches none of them is added to
        /// no list.
        /// </summary>
        private static void AddSettlementToList(Settlement settlement)
        {
            if (settlement.IsTown)
            {
                var _towns = (List<Town>)typeof(Campaign).GetField("_towns", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Campaign.Current);
                _towns.Add(settlement.Town);
            }
            if (settlement.IsCastle)
            {
                var _castles = (List<Town>)typeof(Campaign).GetField("_castles", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Campaign.Current);
                _castles.Add(settlement.Town);
            }
            if (settlement.IsVillage)
            {
                var _villages = (List<Village>)typeof(Campaign).GetField("_villages", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Campaign.Current);
                _villages.Add(settlement.Village);
            }
            if (settlement.IsHideout)
            {
                var _hideouts = (List<Hideout>)typeof(Campaign).GetField("_hideouts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Campaign.Current);
                _hideouts.Add(settlement.Hideout);
            }
        }

        /// <summary>
        /// Thin wrapper so that the call in CreateTownSettlementData reads like the campaign
        /// behavior step it stands in for.
        /// </summary>
        private static void BuildingsCampaignBehavior_OnNewGameCreated(Settlement settlement)
        {
            BuildDevelopmentsAtGameStart(settlement);
        }

        /// <summary>
        /// Seeds buildings for towns and castles and does nothing when settlement.Town is null.
        /// Each building type with the matching location may first get a random level 1 to 3. A
        /// fill pass then adds level 0 for any such type still missing, so each type ends up there
        /// once. Three more steps follow: one building per Daily type, a random Daily default, and
        /// a construction queue.
        /// </summary>
        private static void BuildDevelopmentsAtGameStart(Settlement settlement)
        {
            Town town = settlement.Town;

            if (town != null)
            {
                bool haveBuilding = false;
                int level = 0;

                if (town.IsTown)
                {
                    foreach (BuildingType buildingType in BuildingType.All)
                    {
                        // Fortifications is skipped in the random pass. If its location is
                        // Settlement, the fill pass below adds it at level 0.
                        if (buildingType.BuildingLocation == BuildingLocation.Settlement && buildingType != DefaultBuildingTypes.Fortifications)
                        {
                            GetBuildingProbability(out haveBuilding, out level);
                            if (haveBuilding)
                            {
                                if (level > 3)
                                    level = 3;
                                town.Buildings.Add(new Building(buildingType, town, 0f, level));
                            }
                        }
                    }
                    // localBuildingType is a separate copy so the lambda captures this iteration's
                    // type. Any type with the matching location that is not yet present is added
                    // at level 0.
                    foreach (BuildingType buildingType in BuildingType.All)
                    {
                        BuildingType localBuildingType = buildingType;
                        if (!town.Buildings.Any((Building k) => k.BuildingType == localBuildingType) && buildingType.BuildingLocation == BuildingLocation.Settlement)
                            town.Buildings.Add(new Building(localBuildingType, town, 0f, 0));
                    }
                }
                else if (town.IsCastle)
                {
                    foreach (BuildingType buildingType in BuildingType.All)
                    {
                        if (buildingType.BuildingLocation == BuildingLocation.Castle && buildingType != DefaultBuildingTypes.Wall)
                        {
                            GetBuildingProbability(out haveBuilding, out level);
                            if (haveBuilding)
                            {
                                if (level > 3)
                                    level = 3;
                                town.Buildings.Add(new Building(buildingType, town, 0f, level));
                            }
                        }
                    }
                    foreach (BuildingType buildingType in BuildingType.All)
                    {
                        BuildingType localBuildingType = buildingType;
                        if (!town.Buildings.Any((Building k) => k.BuildingType == localBuildingType) && buildingType.BuildingLocation == BuildingLocation.Castle)
                            town.Buildings.Add(new Building(localBuildingType, town, 0f, 0));
                    }
                }


                // With the upper bound exclusive, this picks 1, 2 or 3. The Daily type at that
                // position, counted from 1 in BuildingType.All order, becomes the default. If
                // there are fewer Daily types than the pick, no default is set.
                int development_index = MBRandom.RandomInt(1, 4);
                int i = 1;

                foreach (BuildingType buildingType in BuildingType.All)
                {
                    if (buildingType.BuildingLocation == BuildingLocation.Daily)
                    {
                        var building = new Building(buildingType, town, 0f, 1);
                        town.Buildings.Add(building);
                        if (i == development_index)
                            building.IsCurrentlyDefault = true;
                        i++;
                    }
                }
                // Queues buildings from the highest current level down. Buildings already at level
                // 3, at their type's start level, or of Daily location are skipped. For example, a
                // level-2 building is queued ahead of a level-1 one.
                foreach (Building building in town.Buildings.OrderByDescending((Building k) => k.CurrentLevel))
                {
                    if (building.CurrentLevel != 3 && building.CurrentLevel != building.BuildingType.StartLevel && building.BuildingType.BuildingLocation != BuildingLocation.Daily)
                        town.BuildingsInProgress.Enqueue(building);
                }
            }
        }

        /// <summary>
        /// Rolls 0 to 6 with the upper bound exclusive. Rolls 0 to 3 mean no building, which is
        /// four in seven. Rolls 4, 5 and 6 become levels 1, 2 and 3 after subtracting 3.
        /// </summary>
        private static void GetBuildingProbability(out bool haveBuilding, out int level)
        {
            level = MBRandom.RandomInt(0, 7);
            if (level < 4)
            {
                haveBuilding = false;
                return;
            }
            haveBuilding = true;
            level -= 3;
        }

        /// <summary>
        /// Staged workshop setup. Steps below 10 do nothing. Step 10 creates and fills the slots
        /// and, being a multiple of 5, also runs the shops at once. Each later multiple of 5 runs
        /// the shops again.
        /// </summary>
        private static void WorkshopsCampaignBehavior_OnNewGameCreatedPartialFollowUp(Settlement settlement, int i)
        {
            if (i < 10)
                return;
            if (i == 10)
            {
                InitializeWorkshops(settlement);
                BuildWorkshopsAtGameStart(settlement);
            }
            if (i % 5 != 0)
                return;
            RunTownShopsAtGameStart(settlement);
        }

        private static void InitializeWorkshops(Settlement settlement)
        {
            // Gives towns four workshop slots. Other settlement types get none.
            if (settlement.IsTown)
                settlement.Town.InitializeWorkshops(4);
        }

        /// <summary>
        /// Slot 0 goes to the artisans workshop. Every further slot index starts one attempt to add
        /// a workshop for a notable chosen by weighted random pick.
        /// </summary>
        private static void BuildWorkshopsAtGameStart(Settlement settlement)
        {
            if (settlement.IsTown)
            {
                Town town = settlement.SettlementComponent as Town;
                BuildArtisanWorkshop(town);
                for (int i = 1; i < town.Workshops.Length; i++)
                    BuildWorkshopForHero(SelectRandomOwner(town), i, true);
            }
        }

        /// <summary>
        /// Prefers the first artisan notable and otherwise uses the first notable of any kind. With
        /// no notables, slot 0 is left empty.
        /// </summary>
        private static void BuildArtisanWorkshop(Town town)
        {
            Hero ownerHero = town.Settlement.Notables.FirstOrDefault((notable) => notable.IsArtisan) ?? town.Settlement.Notables.FirstOrDefault();
            if (ownerHero == null)
                return;
            WorkshopType type = WorkshopType.Find("artisans");
            town.Workshops[0].SetWorkshop(ownerHero, type, Campaign.Current.Models.WorkshopModel.GetInitialCapital(1), false, 0, 1, null);
        }

        /// <summary>
        /// Places one workshop for ownerHero in the first empty slot of the town the hero was born
        /// in, not necessarily the town passed to BuildWorkshopsAtGameStart. It stops without
        /// change if no type is chosen or no slot is free. When changeOwnerName is true, the owner
        /// is then given a newly generated first and full name.
        /// </summary>
        private static void BuildWorkshopForHero(Hero ownerHero, int shopIndex, bool changeOwnerName)
        {
            Settlement settlement = ownerHero.BornSettlement;
            WorkshopType type = DecideBestWorkshopType(ownerHero.BornSettlement, shopIndex);
            if (type == null)
                return;
            Hero hero = ownerHero;
            TaleWorlds.Localization.TextObject textObject;
            TaleWorlds.Localization.TextObject textObject2;
            int num = -1;
            // Scans for the first slot whose WorkshopType is null. num stays -1 when every slot is
            // taken.
            for (int i = 0; i < settlement.Town.Workshops.Length; i++)
            {
                if (settlement.Town.Workshops[i].WorkshopType == null)
                {
                    num = i;
                    break;
                }
            }
            if (num < 0)
                return;
            settlement.Town.Workshops[num].SetWorkshop(hero, type, Campaign.Current.Models.WorkshopModel.GetInitialCapital(1), true, 0, 1, null);
            if (!changeOwnerName)
                return;
            textObject = new TaleWorlds.Localization.TextObject("");
            textObject2 = new TaleWorlds.Localization.TextObject("");
            NameGenerator.Current.GenerateHeroNameAndHeroFullName(hero, out textObject2, out textObject, true);
            hero.CharacterObject.HeroObject.SetName(textObject, textObject2);
        }

        /// <summary>
        /// Weighted random choice of a notable, where each one's weight is Power / 10^(workshops it
        /// already owns here). For example, powers 200 and 100 with the first owning one workshop
        /// give weights 20 and 100, total 120. A random 0.5 gives 60, which falls to 40 and then
        /// -60, so the second notable is picked. No notables, or a total weight of 0, returns null.
        /// </summary>
        private static Hero SelectRandomOwner(Town town)
        {
            Hero result = null;
            var allNotables = town.Settlement.Notables;
            float totalPower = 0;
            foreach (Hero notable in allNotables)
            {
                int numOwnedWorkshop = GetNumberOfOwnedWorkshop(notable, town);
                float powCalc = notable.Power / (float)Math.Pow(10, numOwnedWorkshop);
                totalPower += powCalc;
            }
            float num = totalPower * MBRandom.RandomFloat;
            foreach (Hero notable in allNotables)
            {
                int numOwnedWorkshop = GetNumberOfOwnedWorkshop(notable, town);
                float powCalc = notable.Power / (float)Math.Pow(10, numOwnedWorkshop);
                num -= powCalc;
                if (num < 0)
                {
                    result = notable;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Picks a random workshop type weighted by how well nearby village output matches its
        /// inputs. Villages count only when their trade-bound settlement is within three average
        /// fortification distances. The returned type can be null when every score is 0.
        /// </summary>
        private static WorkshopType DecideBestWorkshopType(Settlement currentSettlement, int shopIndex)
        {
            IDictionary<ItemCategory, float> productionDict = new Dictionary<ItemCategory, float>();
            float distanceBound = TaleWorlds.CampaignSystem.Campaign.AverageDistanceBetweenTwoFortifications * 3;
            foreach (Settlement settlement in TaleWorlds.CampaignSystem.Settlements.Settlement.All)
            {
                if (settlement.IsVillage)
                {
                    float distance = settlement.Village.TradeBound.Position2D.Distance(currentSettlement.Position2D);

                    if (distance < distanceBound)
                    {
                        Village village = settlement.Village;
                        foreach ((ItemObject, float) tuple in village.VillageType.Productions)
                        {
                            ItemCategory category = tuple.Item1.ItemCategory;
                            float prodSpeed = tuple.Item2;
                            // Cows, sheep and hogs are counted as hides, so animal output feeds
                            // workshops that take hides.
                            if (category == DefaultItemCategories.Cow || category == DefaultItemCategories.Sheep || category == DefaultItemCategories.Hog)
                                category = DefaultItemCategories.Hides;
                            // Nearer villages count more. With a bound of 300 and a distance of
                            // 120, the weight is (300-120)/300 = 0.6, and a production speed of 2
                            // adds 1.2. A village that trades directly with this settlement uses a
                            // weight of 3 instead.
                            float finalProdValue = (currentSettlement != village.TradeBound ? (distanceBound - distance) / distanceBound : 3) * prodSpeed;
                            float prodvalue;
                            if (productionDict.TryGetValue(category, out prodvalue))
                                productionDict[category] = prodvalue + finalProdValue;
                            else
                                productionDict.Add(category, finalProdValue);
                        }
                    }
                }
            }

            float total = 0;
            foreach (var item in WorkshopType.All)
            {
                if (!item.IsHidden)
                {
                    float value = FindTotalInputDensityScore(currentSettlement, item, productionDict);
                    total += value;
                }
            }

            // Roulette pick. It walks the same non-hidden types in the same order and subtracts
            // each score from total*random until the result goes below zero. If rounding leaves it
            // at or above zero, the result is null.
            float factor = MBRandom.RandomFloat;
            float rand = total * factor;
            WorkshopType output = null;
            foreach (var item in WorkshopType.All)
            {
                if (!item.IsHidden)
                {
                    float value = FindTotalInputDensityScore(currentSettlement, item, productionDict);
                    rand -= value;
                    if (rand < 0)
                    {
                        output = item;
                        break;
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Counts the town's workshops owned by this notable. This count sets the 10^n reduction in
        /// SelectRandomOwner.
        /// </summary>
        private static int GetNumberOfOwnedWorkshop(Hero notable, Town town)
        {
            return town.Workshops.Count((Workshop t) => t.Owner == notable);
        }

        /// <summary>
        /// Scores one workshop type for this town. Each input category adds its nearby production
        /// divided by the model's rate for that category, with hides fixed at 3, and weighted by
        /// that production's share of the type's total conversion speed. The sum is multiplied by
        /// Frequency, divided by the cube of (1 + copies already present), and raised to the power
        /// 0.8.
        /// </summary>
        private static float FindTotalInputDensityScore(Settlement bornSettlement, WorkshopType workshop, IDictionary<ItemCategory, float> productionDict)
        {
            int curNum = 0;
            for (int i = 0; i < bornSettlement.Town.Workshops.Length; i++)
            {
                if (bornSettlement.Town.Workshops[i].WorkshopType == workshop)
                    curNum++;
            }

            float totalSpeed = 0;
            foreach (TaleWorlds.CampaignSystem.Settlements.Workshops.WorkshopType.Production production in workshop.Productions)
                totalSpeed += production.ConversionSpeed;

            float halfresult = 0;
            foreach (TaleWorlds.CampaignSystem.Settlements.Workshops.WorkshopType.Production production in workshop.Productions)
            {
                foreach ((ItemCategory, int) tuple in production.Inputs)
                {
                    ItemCategory category = tuple.Item1;
                    float k = (category != DefaultItemCategories.Hides) ? (float)Campaign.Current.Models.VillageProductionCalculatorModel.CalculateProductionSpeedOfItemCategory(category) : 3f;
                    float prodValue;
                    if (productionDict.TryGetValue(category, out prodValue))
                        halfresult += (float)(prodValue / k * (production.ConversionSpeed / totalSpeed));
                }
            }
            // Worked case: a sum of 2, Frequency 1 and one existing copy give 2/8 = 0.25, and
            // 0.25^0.8 is about 0.33. Each existing copy cuts the raw value steeply: to 1/8 with
            // one copy and 1/27 with two.
            return (float)Math.Pow(halfresult * (workshop.Frequency * (float)(1d / ((1d + curNum) * (1d + curNum) * (1d + curNum)))), .8);
        }

        /// <summary>
        /// Runs the game's own non-public WorkshopsCampaignBehavior.RunTownWorkshop once for every
        /// slot, passing true as the third argument. It does nothing for non-towns.
        /// </summary>
        private static void RunTownShopsAtGameStart(Settlement settlement)
        {
            if (settlement.IsTown)
            {
                Town town = settlement.Town;
                WorkshopsCampaignBehavior workshopsCampaignBehavior_temp = Campaign.Current.GetCampaignBehavior<WorkshopsCampaignBehavior>();
                MethodInfo method_RunTownWorkshop = typeof(WorkshopsCampaignBehavior).GetMethod("RunTownWorkshop", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (Workshop workshop in town.Workshops)
                {
                    method_RunTownWorkshop.Invoke(workshopsCampaignBehavior_temp, new object[] { town, workshop, true });
                }
            }
        }

        /// <summary>
        /// Copies the game's batch split, which divides all towns and villages into 100 near-equal
        /// batches. Batch i has count/100 items, plus one more when count%100 &gt; i. Distribution
        /// runs only in the batch that contains the last index, so once over the 100 steps. For
        /// example, 250 settlements give batch 99 the indices 248 and 249, so it fires at step 99.
        /// </summary>
        private static void CommonAreaCampaignBehavior_OnNewGameCreatedPartialFollowUp(Settlement settlement, int i)
        {
            List<Settlement> source = (from s in (from s in Campaign.Current.Settlements
                                                  where s.IsTown || s.IsVillage
                                                  select s).ToList()
                                       where s.IsTown || s.IsVillage
                                       select s).ToList();
            int num = source.Count();
            int num2 = num / 100 + ((num % 100 > i) ? 1 : 0);
            int num3 = num / 100 * i;
            for (int j = 0; j < i; j++)
            {
                num3 += ((num % 100 > j) ? 1 : 0);
            }
            for (int k = 0; k < num2; k++)
            {
                // The target is the last position in the list, whatever settlement sits there. The
                // settlement passed in is the one that receives the common areas.
                if (num3 + k == source.Count() - 1)
                    DistributeCommonAreaAtGameStart(settlement);
            }
        }

        /// <summary>
        /// For each available common area that has no party, picks a gang-leader notable with equal
        /// weight, 0.14 each, and gives them the area. If there are no gang leaders the total is 0
        /// and the area stays unassigned. With two, a random 0.6 gives 0.168, which falls to 0.028
        /// and then -0.112, so the second is picked.
        /// </summary>
        private static void DistributeCommonAreaAtGameStart(Settlement settlement)
        {
            int num = 0;
            foreach (CommonArea commonArea in settlement.CommonAreas)
            {
                if (commonArea.CommonAreaPartyComponent == null && commonArea.State == CommonArea.AreaState.Available)
                {
                    float num2 = 0f;
                    List<Hero> list = settlement.Notables.ToList();
                    foreach (Hero hero in list)
                    {
                        if ((settlement.IsTown && hero.IsGangLeader) || ((settlement.IsVillage && hero.IsGangLeader)))
                            num2 += 0.14f;
                    }
                    float num3 = MBRandom.RandomFloat * num2;
                    foreach (Hero hero2 in list)
                    {
                        if ((settlement.IsTown && hero2.IsGangLeader) || ((settlement.IsVillage && hero2.IsGangLeader)))
                        {
                            num3 -= 0.14f;
                            if (num3 <= 0)
                            {
                                DistributeCommonAreaInternal(commonArea, hero2);
                                break;
                            }
                        }
                    }
                }
                num++;
            }
        }

        /// <summary>
        /// Logs the assignment and creates the common-area party for the hero. The party id is
        /// built as "troops_of_", the hero's StringId, and "_1".
        /// </summary>
        private static void DistributeCommonAreaInternal(CommonArea commonArea, Hero hero)
        {
            Debug.Print("ALLEY : " + commonArea.Settlement.Name, 0, Debug.DebugColor.DarkRed, 32768UL);
            if (hero.Clan != null && hero.Clan.IsMinorFaction)
            {
                Debug.Print("ALLEY OF MINOR FACTION : " + commonArea.Settlement.Name + " (" + hero.Name + ")", 0, Debug.DebugColor.DarkRed, 16384UL);
            }
            CommonAreaPartyComponent.CreateCommonAreaParty("troops_of_" + hero.StringId + "_1", commonArea.Settlement, hero, commonArea, 1f);
        }

        private static void UrbanCharactersCampaignBehavior_OnNewGameCreated(Settlement settlement)
        {
            SpawnUrbanCharactersAtGameStart(settlement);
        }

        /// <summary>
        /// Runs only at step 1. It first sets relations, then repeats the supporter update 50 times
        /// for every notable, so the small chances in UpdateNotableSupport add up over the repeated
        /// rounds.
        /// </summary>
        private static void UrbanCharactersCampaignBehavior_OnNewGameCreatedPartialFollowUp(Settlement settlement, int i)
        {
            if (i != 1)
                return;
            SetInitialRelationsBetweenNotablesAndLords(settlement);
            int num = 50;
            for (int j = 0; j < num; j++)
            {
                foreach (Hero hero in settlement.Notables)
                {
                    if (hero.IsNotable)
                        UpdateNotableSupport(hero);
                }
            }
        }

        /// <summary>
        /// Spawns the target number of notables per occupation given by NotableSpawnModel. Towns
        /// get merchants, gang leaders and artisans. Villages get headmen and rural notables. Other
        /// settlement types get none.
        /// </summary>
        private static void SpawnUrbanCharactersAtGameStart(Settlement settlement)
        {
            if (settlement.IsTown)
            {
                int targetNotableCountForSettlement = Campaign.Current.Models.NotableSpawnModel.GetTargetNotableCountForSettlement(settlement, Occupation.Merchant);
                for (int j = 0; j < targetNotableCountForSettlement; j++)
                    HeroCreator.CreateHeroAtOccupation(Occupation.Merchant, settlement);
                int targetNotableCountForSettlement2 = Campaign.Current.Models.NotableSpawnModel.GetTargetNotableCountForSettlement(settlement, Occupation.GangLeader);
                for (int k = 0; k < targetNotableCountForSettlement2; k++)
                    HeroCreator.CreateHeroAtOccupation(Occupation.GangLeader, settlement);
                int targetNotableCountForSettlement3 = Campaign.Current.Models.NotableSpawnModel.GetTargetNotableCountForSettlement(settlement, Occupation.Artisan);
                for (int l = 0; l < targetNotableCountForSettlement3; l++)
                    HeroCreator.CreateHeroAtOccupation(Occupation.Artisan, settlement);
                return;
            }
            if (settlement.IsVillage)
            {
                int targetNotableCountForSettlement4 = Campaign.Current.Models.NotableSpawnModel.GetTargetNotableCountForSettlement(settlement, Occupation.Headman);
                for (int m = 0; m < targetNotableCountForSettlement4; m++)
                    HeroCreator.CreateHeroAtOccupation(Occupation.Headman, settlement);
                int targetNotableCountForSettlement5 = Campaign.Current.Models.NotableSpawnModel.GetTargetNotableCountForSettlement(settlement, Occupation.RuralNotable);
                for (int n = 0; n < targetNotableCountForSettlement5; n++)
                    HeroCreator.CreateHeroAtOccupation(Occupation.RuralNotable, settlement);
            }
        }

        /// <summary>
        /// Seeds relations for each notable with each clan-leading lord of the settlement's map
        /// faction, then once with each later notable. A lower random value makes a friendlier
        /// result. Nearness to the lord's closest clan settlement scales the value down, so nearby
        /// lords tend toward friendship. Conflict odds grow with the personality clash score.
        /// </summary>
        public static void SetInitialRelationsBetweenNotablesAndLords(Settlement settlement)
        {
            for (int i = 0; i < settlement.Notables.Count; i++)
            {
                Hero hero = settlement.Notables[i];
                if (hero.IsNotable)
                {
                    foreach (Hero hero2 in settlement.MapFaction.Lords)
                    {
                        if (hero2 != hero && hero2 == hero2.Clan.Leader && hero2.MapFaction == settlement.MapFaction)
                        {
                            // The clash score times 0.025 gives the width of the conflict band in
                            // DetermineRelation. For example, a clash of 20 gives 0.5.
                            float chanceOfConflict = (float)(HeroHelper.NPCPersonalityClashWithNPC(hero, hero2) * 0.01 * 2.5);
                            float num = MBRandom.RandomFloat;

                            float closestDistance = Campaign.MapDiagonal;
                            foreach (Settlement settlement2 in hero2.Clan.Settlements)
                            {
                                float distance2 = (settlement == settlement2) ? 0 : settlement2.Position2D.Distance(settlement.Position2D);
                                if (distance2 < closestDistance)
                                {
                                    closestDistance = distance2;
                                }
                            }
                            // Distance d under 100 gives a factor of 1 - d/100, and anything
                            // farther gives 0. For example, d=40 gives 0.6, so finalFactor falls
                            // between 0.4 and 1. A settlement in the lord's own clan gives a
                            // distance of 0 and a factor of 1.
                            float factor = closestDistance < 100 ? (float)(1 - closestDistance / 100.0) : 0;
                            float finalFactor = (float)(factor * MBRandom.RandomFloat + (1 - factor));
                            // In one case out of five, finalFactor is turned into a multiplier of
                            // at least 1, because it is never above 1. That pushes the result
                            // toward conflict; it is then capped at 1.
                            if (MBRandom.RandomFloat < 0.2) finalFactor = (float)(1 / (0.5 + 0.5 * finalFactor));
                            float rand = num * finalFactor;
                            if (rand > 1) rand = 1;
                            DetermineRelation(hero, hero2, rand, chanceOfConflict);
                        }
                    }
                    for (int j = i + 1; j < settlement.Notables.Count; j++)
                    {
                        Hero hero3 = settlement.Notables[j];
                        if (hero3.IsNotable)
                        {
                            float chanceOfConflict = (float)(HeroHelper.NPCPersonalityClashWithNPC(hero, hero3) * 0.01 * 2.5);
                            float num = MBRandom.RandomFloat;
                            // Notables with the same occupation draw from 0.75 to 1. That is above
                            // the 0.3 friendship threshold, so they can only stay neutral or
                            // clash.
                            if (hero.CharacterObject.Occupation == hero3.CharacterObject.Occupation) num = (float)(1 - 0.25 * MBRandom.RandomFloat);
                            DetermineRelation(hero, hero3, num, chanceOfConflict);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a value from 0 to 1 to a relation change. Below 0.3 the change is positive: 0.14
        /// gives (0.16²/0.09)·100, which truncates to 28. Above 1 - chanceOfConflict it is
        /// negative: a conflict chance of 0.5 and a value of 0.9 give -(0.4²/0.25)·100 = -64.
        /// Values in between change nothing. A conflict chance of 0 returns before dividing, since
        /// no value here is above 1.
        /// </summary>
        private static void DetermineRelation(Hero hero1, Hero hero2, float randomValue, float chanceOfConflict)
        {
            float centralPoint = 0.3f;
            if (randomValue < centralPoint)
            {
                int value = (int)((centralPoint - randomValue) * (centralPoint - randomValue) / (centralPoint * centralPoint) * 100);
                if (value <= 0)
                    return;
                ChangeRelationAction.ApplyRelationChangeBetweenHeroes(hero1, hero2, value);
                return;
            }
            if (randomValue <= 1 - chanceOfConflict)
                return;
            int value2 = -(int)((randomValue - (1 - chanceOfConflict)) * (randomValue - (1 - chanceOfConflict)) / (chanceOfConflict * chanceOfConflict) * 100);

            if (value2 >= 0)
                return;
            ChangeRelationAction.ApplyRelationChangeBetweenHeroes(hero1, hero2, value2);
        }

        /// <summary>
        /// Without a supporter, each non-bandit clan leader whose relation is above 50 may win
        /// support, with a chance of (relation-50)/2000; a relation of 90 gives 2%. A later clan in
        /// the loop can replace an earlier pick. With a supporter, a relation below 0 always drops
        /// it. A relation from 0 to 49 drops it with a chance of (50-relation)/500; 10 gives 8%. A
        /// relation of 50 or more keeps it.
        /// </summary>
        private static void UpdateNotableSupport(Hero notable)
        {
            if (notable.SupporterOf == null)
            {
                foreach (Clan clan in TaleWorlds.CampaignSystem.Clan.NonBanditFactions)
                {
                    if ((clan.Leader) != null)
                    {
                        int num = notable.GetRelation((Hero)clan.Leader);
                        if (num > 50 && MBRandom.RandomFloat < (num - 50) / 2000f)
                            notable.SupporterOf = clan;
                    }
                }
                return;
            }
            int num2 = notable.GetRelation((Hero)notable.SupporterOf.Leader);
            if (num2 < 0)
            {
                notable.SupporterOf = null;
                return;
            }
            if (num2 >= 50 || MBRandom.RandomFloat >= (50 - num2) / 500f)
                return;
            notable.SupporterOf = null;
        }

        /// <summary>
        /// Has an empty body, so the call from CreateTownSettlementData has no effect.
        /// </summary>
        private static void AmbitionOnNewGameCreatedPartialFollowUpEnd(Settlement settlement)
        {
        }
    }
}
