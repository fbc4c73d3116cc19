/*
 * Tracks a concrete instance zone's victory count, registers it for saving and runs the end of its
 * mission. Each constructor adds the instance to SaveGlobals.SaveDatas and creates a SaveFunction
 * for it. SceneEnvironment publishes the zone as the static Current and shows the stored plot
 * text. Initialize hooks MainAgentDie to the main agent's health changes, and that handler calls
 * Over once health falls below 1. Success and Over each unhook the handler, show an inquiry whose
 * two buttons both end the mission, clear state, drop Current and save.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using BaseOverhaul.GameData;
using ZenneLin.ComponentSystem.Base;
using ZenneLin.InstanceZonesSystem.Abstracts;
using ZenneLin.InstanceZonesSystem.Interfaces;
using ZenneLin.InstanceZonesSystem.Save.Globals;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.InstanceZonesSystem.Realization
{
    /// <summary>
    /// 具象副本元件
    /// </summary>
    internal class InstanceZones : ABInstanceZones
    {
        /// <summary>
        /// 获取当前 <see cref="InstanceZones"/> 的静态对象
        /// </summary>
        public static InstanceZones Current { get; private set; }

        /// <summary>
        /// <see cref="ABInstanceZones"/> 中存储数据的保存的方法. 
        /// </summary>
        /// <remarks>
        /// 保存信息为: <br/>
        /// 键  <see cref="SaveGlobals.instance"/>.<br/>
        /// </remarks>
        public SaveFunction saveFunction { get; private set; }

        /// <summary>
        /// 获取 <see cref="InstanceZones"/> 当前副本的胜利次数
        /// </summary>
        public int victoryTimes { get; private set; } = 1;

        /// <summary>
        /// 副本加载的剧情信息
        /// </summary>
        public string InstanceZonesPlot { get; private set; }

        private InstanceZones()
        {
            // Every constructor registers the instance for saving, so each construction adds
            // another entry to SaveGlobals.SaveDatas.
            SaveGlobals.SaveDatas.Add(this);
            saveFunction = new SaveFunction(this);
        }

        /// <inheritdoc cref="InstanceZones"/>
        /// <param name="componentizationId">组件唯一 <see langword="string"/> 类型的标识符</param>
        public InstanceZones(string componentizationId) : base(componentizationId)
        {
            SaveGlobals.SaveDatas.Add(this);
            saveFunction = new SaveFunction(this);
        }

        /// <inheritdoc cref="InstanceZones"/>
        /// <inheritdoc cref="ComponentBase(string, int)"/>
        public InstanceZones(string componentizationId, int allowList) : base(componentizationId, allowList)
        {
            SaveGlobals.SaveDatas.Add(this);
            saveFunction = new SaveFunction(this);
        }

        /// <inheritdoc cref="InstanceZones"/>
        /// <inheritdoc cref="ComponentBase(string, int, RelayDeviceBase)"/>
        public InstanceZones(string componentizationId, int allowList, RelayDeviceBase relayDeviceBase) : base(componentizationId, allowList, relayDeviceBase)
        {
            SaveGlobals.SaveDatas.Add(this);
            saveFunction = new SaveFunction(this);
        }
        /// <summary>
        /// 设置当期副本的胜利剧情信息
        /// </summary>
        /// <param name="instanceZonesPlot"></param>
        /// <returns></returns>
        public InstanceZones SetInstanceZonesPlot(string instanceZonesPlot)
        {
            InstanceZonesPlot = instanceZonesPlot;
            return this;
        }
        /// <summary>
        /// 获取当期副本的胜利信息
        /// </summary>
        /// <returns></returns>
        public string GetInstanceZonesPlot()
        {
            return InstanceZonesPlot;
        }

        /// <inheritdoc cref="Success"/>
        /// <inheritdoc cref="ABInstanceZones.Success"/>
        public override IFInstanceZones Success()
        {
            // The counter starts at 1 and rises once per success, so the first win makes it 2.
            base.Success(); victoryTimes++;
            // Unhooked first so a later health change cannot run MainAgentDie and call Over after
            // the zone has already succeeded. Agent.Main must still exist here, unlike in Over.
            Agent.Main.OnAgentHealthChanged -= MainAgentDie;

            //强制设置当期角色生命值.
            Hero.MainHero.HitPoints = (int)Agent.Main.Health;

            TextObject textObject = new TextObject("{=strMistyForest007}Elimination Completed!");
            TextObject textObject2 = new TextObject("{=strMistyForest008}By the following of this powerful leader, the closer Devour Demons are eliminated, it's time to leave this place.");
            TextObject textObject3 = new TextObject("{=strMistyForest009}Leave");
            TextObject textObject4 = new TextObject("{=strMistyForest009}Leave");
            // Both inquiry buttons run Mission.Current.EndMission, so either choice leaves the
            // mission.
            InquiryData inquiryData = new InquiryData(textObject.ToString(),
                                                      textObject2.ToString(),
                                                      true, false,
                                                      textObject3.ToString(),
                                                      textObject4.ToString(),
                                                      new Action(Mission.Current.EndMission),
                                                      new Action(Mission.Current.EndMission), "");
            InformationManager.ShowInquiry(inquiryData, true);
            // Each success grants one chaos stone.
            GameResourcesData.instance.PlayerChaosStone++;
            
            TextObject textObject7 = new TextObject("{=strMistyForest010}The surrounding Devour Demons should be cleaned up for now, you get a ChaosStone, time to leave.");
            InformationManager.DisplayMessage(new InformationMessage(textObject7.ToString(), Colors.Green));
            
            // Save runs last, after the victory counter has been raised, state cleared and Current
            // released.
            Clear();
            Current = null;
            saveFunction.Save();
            return this;
        }
        /// <inheritdoc cref="EventOver"/>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void EventOver(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Adapts a PropertyChanged handler signature to Over, so any change notification it is
            // subscribed to ends the zone as a loss.
            Over();
        }
        
        /// <inheritdoc cref="ABInstanceZones.Over"/>
        public override IFInstanceZones Over()
        {
            base.Over();
            // Agent.Main can be null by the time Over runs, so the handler is detached only if the
            // agent still exists.
            if (Agent.Main != null)
                Agent.Main.OnAgentHealthChanged -= MainAgentDie;
            
            TextObject textObject1 = new TextObject("{=strMistyForest011}Serious injured and retreat");
            TextObject textObject2 = new TextObject("{=strMistyForest012}You find out the surrounding Devour Demons become more and more, it's too dangerous, time to retreat.");
            TextObject textObject3 = new TextObject("{=strMistyForest013}Confirm retreat");
            TextObject textObject4 = new TextObject("{=strMistyForest013}Confirm retreat");
            // Same two-button inquiry as in Success but with retreat text; both buttons end the
            // mission.
            InquiryData inquiryData = new InquiryData(textObject1.ToString(),
                textObject2.ToString(), true, false, textObject3.ToString(),
                textObject4.ToString(), new Action(Mission.Current.EndMission),
                new Action(Mission.Current.EndMission), "");
            InformationManager.ShowInquiry(inquiryData, true);
            
            TextObject textObject5 = new TextObject("{=strMistyForest014}You are seriously injured.");
            InformationManager.DisplayMessage(new InformationMessage(textObject5.ToString(), Colors.Red));
            
            // Same ending sequence as Success, but with no reward and no change to the victory
            // counter.
            Clear();
            Current = null;
            saveFunction.Save();
            return this;
        }

        /// <inheritdoc cref="SceneEnvironment"/>
        /// <inheritdoc cref="ABInstanceZones.SceneEnvironment"/>
        public override IFInstanceZones SceneEnvironment(string sceneId)
        {
            base.SceneEnvironment(sceneId);
            InformationManager.DisplayMessage(new InformationMessage(InstanceZonesPlot,Colors.Green));
            // Publishes this zone as the static Current; Success and Over set it back to null.
            Current = this;
            
            return this;
        }

        /// <summary>
        /// 初始化方法.
        /// </summary>
        public void Initialize()
        {
            // Must run while Agent.Main exists. Success and Over remove this subscription.
            Agent.Main.OnAgentHealthChanged += MainAgentDie;
        }

        public void MainAgentDie(Agent agent,float oldHealth,float newHealth)
        {
            float health = agent.Health;
            // Reads the agent's current health rather than the event arguments. Below 1, the zone
            // ends through Over, which also detaches this handler so it fires only once.
            if (health < 1)
            {
                Over();
            }
        }

        public void SetVictoryTimes(int VictoryTimes)
        {
            // Overwrites the counter that Success increments, with no range check.
            victoryTimes = VictoryTimes;
        }
    }
}
