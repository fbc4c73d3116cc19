using System;

namespace ZenneLin.Utils {
	public static class MoveCamera {
		/// <summary>
		/// 摄像机移动方法 基于CameraFrame移动
		/// </summary>
		/// <param name="cameraFrame">Camera to change</param>
		/// <param name="distance">Move distance</param>
		/// <param name="type">Move Type</param>
        public static void SetMoveCamera(ref TaleWorlds.Library.MatrixFrame cameraFrame, float distance, CameraMoveEnum type) {
            switch (type) {
                case CameraMoveEnum.ELEVATE:
                    cameraFrame = cameraFrame.Elevate(distance);
                    break;
                case CameraMoveEnum.STRAFE:
                    cameraFrame = cameraFrame.Strafe(distance);
                    break;
                case CameraMoveEnum.ADVANCE:
                    cameraFrame = cameraFrame.Advance(distance);
                    break;
            }
        }
		
		/// <summary>
		/// 摄像机移动方法 基于Camera移动
		/// </summary>
		/// <param name="camera">Camera to change</param>
		/// <param name="distance">Move distance</param>
		/// <param name="type">Move Type</param>
        public static void SetMoveCamera(ref TaleWorlds.Engine.Camera camera, float distance, CameraMoveEnum type) {
            TaleWorlds.Library.MatrixFrame cameraFrame = camera.Frame;
            switch (type) {
                case CameraMoveEnum.ELEVATE:
                    cameraFrame = cameraFrame.Elevate(distance);
                    break;
                case CameraMoveEnum.STRAFE:
                    cameraFrame = cameraFrame.Strafe(distance);
                    break;
                case CameraMoveEnum.ADVANCE:
                    cameraFrame = cameraFrame.Advance(distance);
                    break;
            }

            camera.Frame = cameraFrame;
        }

		/// <summary>
		/// 摄像机转向 基于Camera移动
		/// Z轴（Vec3.Up):   Vec3.Z
		/// X轴（Vec3.Left): Vec3.X
		/// Y轴（Vec3.Forward): Vec3.Y
		/// </summary>
		/// <param name="camera">Camera to change</param>
		/// <param name="radian">Rotate the radian</param>
		/// <param name="axis">Rotate the axis</param>
        public static void SetMoveCamera(ref TaleWorlds.Engine.Camera camera, float radian, TaleWorlds.Library.Vec3 axis) {
            TaleWorlds.Library.MatrixFrame frame = camera.Frame;
            frame.Rotate(radian, axis);
            frame.rotation.Orthonormalize();
            camera.Frame = frame;
        }

		/// <summary>
		/// 摄像机转向 基于cameraFrame移动
		/// Z轴（Vec3.Up):   Vec3.Z
		/// X轴（Vec3.Left): Vec3.X
		/// Y轴（Vec3.Forward): Vec3.Y
		/// </summary>
		/// <param name="cameraFrame">CameraFrame to change</param>
		/// <param name="radian">Rotate the radian</param>
		/// <param name="axis">Rotate the axis</param>
        public static void SetMoveCamera(ref TaleWorlds.Library.MatrixFrame cameraFrame, float radian, TaleWorlds.Library.Vec3 axis) {
            cameraFrame.Rotate(radian, axis);
            cameraFrame.rotation.Orthonormalize();
        }

		/// <summary>
		/// 摄像机平移
		/// </summary>
		/// <param name="camera">Camera</param>
		/// <param name="m2">Target frame</param>
		/// <param name="MoveSpeed">Camera move speed</param>
        public static void SetPointToPointMoveCamera(ref TaleWorlds.Engine.Camera camera, TaleWorlds.Library.MatrixFrame m2, float MoveSpeed = 1f) {
            TaleWorlds.Library.MatrixFrame frame;
            frame = camera.Frame;
            camera.Frame = TaleWorlds.Library.MatrixFrame.Lerp(frame, m2, MoveSpeed);
        }

		/// <summary>
		/// 摄像机平移
		/// </summary>
		/// <param name="camera">Camera</param>
		/// <param name="rotation">Target rotation</param>
		/// <param name="MoveSpeed">Camera move speed</param>
        public static void SetPointToPointMoveCamera(ref TaleWorlds.Engine.Camera camera, TaleWorlds.Library.Mat3 rotation, float MoveSpeed = 1f) {
            TaleWorlds.Library.MatrixFrame frame;
            frame = camera.Frame;
            frame.rotation = TaleWorlds.Library.Mat3.Lerp(frame.rotation, rotation, MoveSpeed);
            camera.Frame = frame;
        }

		/// <summary>
		/// 摄像机平移
		/// </summary>
		/// <param name="camera">Camera</param>
		/// <param name="origin">Need to move the position</param>
		/// <param name="MoveSpeed">Camera move speed</param>
        public static void SetPointToPointMoveCamera(ref TaleWorlds.Engine.Camera camera, TaleWorlds.Library.Vec3 origin, float MoveSpeed = 1f) {
            TaleWorlds.Library.MatrixFrame frame;
            frame = camera.Frame;
            frame.origin = TaleWorlds.Library.Vec3.Lerp(frame.origin, origin, MoveSpeed);
            camera.Frame = frame;
        }

		/// <summary>
		/// 摄像机平移
		/// </summary>
		/// <param name="cameraFrame">CameraFrame</param>
		/// <param name="m2">Target frame</param>
		/// <param name="MoveSpeed">Camera move speed</param>
        public static void SetPointToPointMoveCamera(ref TaleWorlds.Library.MatrixFrame cameraFrame, TaleWorlds.Library.MatrixFrame m2, float MoveSpeed = 1f) {
            cameraFrame = TaleWorlds.Library.MatrixFrame.Lerp(cameraFrame, m2, MoveSpeed);
        }

		/// <summary>
		/// 摄像机平移
		/// </summary>
		/// <param name="cameraFrame">CameraFrame</param>
		/// <param name="origin">Need to move the position</param>
		/// <param name="MoveSpeed">Camera move speed</param>
        public static void SetPointToPointMoveCamera(ref TaleWorlds.Library.MatrixFrame cameraFrame, TaleWorlds.Library.Vec3 origin, float MoveSpeed = 1f) {
            cameraFrame.origin = TaleWorlds.Library.Vec3.Lerp(cameraFrame.origin, origin, MoveSpeed);
        }

		/// <summary>
		/// 摄像机平移
		/// </summary>
		/// <param name="cameraFrame">CameraFrame</param>
		/// <param name="rotation">Target rotation</param>
		/// <param name="MoveSpeed">Camera move speed</param>
        public static void SetPointToPointMoveCamera(ref TaleWorlds.Library.MatrixFrame cameraFrame, TaleWorlds.Library.Mat3 rotation, float MoveSpeed = 1f) {
            cameraFrame.rotation = TaleWorlds.Library.Mat3.Lerp(cameraFrame.rotation, rotation, MoveSpeed);
        }

        /// <summary>
        /// 获取Vec3 旋转参数
        /// </summary>
        /// <param name="vec31">Location 1</param>
        /// <param name="vec32">Location 2</param>
        /// <param name="type">Type to change</param>
        public static float Vec3Rotate(TaleWorlds.Library.Vec3 vec31, TaleWorlds.Library.Vec3 vec32, string type = "1") {
            TaleWorlds.Library.Vec3 vec3 = vec31 - vec32;
            switch (type) {
                case "1":
                    return vec3.y / vec3.x;
                case "2":
                    return vec3.z / vec3.y;
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// 比较两个值并执行对应行为
        /// </summary>
        /// <param name="value">Need to contrast</param>
        /// <param name="value2">Need to contrast</param>
        /// <param name="lambda">行为</param>
        /// <param name="lambda2">相反行为（可选）</param>
        public static void Vec3Contrast(float value, float value2, Action lambda, Action lambda2 = null) {
            if (value < value2) {
                lambda();
            } else if (value > value2) {
                if (lambda2 == null) lambda(); else lambda2();
            }
        }

    }
}
