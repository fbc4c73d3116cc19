/*
 * Contract for a camera effect that stores its target frame, camera, mission, speed and trigger.
 * SpecialEffectOperation takes the camera by ref and defaults to no mission, speed 1, a default
 * frame and dt 0.
 */
using TaleWorlds.Engine;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace ZenneLin.SpecialEffectTemplates
{
    internal interface SpecialEffectTemplate
    {
        MatrixFrame targetMatrixFrame { get; set; }

        Camera controlCamera { get; set; }

        Mission controlMission { get; set; }

        float speed { get; set; }

        bool trigger { get; set; }

        void SpecialEffectOperation(ref Camera controlCamera, Mission? controlMission = null, float speed = 1, MatrixFrame targetMatrixFrame = default(MatrixFrame), float dt = 0);
    }
}
