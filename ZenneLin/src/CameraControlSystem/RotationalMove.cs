/*
 * Rotates a camera frame or a Camera object by passing MoveCamera.SetMoveCamera an angle in
 * radians, scaled by moveSpeed, together with an axis.
 */
namespace ZenneLin.CameraControlSystem
{
    using ZenneLin.Utils;
    using TaleWorlds.Engine;
    using TaleWorlds.Library;

    /// <summary>
    /// Provide the method that the camera wants to rotate.
    /// </summary>
    public static class RotationalMove
    {
        /// <summary>
        /// Setting the rotation of the camera.
        /// </summary>
        /// <param name="cameraFrame">The frame of the camera.</param>
        /// <param name="radian">The angle of the camera's rotation, unit is radian.</param>
        /// <param name="axis">The axis of rotation</param>
        /// <param name="moveSpeed">The move speed of the camera,usually is 0~1,and you can change this to adjust the speed.</param>
        public static void Move(ref MatrixFrame cameraFrame, float radian = 0, Vec3 axis = default(Vec3), float moveSpeed = 1f)
        {
            // The angle sent is radian times moveSpeed, e.g. 0.5 with 0.2 gives 0.1. With the
            // defaults, the call passes an angle of 0 and the zero vector default(Vec3) as the
            // axis.
            MoveCamera.SetMoveCamera(ref cameraFrame, radian * moveSpeed, axis);
        }

        /// <summary>
        /// Setting the rotation of the camera.
        /// </summary>
        /// <param name="radian">The angle of the camera's rotation, unit is radian.</param>
        /// <param name="axis">The axis of rotation</param>
        /// <param name="moveSpeed">The move speed of the camera,usually is 0~1,and you can change this to adjust the speed.</param>
        public static void Move(ref Camera camera, float radian = 0, Vec3 axis = default(Vec3), float moveSpeed = 1f)
        {
            // Scales the angle the same way as the frame overload; the Camera is forwarded without
            // a null check.
            MoveCamera.SetMoveCamera(ref camera, radian * moveSpeed, axis);
        }
    }
}
