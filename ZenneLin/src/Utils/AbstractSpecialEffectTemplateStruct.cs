/*
 * Packs the arguments for one call on an AbstractSpecialEffectTemplate into a value type, and
 * SpecialEffectLinearControl accepts any number of these. Each constructor starts from a default
 * AttributeStruct, fills in the template and only the fields its call form needs, and tags the
 * result with a UseBool value. It then stores the record through the attributeStruct property in
 * one assignment. Fields the chosen constructor does not touch keep their defaults: null
 * references, zero floats and all-zero frames, vectors and matrices. The useBool tag tells which
 * fields carry data.
 */
using ZenneLin.SpecialEffectTemplates;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Engine;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.MountAndBlade.View.Screens;
using TaleWorlds.ObjectSystem;
using TaleWorlds.ScreenSystem;
using TaleWorlds.TwoDimension;

namespace ZenneLin.Utils
{
    public struct AbstractSpecialEffectTemplateStruct
    {
        /// <summary>
        /// Tagged USETARGETMATRIXFRAMEE; given only the template, speed is 1 and the frame is
        /// default(MatrixFrame), the same defaults as the abstract SpecialEffectOperation.
        /// </summary>
        public AbstractSpecialEffectTemplateStruct(AbstractSpecialEffectTemplate abstractSpecialEffectTemplate, float speed = 1, MatrixFrame targetMatrixFramee = default(MatrixFrame))
        {
            AttributeStruct attributeStruct = default(AttributeStruct);
            attributeStruct.abstractSpecialEffectTemplate = abstractSpecialEffectTemplate;
            attributeStruct.targetMatrixFramee = targetMatrixFramee;
            attributeStruct.speed = speed;
            attributeStruct.useBool = UseBool.USETARGETMATRIXFRAMEE;
            this.attributeStruct = attributeStruct;
        }
        /// <summary>
        /// Tagged USETARGETMAT3; speed is required here, unlike the Mat3-only form further down,
        /// which leaves speed at 0.
        /// </summary>
        public AbstractSpecialEffectTemplateStruct(AbstractSpecialEffectTemplate abstractSpecialEffectTemplate, Mat3 targetMat3, float speed)
        {
            AttributeStruct attributeStruct = default(AttributeStruct);
            attributeStruct.abstractSpecialEffectTemplate = abstractSpecialEffectTemplate;
            attributeStruct.targetMat3 = targetMat3;
            attributeStruct.speed = speed;
            attributeStruct.useBool = UseBool.USETARGETMAT3;
            this.attributeStruct = attributeStruct;
        }
        /// <summary>
        /// Tagged USETARGETVEC3; as with the Mat3 pair, dropping the speed argument selects the
        /// Vec3-only constructor and a different tag.
        /// </summary>
        public AbstractSpecialEffectTemplateStruct(AbstractSpecialEffectTemplate abstractSpecialEffectTemplate, Vec3 targetVec3, float speed)
        {
            AttributeStruct attributeStruct = default(AttributeStruct);
            attributeStruct.abstractSpecialEffectTemplate = abstractSpecialEffectTemplate;
            attributeStruct.targetVec3 = targetVec3;
            attributeStruct.speed = speed;
            attributeStruct.useBool = UseBool.USETARGETVEC3;
            this.attributeStruct = attributeStruct;
        }
        /// <summary>
        /// MatrixFrame is a struct, so the frame is copied when stored, and later changes to the
        /// caller's variable are not seen. The arguments come as type then distance, the reverse of
        /// Targe(ref, distance, type), and speed stays 0.
        /// </summary>
        public AbstractSpecialEffectTemplateStruct(AbstractSpecialEffectTemplate abstractSpecialEffectTemplate, ref MatrixFrame originalPosition, int type, float movingDistanceORradian)
        {
            AttributeStruct attributeStruct = default(AttributeStruct);
            attributeStruct.abstractSpecialEffectTemplate = abstractSpecialEffectTemplate;
            attributeStruct.originalPosition = originalPosition;
            attributeStruct.movingDistanceORradian = movingDistanceORradian;
            attributeStruct.typeEnum = type;
            attributeStruct.useBool = UseBool.ENABLETARGETMAT3;
            this.attributeStruct = attributeStruct;
        }
        /// <summary>
        /// Frame and speed follow the screen here, so a call giving only a speed must name it, as
        /// in (template, screen, speed: 2f).
        /// </summary>
        public AbstractSpecialEffectTemplateStruct(AbstractSpecialEffectTemplate abstractSpecialEffectTemplate, MissionScreen missionScreen ,MatrixFrame targetMatrixFramee = default(MatrixFrame) , float speed = 1)
        {
            AttributeStruct attributeStruct = default(AttributeStruct);
            attributeStruct.abstractSpecialEffectTemplate = abstractSpecialEffectTemplate;
            attributeStruct.missionScreen = missionScreen;
            attributeStruct.speed = speed;
            attributeStruct.targetMatrixFramee = targetMatrixFramee;
            attributeStruct.useBool = UseBool.USEMISSIONSCREEN;
            this.attributeStruct = attributeStruct;
        }
        /// <summary>
        /// The backTime parameter lands in blackTime; speed stays 0, and the three times keep the
        /// order fadeOutTime, blackTime, fadeInTime of the matching template overload.
        /// </summary>
        public AbstractSpecialEffectTemplateStruct(AbstractSpecialEffectTemplate abstractSpecialEffectTemplate, float fadeOutTime, float backTime, float fadeInTime)
        {
            AttributeStruct attributeStruct = default(AttributeStruct);
            attributeStruct.abstractSpecialEffectTemplate = abstractSpecialEffectTemplate;
            attributeStruct.fadeOutTime = fadeOutTime;
            attributeStruct.blackTime = backTime;
            attributeStruct.fadeInTime = fadeInTime;
            attributeStruct.useBool = UseBool.USEFADEOUTANDINSPEED;
            this.attributeStruct = attributeStruct;
        }
        /// <summary>
        /// Position and rotation together with no speed, tagged USETARGETVEC3ANDTARGETMAT3, the
        /// pair that Targe(Vec3, Mat3) takes.
        /// </summary>
        public AbstractSpecialEffectTemplateStruct(AbstractSpecialEffectTemplate abstractSpecialEffectTemplate,Vec3 targetVec3, Mat3 targetMat3)
        {
            AttributeStruct attributeStruct = default(AttributeStruct);
            attributeStruct.abstractSpecialEffectTemplate = abstractSpecialEffectTemplate;
            attributeStruct.targetVec3 = targetVec3;
            attributeStruct.targetMat3 = targetMat3;
            attributeStruct.useBool = UseBool.USETARGETVEC3ANDTARGETMAT3;
            this.attributeStruct = attributeStruct;
        }
        /// <summary>
        /// Same data as the Vec3-and-speed form minus the speed, yet tagged
        /// USEROTATESWINGCOORDINATEVERSION, so the tag, not the filled fields, tells the two apart.
        /// </summary>
        public AbstractSpecialEffectTemplateStruct(AbstractSpecialEffectTemplate abstractSpecialEffectTemplate, Vec3 targetVec3)
        {
            AttributeStruct attributeStruct = default(AttributeStruct);
            attributeStruct.abstractSpecialEffectTemplate = abstractSpecialEffectTemplate;
            attributeStruct.targetVec3 = targetVec3;
            attributeStruct.useBool = UseBool.USEROTATESWINGCOORDINATEVERSION;
            this.attributeStruct = attributeStruct;
        }
        /// <summary>
        /// Mat3 only, tagged USEPOINTTOPOINTROTATIONANDMOVEMENTTARGETMAT3; targetVec3 stays zero.
        /// </summary>
        public AbstractSpecialEffectTemplateStruct(AbstractSpecialEffectTemplate abstractSpecialEffectTemplate ,Mat3 targetMat3)
        {
            AttributeStruct attributeStruct = default(AttributeStruct);
            attributeStruct.abstractSpecialEffectTemplate = abstractSpecialEffectTemplate;
            attributeStruct.targetMat3 = targetMat3;
            attributeStruct.useBool = UseBool.USEPOINTTOPOINTROTATIONANDMOVEMENTTARGETMAT3;
            this.attributeStruct = attributeStruct;
        }
        /// <summary>
        /// Tagged USEFOLLOWTHECAMERA; the three radians default to 0, so a call with just agent,
        /// distance and time stores no rotation.
        /// </summary>
        public AbstractSpecialEffectTemplateStruct(AbstractSpecialEffectTemplate abstractSpecialEffectTemplate, Agent agent, float distance, float time, float radianS = 0 , float radianF = 0, float radianU = 0)
        {
            AttributeStruct attributeStruct = default(AttributeStruct);
            attributeStruct.abstractSpecialEffectTemplate = abstractSpecialEffectTemplate;
            attributeStruct.agent = agent;
            attributeStruct.distance = distance;
            attributeStruct.time = time;
            attributeStruct.radianS = radianS;
            attributeStruct.radianF = radianF;
            attributeStruct.radianU = radianU;
            attributeStruct.useBool = UseBool.USEFOLLOWTHECAMERA;
            this.attributeStruct = attributeStruct;
        }
        /// <summary>
        /// Tagged USEAGENTCONTROLLERSWITCH, holding the same agent and controller pair that
        /// AgentControllers takes.
        /// </summary>
        public AbstractSpecialEffectTemplateStruct(AbstractSpecialEffectTemplate abstractSpecialEffectTemplate, Agent agent, Agent.ControllerType controllerType)
        {
            AttributeStruct attributeStruct = default(AttributeStruct);
            attributeStruct.abstractSpecialEffectTemplate = abstractSpecialEffectTemplate;
            attributeStruct.agent = agent;
            attributeStruct.controllerType = controllerType;
            attributeStruct.useBool = UseBool.USEAGENTCONTROLLERSWITCH;
            this.attributeStruct = attributeStruct;
        }
        /// <summary>
        /// AttributeStruct is a value type read through a property, so x.attributeStruct.speed = 2
        /// does not compile; copy it to a local, change the copy and assign it back.
        /// </summary>
        public AttributeStruct attributeStruct { get; set; }
        /// <summary>
        /// One flat record holding the fields of every call form; no constructor in this file sets
        /// controlCamera or controlMission, so they stay null unless a caller assigns them with
        /// that copy-and-reassign step.
        /// </summary>
        public struct AttributeStruct
        {
            public AbstractSpecialEffectTemplate abstractSpecialEffectTemplate { get; set; }
            public float speed { get; set; }
            public float blackTime { get; set; }
            public float fadeOutTime { get; set; }
            public float fadeInTime { get; set; }
            public MatrixFrame targetMatrixFramee { get; set; }
            public Vec3 targetVec3 { get; set; }
            public Mat3 targetMat3 { get; set; }
            public Camera controlCamera { get; set; }
            public int typeEnum { get; set; }
            public float movingDistanceORradian { get; set; }
            public MatrixFrame originalPosition { get; set; }
            public Mission controlMission { get; set; }
            public UseBool useBool { get; set; }
            public float time { get; set; }
            public Agent agent { get; set; }
            public float radianS { get; set; }
            public float radianF { get; set; }
            public float radianU { get; set; }
            public Agent.ControllerType controllerType { get; set; }
            public float distance { get; set; }
            public MissionScreen missionScreen { get; set; }
        }
        /// <summary>
        /// Members start at 1, so useBool is 0 only in a
        /// default(AbstractSpecialEffectTemplateStruct), which matches no named tag.
        /// </summary>
        public enum UseBool
        {
            ENABLETARGETMAT3 = 1,
            USETARGETMATRIXFRAMEE = 2,
            USECONTROLCAMERA = 3,
            USEMISSIONSCREEN = 4,
            USETARGETMAT3 = 5,
            USEFADEOUTANDINSPEED = 6,
            USETARGETVEC3 = 7,
            USETARGETVEC3ANDTARGETMAT3 = 8,
            USEROTATESWINGCOORDINATEVERSION = 9,
            USEFOLLOWTHECAMERA = 10,
            USEAGENTCONTROLLERSWITCH = 11,
            USEPOINTTOPOINTROTATIONANDMOVEMENTTARGETMAT3 = 12,
        }
    }
}
