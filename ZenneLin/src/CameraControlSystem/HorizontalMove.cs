/*
 * Shifts a camera, given either as a frame or as a Camera object, by passing
 * MoveCamera.SetMoveCamera the product of distance and MoveSpeed together with the chosen
 * CameraMoveEnum, which defaults to ELEVATE.
 */
namespace ZenneLin.CameraControlSystem
{
    using ZenneLin.Utils;
    using TaleWorlds.Engine;
    using TaleWorlds.Library;

    /// <summary>
    /// Provide the video marking function of the horizontal moving camera.
    /// </summary>
    public static class HorizontalMove
    {
        /// <summary>
        /// Setting the horizontal move of the camera.
        /// </summary>
        /// <param name="cameraFrame">The frame of the camera, a mat3.</param>
        /// <param name="distance">The distance of horizontal move, default is 1, also you can set the speed by the parameter ,using 'distance=2' to accelerate.</param>
        /// <param name="type">The type of camera.</param>
        /// <param name="MoveSpeed">The move speed of the camera,usually is 0~1,and you can change this to adjust the speed.</param>
        public static void Move(ref MatrixFrame cameraFrame, float distance = 1f, CameraMoveEnum type = CameraMoveEnum.ELEVATE, float MoveSpeed = 1f)
        {
            // The two factors are interchangeable: distance 2 with MoveSpeed 0.5 sends the same 1
            // as the defaults, and a negative product is passed along unchanged.
            MoveCamera.SetMoveCamera(ref cameraFrame, distance * MoveSpeed, type);
        }

        /// <summary>
        /// Setting the horizontal move of the camera.
        /// </summary>
        /// <param name="distance">The distance of horizontal move, default is 1, also you can set the speed by the parameter ,using 'distance=2' to accelerate.</param>
        /// <param name="type">The type of camera.</param>
        /// <param name="MoveSpeed">The move speed of the camera,usually is 0~1,and you can change this to adjust the speed.</param>
        public static void Move(ref Camera camera, float distance = 1f, CameraMoveEnum type = CameraMoveEnum.ELEVATE, float MoveSpeed = 1f)
        {
            // A null Camera is ignored; the MatrixFrame overload needs no such check because a
            // struct cannot be null.
            if (camera != null)
            {
                MoveCamera.SetMoveCamera(ref camera, distance * MoveSpeed, type);
            }
        }
    }
}
