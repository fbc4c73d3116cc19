/*
 * Camera rotation and movement choices; numbering starts at 1, so an unset enum value of 0 matches
 * no member.
 */
namespace ZenneLin.Utils
{
    public enum CameraRotateEnum
    {
        VERTICALAXIS = 1,
        LONGITUDINALAXIS = 2,
        GYRATION = 3,
        LOWERRIGHTUPPERLEFT = 4,
        LOWERLEFTUPPERRIGHT = 5
    }

    public enum CameraMoveEnum
    {
        ELEVATE = 1,
        STRAFE = 2,
        ADVANCE = 3
    }
}
