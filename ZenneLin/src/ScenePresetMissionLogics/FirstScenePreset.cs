/*
 * Stages a scripted night-camp scene for the "zaltavo_first_night" mission. On the first pre-tick,
 * BasicSpawn fills the scene with animated dancers, guards, a caravan master and a guard holding a
 * mug, using action sets read from merged XML. OnMissionTick then calls Control about every tenth
 * of a second. Control advances a chain of bool flags and MissionTimer fields through a drinking
 * dialog, a custom missile, three moving rider groups, a ring of riders around the camp and
 * finally the open battle. Dialog callbacks IsComplete and IsComplete2 move the chain forward, and
 * OnEndMissionRequest blocks leaving until the battle has started and no enemy agents remain
 * active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ZenneLin.CameraMission;
using ZenneLin.DialogBox.Core;
using ZenneLin.NewBanditSystem.CreateNewBanditModule.Extends;
using SandBox.Objects.AnimationPoints;
using SandBox.Objects.Usables;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;
using BaseOverhaul.GameData;

namespace ZenneLin.ScenePresetMissionLogics
{
    /// <summary>
    /// Mission logic that drives the whole scripted sequence; almost all progress lives in the flag
    /// and timer fields below, so the order in which they are set matters more than the order of
    /// the methods.
    /// </summary>
    internal class FirstScenePreset : MissionLogic
    {
        /// <summary>
        /// Looked up from the mission on every access rather than cached; BasicSpawn and the camera
        /// stages in Control all go through it.
        /// </summary>
        public FirstScenePresetCamera firstScenePresetCamera => base.Mission.GetMissionBehavior<FirstScenePresetCamera>() ;
        /// <summary>
        /// Points on a circle of radius 45 built once the third rider group exists; the ring stage
        /// reads them by index, so the list must hold at least one point before that stage runs.
        /// </summary>
        public static List<Vec3> CoordinatePoints = new List<Vec3>();
        /// <summary>
        /// Every dancer and camp guard spawned by BasicSpawn; at battle start each is replaced by a
        /// fresh guard at its position and faded out.
        /// </summary>
        public static List<Agent> agents3 = new List<Agent>();
        /// <summary>
        /// Spawn layouts understood by QueueSpawn.
        /// </summary>
        public enum Formations
        {
            Column,   VerticalColumn ,VerticalColumnCross
        };
        /// <summary>
        /// Set only when the final battle begins; OnEndMissionRequest refuses to let the player
        /// leave until it is true.
        /// </summary>
        bool _isBattleStarted;
        public static Formation formation1;
        public static Formation formation2;
        public static Formation formation3;
        Agent agent1;
        /// <summary>
        /// Guard who holds the mug and drinks with the player; its main-hand slot index is saved in
        /// equipmentIndex for IsComplete.
        /// </summary>
        public static Agent agent2;
        /// <summary>
        /// Holds the last dancer spawned in BasicSpawn, which agent2 is told to look at.
        /// </summary>
        public static Agent agent3;
        /// <summary>
        /// Spawned briefly to launch the custom missile, then faded out in the same step.
        /// </summary>
        public static Agent agent10;
        /// <summary>
        /// Main-hand slot of agent2 at spawn time; IsComplete equips the player's mug into this
        /// same slot, so BasicSpawn must have run first.
        /// </summary>
        EquipmentIndex equipmentIndex;
        ActionIndexCache d4;
        MBActionSet ActionSet2;
        int x;
        ActionIndexCache d3;
        MBActionSet ActionSet;
        /// <summary>
        /// Starts an interaction between the player and the caravan master when the callback
        /// reports completion.
        /// </summary>
        public void IsComplete3(bool IsComplete)
        {
            if (IsComplete)
            {
                Mission.Current.OnAgentInteraction(Agent.Main, agent1);
            }
        }
        MissionTimer missionTimer3 = new MissionTimer(4.1f);
        bool _temp = false;
        /// <summary>
        /// Guard for BasicSpawn: it is called on every pre-tick, but its loop body runs once and
        /// then clears this flag.
        /// </summary>
        public bool f = true;
        private bool flagopen2 = true;
        /// <summary>
        /// Builds the opening scene once: loads the action-set table, spawns animated dancers and
        /// guards on tagged scene entities, then the caravan master and the mug-holding guard. The
        /// while loop ends because f is cleared at the end of its body, so later calls return at
        /// once.
        /// </summary>
        public void BasicSpawn()
        {
            while (f)
            {
                missionTimer3 = new MissionTimer(3f);
                firstScenePresetCamera.Initialization();
                Mission.Current.CameraIsFirstPerson = true;

                
                #region read xml
                List<string> actionname;
                // Action sets are read from the merged "zaltavo_action_sets" XML so each animation
                // name can be mapped back to the action set that defines it.
                XmlDocument merged_xml = MBObjectManager.GetMergedXmlForNative("zaltavo_action_sets",out actionname);
                XDocument userDoc=MBObjectManager.ToXDocument(merged_xml);
                List<XElement> Action_Sets = userDoc.Descendants("action_set").ToList<XElement>();
                Dictionary<string,string> Action_Set_Dictionary=new Dictionary<string, string>();
                // Maps each child element's first attribute (an action name) to its parent
                // action_set's first attribute (the set name). Spawning below looks up every
                // LoopStartAction here, so each one must have an entry.
                foreach (XElement item in Action_Sets)
                {
                    var Action_Set = item.Elements().ToList<XElement>();
                    var Action_Set_List=new List<string>();
                    foreach (var item3 in Action_Set)
                    {
                        Action_Set_List.Add(item3.FirstAttribute.Value);
                        Action_Set_Dictionary.ADD(item3.FirstAttribute.Value,item.FirstAttribute.Value);
                    }
                }
                #endregion
               
                    
                    
                var commonlist = Mission.Current.Scene.FindEntitiesWithTag("zaltavo_common").ToList();
                // Each dancer entity gets an agent facing the entity's forward direction and
                // looping the start action of its AnimationPoint.
                foreach (var VARIABLE in Mission.Current.Scene.FindEntitiesWithTag("zaltavo_dance"))
                {
                    var Name = "story_first_night_dancer";
                    var pos = VARIABLE.GlobalPosition;
                    // Projecting the forward vector onto itself returns it unchanged when it is
                    // unit length; AsVec2 drops the height so the agent faces along the entity's
                    // heading.
                    var rotation = VARIABLE.GetFrame().rotation.f.ProjectOnUnitVector(VARIABLE.GetFrame().rotation.f).AsVec2;
                    agent3=Spawn(Name, pos,rotation );
                    var temp = VARIABLE.GetFirstScriptOfType<AnimationPoint>();
                    // The agent's action set is switched to the one that owns the point's loop
                    // action, found through the dictionary, before that action is played on
                    // channel 0 with a per-agent random value scaled into 0 to 0.8.
                    AnimationSystemData animationSystemData = agent3.Monster.FillAnimationSystemData(MBGlobals.GetActionSet(Action_Set_Dictionary[temp.LoopStartAction]), agent3.Character.GetStepSize(), false);
                    AgentVisualsNativeData agentVisualsNativeData = agent3.Monster.FillAgentVisualsNativeData();
                    agent3.SetActionSet(ref agentVisualsNativeData, ref animationSystemData);
                    ActionIndexCache actionIndexCache = ActionIndexCache.Create(temp.LoopStartAction);
                    agent3.SetActionChannel(0, actionIndexCache, false, 0UL, 0f, 1f, 0f, 0.4f, MBRandom.RandomFloat * 0.8f, false, -0.2f, 0, true);
                    // With controller None the agent is left to its animation; the reinforcement
                    // stage in Control later switches these agents to AI.
                    agent3.Controller = Agent.ControllerType.None;
                    
                    
                    
                    
                    agents3.Add(agent3);
                }
                
                // Musician entities are merged into the common list, skipping any already tagged
                // as common, so no entity gets two agents.
                foreach (var VARIABLE in Mission.Current.Scene.FindEntitiesWithTag("zaltavo_musician"))
                {
                    if(!commonlist.Contains(VARIABLE))
                        commonlist.Add(VARIABLE);
                  
                }


                // Every common or musician point gets a caravan guard set up the same way as the
                // dancers.
                foreach (var VARIABLE in commonlist)
                {
                    var Name = "story_first_night_caravan_guard";
                    var pos = VARIABLE.GlobalPosition;
                    var rotation = VARIABLE.GetFrame().rotation.f.ProjectOnUnitVector(VARIABLE.GetFrame().rotation.f).AsVec2;
                    var agent=Spawn(Name, pos,rotation );
                    d4 = agent.GetCurrentAction(1);
                    ActionSet2 = agent.ActionSet;
                    var temp = VARIABLE.GetFirstScriptOfType<AnimationPoint>();
                    AnimationSystemData animationSystemData = agent.Monster.FillAnimationSystemData(MBGlobals.GetActionSet(Action_Set_Dictionary[temp.LoopStartAction]), agent.Character.GetStepSize(), false);
                    AgentVisualsNativeData agentVisualsNativeData = agent.Monster.FillAgentVisualsNativeData();
                    agent.SetActionSet(ref agentVisualsNativeData, ref animationSystemData);
                    ActionIndexCache actionIndexCache = ActionIndexCache.Create(temp.LoopStartAction);
                    agent.SetActionChannel(0, actionIndexCache, false, 0UL, 0f, 1f, 0f, 0.4f, MBRandom.RandomFloat * 0.8f, false, -0.2f, 0, true);
                    agent.Controller = Agent.ControllerType.None;
                    agents3.Add(agent);
                }
                Team playerTeam = Mission.PlayerTeam;
                Team playerEnemyTeam = Mission.PlayerEnemyTeam;
                // The caravan master joins the player team through the team overload of Spawn, and
                // the value kept is what NewUseGameObject returns for the chair with the
                // "npc_wait" tag.
                agent1 = Spawn("story_caravan_master", playerTeam, new Vec3(589.72f, 436.73f, 11.88f), new Vec2(-0.8964898f, 0.4427898f)).NewUseGameObject<Chair>("npc_wait");
                Vec3 vec = new Vec3(600.83f, 438.6f, 11.35f) - new Vec3(598.77f, 439.09f, 11f);
                // The guard faces along the flat direction from a fixed point toward the player.
                agent2 = Spawn("story_first_night_caravan_guard", new Vec3(598.77f, 439.09f, 11f),
                    (Agent.Main.Position - new Vec3(590.82f, 439.46f, 12.22f)).AsVec2);
                // Weapons are stripped from both hands and the listed weapon slots, then the mug
                // is equipped into the former main-hand slot.
                MissionWeapon weapon = new MissionWeapon(
                    MBObjectManager.Instance.GetObject<ItemObject>("test_mug"), null, null);
                equipmentIndex = agent2.GetWieldedItemIndex(Agent.HandIndex.MainHand);
                var num9 = agent2.GetWieldedItemIndex(Agent.HandIndex.OffHand);
                agent2.RemoveEquippedWeapon(equipmentIndex);
                agent2.RemoveEquippedWeapon(num9);
                agent2.RemoveEquippedWeapon(EquipmentIndex.WeaponItemBeginSlot);
                agent2.RemoveEquippedWeapon(EquipmentIndex.Weapon1);
                agent2.RemoveEquippedWeapon(EquipmentIndex.Weapon2);
                agent2.RemoveEquippedWeapon(EquipmentIndex.Weapon3);
                agent2.RemoveEquippedWeapon(EquipmentIndex.ExtraWeaponSlot);
                agent2.EquipWeaponWithNewEntity(equipmentIndex, ref weapon);
                agent2.SetLookAgent(agent3);
                var caravanPosition1 = new Vec3(520.4988f, 760.2424f, 22.84241f);
                var caravanPosition2 = new Vec3(589.72f, 436.73f, 11.88f);
                var caravanRotation = new Vec2(0, 3f);
                // Clearing f ends the loop and makes every later call to BasicSpawn return without
                // work.
                f = false;
            }
        }
        /// <summary>
        /// Re-armed by the drinking setup; the ambush block flips it back so its one-time work runs
        /// once per arming.
        /// </summary>
        public bool flag11 = true;
        /// <summary>
        /// Dialog callback for the player's "Cheers!" line. It gives the player a mug in agent2's
        /// saved main-hand slot and plays act_drunk_idle from as_human_hideout_bandit on the player
        /// and agent2. It then starts a 5 second timer and raises flag14, so Control's ambush stage
        /// can begin once that timer expires.
        /// </summary>
        public void IsComplete(bool IsComplete)
        {
            d3 = Agent.Main.GetCurrentAction(1);
            ActionSet = Agent.Main.ActionSet;
            MissionWeapon WeaponMugIn2 = new MissionWeapon(
                MBObjectManager.Instance.GetObject<ItemObject>("test_mug"), null, null);
            Agent.Main.EquipWeaponWithNewEntity(equipmentIndex, ref WeaponMugIn2);
            AnimationSystemData animationSystemData3 = Agent.Main.Monster.FillAnimationSystemData(
                MBGlobals.GetActionSet("as_human_hideout_bandit"),
                Agent.Main.Character.GetStepSize(),
                false);
            AgentVisualsNativeData agentVisualsNativeData3 = Agent.Main.Monster.FillAgentVisualsNativeData();
            Agent.Main.SetActionSet(ref agentVisualsNativeData3, ref animationSystemData3);
            ActionIndexCache actionIndexCache3 =
                ActionIndexCache.Create("act_drunk_idle");
            Agent.Main.SetActionChannel(0, actionIndexCache3, false,
                0UL, 0f, 1f, 0f, 0.4f, MBRandom.RandomFloat * 0.8f, false, -0.2f, 0, true);
            AnimationSystemData animationSystemData4 = agent2.Monster.FillAnimationSystemData(
                MBGlobals.GetActionSet("as_human_hideout_bandit"),
                agent2.Character.GetStepSize(),
                false);
            AgentVisualsNativeData agentVisualsNativeData4 = agent2.Monster.FillAgentVisualsNativeData();
            agent2.SetActionSet(ref agentVisualsNativeData4, ref animationSystemData4);
            ActionIndexCache actionIndexCache4 =
                ActionIndexCache.Create("act_drunk_idle");
            agent2
                .SetActionChannel(0, actionIndexCache4, false,
                    0UL, 0f, 1f, 0f, 0.4f, MBRandom.RandomFloat * 0.8f, false, -0.2f, 0, true);
            missionTimer4 = new MissionTimer(5f);
            flag14 = true;
        }

        /// <summary>
        /// Callback for agent2's invitation line; hides the battle UI for the scripted part.
        /// </summary>
        public void IsComplete2(bool IsComplete)
        {
            BannerlordConfig.HideBattleUI = true;
        }

        /// <summary>
        /// Shared by the three rider formations when their movement is checked; restarted to 4.1
        /// seconds when the riders spawn.
        /// </summary>
        MissionTimer missionTimer = new MissionTimer(0f);
        /// <summary>
        /// Delay before the ring riders spread out; restarted with zero length when they split.
        /// </summary>
        MissionTimer missionTimer2 = new MissionTimer(5f);
        /// <summary>
        /// Delay from the toast to the ambush, restarted to 5 seconds by IsComplete.
        /// </summary>
        MissionTimer missionTimer4 = new MissionTimer(5f);
        /// <summary>
        /// missionTimer5 times the step from the ring spread to the camp reinforcements,
        /// missionTimer6 the step from reinforcements to battle start, and missionTimer7 the step
        /// from the player's loss to the defeat window; each is restarted at 4 seconds when its
        /// stage is armed.
        /// </summary>
        MissionTimer missionTimer5 = new MissionTimer(15f);
        MissionTimer missionTimer6 = new MissionTimer(15f);
        MissionTimer missionTimer7 = new MissionTimer(15f);
        /// <summary>
        /// flag through flag4 are passed by ref down the chain of the three rider formations: each
        /// call takes the previous call's second flag as its first, so flag, flag2, flag3 and flag4
        /// link the groups one after another.
        /// </summary>
        private bool flag = true;
        private bool flag2 = false;
        private bool flag3 = false;
        private bool flag4 = false;
        /// <summary>
        /// flag5 to flag7 are the third ref flag of each formation call; Control waits for flag7 to
        /// become false, which only the third formation's call can do, before forming the ring.
        /// </summary>
        private bool flag5 = true;
        private bool flag6 = true;
        /// <summary>
        /// flag8 turns false once the ring orders are issued, and flag9 once the riders are spread
        /// around it.
        /// </summary>
        private bool flag7 = true;
        private bool flag8 = true;
        private bool flag9 = true;
        /// <summary>
        /// flag15 arms the battle-start stage, and flag16 keeps the reinforcement spawn from
        /// repeating.
        /// </summary>
        private bool flag15 = false;
        private bool flag16 = false;
        private bool flag17 = true;
        /// <summary>
        /// Single-agent formations split by index parity: even-indexed riders go in the first list,
        /// odd-indexed ones in the second.
        /// </summary>
        private List<Formation> formation4s = new List<Formation>();
        private List<Formation> formation4s2 = new List<Formation>();
        /// <summary>
        /// Riders of the third formation, copied out by index when the ring forms and replaced by
        /// fresh riders at battle start.
        /// </summary>
        private List<Agent> agents2 = new List<Agent>();
        /// <summary>
        /// Gate for the whole scripted chain in Control; it is cleared once the battle starts, and
        /// no stage in Control runs while it is false.
        /// </summary>
        public static bool flag10 = false;
        public static bool flag12 = true;
        /// <summary>
        /// flag13 makes the drinking setup run once; flag14 is raised by IsComplete to allow the
        /// ambush stage.
        /// </summary>
        public static bool flag13 = true;
        public static bool flag14 = false;
        /// <summary>
        /// flag19 makes the defeat detection fire once; flag18 keeps the 4 second wait running
        /// until the window is shown.
        /// </summary>
        private bool flag18 = false;
        private bool flag19 = true;
        /// <summary>
        /// Advances the scripted sequence one step at a time. Each block checks its flags and
        /// timers, does its work once and flips flags so the next block can start on a later call.
        /// Called from OnMissionTick rather than every frame.
        /// </summary>
        public void Control(float dt)
        {
            // Once the player agent is gone, a 4 second timer starts, and after it a window is
            // shown where either button ends the mission.
            if (flag19 && Agent.Main == null)
            {
                flag18 = true;
                missionTimer7=new MissionTimer(4f);
                flag19 = false;
            }

            if (flag18 )
            {
                if (missionTimer7.Check())
                {
                    var titleText = new TextObject("{=strFirstNightWindow001}You Are Down");
                    var text = new TextObject("{=strFirstNightWindow002}You fight to the death, but the attackers keep coming. You barely supported for a period of time and were finally knocked down on the ground.");
                    var textyes = new TextObject("{=strFirstNightWindow003}Pass Out");
                    var textno = new TextObject("{=strFirstNightWindow003}Pass Out");
                    var promise = new InquiryData(titleText.ToString(), text.ToString(), true, false, textyes.ToString(), textno.ToString(), Mission.Current.EndMission,
                        Mission.Current.EndMission, "");
                    InformationManager.ShowInquiry(promise, true);
                    flag18 = false;
                }
               
                
            }


            // Every scripted stage below waits for flag10.
            if (flag10)
            {
                // One-time drinking setup. It toggles the player's invulnerability (undone by the
                // second toggle at battle start) and fades out the caravan master. It also moves
                // agent2 to a fixed spot facing the player in the drunk idle, gives the player a
                // mug and queues the two dialog lines whose callbacks continue the sequence.
                if (flag13)
                {
                    Mission.Current.SetMissionMode(MissionMode.Conversation, true);
                    Agent.Main.ToggleInvulnerable();
                    agent1.FadeOut(true, false);

                    Agent.Main.Controller = Agent.ControllerType.AI;
                    var spot = new Vec3(0, 1.5f, 0);
                    agent2.Controller = Agent.ControllerType.AI;
                    agent2.SetMovementDirection(
                        (Agent.Main.Position - new Vec3(590.82f, 439.46f, 12.22f)).AsVec2);
                    // Teleport, target position and look direction all use the same fixed point,
                    // so agent2 stands there facing the player.
                    agent2.TeleportToPosition(new Vec3(590.82f, 439.46f, 12.22f));
                    agent2.SetTargetPosition(new Vec3(590.82f, 439.46f, 12.22f).AsVec2);
                    agent2.LookDirection =
                        Agent.Main.Position - new Vec3(590.82f, 439.46f, 12.22f);
                    agent2.SetLookToPointOfInterest(Agent.Main.Position);
                    agent2.SetLookAgent(Agent.Main);
                    AnimationSystemData animationSystemData = agent2.Monster.FillAnimationSystemData(
                        MBGlobals.GetActionSet("as_human_hideout_bandit"),
                        agent2.Character.GetStepSize(),
                        false);
                    AgentVisualsNativeData agentVisualsNativeData = agent2.Monster.FillAgentVisualsNativeData();
                    agent2.SetActionSet(ref agentVisualsNativeData, ref animationSystemData);
                    ActionIndexCache actionIndexCache =
                        ActionIndexCache.Create("act_drunk_idle");
                    agent2
                        .SetActionChannel(0, actionIndexCache, false,
                            0UL, 0f, 1f, 0f, 0.4f, MBRandom.RandomFloat * 0.8f, false, -0.2f, 0, true);


                    // The controller is switched between AI and Player around the camera drink
                    // call and the mug equip; the player ends this block under AI control.
                    Mission.Current.CameraIsFirstPerson = false;
                    Agent.Main.Controller = Agent.ControllerType.AI;
                    Agent.Main.SetLookAgent(agent2);
                    firstScenePresetCamera.drink();

                    agent2.SetLookAgent(Agent.Main);
                    Agent.Main.Controller = Agent.ControllerType.Player;
                    Agent.Main.StopUsingGameObject(true, true, false);
                    MissionWeapon missionWeapon =
                        new MissionWeapon(MBObjectManager.Instance.GetObject<ItemObject>(
                                "test_mug"),
                            null, null);
                    Agent.Main.EquipWeaponWithNewEntity(EquipmentIndex.Weapon0,
                        ref missionWeapon);
                    Agent.Main.CheckEquipmentForCapeClothSimulationStateChange();
                    Agent.Main.SetLookAgent(agent2);
                    Agent.Main.Controller = Agent.ControllerType.AI;

                    var ent=Mission.Scene.FindEntityWithTag("zaltavo_special_000");

                    // Both lines are queued in order; the first callback hides the battle UI, and
                    // the second (IsComplete) starts the 5 second wait for the ambush.
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strFirstNightTalk001}Ha ha ha,{PLAYER.NAME},Stop listening to his old and boring story. It's full of boring stories. Come and have a drink with us. When we get to the city in two days, I'll take you to a great place and make sure there are all kinds of anecdotes. Come and have a drink."), 0, agent2.Character,"", IsComplete2);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strFirstNightTalk002}Cheers!"), 0, Agent.Main.Character,"", IsComplete);

                    flag11 = true;
                    flag13 = false;
                   
                }


                // Runs on every Control call once IsComplete has armed flag14 and its 5 second
                // timer has expired; the inner flag11 block runs once, while the movement checks
                // below run each time.
                if (flag14 && missionTimer4.Check())
                {

                    if (flag11)
                    {
                        // With health and its limit both at 1, agent2 is left one point from death
                        // as the missile is launched.
                        agent2.HealthLimit = 1;
                        agent2.Health = 1;
                        // Direction from the shooter's spawn point toward agent2's position, used
                        // to face the shooter.
                        Vec3 direction = new Vec3(590.82f, 439.46f, 12.22f) - new Vec3(591.05f, 435.31f, 12.56f);
                        AnimationSystemData animationSystemData5 = Agent.Main.Monster.FillAnimationSystemData(
                            MBGlobals.GetActionSet("as_human_hideout_bandit"),
                            Agent.Main.Character.GetStepSize(),
                            false);
                        AgentVisualsNativeData agentVisualsNativeData5 = Agent.Main.Monster.FillAgentVisualsNativeData();
                        Agent.Main.SetActionSet(ref agentVisualsNativeData5, ref animationSystemData5);
                        ActionIndexCache actionIndexCache5 =
                            ActionIndexCache.Create("act_drunk_idle");
                        agent10 = Spawn("wlt_t6_arc_18", new Vec3(591.05f, 435.31f, 12.56f), direction.AsVec2,false);
                        agent10.SetLookAgent(agent2);
                        agent10.Controller=Agent.ControllerType.None;
                        MissionWeapon WeaponMug =
                            new MissionWeapon(MBObjectManager.Instance.GetObject<ItemObject>(
                                    "lmc_ab_01"),
                                null, null);
                        // The missile starts at the shooter's eye position along its look
                        // direction, with 20 for both speed arguments.
                        Mission.Current.AddCustomMissile(agent10, WeaponMug, agent10.GetEyeGlobalPosition(),
                            agent10.LookDirection,
                            agent10.Frame.rotation,20f, 20f,true);

                        
                        Agent.Main.SetActionChannel(0, actionIndexCache5, false,
                            0UL, 0f, .2f, 0f, 0.4f, MBRandom.RandomFloat * 0.8f, false, -0.2f, 0, true);
                        Agent.Main.Controller = Agent.ControllerType.AI;
                        agent10.FadeOut(true, false);
                        
                        MBMusicManager.Current.StartTheme((MusicTheme)35, 100f, true);
                        // Three rider groups spawn at separate points in vertical columns: 80
                        // riders in 4 columns, then 30 in 2 and 30 in 2, so integer division gives
                        // 20, 15 and 15 riders per column.
                        var result = QueueSpawn("story_slave_bandit_rider", false, new Vec3(438.28f, 775.92f, 24.67f),
                            new Vec2(-0f, -1f), 80,
                            Formations.VerticalColumn, 4).ALLAgent().GetTorch4();
                        
                        formation1 = result.TransformationFormation();
                        var result2 = QueueSpawn("story_slave_bandit_rider", false, new Vec3(545.12f, 676.44f, 20.17f ),
                            new Vec2(-0f, -1f), 30,
                            Formations.VerticalColumn, 2).ALLAgent().GetTorch4();
                        formation2 = result2.TransformationFormation();
                        var result3 = QueueSpawn("story_slave_bandit_rider", false, new Vec3(614.96f, 580.77f, 11.13f),
                            new Vec2(-0f, -1f), 30,
                            Formations.VerticalColumn, 2).ALLAgent().GetTorch4();
                        formation3 = result3.TransformationFormation();

                            // Builds a ring of CountOfUnits points around the camp centre at
                            // radius 45, spaced 2π/n apart with a 1 radian offset. With 4 units
                            // the step is about 1.571, and point 0 sits at angle 1, giving x ≈
                            // 589.92 + 37.87 = 627.79 and y ≈ 438.21 + 24.31 = 462.52.
                            for (int i = 0; i < formation3.CountOfUnits; i++)
                            {
                            Vec3 vec3 = new Vec3(589.92f, 438.21f,11.99f, -1f);
                            double threeAngle = 2*Math.PI/formation3.CountOfUnits;
                            float x = 589.92f + (float)(Math.Sin(threeAngle * i + 1) * 45);
                            float y = 438.21f + (float)(Math.Cos(threeAngle * i + 1) * 45);
                            Vec3 temp = new Vec3(x,y,11.99f);
                            CoordinatePoints.Add(temp);

                        }


                        // The unit count is saved so the ring stage loops over the same count the
                        // points were built for.
                        x = formation3.CountOfUnits;
                        flag11 = !flag11;
                        // All three formation checks share this 4.1 second timer.
                        missionTimer = new MissionTimer(4.1f);
                    }

                    // Each group is sent toward its own point with its own camera and a different
                    // float (1.5, 8, 15); the ref flags pass progress from the first group to the
                    // second and on to the third.
                    formation1.ContainJudgementSetMovementOrder(new Vec3(470.63f, 724.33f, 25.54f), ref flag,
                        ref flag2, ref flag5, firstScenePresetCamera.FirstCamera, missionTimer,1.5f);

                    formation2.ContainJudgementSetMovementOrder(new Vec3(531.25f,549.8f,16.6f),  ref flag2,
                        ref flag3, ref flag6, firstScenePresetCamera.SecondCamera, missionTimer,8f);
                 
                    formation3.ContainJudgementSetMovementOrder(new Vec3(621.92f,487.7f,11.1f),  ref flag3,
                        ref flag4, ref flag7, firstScenePresetCamera.ThirdCamera,   missionTimer,15f);
                   
                    // Once the third group's flag7 turns false, the ring stage runs once, guarded
                    // by flag8.
                    if (!flag7)
                    {
                        if (flag8)
                        {
                            // Riders are taken by index up to the saved count, and each becomes
                            // its own formation.
                            for (int i = 0; i < x; i++)
                            {
                                agents2.Add(formation3.GetUnitWithIndex(i));
                            }

                            for (int i = 0; i < x; i++)
                            {

                                // Even indices gather at the first ring point and odd ones at the
                                // last, so the two halves start from opposite ends; with 4 riders,
                                // 0 and 2 go to point 0 while 1 and 3 go to point 3.
                                if (i % 2 == 0)
                                {
                                    var formation = agents2[i].TransformationFormation();
                                    formation.SetMovementOrder(MovementOrder.MovementOrderMove(new WorldPosition(Mission.Current.Scene, CoordinatePoints[0])));
                                    formation4s.Add(formation);
                                }
                                else
                                {
                                    var formation = agents2[i].TransformationFormation();
                                    formation.SetMovementOrder(MovementOrder.MovementOrderMove(new WorldPosition(Mission.Current.Scene, CoordinatePoints[x-1])));
                                    formation4s2.Add(formation);
                                }

                               

                            }
                            var troop= CharacterObject.Find("story_slave_bandit_rider");
                            DialogBoxEvent.AddDialogBox(new TextObject("{=strFirstNightTalk003}Everyone, charge!"), -7, troop,"");
                            missionTimer2=new MissionTimer(0f);
                            flag8 = !flag8;
                        }
                    }
                    // After the zero-length delay, each formation moves to its own ring point: the
                    // even list walks the points upward from 0 and the odd list downward from the
                    // last. With 4 riders, the even list takes points 0 and 1 and the odd list
                    // points 3 and 2.
                    if (!flag8)
                    {
                        if (flag9)
                        {
                            if (missionTimer2.Check())
                            {
                                for (int i = 0; i < formation4s.Count; i++)
                                {
                                    formation4s[i].SetMovementOrder(MovementOrder.MovementOrderMove(new WorldPosition(Mission.Current.Scene, CoordinatePoints[i])));
                                }
                                for (int i = 0; i < formation4s2.Count; i++)
                                {
                                    formation4s2[i].SetMovementOrder(MovementOrder.MovementOrderMove(new WorldPosition(Mission.Current.Scene, CoordinatePoints[CoordinatePoints.Count-1-i])));
                                }
                                flag9 = !flag9;
                                missionTimer5 = new MissionTimer(4f);
                            }
                        }
                    }

                    // Four seconds after the spread, the dancers and guards are handed to the AI,
                    // and archers (20 in 5 columns, 4 each) and fighters (30 in 5 columns, 6 each)
                    // spawn at one point with health 200. flag16 stops this from repeating, and
                    // flag15 arms the next stage.
                    if (!flag16)
                    {
                        if (!flag9)
                        {
                            if (missionTimer5.Check())
                            {
                                #region spawn troops

                                agent3.Controller = Agent.ControllerType.AI;
                                foreach (var item in agents3)
                                {
                                    item.Controller = Agent.ControllerType.AI;
                                }

                                QueueSpawn("story_first_night_archer", false, new Vec3(570.43f, 380.49f, 11.13f),
                                    new Vec2(-0f, -1f), 20, Formations.VerticalColumn,
                                    5).ALLAgent().GetTorch3().ALLSetHealth(200);
                                QueueSpawn("story_slave_bandit_fighter", false, new Vec3(570.43f, 380.49f, 11.13f),
                                    new Vec2(-0f, -1f), 30, Formations.VerticalColumn,
                                    5).ALLAgent().GetTorch3().ALLSetHealth(200);

                                missionTimer6 = new MissionTimer(4f);

                                flag16 = true;
                                flag15 = true;

                                #endregion
                            }
                        }
                    }
                    // Four seconds later the battle starts: the final camera runs and the guard's
                    // warning line is queued. Every ring rider and every camp agent is then
                    // replaced at its position by a freshly spawned one with 200 health, while the
                    // original fades out.
                    if (flag15)
                    {
                        if (missionTimer6.Check())
                        {
                           
                            firstScenePresetCamera.EndCamera();
                            var troop=CharacterObject.Find("story_first_night_caravan_guard");
                            DialogBoxEvent.AddDialogBox(new TextObject("{=strFirstNightTalk004}Robber! Here comes the robber. Defend, defend!"), -7, troop,"");
                            _isBattleStarted = true;
                            foreach (var item in agents2)
                            {

                                Spawn("story_slave_bandit_rider", item.Position, item.LookDirection.AsVec2,false).Health =
                                    200;
                                item.FadeOut(true, true);
                            }


                            foreach (var item in agents3)
                            {
                                Spawn("story_first_night_caravan_guard", item.Position, item.LookDirection.AsVec2).Health =
                                    200;
                                item.FadeOut(true, true);
                            }
                            // The second toggle undoes the invulnerability set in the drinking
                            // setup; clearing flag10 ends the scripted chain.
                            Agent.Main.ToggleInvulnerable();
                            BannerlordConfig.HideBattleUI = false;
                            flag15 = false;
                            flag10 = false;
                        }
                    }
                }
            }
        }
        private float dt2=0;
        private float dt3=0;
        private bool flagopen22=true;

        /// <summary>
        /// Accumulates frame time and calls Control whenever more than 0.1 seconds have built up,
        /// then resets the total to zero. At 60 frames per second, about 0.0167 each, the seventh
        /// frame reaches 0.117 and triggers a call.
        /// </summary>
        public override void OnMissionTick(float dt)
        {
            base.OnMissionTick(dt);
            
            dt2 += dt;
            if (flagopen2)
            {
              

                if (dt2 > 0.1f)
                {
                    dt2 = 0f;
                    Control(dt);
                }
            }

            
            


            // A global sound event, if set, is stopped and cleared once its global timer expires;
            // clearing it keeps Stop from being called twice.
            if (ZaltavoExtensionDataMethod.GlobalSoundEvent != null)
            {
                if (ZaltavoExtensionDataMethod.GlobalMissionTimer.Check())
                {
                    ZaltavoExtensionDataMethod.GlobalSoundEvent.Stop();
                    ZaltavoExtensionDataMethod.GlobalSoundEvent = null;
                }
            }
        }

        /// <summary>
        /// Acts only in the "zaltavo_first_night" scene: BasicSpawn is called each pre-tick but
        /// does its work once, and the first press of F starts the interaction with the caravan
        /// master.
        /// </summary>
        public override void OnPreMissionTick(float dt)
        {
            base.OnPreMissionTick(dt);
            if (base.Mission.SceneName == "zaltavo_first_night")
            {
                BasicSpawn();
                if (base.Mission.InputManager.IsKeyPressed(InputKey.F)&&flagopen22)
                {
                    Mission.Current.OnAgentInteraction(Agent.Main, agent1);
                    flagopen22 = false;
                }
            }
        }

        /// <summary>
        /// Spawns quantity agents of one troop on a 3 unit grid and returns them grouped by column
        /// index. Column offsets each group by i*3 on y and runs its agents along x, VerticalColumn
        /// swaps the axes, and VerticalColumnCross puts every agent on one line along y, split by
        /// index parity into keys 0 and 1. Integer division drops any remainder: 30 agents in 4
        /// columns gives 7 each, 28 in all.
        /// </summary>
        public Dictionary<int, List<Agent>> QueueSpawn(string troopid, bool team, Vec3 initialPosition,
            Vec2 initialDirection, int quantity = 1, Formations formation = Formations.Column,
            int FormationNumber = 1)
        {
            List<Agent> agents1 = new List<Agent>();
            List<Agent> agents4 = new List<Agent>();
            Dictionary<int, List<Agent>> agents2 = new Dictionary<int, List<Agent>>();
            // temp is a copy of the start position (Vec3 is a struct), so only its x and y are
            // overwritten per agent and the height stays at initialPosition.z.
            Vec3 temp = initialPosition;
            int step = 3;
            switch (formation)
            {
                case Formations.Column:
                    for (int i = 0; i < FormationNumber; i++)
                    {
                        for (int j = 0; j < quantity / FormationNumber; j++)
                        {
                            temp.y = initialPosition.y + i * step;
                            temp.x = initialPosition.x + j * step;
                            Agent agent = Spawn(troopid,
                                temp, initialDirection, team);
                            agents1.Add(agent);
                            agents.ADD(j, agent);
                        }

                        // A copy is stored because agents1 is cleared and reused for the next
                        // column.
                        agents2.ADD(i, new List<Agent>(agents1.ToArray()));
                        agents1.Clear();
                    }

                    return agents2;
                case Formations.VerticalColumn:
                    for (int i = 0; i < FormationNumber; i++)
                    {
                        // Example: 80 riders in 4 columns gives 20 per column; column i sits 3*i
                        // along x, and its agents run from 0 to 57 along y from the start point.
                        for (int j = 0; j < quantity / FormationNumber; j++)
                        {
                            temp.y = initialPosition.y + j * step;
                            temp.x = initialPosition.x + i * step;
                            Agent agent = Spawn(troopid,
                                temp, initialDirection, team);
                            agents1.Add(agent);
                            agents.ADD(j, agent);
                        }

                        agents2.ADD(i, new List<Agent>(agents1.ToArray()));
                        agents1.Clear();
                    }

                    return agents2;
                case Formations.VerticalColumnCross:
                    for (var i= 0; i < quantity; i++)
                    {
                        // x never changes in this layout; even indices go to the first list and
                        // odd ones to the second, both spaced 3 units along y.
                        if (i % 2 == 0)
                        {
                            temp.y = initialPosition.y + i * step;
                            Agent agent = Spawn(troopid,
                                temp, initialDirection, team);
                            agents1.Add(agent);
                           
                            agents.ADD(i, agent);

                        }
                        else
                        {
                            temp.y = initialPosition.y + i * step;
                            Agent agent = Spawn(troopid,
                                temp, initialDirection, team);
                            agents4.Add(agent);
                            agents.ADD(i, agent);
                        }
                    }

                    agents2.ADD(0, new List<Agent>(agents1.ToArray()));
                    agents2.ADD(1, new List<Agent>(agents4.ToArray()));
                    agents1.Clear();
                    agents4.Clear();
                    return agents2;
                default:
                    return agents2;
            }
        }

        /// <summary>
        /// Spawned agents by key: the team overload of Spawn uses the running counter i, while
        /// QueueSpawn uses the index within a column.
        /// </summary>
        public static Dictionary<int, Agent> agents = new Dictionary<int, Agent>();
        public static int i = 0;

        /// <summary>
        /// Spawns through the mission's SpawnAgent behavior on an explicit team and records the
        /// agent in the static dictionary under the next counter value.
        /// </summary>
        public Agent Spawn(string troopid, Team team, Vec3 initialPosition, Vec2 initialDirection)
        {
            Agent agent = base.Mission.GetMissionBehavior<SpawnAgent>().SpawnAgents(
                Game.Current.ObjectManager.GetObject<CharacterObject>(troopid), team,
                initialPosition, initialDirection, false, false, false, false, false, false, "");
            agents.ADD(i++, agent);

            return agent;
        }

        /// <summary>
        /// Spawns through SpawnAgent.SpawnTroop from a BasicBattleAgentOrigin built for the troop
        /// id, passing isplayer straight through as the second argument. Unlike the team overload,
        /// it does not record the agent in the static dictionary.
        /// </summary>
        public Agent Spawn(string troopid, Vec3 initialPosition, Vec2 initialDirection, bool isplayer = true)
        {
            IBattleCombatant battleCombatant = null;

            BasicCharacterObject basicCharacterObject = Game.Current.ObjectManager.GetObject<BasicCharacterObject>(troopid);
            Agent agent = null;

            BasicBattleAgentOrigin basicBattleAgentOrigin = new BasicBattleAgentOrigin(basicCharacterObject);

            return agent = base.Mission.GetMissionBehavior<SpawnAgent>().SpawnTroop(basicBattleAgentOrigin, isplayer,
                false, true, false, true, 1, 1, true, true, false, initialPosition, initialDirection, (string)null);
        }

        /// <summary>
        /// Leaving is refused before the battle starts and while the enemy team still has active
        /// agents, each case with its own message; once the enemy team has none, leaving is
        /// allowed. No inquiry data is returned.
        /// </summary>
        public override InquiryData OnEndMissionRequest(out bool canLeave)
        {
            if (!_isBattleStarted)
            {
                canLeave = false;
                MBInformationManager.AddQuickInformation(new TextObject("{=strFirstNightTip001}Please Continue"));
            }
            else if (Mission.Current.PlayerEnemyTeam.ActiveAgents.Count <= 0 && _isBattleStarted)
            {
                canLeave = true;
                MBInformationManager.AddQuickInformation(new TextObject("{=strFirstNightTip002}You resisted a wave of attack, but they kept coming, and finally you were knocked to the ground."));
            }
            else
            {
                canLeave = false;
                MBInformationManager.AddQuickInformation(new TextObject("{=strFirstNightTip003}You're surrounded and there is no way to retreat."));
            }

            return null;
        }
    }
}
