/*
 * Assigns numeric event identifiers in blocks: ball movement from 1 to 4, tutorial events from
 * 2000, and a later block that restarts at 2020 after ChangeAnimation takes 3000.
 */
using UnityEngine;

public enum EventNameList
{
    eEventNone = 0,
    eBallMoveLeft,
    eBallMoveRight,
    eBallJumpRight,
    eBallJumpLeft,
    #region 教程事件
    StartTransfer = 2000,
    EndTransfer,

    BeginAutoMove,
    EndAutoMove,

    ChangeCameraFollowType,
    CameraPathFollow,

    SwtichGameState,
    SwtichBallState,
    RefreshBallDir,

    LongPress,
    LongPressMove,

    /// <summary>
    /// The explicit 2012 leaves 2011 unassigned, and ExportMidiTable ends this run at 2019.
    /// </summary>
    StartJump = 2012,
    StartTrigger,
    ColliderObject,
    TriggerFly,
    TriggerJump,
    JumpPos,
    JumpDownPos,
    ExportMidiTable,

    #endregion

    ChangeAnimation=3000,
    /// <summary>
    /// Setting 2020 here continues right after 2019, so GuideHandle is 2021 and CameraMainStart is
    /// 2034.
    /// </summary>
    PlaySceneAnim = 2020,
    GuideHandle,
    GetKey,
    UseKey,
    OverElement,
    PathProgress,
    GetCollect,
    TriggerDangerTip,
    Refresh_LevelProcess,
    ResetScoreNull,
    ResetSceneAnim,
    CameraForceMoveOpen,
    CameraForceMoveClose,
    UIKeyPosition,
    CameraMainStart
}
