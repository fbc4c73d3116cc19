/*
 * Abstract mission view that special effects derive from. It declares the camera, mission, fade
 * view, speed and trigger state each effect must supply, plus one abstract SpecialEffectOperation
 * that takes the camera by ref. The other operation overloads, the Targe setters,
 * SpecialEffectLinearControl and AgentControllers are virtual with empty bodies, so a subclass
 * overrides only the forms it handles, and calls to the rest do nothing. Their parameter lists
 * mirror the constructors of AbstractSpecialEffectTemplateStruct.
 */
using ZenneLin.Utils;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.MissionViews;

namespace ZenneLin.SpecialEffectTemplates
{
    public abstract class AbstractSpecialEffectTemplate : MissionView,SpecialEffectTemplate
    {
        /// <summary>
        /// The only concrete property, a plain auto-property that holds a default Mat3 until
        /// something sets it.
        /// </summary>
        public Mat3 targetMat3 { get; set; }
        public abstract MatrixFrame targetMatrixFrame {  get; set; }
        public abstract Camera controlCamera { get; set; }
        public abstract Mission controlMission { get; set; }
        public abstract MissionCameraFadeView cameraFadeViewController { get; set; }
        public abstract float speed { get; set; }
        public abstract bool trigger { get; set; }

        /// <summary>
        /// Every concrete subclass must implement this form; omitted arguments give a null mission,
        /// speed 1, a default MatrixFrame and dt 0.
        /// </summary>
        public abstract void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFrame = new MatrixFrame(),float dt=0f);
        public virtual void SpecialEffectOperation(ref Camera controlCamera, Mission mission, float v, Mat3 rotation,float dt=0f)
        {

        }
        public virtual void SpecialEffectOperation(ref Camera controlCamera, Mission mission, float v, Vec3 vec3,float dt=0f)
        {

        }
        public virtual void SpecialEffectOperation(ref Camera controlCamera, TaleWorlds.MountAndBlade.View.Screens.MissionScreen missionScreen,Mission controlMission = null, float speed = 1, MatrixFrame targetMatrixFramee = new MatrixFrame(), float dt = 0f)
        {

        }
        public virtual void Targe(ref MatrixFrame OriginalPosition, float movingDistanceORradian, int type)
        {

        }
        public virtual void Targe(Vec3 targetVec3, Mat3 targetMat3)
        {

        }
        public virtual void Targe(Vec3 targetVec3)
        {

        }
        public virtual void Targe(Mat3 targetMat3)
        {

        }
        /// <summary>
        /// Accepts any number of packed argument sets, including none; the base body ignores them.
        /// </summary>
        public virtual void SpecialEffectLinearControl(params AbstractSpecialEffectTemplateStruct[] AbstractSpecialEffectTemplateStructs)
        {

        }


        public virtual void SpecialEffectOperation(ref Camera controlCamera, Mission controlMission, float fadeOutTime, float blackTime, float fadeInTime)
        {

        }

        public virtual void SpecialEffectOperation(ref Camera controlCamera, Agent agent, float distance, float time, float radianS = 0, float radianF = 0, float radianU = 0)
        {

        }
        public virtual void AgentControllers(Agent agent,Agent.ControllerType controllerType)
        {

        }
    }
}
