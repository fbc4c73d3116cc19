/*
 * Moves a frame or a camera one step toward a target by forwarding it to the matching
 * MoveCamera.SetPointToPointMoveCamera overload. The target's type decides what moves: a whole
 * MatrixFrame, only a Mat3 rotation, or only a Vec3 origin. MoveSpeed is passed unchanged and
 * defaults to 1. Callers repeat the call each tick until the target is reached, as MovePrefab does
 * with its rotation and origin steps.
 */
namespace ZenneLin.CameraControlSystem
{
    using global::System;
    using ZenneLin.Utils;
    using TaleWorlds.Engine;
    using TaleWorlds.Library;

    /// <summary>
    /// Provides the method of a point moving to another point.
    /// </summary>
    public static class PointToPointMove
    {
        /// <summary>
        /// Moves the object's frame, mat3 and vec3,to the destination,moveSpeed represents speed.
        /// </summary>
        public static void Move(ref MatrixFrame objectWorldFrame, MatrixFrame m2, float MoveSpeed = 1f)
        {
            // MatrixFrame is a struct, so the ref parameter is what lets the moved frame reach the
            // caller's variable.
            MoveCamera.SetPointToPointMoveCamera(ref objectWorldFrame, m2, MoveSpeed);
        }

        /// <summary>
        /// Moves the object's mat3 and vec3 to the destination,moveSpeed represents speed.
        /// </summary>
        public static void Move(ref Camera Camera, MatrixFrame m2, float MoveSpeed = 1f)
        {
            MoveCamera.SetPointToPointMoveCamera(ref Camera, m2, MoveSpeed);
        }

        /// <summary>
        /// Moves the object's mat3 to the destination,moveSpeed represents speed.
        /// </summary>
        public static void Move(ref Camera Camera, Mat3 rotation, float MoveSpeed = 1f)
        {
            MoveCamera.SetPointToPointMoveCamera(ref Camera, rotation, MoveSpeed);
        }

        /// <summary>
        /// Moves the object's vec3 to the destination,moveSpeed represents speed.
        /// </summary>
        public static void Move(ref Camera Camera, Vec3 origin, float MoveSpeed = 1f)
        {
            MoveCamera.SetPointToPointMoveCamera(ref Camera, origin, MoveSpeed);
        }

        /// <summary>
        /// Moves the object's vec3 to the destination,moveSpeed represents speed.
        /// </summary>
        public static void Move(ref MatrixFrame objectWorldFrame, Vec3 origin, float MoveSpeed = 1f)
        {
            // MovePrefab uses this overload for its position step; because origin and rotation
            // move in separate calls, each can have its own speed.
            MoveCamera.SetPointToPointMoveCamera(ref objectWorldFrame, origin, MoveSpeed);
        }

        /// <summary>
        /// Moves the object's mat3 to the destination,moveSpeed represents speed.
        /// </summary>
        public static void Move(ref MatrixFrame objectWorldFrame, Mat3 rotation, float MoveSpeed = 1f)
        {
            MoveCamera.SetPointToPointMoveCamera(ref objectWorldFrame, rotation, MoveSpeed);
        }
    }
}
