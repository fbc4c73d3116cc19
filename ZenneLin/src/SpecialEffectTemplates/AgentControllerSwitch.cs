/*
 * Switches an agent between controller types and records camera, mission and speed settings for a
 * special effect. SpecialEffectOperation only stores its arguments and arms trigger, since the
 * class has no tick of its own. AgentControllers writes the requested controller type straight
 * onto the agent it is given.
 */
using ZenneLin.Utils;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.MissionViews;

namespace ZenneLin.SpecialEffectTemplates
{
    public class AgentControllerSwitch : AbstractSpecialEffectTemplate
    {
        public override bool trigger { get; set; }=false;
        public bool trigger2 { get; set; }= false;
        private MatrixFrame rotaryPositioning = MatrixFrame.Identity;
        public override MatrixFrame targetMatrixFrame { get; set; }
        public override Camera controlCamera { get; set; }
        public override Mission controlMission { get; set; }
        public override MissionCameraFadeView cameraFadeViewController { get; set; }
        public override float speed { get; set; }

        public Agent agent { get; set; }




        /// <summary>
        /// Copies the passed camera, mission, speed and target frame onto the instance's properties
        /// and sets trigger, so later code can read them from this object.
        /// </summary>
        public override void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = new MatrixFrame(), float dt = 0f)
        {
            this.controlCamera = controlCamera;
            targetMatrixFrame = targetMatrixFramee;
            this.controlMission = controlMission;
            this.speed = speed;
            this.trigger = true;
        }





        /// <summary>
        /// Each of the four listed enum values is copied onto agent.Controller as is, so passing AI
        /// hands the agent to AI control. Any other value matches no case and leaves the controller
        /// as it was. A null agent throws on the assignment.
        /// </summary>
        public override void AgentControllers(Agent agent, Agent.ControllerType controllerType)
        {

            switch (controllerType)
            {
                case Agent.ControllerType.None:
                    {
                        agent.Controller = Agent.ControllerType.None;
                        break;
                    }
                case Agent.ControllerType.AI:
                    {
                        agent.Controller = Agent.ControllerType.AI;
                        break;
                    }
                case Agent.ControllerType.Player:
                    {
                        agent.Controller = Agent.ControllerType.Player;
                        break;
                    }
                case Agent.ControllerType.Count:
                    {
                        agent.Controller = Agent.ControllerType.Count;
                        break;
                    }

            }
        }
    }
}
