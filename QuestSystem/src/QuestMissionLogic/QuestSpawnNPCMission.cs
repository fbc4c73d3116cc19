/*
 * Spawns story characters and clue props for the Zaltavo quests when a mission scene opens, and
 * runs the room-search step of the knight quest. EarlyStart and AfterStart read the static quest
 * singletons, the player's current settlement and the scene name to decide what to place. In the
 * accident scene, AfterStart instantiates seven tagged props and records each in EntityHints with
 * value 1. OnObjectUsed shows a clue popup and raises that prop's value to 2, and
 * ContinueGameButton sums the values to advance the quest. OnEndMissionRequest keeps the player in
 * that scene until the quest reaches IN_PROGRESS6.
 */
using Helpers;
using QuestSystem.QuestManager;
using SandBox.Missions.AgentBehaviors;
using System;
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.CampaignSystem.Settlements;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ObjectSystem;

namespace QuestSystem.QuestMissionLogic
{
    internal partial class QuestSpawnNPCMission : MissionLogic
    {
        /// <summary>
        /// Maps each spawned clue prop's root entity to its search state: 1 means not yet
        /// inspected, 2 means inspected. There are seven props, so the sum runs from 7 to 14, and
        /// ContinueGameButton reads it to tell when every clue has been seen.
        /// </summary>
        private Dictionary<GameEntity, int> EntityHints = new Dictionary<GameEntity, int>();

        /// <summary>
        /// Runs before AfterStart. The three checks are independent, so more than one NPC could
        /// spawn in the same mission if several quests match. Each check tests the singleton for
        /// null first, so the later member reads never touch a missing quest.
        /// </summary>
        public override void EarlyStart()
        {
            //Check for quest and spawn if conditions are met
            if (ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter != null && ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter.QuestState == QuestBase.ZaltavoQuestState.IDLE && Hero.MainHero.CurrentSettlement == ZaltavoQuestSecretLetter.zaltavoQuestSecretLetter.QuestSettlement)
            {
                // This check has no scene-name test, so the caravan master appears in any scene of
                // the quest settlement while that quest is IDLE.
                AddSpawnNPC1(); //if true then spawn
            }
            // Derian is added only while the knight quest is IDLE, the player is in its settlement
            // and the scene name contains "tavern".
            if (QuestMeetZaltavoKnight.questMeetZaltavoKnight != null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == QuestBase.ZaltavoQuestState.IDLE && Hero.MainHero.CurrentSettlement == QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestSettlement && Mission.Current.SceneName.Contains("tavern"))
            {
                AddSpawnNPC2(); //if true then spawn
            }
            // This one compares against QuestVillage rather than QuestSettlement and needs a scene
            // name containing "village".
            if (QuestZaltavoLord.questZaltavoLord != null && QuestZaltavoLord.questZaltavoLord.QuestState == QuestBase.ZaltavoQuestState.IDLE && Hero.MainHero.CurrentSettlement == QuestZaltavoLord.questZaltavoLord.QuestVillage && Mission.Current.SceneName.Contains("village"))
            {
                AddSpawnNPC4(); //if true then spawn
            }
        }

        /// <summary>
        /// The accident branch needs the scene itself to exist, so it runs here rather than in
        /// EarlyStart. Unlike EarlyStart, this branch does not check the quest state. It relies
        /// only on the settlement and the "Zaltavo_accident" scene name.
        /// </summary>
        public override void AfterStart()
        {
            //Check for quest and spawn if conditions are met
            if (QuestMeetZaltavoKnight.questMeetZaltavoKnight != null && Hero.MainHero.CurrentSettlement == QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestSettlement && Mission.Current.SceneName.Contains("Zaltavo_accident"))
            {
                // Derian must be spawned before the loop below so that his agent is included when
                // invulnerability is toggled.
                AddSpawnNPC3(); //if true then spawn
                // Fills EntityHints. Without this call ContinueGameButton never reaches 14 and the
                // quest never advances from IN_PROGRESS4.
                AddSpawnItems1(); //add items
                // Walks every agent present at this point, the player included.
                foreach (Agent agent in Mission.Current.AllAgents)
                {
                    if (agent.IsHuman)
                    {
                        // ToggleInvulnerable flips the current flag instead of setting it, so each
                        // human agent ends up in the opposite state from the one it had before
                        // this loop.
                        agent.ToggleInvulnerable();
                    }
                }
            }
            else if (Mission.Current != null && Mission.Current.SceneName == "witch_house")
            {
                // The witch is spawned only when the scene name is exactly "witch_house". A name
                // that merely contains it does not match.
                AddSpawnWitchNPCAfter();
            }
        }

        /// <summary>
        /// Called when the player tries to leave the mission. canLeave is an out parameter, so both
        /// branches must assign it. The method always returns null, so no confirmation inquiry is
        /// shown.
        /// </summary>
        public override InquiryData OnEndMissionRequest(out bool canLeave)
        {
            if (QuestMeetZaltavoKnight.questMeetZaltavoKnight != null && Hero.MainHero.CurrentSettlement == QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestSettlement && Mission.Current.SceneName.Contains("Zaltavo_accident"))
            {
                // Leaving the accident scene is allowed only once the quest state is IN_PROGRESS6.
                // In every earlier state the player stays and sees the message below.
                canLeave = (QuestMeetZaltavoKnight.questMeetZaltavoKnight != null) && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == QuestBase.ZaltavoQuestState.IN_PROGRESS6;
                if (!canLeave)
                {
                    MBInformationManager.AddQuickInformation(new TextObject("{=strZaltavoInformationMessage055}You haven't searched all the clues yet."));
                }
            }
            else
            {
                // Outside the accident scene, the base logic decides canLeave.
                base.OnEndMissionRequest(out canLeave);
            }
            return null;
        }

        /// <summary>
        /// Handles interaction with the seven clue props. Each tag branch follows the same pattern:
        /// play the pickup animation, then either show a reminder while the quest is IN_PROGRESS3,
        /// or show the clue popup and mark the prop as inspected. Objects whose root entity has
        /// none of the seven tags are ignored.
        /// </summary>
        public override void OnObjectUsed(Agent userAgent, UsableMissionObject usedObject)
        {
            // Make sure the entity is a valid zaltavo item
            if (usedObject.GameEntity != null && usedObject.GameEntity.Root != null)
            {
                // Tags are read from the root entity because the spawned prefab roots are what
                // EntityHints uses as keys. A used object can sit on a child entity of that root.
                if (usedObject.GameEntity.Root.HasTag("zaltavo_book_000"))
                {
                    // The animation plays before the state check, so the player picks up the item
                    // even when the clue is refused.
                    takeItemAnim(userAgent);
                    // In IN_PROGRESS3 the player has not yet spoken to Derian. The clue is
                    // refused, and the prop stays at 1, so it does not count toward the total.
                    if (QuestMeetZaltavoKnight.questMeetZaltavoKnight != null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == QuestBase.ZaltavoQuestState.IN_PROGRESS3)
                    {
                        // Ends the agent's use of the object in both branches, so the prop can be
                        // used again later.
                        userAgent.HandleStopUsingAction();
                        TextObject strZaltavoInformationMessage033 = new TextObject("{=strZaltavoInformationMessage033}Ask Derian what happened at first, then search the room.");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage033.ToString(), new Color(0f, 1, 0f)));
                    }
                    else
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strQuestWindow032 = new TextObject("{=strQuestWindow032}The Codex Of Peace");
                        TextObject strQuestWindow033 = new TextObject("{=strQuestWindow033}The Codex Of Peace, chapter 10:6: Lovise, the goddess of peace, exhausted her divine power to protect the land of zaltavo. In her last moment, she spread her remaining power to her Apostles, those who follow her path can join the rank of knights of zaltavo to share her power.");
                        TextObject textShow1 = new TextObject("{=strQuestWindow034}Gather clues.");
                        // The popup shows only the affirmative button, because the fourth argument
                        // hides the negative one. ContinueGameButton is wired to both callbacks
                        // and runs when the player closes the popup.
                        InquiryData data = new InquiryData(strQuestWindow032.ToString(), strQuestWindow033.ToString(), true, false, textShow1.ToString(), new TextObject("{=strQuestWindow034}Gather clues.").ToString(), new Action(this.ContinueGameButton), new Action(this.ContinueGameButton), "", 0f, null);
                        InformationManager.ShowInquiry(data, true);
                        TextObject strZaltavoInformationMessage032 = new TextObject("{=strZaltavoInformationMessage032}Interesting story, but looks like you didn't find anything important.");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage032.ToString(), new Color(0f, 1, 0f)));
                        // The popup's callback fires later, when its button is pressed, so this
                        // update has already happened by then and the sum includes this clue. The
                        // 1-to-2 guard keeps repeat inspections from adding more. For example,
                        // using the book twice still leaves it at 2.
                        if (EntityHints != null && EntityHints.ContainsKey(usedObject.GameEntity.Root))
                        {
                            if (EntityHints[usedObject.GameEntity.Root] == 1)
                            {
                                EntityHints[usedObject.GameEntity.Root] = 2;
                            }
                        }
                    }
                }
                else if (usedObject.GameEntity.Root.HasTag("zaltavo_food_000"))
                {
                    takeItemAnim(userAgent);
                    if (QuestMeetZaltavoKnight.questMeetZaltavoKnight != null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == QuestBase.ZaltavoQuestState.IN_PROGRESS3)
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strZaltavoInformationMessage033 = new TextObject("{=strZaltavoInformationMessage033}Ask Derian what happened at first, then search the room.");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage033.ToString(), new Color(0f, 1, 0f)));
                    }
                    else
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strQuestWindow035 = new TextObject("{=strQuestWindow035}Half Eaten Soup");
                        TextObject strQuestWindow036 = new TextObject("{=strQuestWindow036}Half a bowl of soup, with spoon still in the bowl. Someone's dinner was forced to canceled?");
                        TextObject textShow1 = new TextObject("{=strQuestWindow037}Gather clues.");
                        InquiryData data = new InquiryData(strQuestWindow035.ToString(), strQuestWindow036.ToString(), true, false, textShow1.ToString(), new TextObject("{=strQuestWindow037}Gather clues.").ToString(), new Action(this.ContinueGameButton), new Action(this.ContinueGameButton), "", 0f, null);
                        InformationManager.ShowInquiry(data, true);
                        TextObject strZaltavoInformationMessage035 = new TextObject("{=strZaltavoInformationMessage035}Half eaten, looks like he's really in a hurry. Something distrubed him.");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage035.ToString(), new Color(0f, 1, 0f)));
                        if (EntityHints != null && EntityHints.ContainsKey(usedObject.GameEntity.Root))
                        {
                            if (EntityHints[usedObject.GameEntity.Root] == 1)
                            {
                                EntityHints[usedObject.GameEntity.Root] = 2;
                            }
                        }
                    }
                }
                else if (usedObject.GameEntity.Root.HasTag("zaltavo_barrel_000"))
                {
                    takeItemAnim(userAgent);
                    if (QuestMeetZaltavoKnight.questMeetZaltavoKnight != null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == QuestBase.ZaltavoQuestState.IN_PROGRESS3)
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strZaltavoInformationMessage033 = new TextObject("{=strZaltavoInformationMessage033}Ask Derian what happened at first, then search the room.");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage033.ToString(), new Color(0f, 1, 0f)));
                    }
                    else
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strQuestWindow038 = new TextObject("{=strQuestWindow038}Broken Barrel.");
                        TextObject strQuestWindow039 = new TextObject("{=strQuestWindow039}A broken barrel, empty. What used to be inside has been taken away?");
                        TextObject textShow1 = new TextObject("{=strQuestWindow040}Gather clues.");
                        InquiryData data = new InquiryData(strQuestWindow038.ToString(), strQuestWindow039.ToString(), true, false, textShow1.ToString(), new TextObject("{=strQuestWindow040}Gather clues.").ToString(), new Action(this.ContinueGameButton), new Action(this.ContinueGameButton), "", 0f, null);
                        InformationManager.ShowInquiry(data, true);
                        TextObject strZaltavoInformationMessage036 = new TextObject("{=strZaltavoInformationMessage036}Seems like he smashed the barrel to take whatever inside it. But you can't know what used to inside this barrel.");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage036.ToString(), new Color(0f, 1, 0f)));
                        if (EntityHints != null && EntityHints.ContainsKey(usedObject.GameEntity.Root))
                        {
                            if (EntityHints[usedObject.GameEntity.Root] == 1)
                            {
                                EntityHints[usedObject.GameEntity.Root] = 2;
                            }
                        }
                    }
                }
                else if (usedObject.GameEntity.Root.HasTag("zaltavo_cloth_000"))
                {
                    takeItemAnim(userAgent);
                    if (QuestMeetZaltavoKnight.questMeetZaltavoKnight != null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == QuestBase.ZaltavoQuestState.IN_PROGRESS3)
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strZaltavoInformationMessage033 = new TextObject("{=strZaltavoInformationMessage033}Ask Derian what happened at first, then search the room.");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage033.ToString(), new Color(0f, 1, 0f)));
                    }
                    else
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strQuestWindow041 = new TextObject("{=strQuestWindow041}A Cloth");
                        TextObject strQuestWindow042 = new TextObject("{=strQuestWindow042}A cloth in front of that empty chest, dropped by accident?");
                        TextObject textShow1 = new TextObject("{=strQuestWindow043}Gather clues.");
                        InquiryData data = new InquiryData(strQuestWindow041.ToString(), strQuestWindow042.ToString(), true, false, textShow1.ToString(), new TextObject("{=strQuestWindow043}Gather clues.").ToString(), new Action(this.ContinueGameButton), new Action(this.ContinueGameButton), "", 0f, null);
                        InformationManager.ShowInquiry(data, true);
                        TextObject strZaltavoInformationMessage037 = new TextObject("{=strZaltavoInformationMessage037}A cloth in front of the chest. Is that mean something?");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage037.ToString(), new Color(0f, 1, 0f)));
                        if (EntityHints != null && EntityHints.ContainsKey(usedObject.GameEntity.Root))
                        {
                            if (EntityHints[usedObject.GameEntity.Root] == 1)
                            {
                                EntityHints[usedObject.GameEntity.Root] = 2;
                            }
                        }
                    }
                }
                else if (usedObject.GameEntity.Root.HasTag("zaltavo_fabric_000"))
                {
                    takeItemAnim(userAgent);
                    if (QuestMeetZaltavoKnight.questMeetZaltavoKnight != null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == QuestBase.ZaltavoQuestState.IN_PROGRESS3)
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strZaltavoInformationMessage033 = new TextObject("{=strZaltavoInformationMessage033}Ask Derian what happened at first, then search the room.");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage033.ToString(), new Color(0f, 1, 0f)));
                    }
                    else
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strQuestWindow044 = new TextObject("{=strQuestWindow044}Clothes");
                        TextObject strQuestWindow045 = new TextObject("{=strQuestWindow045}A pile of clothes in front of the closet. It seems that all the clothes inside have been thrown out. Why?");
                        TextObject textShow1 = new TextObject("{=strQuestWindow046}Gather clues.");
                        InquiryData data = new InquiryData(strQuestWindow044.ToString(), strQuestWindow045.ToString(), true, false, textShow1.ToString(), new TextObject("{=strQuestWindow046}Gather clues.").ToString(), new Action(this.ContinueGameButton), new Action(this.ContinueGameButton), "", 0f, null);
                        InformationManager.ShowInquiry(data, true);
                        TextObject strZaltavoInformationMessage038 = new TextObject("{=strZaltavoInformationMessage038}All the clothes in the closet were thrown out, Was he searching for something?");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage038.ToString(), new Color(0f, 1, 0f)));
                        if (EntityHints != null && EntityHints.ContainsKey(usedObject.GameEntity.Root))
                        {
                            if (EntityHints[usedObject.GameEntity.Root] == 1)
                            {
                                EntityHints[usedObject.GameEntity.Root] = 2;
                            }
                        }
                    }
                }
                else if (usedObject.GameEntity.Root.HasTag("zaltavo_pot_000"))
                {
                    takeItemAnim(userAgent);
                    if (QuestMeetZaltavoKnight.questMeetZaltavoKnight != null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == QuestBase.ZaltavoQuestState.IN_PROGRESS3)
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strZaltavoInformationMessage033 = new TextObject("{=strZaltavoInformationMessage033}Ask Derian what happened at first, then search the room.");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage033.ToString(), new Color(0f, 1, 0f)));
                    }
                    else
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strQuestWindow047 = new TextObject("{=strQuestWindow047}Valuable Items");
                        TextObject strQuestWindow048 = new TextObject("{=strQuestWindow048}Some valuable items are still there with dust on them. Looks like they haven't been touched for some time.");
                        TextObject textShow1 = new TextObject("{=strQuestWindow049}Gather clues.");
                        InquiryData data = new InquiryData(strQuestWindow047.ToString(), strQuestWindow048.ToString(), true, false, textShow1.ToString(), new TextObject("{=strQuestWindow049}Gather clues.").ToString(), new Action(this.ContinueGameButton), new Action(this.ContinueGameButton), "", 0f, null);
                        InformationManager.ShowInquiry(data, true);
                        TextObject strZaltavoInformationMessage039 = new TextObject("{=strZaltavoInformationMessage039}Valuable items are untouched? he was captured and took out by force? Or whoever done this doesn't care about money?");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage039.ToString(), new Color(0f, 1, 0f)));
                        if (EntityHints != null && EntityHints.ContainsKey(usedObject.GameEntity.Root))
                        {
                            if (EntityHints[usedObject.GameEntity.Root] == 1)
                            {
                                EntityHints[usedObject.GameEntity.Root] = 2;
                            }
                        }
                    }
                }
                else if (usedObject.GameEntity.Root.HasTag("zaltavo_deadanimal_000"))
                {
                    takeItemAnim(userAgent);
                    if (QuestMeetZaltavoKnight.questMeetZaltavoKnight != null && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == QuestBase.ZaltavoQuestState.IN_PROGRESS3)
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strZaltavoInformationMessage033 = new TextObject("{=strZaltavoInformationMessage033}Ask Derian what happened at first, then search the room.");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage033.ToString(), new Color(0f, 1, 0f)));
                    }
                    else
                    {
                        userAgent.HandleStopUsingAction();
                        TextObject strQuestWindow050 = new TextObject("{=strQuestWindow050}Seasoned Meat");
                        TextObject strQuestWindow051 = new TextObject("{=strQuestWindow051}A seasoned meat covered with sauce, must be dinner.");
                        TextObject textShow1 = new TextObject("{=strQuestWindow052}Gather clues.");
                        InquiryData data = new InquiryData(strQuestWindow050.ToString(), strQuestWindow051.ToString(), true, false, textShow1.ToString(), new TextObject("{=strQuestWindow052}Gather clues.").ToString(), new Action(this.ContinueGameButton), new Action(this.ContinueGameButton), "", 0f, null);
                        InformationManager.ShowInquiry(data, true);
                        TextObject strZaltavoInformationMessage040 = new TextObject("{=strZaltavoInformationMessage040}A seasoned meat covered with sauce, strange, looks like a meal.");
                        InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage040.ToString(), new Color(0f, 1, 0f)));
                        if (EntityHints != null && EntityHints.ContainsKey(usedObject.GameEntity.Root))
                        {
                            if (EntityHints[usedObject.GameEntity.Root] == 1)
                            {
                                EntityHints[usedObject.GameEntity.Root] = 2;
                            }
                        }
                    }
                }
                
            }
        }
        /// <summary>
        /// Plays a pick-up gesture on the agent that used a clue prop. The agent's action set is
        /// switched to "as_human_warrior" first, so that "act_pickup_middle_begin" can resolve
        /// against it.
        /// </summary>
        private void takeItemAnim(Agent userAgent)
        {
            // Builds animation data from the agent's monster and the character's step size, then
            // pairs it with freshly filled visual data for SetActionSet.
            AnimationSystemData animFill = userAgent.Monster.FillAnimationSystemData(MBGlobals.GetActionSet("as_human_warrior"), userAgent.Character.GetStepSize(), false);
            AgentVisualsNativeData data = userAgent.Monster.FillAgentVisualsNativeData();
            userAgent.SetActionSet(ref data, ref animFill);
            ActionIndexCache actionIndex = ActionIndexCache.Create("act_pickup_middle_begin");
            float blend = 0f;
            // A random factor between 0 and 0.8 is passed as the last argument, so the pickup
            // varies slightly on each use.
            float blockNoParentAgentActionChannelIndexMovementFactor = MBRandom.RandomFloat * 0.8f;
            // The action runs on channel 0 with priority honoured, at normal speed, with a blend
            // of 0 and 0.4 as the next value.
            userAgent.SetActionChannel(0, actionIndex, ignorePriority: false, 0uL, 0f, 1f, blend, 0.4f, blockNoParentAgentActionChannelIndexMovementFactor);
        }

        /// <summary>
        /// Callback for every clue popup. It sums the EntityHints values and advances the knight
        /// quest once all seven props are inspected.
        /// </summary>
        private void ContinueGameButton()
        {
            //when Zaltavo Knight's accident place search ends
            int searchTimes = 0;
            // Each entry contributes 1 if uninspected and 2 if inspected. For example, five
            // inspected props and two untouched ones give 5×2 + 2×1 = 12.
            foreach (KeyValuePair<GameEntity, int> entityHint in EntityHints)
            {
                searchTimes += entityHint.Value;
            }
            // A total of 14 means all seven props are at 2. The state check to IN_PROGRESS4 keeps
            // the advance from repeating: after the first success the state is IN_PROGRESS5, so
            // later popups change nothing. This line reads the singleton without a null check.
            if (searchTimes == 14 && QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState == QuestBase.ZaltavoQuestState.IN_PROGRESS4)
            {
                TextObject strZaltavoInformationMessage041 = new TextObject("{=strZaltavoInformationMessage041}Seems like that's all for now, go back and ask Derian did he had found anything.");
                InformationManager.DisplayMessage(new InformationMessage(strZaltavoInformationMessage041.ToString(), new Color(0f, 1, 0f)));
                // Moves the quest to IN_PROGRESS5. OnEndMissionRequest still blocks leaving until
                // the quest reaches IN_PROGRESS6 elsewhere.
                QuestMeetZaltavoKnight.questMeetZaltavoKnight.QuestState = QuestBase.ZaltavoQuestState.IN_PROGRESS5;
                // Lets the quest object react to its new state.
                QuestMeetZaltavoKnight.questMeetZaltavoKnight.OnMeetZaltavoKnightQuestUpdated();
            }
        }

        /// <summary>
        /// Places the seven clue prefabs at fixed world positions in the accident scene. Each uses
        /// an identity rotation, and the prefab name doubles as the tag OnObjectUsed looks for. The
        /// positions lie roughly within x 28–50 and y 44–54, at heights from 0.8 to 9, near
        /// Derian's spawn point at (44, 48, 0.8).
        /// </summary>
        private void AddSpawnItems1()
        {
            // Each prop starts from an identity frame, and only the origin is changed. The
            // explicit Mat3 below is also the identity, so every prop keeps its default
            // orientation.
            MatrixFrame worldFrame = MatrixFrame.Identity;
            worldFrame.origin = new Vec3(47.061f, 44.784f, 0.8f);
            worldFrame.rotation = new Mat3(1, 0, 0, 0, 1, 0, 0, 0, 1);
            // Instantiate returns the root entity of the prefab. That same reference is the
            // dictionary key that OnObjectUsed looks up through GameEntity.Root.
            GameEntity prop11 = GameEntity.Instantiate(Mission.Current.Scene, "zaltavo_book_000", worldFrame);
            
            MatrixFrame worldFrame1 = MatrixFrame.Identity;
            worldFrame1.origin = new Vec3(27.95f, 47.953f, 0.8f);
            worldFrame1.rotation = new Mat3(1, 0, 0, 0, 1, 0, 0, 0, 1);
            GameEntity prop12 = GameEntity.Instantiate(Mission.Current.Scene, "zaltavo_deadanimal_000", worldFrame1);

            MatrixFrame worldFrame2 = MatrixFrame.Identity;
            worldFrame2.origin = new Vec3(49.756f, 47.166f, 4.6f);
            worldFrame2.rotation = new Mat3(1, 0, 0, 0, 1, 0, 0, 0, 1);
            GameEntity prop13 = GameEntity.Instantiate(Mission.Current.Scene, "zaltavo_fabric_000", worldFrame2);

            MatrixFrame worldFrame3 = MatrixFrame.Identity;
            worldFrame3.origin = new Vec3(41.061f, 53.784f, 5.3f);
            worldFrame3.rotation = new Mat3(1, 0, 0, 0, 1, 0, 0, 0, 1);
            GameEntity prop14 = GameEntity.Instantiate(Mission.Current.Scene, "zaltavo_food_000", worldFrame3);

            MatrixFrame worldFrame4 = MatrixFrame.Identity;
            worldFrame4.origin = new Vec3(45.061f, 43.784f, 5.7f);
            worldFrame4.rotation = new Mat3(1, 0, 0, 0, 1, 0, 0, 0, 1);
            GameEntity prop15 = GameEntity.Instantiate(Mission.Current.Scene, "zaltavo_pot_000", worldFrame4);

            MatrixFrame worldFrame5 = MatrixFrame.Identity;
            worldFrame5.origin = new Vec3(36.061f, 52.784f, 4.6f);
            worldFrame5.rotation = new Mat3(1, 0, 0, 0, 1, 0, 0, 0, 1);
            GameEntity prop16 = GameEntity.Instantiate(Mission.Current.Scene, "zaltavo_barrel_000", worldFrame5);

            MatrixFrame worldFrame6 = MatrixFrame.Identity;
            worldFrame6.origin = new Vec3(39.978f, 52.959f, 9f);
            worldFrame6.rotation = new Mat3(1, 0, 0, 0, 1, 0, 0, 0, 1);
            GameEntity prop17 = GameEntity.Instantiate(Mission.Current.Scene, "zaltavo_cloth_000", worldFrame6);

            // EntityHints is set when the field is declared, so the else branch normally runs and
            // registers all seven props.
            if (EntityHints == null)
            {
                EntityHints = new Dictionary<GameEntity, int>();
            }
            else
            {
                // Each prop starts at 1. Dictionary.Add throws on a duplicate key, so running this
                // method twice in one mission with the same entities is not supported.
                EntityHints.Add(prop11, 1);
                EntityHints.Add(prop12, 1);
                EntityHints.Add(prop13, 1);
                EntityHints.Add(prop14, 1);
                EntityHints.Add(prop15, 1);
                EntityHints.Add(prop16, 1);
                EntityHints.Add(prop17, 1);
            }
        }
        /// <summary>
        /// Spawns the caravan master at (3, 3, 0), facing +Y, in civilian equipment.
        /// </summary>
        private void AddSpawnNPC1()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_caravan_master")).InitialPosition(new Vec3(3f, 3f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        /// <summary>
        /// Spawns Derian for the tavern meeting at the same fixed point (3, 3, 0) used by the other
        /// EarlyStart spawns.
        /// </summary>
        private void AddSpawnNPC2()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("zaltavo_knight_derian")).InitialPosition(new Vec3(3f, 3f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        /// <summary>
        /// Spawns Derian in the accident scene at (44, 48, 0.8), among the clue props, facing +Y.
        /// </summary>
        private void AddSpawnNPC3()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("zaltavo_knight_derian")).InitialPosition(new Vec3(44f, 48f, 0.8f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        /// <summary>
        /// Spawns the envoy for the village meeting at (3, 3, 0), facing +Y.
        /// </summary>
        private void AddSpawnNPC4()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_zaltavo_envoy")).InitialPosition(new Vec3(3f, 3f, 0f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
        /// <summary>
        /// Spawns the witch at (95, 62, 6.5), facing +Y. It is called from AfterStart, so the scene
        /// is already loaded.
        /// </summary>
        private void AddSpawnWitchNPCAfter()
        {
            Mission.Current.SpawnAgent(new AgentBuildData(CharacterObject.Find("story_witch")).InitialPosition(new Vec3(95f, 62f, 6.5f)).InitialDirection(new Vec2(0f, 1f)).CivilianEquipment(true));
        }
    }
}
