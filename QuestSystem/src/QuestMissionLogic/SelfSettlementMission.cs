/*
 * Mission logic that populates the player settlement, lords hall and gathering scenes from the
 * states of several static quest instances. EarlyStart spawns scene NPCs and props before the
 * mission starts. AfterStart then flips invulnerability for the player and the agents already
 * present, adds the night NPCs, and fills the gathering scenes. OnObjectUsed reacts to grain sacks
 * and the carving by awarding items, advancing quest states and removing the used entity. Grain
 * progress is stored only as a count in QuestState, so each visit respawns as many sacks as are
 * still missing.
 */
using System.Collections.Generic;
using System.Reflection.Emit;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Encounters;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.CampaignSystem.Party;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using static TaleWorlds.Core.ItemObject;

using TaleWorlds.Engine;
using TaleWorlds.Localization;
using ZenneLin;
using ZenneLin.DialogBox.Core;
using static QuestSystem.QuestManager.QuestWiseSage;
using System.Data.SqlTypes;
using System.Net.NetworkInformation;
using TaleWorlds.InputSystem;

namespace QuestSystem.QuestMissionLogic
{
    internal partial class SelfSettlementMission : MissionLogic
    {
        /// <summary>
        /// Settlement NPCs need the settlement quest instance. The lords hall spawns depend only on
        /// QuestWiseSage.
        /// </summary>
        public override void EarlyStart()
        {
            if (QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null)
            {
                if (Mission.Current.SceneName == "player_settlement")
                {
                    // TimeOfDay is in hours; the window wraps midnight. For example, 22 and 3.5
                    // count as night, while 4 and 20.9 do not.
                    var isDayNight = Mission.Current.Scene.TimeOfDay >= 21 || Mission.Current.Scene.TimeOfDay < 4;
                    // With BlueIce at state 5 at night, no regular NPCs or props are spawned here.
                    // AfterStart adds the two night NPCs instead. At any other time or state the
                    // daytime set appears.
                    if ((QuestManager.QuestBlueIce.questBlueIce != null && QuestManager.QuestBlueIce.questBlueIce.QuestState == 5) && isDayNight) //Is night
                    {

                    }
                    else
                    {
                        // The nine spawns place the named NPCs and the villager row. AddSpawnItem1
                        // places the remaining grain sacks. AddSpawnItem3 reads QuestBlueIce
                        // without a null check, so this branch needs that instance.
                        AddSpawnNPC1();
                        AddSpawnNPC2();
                        AddSpawnNPC3();
                        AddSpawnNPC4();
                        AddSpawnVillager();
                        AddSpawnNPC7();
                        AddSpawnNPC8();
                        AddSpawnNPC9();
                        AddSpawnNPC10();
                        AddSpawnItem1();
                        AddSpawnItem3();
                    }
                }
            }
            // Checked even when the settlement quest does not exist.
            if (Mission.Current.SceneName == "player_test_lordshall")
            {
                if (QuestManager.QuestWiseSage.questWiseSage != null)
                {
                    // The checks add up per state. State 1 spawns the adviser and the leader,
                    // states 4 and 5 the adviser and the knight, and 2, 3 or higher than 5 only
                    // the adviser. State 0 or below spawns nobody.
                    if (QuestManager.QuestWiseSage.questWiseSage.QuestState > 0)
                    {
                        AddSpawnNPC5();
                    }
                }

                if (QuestManager.QuestWiseSage.questWiseSage != null)
                {
                    if (QuestManager.QuestWiseSage.questWiseSage.QuestState == 1)
                    {
                        AddSpawnNPCTemp6();
                    }
                }
                if (QuestManager.QuestWiseSage.questWiseSage != null)
                {
                    if (QuestManager.QuestWiseSage.questWiseSage.QuestState == 4 || QuestManager.QuestWiseSage.questWiseSage.QuestState == 5)
                    {
                        AddSpawnNPCTemp7();
                    }
                }
            }
        }

        public override void AfterStart()
        {
            if (Agent.Main != null)
            {
                // ToggleInvulnerable flips the current setting rather than setting it, so this
                // runs once per mission start. A second call would undo it.
                Agent.Main.ToggleInvulnerable();
            }
            if (QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null)
            {
                if (Mission.Current.SceneName == "player_settlement")
                {

                    var NPCs = Mission.Current.AllAgents;
                    // Covers only the human agents that exist now, which are those spawned in
                    // EarlyStart plus any placed by the scene. Each one's invulnerability is
                    // flipped.
                    foreach (Agent agent in NPCs)
                    {
                        if (agent.IsHuman && agent != Agent.Main)
                        {
                            agent.ToggleInvulnerable();
                        }
                    }

                    // The same window as in EarlyStart, so both methods take the same branch for
                    // one visit.
                    var isDayNight = Mission.Current.Scene.TimeOfDay >= 21 || Mission.Current.Scene.TimeOfDay < 4;
                    if ((QuestManager.QuestBlueIce.questBlueIce != null && QuestManager.QuestBlueIce.questBlueIce.QuestState == 5) && isDayNight) //Is night
                    {
                        var t = new TextObject("{=strZaltavoInformationMessage026}Now it's time, you can find navi near the fire place I find the statue.");
                        InformationManager.DisplayMessage(new InformationMessage(string.Format($"{t}"), Colors.Green));
                        // The night NPCs are spawned after the loop above, so their
                        // invulnerability is not flipped.
                        AddSpawnNPCForBlueIce1();
                        AddSpawnNPCForBlueIce2();
                    }
                }
            }
            if (QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement != null)
            {
                // Both gathering scenes spawn the same gatherer at the same spot. Each then resets
                // the resource counts for its own trees and rocks.
                if (Mission.Current.SceneName == "zaltavo_scene_gather")
                {
                    AddSpawnResourceNPC();
                    AddResourceEntities();
                }
                else if (Mission.Current.SceneName == "selfsettlement_resource")
                {
                    AddSpawnResourceNPCAfter();
                    AddResourceEntities();
                }
            }
        }
        public override void OnAgentBuild(Agent agent, Banner banner)
        {
            // Runs for each agent built; the pet is spawned only when the player's own character
            // is built in the settlement scene.
            if (agent.Character == CharacterObject.PlayerCharacter)
            {
                if (Mission.Current.SceneName == "player_settlement")
                {
                    AddSpawnPet();
                }
            }
        }

        public override void OnObjectUsed(Agent userAgent, UsableMissionObject usedObject)
        {
            // Both the entity and its root are checked, because the prefab tag is read from the
            // root.
            if (usedObject.GameEntity != null)
            {
                if (usedObject.GameEntity.Root != null)
                {
                    if (usedObject.GameEntity.Root.HasTag("perfab_custom_grain"))
                    {
                        // Sacks are only ever spawned from state 3 on, and this guard makes
                        // earlier states ignore a use. The settlement quest instance must exist
                        // here.
                        if (QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState > 2)
                        {
                            var t = new TextObject("{=strZaltavoInformationMessage023}You gain one sack of grain.");
                            InformationManager.DisplayMessage(new InformationMessage($"{t}", new Color(0, 1, 0, 1)));
                            MobileParty.MainParty.ItemRoster.AddToCounts(DefaultItems.Grain, 1);
                            // Each pickup raises the state by one. Entering at state 3 gives five
                            // sacks, and taking all five moves the state through 4, 5, 6 and 7 to
                            // 8.
                            QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState += 1;
                            // The use is stopped, the object disabled and its root removed, so one
                            // sack cannot be collected twice.
                            userAgent.HandleStopUsingAction();
                            usedObject.IsDisabledForPlayers = true;
                            usedObject.GameEntity.Root.Remove(1);
                            // Reaching 8 means all five sacks are in the party's inventory, and
                            // the quest is notified once.
                            if (QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState == 8)
                            {
                                QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.OnPlayerSettlementQuestUpdated();
                            }
                        }
                    }
                    else if (usedObject.GameEntity.Root.HasTag("perfab_custom_carving"))
                    {
                        // The carving is spawned only at BlueIce state 3. Using it removes it the
                        // same way as a sack, then moves BlueIce to state 4 without checking the
                        // previous state.
                        var t = new TextObject("{=strZaltavoInformationMessage024}This must be the statue Navi talking about. Go back and talk to him.");
                        InformationManager.DisplayMessage(new InformationMessage($"{t}", new Color(0, 1, 0, 1)));
                        userAgent.HandleStopUsingAction();
                        usedObject.IsDisabledForPlayers = true;
                        usedObject.GameEntity.Root.Remove(1);

                        QuestManager.QuestBlueIce.questBlueIce.QuestState = 4;
                        QuestManager.QuestBlueIce.questBlueIce.OnBlueIceQuestUpdated();
                    }
                }
            }
        }
        /// <summary>
        /// Spawns 8 minus the current state sacks: state 3 gives 5, 4 gives 4, 5 gives 3, 6 gives 2
        /// and 7 gives 1. Any other value spawns none. Only the number taken is stored, so the
        /// positions used differ by state. State 4 uses the first four spots, state 5 the second to
        /// fourth, 6 the third and fourth, and 7 the fourth. The fifth spot is used only at state
        /// 3.
        /// </summary>
        public static void AddSpawnItem1()
        {
            switch (QuestManager.ZaltavoQuestPlayerSettlement.zaltavoQuestPlayerSettlement.QuestState)
            {
                case 3:

                    MatrixFrame m11 = MatrixFrame.Identity;
                    m11.origin = new Vec3(574.151f, 191.934f, 19.611f);
                    // The third row and column are (0, 0, 1), so the sack is turned about the
                    // vertical axis only. The other sacks use the same matrix.
                    m11.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge11 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m11);

                    MatrixFrame m12 = MatrixFrame.Identity;
                    m12.origin = new Vec3(572.785f, 191.595f, 19.477f);
                    m12.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge12 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m12);

                    MatrixFrame m13 = MatrixFrame.Identity;
                    m13.origin = new Vec3(571.789f, 190.885f, 19.426f);
                    m13.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge13 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m13);

                    MatrixFrame m14 = MatrixFrame.Identity;
                    m14.origin = new Vec3(571.824f, 191.997f, 19.326f);
                    m14.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge14 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m14);

                    MatrixFrame m15 = MatrixFrame.Identity;
                    m15.origin = new Vec3(573.475f, 192.401f, 19.541f);
                    m15.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge15 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m15);
                    break;
                case 4:

                    MatrixFrame m21 = MatrixFrame.Identity;
                    // Switch sections share one scope, so this case assigns fresh values to the
                    // frame variables declared under case 3 and spawns from them.
                    m11.origin = new Vec3(574.151f, 191.934f, 19.611f);
                    m11.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge21 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m11);

                    MatrixFrame m22 = MatrixFrame.Identity;
                    m12.origin = new Vec3(572.785f, 191.595f, 19.477f);
                    m12.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge22 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m12);

                    MatrixFrame m23 = MatrixFrame.Identity;
                    m13.origin = new Vec3(571.789f, 190.885f, 19.426f);
                    m13.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge23 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m13);

                    MatrixFrame m24 = MatrixFrame.Identity;
                    m14.origin = new Vec3(571.824f, 191.997f, 19.326f);
                    m14.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge24 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m14);
                    break;
                case 5:

                    MatrixFrame m31 = MatrixFrame.Identity;
                    m12.origin = new Vec3(572.785f, 191.595f, 19.477f);
                    m12.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge31 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m12);

                    MatrixFrame m32 = MatrixFrame.Identity;
                    m13.origin = new Vec3(571.789f, 190.885f, 19.426f);
                    m13.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge32 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m13);

                    MatrixFrame m33 = MatrixFrame.Identity;
                    m14.origin = new Vec3(571.824f, 191.997f, 19.326f);
                    m14.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge33 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m14);
                    break;
                case 6:

                    MatrixFrame m41 = MatrixFrame.Identity;
                    m13.origin = new Vec3(571.789f, 190.885f, 19.426f);
                    m13.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge41 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m13);

                    MatrixFrame m42 = MatrixFrame.Identity;
                    m14.origin = new Vec3(571.824f, 191.997f, 19.326f);
                    m14.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge42 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m14);
                    break;
                case 7:

                    MatrixFrame m51 = MatrixFrame.Identity;
                    m14.origin = new Vec3(571.824f, 191.997f, 19.326f);
                    m14.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                    GameEntity ge51 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_grain", m14);
                    break;
                default:
                    break;
            }
        }
        void AddSpawnItem2()
        {
            // A missing house quest is created with state 0 and a fresh item table before the
            // flags are read.
            if (QuestManager.QuestPlayerHouse.questPlayerHouse == null)
            {
                QuestManager.QuestPlayerHouse.questPlayerHouse = new QuestManager.QuestPlayerHouse("QuestPlayerHouse1", null, CampaignTime.YearsFromNow(100f), 100);
                QuestManager.QuestPlayerHouse.questPlayerHouse.QuestState = 0;
                QuestManager.QuestPlayerHouse.questPlayerHouse.QuestItems = new Dictionary<int, bool>();
                // Keys 1 to 10 are added as false, so the ten indexed reads below cannot throw for
                // a missing key.
                for (int i = 1; i < 11; i++)
                {
                    QuestManager.QuestPlayerHouse.questPlayerHouse.QuestItems.Add(i, false);
                }
            }
            // A false flag means that position's item has not been collected, and only then is its
            // frame built.
            if (!QuestManager.QuestPlayerHouse.questPlayerHouse.QuestItems[1])
            {
                MatrixFrame m1 = MatrixFrame.Identity;
                m1.origin = new Vec3(243.774f, 250.460f, 1.161f);
                m1.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
            }

            if (!QuestManager.QuestPlayerHouse.questPlayerHouse.QuestItems[2])
            {
                MatrixFrame m2 = MatrixFrame.Identity;
                m2.origin = new Vec3(201.866f, 258.900f, 1.447f);
                m2.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
            }

            if (!QuestManager.QuestPlayerHouse.questPlayerHouse.QuestItems[3])
            {
                MatrixFrame m3 = MatrixFrame.Identity;
                m3.origin = new Vec3(210.098f, 288.317f, 1.035f);
                m3.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
            }

            if (!QuestManager.QuestPlayerHouse.questPlayerHouse.QuestItems[4])
            {
                MatrixFrame m4 = MatrixFrame.Identity;
                m4.origin = new Vec3(237.769f, 262.796f, 0.220f);
                m4.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
            }

            if (!QuestManager.QuestPlayerHouse.questPlayerHouse.QuestItems[5])
            {
                MatrixFrame m5 = MatrixFrame.Identity;
                m5.origin = new Vec3(219.460f, 241.800f, 11.392f);
                m5.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
            }

            if (!QuestManager.QuestPlayerHouse.questPlayerHouse.QuestItems[6])
            {
                MatrixFrame m6 = MatrixFrame.Identity;
                m6.origin = new Vec3(232.874f, 270.035f, 11.392f);
                m6.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
            }

            if (!QuestManager.QuestPlayerHouse.questPlayerHouse.QuestItems[7])
            {
                MatrixFrame m7 = MatrixFrame.Identity;
                m7.origin = new Vec3(231.061f, 292.021f, 11.392f);
                m7.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
            }

            if (!QuestManager.QuestPlayerHouse.questPlayerHouse.QuestItems[8])
            {
                MatrixFrame m8 = MatrixFrame.Identity;
                m8.origin = new Vec3(236.263f, 263.242f, 10.615f);
                m8.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
            }

            if (!QuestManager.QuestPlayerHouse.questPlayerHouse.QuestItems[9])
            {
                MatrixFrame m9 = MatrixFrame.Identity;
                m9.origin = new Vec3(226.971f, 240.904f, 10.559f);
                m9.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
            }

            if (!QuestManager.QuestPlayerHouse.questPlayerHouse.QuestItems[10])
            {
                MatrixFrame m10 = MatrixFrame.Identity;
                m10.origin = new Vec3(229.562f, 268.519f, 11.690f);
                m10.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
            }
        }
        /// <summary>
        /// Places the carving only while BlueIce is at state 3. Using it in OnObjectUsed moves the
        /// quest to state 4, so later visits no longer spawn it.
        /// </summary>
        public static void AddSpawnItem3()
        {
            if (QuestManager.QuestBlueIce.questBlueIce.QuestState == 3)
            {
                MatrixFrame m1 = MatrixFrame.Identity;
                m1.origin = new Vec3(375, 229, 4.2f);
                m1.rotation = new Mat3(0.98f, 0.194f, 0f, -0.194f, 0.98f, 0f, 0f, 0f, 1f);
                GameEntity entity1 = GameEntity.Instantiate(Mission.Current.Scene, "perfab_custom_carving", m1);
            }
        }
        public static void AddSpawnPet()
        {
            // With no player pet, nothing is spawned.
            if (PetSystem.PetManagment.PetsData.PlayerPet != null)
            {
                Vec3 position = Agent.Main.Position;
                Vec2 direction = Agent.Main.LookDirection.AsVec2;
                // The pet's item is spawned as a monster at the player's position, facing where
                // the player looks. Both values are passed by reference.
                Mission.Current.SpawnMonster(new EquipmentElement(PetSystem.PetManagment.PetsData.PlayerPet.PetItemObject), default(EquipmentElement), ref position, ref direction);
            }
        }
        void AddSpawnNPC1()
        {
            // The named settlement NPCs stand in one row at y = 195, facing +y, every 2 units down
            // x from 570 to 556 across their spawn methods.
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("slave_sally")).InitialPosition(new Vec3(570f, 195f, 19.5f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnNPC2()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_zaltavo_leader")).InitialPosition(new Vec3(568f, 195f, 19.5f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnNPC3()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_village_protecter")).InitialPosition(new Vec3(566f, 195f, 19.5f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnNPC4()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_village_trader")).InitialPosition(new Vec3(564f, 195f, 19.5f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        /// <summary>
        /// Each character whose string id contains the substring gets a place in a second row at y
        /// = 200. The row starts at x = 560 and steps 2 units per match, so three matches stand at
        /// 560, 562 and 564. No match spawns nobody.
        /// </summary>
        void AddSpawnVillager()
        {
            float offset = 0f;
            foreach (CharacterObject villager in CharacterObject.All)
            {
                if (villager.StringId.Contains("zaltavo_villager_adult"))
                {
                    Mission.Current.SpawnAgent(new AgentBuildData(villager).InitialPosition(new Vec3(560f + offset, 200f, 19.5f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
                    offset += 2f;
                }
            }
        }
        void AddSpawnNPC7()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_zaltavo_villager_girl")).InitialPosition(new Vec3(562f, 195f, 19.5f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnNPC8()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_zaltavo_villager_boy")).InitialPosition(new Vec3(560f, 195f, 19.5f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnNPC9()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_zaltavo_villager_betray")).InitialPosition(new Vec3(558f, 195f, 19.5f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnNPC10()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("zaltavo_knight_derian")).InitialPosition(new Vec3(556f, 195f, 19.5f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnNPC5()
        {
            // The lords hall NPCs stand 2 units apart at x = 10, 12 and 14, y = 12, so the ones
            // EarlyStart spawns together do not overlap.
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_army_adviser")).InitialPosition(new Vec3(10f, 12f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnNPCTemp6()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_zaltavo_leader")).InitialPosition(new Vec3(12f, 12f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnNPCTemp7()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("zaltavo_knight_derian")).InitialPosition(new Vec3(14f, 12f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnNPCForBlueIce1()
        {
            // The two night NPCs stand about 2 units apart on each horizontal axis.
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_questnight_boy")).InitialPosition(new Vec3(360f, 250f, 5.24f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnNPCForBlueIce2()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_questnight_girl")).InitialPosition(new Vec3(362f, 252f, 5.24f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnResourceNPC()
        {
            // Both gathering scenes place this gatherer at (10, 10, 0).
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_zaltavo_gatherer")).InitialPosition(new Vec3(10f, 10f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        void AddSpawnResourceNPCAfter()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_zaltavo_gatherer")).InitialPosition(new Vec3(10f, 10f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }

        /// <summary>How much each tree or rock of a gathering scene holds when the mission starts.</summary>
        private const int ResourceEntityAmount = 10;

        /// <summary>Every tree and rock of the gathering scene starts full; the entries of earlier missions go.</summary>
        void AddResourceEntities()
        {
            // The dictionary is held on the instance singleton, so code elsewhere that reads the
            // counts sees this reset.
            Dictionary<GameEntity, int> entityNumbers = BaseOverhaul.GameData.GameResourcesData.instance.EntityNumbers;
            // Clearing first drops entries for entities of any scene loaded before.
            entityNumbers.Clear();
            foreach (string tag in new[] { "Zaltavo_tree_000", "Zaltavo_rock_000" })
            {
                foreach (GameEntity entity in Mission.Current.Scene.FindEntitiesWithTag(tag))
                {
                    // The indexer is used instead of Add, so an entity carrying both tags gets one
                    // entry of 10 instead of throwing for a duplicate key.
                    entityNumbers[entity] = ResourceEntityAmount;
                }
            }
        }
    }
}
