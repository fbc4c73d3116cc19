// Stand-in for the host game's API (not the host itself): sandbox scripts (animation points, chairs, settlement positions), the map screen camera, the camera fade view and screen size.
using System.Runtime.CompilerServices;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.ScreenSystem;

namespace SandBox
{
    public partial class SettlementPositionScript : TaleWorlds.Engine.ScriptComponentBehavior
    {
        public string SettlementsDistanceCacheFilePath { [MethodImpl(MethodImplOptions.NoInlining)] get => BasePath.Name + "Modules/SandBox/ModuleData/settlements_distance_cache.bin"; }
    }
}

namespace SandBox.Objects.AnimationPoints
{
    public partial class AnimationPoint : StandingPoint
    {
        public string LoopStartAction = "";
    }
}

namespace SandBox.Objects.Usables
{
    public partial class Chair : UsableMachine { }
}

namespace SandBox.View.Map
{
    public partial class MapScreen : ScreenBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MatrixFrame ComputeMapCamera(ref Vec3 cameraTarget, float cameraBearing, float cameraElevation, float cameraDistance, ref Vec2 lastUsedIdealCameraTarget)
        {
            MatrixFrame frame = MatrixFrame.Identity;
            // Ignores bearing and elevation and only lifts the identity frame straight up by the
            // distance. The game's map camera turns by both angles.
            frame.origin = cameraTarget + frame.rotation.u * cameraDistance;
            return frame;
        }
    }
}

namespace TaleWorlds.Engine
{
    public partial class Screen
    {
        public static float AspectRatio => 16f / 9f;
    }
}

namespace TaleWorlds.MountAndBlade.View.MissionViews
{
    public partial class MissionCameraFadeView : MissionView
    {
        public float FadeOutTime { get; private set; }
        public float BlackTime { get; private set; }
        public float FadeInTime { get; private set; }
        public void BeginFadeIn(float fadeInTime) => FadeInTime = fadeInTime;
        public void BeginFadeOut(float fadeOutTime) => FadeOutTime = fadeOutTime;
        public void BeginFadeOutAndIn(float fadeOutTime, float blackTime, float fadeInTime) { FadeOutTime = fadeOutTime; BlackTime = blackTime; FadeInTime = fadeInTime; }
    }
}
