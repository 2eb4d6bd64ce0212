using UnityEngine;

/// <summary>
/// Later entries pick up numbering from 17, so an unnumbered insert before 21 collides with
/// CC_CHANGE_CurrSCENE.
/// </summary>
public enum LocalMessageType
{
    NULL = 0,
    /// <summary>
    /// 刷新语言
    /// </summary>
    CC_REFRESH_LANGUAGE = 1,

    /// <summary>
    /// 打开游戏开始界面
    /// </summary>
    CC_OPEN_GAMESTART = 2,
    /// <summary>
    /// 游戏开始
    /// </summary>
    CC_GAMESTART = 3,
    /// <summary>
    /// 刷新分数
    /// </summary>
    CC_REFRESH_SCORE = 4,
    /// <summary>
    /// 打开结算界面
    /// </summary>
    CC_OPEN_REPORT = 5,
    /// <summary>
    /// 刷新音乐状态
    /// </summary>
    CC_REFRESH_MUSIC = 6,
    /// <summary>
    /// 刷新声音状态
    /// </summary>
    CC_REFRESH_SOUND = 7,
    /// <summary>
    /// 返回游戏开始界面
    /// </summary>
    CC_RETURN_GAMESTART = 8,
    /// <summary>
    /// 暂停游戏
    /// </summary>
    CC_PAUSE_GAME = 9,
    /// <summary>
    /// 继续游戏
    /// </summary>
    CC_CONTINUE_GAME = 10,
    /// <summary>
    /// 打开加载界面
    /// </summary>
    CC_OPEN_LOAINGVIEW = 11,
    /// <summary>
    /// 刷新游戏加载进度
    /// </summary>
    CC_REFRESH_LOADING_PROCESS = 12,
    /// <summary>
    /// 选择关卡
    /// </summary>
    CC_SELECTLEVEL = 13,
    /// <summary>
    /// 游戏销毁
    /// </summary>
    CC_DESTORY = 14,
    /// <summary>
    /// 场景切换结束
    /// </summary>
    CC_CHANGE_SCENE = 15,
    /// <summary>
    /// 刷新钥匙
    /// </summary>
    CC_REFRESH_Key= 16,
    /// <summary>
    /// 钻石变化
    /// </summary>
    CC_REFRESH_DIAMOND= 17,

    /// <summary>
    /// Implicit values continue from 17: CC_Game_Start is 18 and CC_Game_End is 19.
    /// </summary>
    CC_Game_Start,
    CC_Game_End,

    /// <summary>
    /// Takes 20, so the explicit 21 below follows without a gap or clash.
    /// </summary>
    CC_Refresh_LevelPROCESS,

    /// <summary>
    /// 进入场景
    /// </summary>
    CC_CHANGE_CurrSCENE = 21,
    /// <summary>
    /// CC_TriggerCollectPos is 22 and CC_TriggerKeyPos is 23.
    /// </summary>
    CC_TriggerCollectPos,
    CC_TriggerKeyPos
}
