/*
 * Collects small enumerations for ball states, camera following, door and transfer stages,
 * directions, view layers, panel click handling, release channels and mutex modes.
 */
using UnityEngine;

public enum BallState
{
    /// <summary>
    /// NULL holds the default value 0, so an unset BallState reads as NULL.
    /// </summary>
    NULL,
    Pause,
    Move,
    JumpUp,
    JumpDown,
    Land,
    AutoMove,
    DropDie,
    CrashDie,
    Stumbledeath,
    Collect,
    SpeedJump,
    JumpToPoint,
    Drop,
    TriggerJump,
    TriggerJumpDown,
    Guide
}

public enum CameraFollowType
{
    // 相机位置跟随小球
    Camera_PosFollow,
    // 相机位置和旋转跟随小球
    Camera_PosRotFollow,
    Camera_PathFollow,
    Camera_None
}

public enum DoorTransferState
{
    NONE,
    Warning,
    Into
}

public enum TransferState
{
    NONE,
    StartAutoMove,
    END
}

public enum EnemyDirection
{ 
    Left,
    Right,
    Up,
    Down,
    Forward,
    Backward
}

public enum ViewLayer 
{
    VL_BOTTOM = 0,
    VL_NORMAL = 1,
}

/// <summary>
/// The values work as bit flags: 0x03 is 0x01 combined with 0x02, so passing the touch and closing
/// the view can each be tested with a bitwise AND.
/// </summary>
public enum PanelClickedOperation
{
    PCO_None = 0x00,
    PCO_PassTouchEvent = 0x01,
    PCO_CloseView = 0x02,
    PCO_CloseViewAndPassTouchEvent = 0x03,
}

public enum ChannelType
{
    AndroidTestA = 0,//测试
    AndroidGp = 1,//魔幻花园谷歌
    AndroidJP = 2,//魔幻花园日文
    AndroidIS = 3,//国际服  海外区
    IOS = 4,
}

public enum MutexType {
    NONE_MUTEX,
    MUTEX_ONE
}
