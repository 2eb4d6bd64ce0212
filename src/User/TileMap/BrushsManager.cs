/*
 * Holds brush catalogues as static tables, one per kind of placeable object: tiles, enemies,
 * midground pieces, trigger boxes and sound objects. Each table maps an integer brush id to a
 * BrushData that pairs that id with a resource path string and a component Type. The static
 * initializers build the tables once. GetBrushDataByTypeAddBrushID resolves a TileObjectType and
 * id pair by first picking a table through GetBrushDatasByType and then looking the id up. Ids
 * repeat across tables, so an id only means something together with its object type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace User.TileMap
{
    /// <summary>
    /// Every table is a public, static, mutable Dictionary shared by all callers. Keys must be
    /// unique within a table: the collection initializer calls Add, so a repeated key would throw
    /// while the static fields are initialized, and the whole class would become unusable. Each
    /// entry writes the key and the first BrushData argument separately, and they match in every
    /// entry here; lookups go by the key, so a new entry should keep the two equal. Keys have gaps,
    /// such as tile ids 6 and 7, and need not be in order.
    /// </summary>
    public class BrushsManager
    {
        //瓦片地图对象的种类

        public static Dictionary<int, BrushData> m_tileBrushs = new Dictionary<int, BrushData>()
        {
            //blue
            { 1,new BrushData(1, "Brush/Level1/Tile/Tile_Normal", typeof(NormalTile)) }, //普通，正常
            { 2,new BrushData(2, "Brush/Level1/Tile/Tile_TurnDirectionLeft", typeof(Tile_TurnDirection)) }, //转向
            { 3,new BrushData(3, "Brush/Level1/Tile/Tile_TurnDirectionRight", typeof(Tile_TurnDirection)) }, //转向
            { 4,new BrushData(4, "Brush/Level1/Tile/Tile_TurnDirectionFront", typeof(Tile_TurnDirection)) }, //转向
            //green
            { 5,new BrushData(5, "Brush/Level1/Tile/Tile_Grass", typeof(NormalTile)) }, //普通，草丛
            { 8,new BrushData(8, "Brush/Level1/Tile/Tile_NormalJump", typeof(Tile_NormalJump)) }, //普通，正常，可跳
            { 9,new BrushData(9, "Brush/Level1/Tile/Tile_MoveLeft", typeof(Tile_MoveAllDir)) }, //场景，移动，左
            { 10,new BrushData(10, "Brush/Level1/Tile/Tile_CycleMoveLeft", typeof(Tile_CycleLR)) }, //场景，循环移动，左-右
            { 11,new BrushData(11, "Brush/Level1/Tile/Tile_TuenDirectionBack", typeof(Tile_TurnDirection)) }, //转向
            { 12,new BrushData(12, "Brush/Level1/Tile/Tile_TurnDirectionUp", typeof(Tile_TurnDirection)) }, //转向
            { 13,new BrushData(13, "Brush/Level1/Tile/Tile_TurnDirectionDown", typeof(Tile_TurnDirection)) }, //转向
            { 14,new BrushData(14, "Brush/Level1/Tile/Tile_MoveUp", typeof(Tile_MoveAllDir)) }, //场景，移动，上
            { 15,new BrushData(15, "Brush/Level1/Tile/Tile_MoveDown", typeof(Tile_MoveAllDir)) }, //场景，移动，下
            { 16,new BrushData(16, "Brush/Level1/Tile/Tile_MoveRight", typeof(Tile_MoveAllDir)) }, //场景，移动，右
            { 17,new BrushData(17, "Brush/Level1/Tile/Tile_MoveForward", typeof(Tile_MoveAllDir)) }, //场景，移动，前
            { 18,new BrushData(18, "Brush/Level1/Tile/Tile_MoveBackward", typeof(Tile_MoveAllDir)) }, //场景，移动，后
            { 20,new BrushData(20, "Brush/Level1/Tile/Tile_MoveDown20", typeof(Tile_MoveAllDir)) }, //场景，移动，下，20度
            { 21,new BrushData(21, "Brush/Level1/Tile/Tile_MoveDown21", typeof(Tile_MoveAllDir)) }, //场景，移动，下，21度
            { 22,new BrushData(22, "Brush/Level1/Tile/Tile_MoveDown22", typeof(Tile_MoveAllDir)) }, //场景，移动，下，22度
            { 23,new BrushData(23, "Brush/Level1/Tile/Tile_MoveDown23", typeof(Tile_MoveAllDir)) }, //场景，移动，下，23度
            { 24,new BrushData(24, "Brush/Level1/Tile/Tile_MoveDown24", typeof(Tile_MoveAllDir)) }, //场景，移动，下，24度
            { 25,new BrushData(25, "Brush/Level1/Tile/Tile_MoveDown25", typeof(Tile_MoveAllDir)) }, //场景，移动，下，25度
            { 26,new BrushData(26, "Brush/Level1/Tile/Tile_MoveDown26", typeof(Tile_MoveAllDir)) }, //场景，移动，下，26度
            { 27,new BrushData(27, "Brush/Level1/Tile/Tile_MoveDown27", typeof(Tile_MoveAllDir)) }, //场景，移动，下，27度
            { 28,new BrushData(28, "Brush/Level1/Tile/Tile_MoveDown28", typeof(Tile_MoveAllDir)) }, //场景，移动，下，28度

            { 41,new BrushData(41, "Brush/Level1/Tile/Tile_MoveLeft41", typeof(Tile_MoveAllDir)) }, //场景，移动，左，调度41度
            { 42,new BrushData(42, "Brush/Level1/Tile/Tile_MoveLeft42", typeof(Tile_MoveAllDir)) }, //场景，移动，左，调度42度
            { 43,new BrushData(43, "Brush/Level1/Tile/Tile_MoveLeft43", typeof(Tile_MoveAllDir)) }, //场景，移动，左，调度43度
            { 44,new BrushData(44, "Brush/Level1/Tile/Tile_MoveLeft44", typeof(Tile_MoveAllDir)) }, //场景，移动，左，调度44度        

            { 61,new BrushData(61, "Brush/Level1/Tile/Tile_MoveRight61", typeof(Tile_MoveAllDir)) }, //场景，移动，右，检查点，61度
            { 62,new BrushData(62, "Brush/Level1/Tile/Tile_MoveRight62", typeof(Tile_MoveAllDir)) }, //场景，移动，右，调度62度
            { 63,new BrushData(63, "Brush/Level1/Tile/Tile_MoveDown_Stone", typeof(Tile_MoveAllDir)) }, //场景，移动，右，投掷石头

            { 64,new BrushData(64, "Brush/Level1/Tile/Tile_JumpToPoint", typeof(Tile_MoveAllDir)) }, //场景，移动到目标点（关卡地图最后）
            { 100,new BrushData(100, "Brush/Level1/Tile/Tile_MoveDirByDistance", typeof(Tile_MoveAllDirByDistance)) }, //场景，移动，右

             { 151, new BrushData(151, "Brush/Level1/Tile/Tile_MoveDirByDistance1-1", typeof(Tile_MoveAllDirByDistance)) }, //气关卡：场景，气移动，左，调度0度
            { 152, new BrushData(152, "Brush/Level1/Tile/Tile_MoveDirByDistance1-2", typeof(Tile_MoveAllDirByDistance))}, //气关卡：场景，气移动，左，检查点，61度
            { 153, new BrushData(153, "Brush/Level1/Tile/Tile_MoveDirByDistance1-3", typeof(Tile_MoveAllDirByDistance))}, //气关卡：场景，气移动，左，调度62度
             { 154, new BrushData(154, "Brush/Level1/Tile/Tile_MoveDirByDistance1-4", typeof(Tile_MoveAllDirByDistance)) },//气关卡：场景，气移动，下，调度41度
            { 155, new BrushData(155, "Brush/Level1/Tile/Tile_MoveDirByDistance2-1", typeof(Tile_MoveAllDirByDistance)) }, //气关卡：场景，气移动，左，检查点，61度
            { 156, new BrushData(156, "Brush/Level1/Tile/Tile_MoveDirByDistance2-2", typeof(Tile_MoveAllDirByDistance))}, //气关卡：场景，气移动，左，调度62度
            { 157, new BrushData(157, "Brush/Level1/Tile/Tile_MoveDirByDistance2-3", typeof(Tile_MoveAllDirByDistance))}, //气关卡：场景，气移动，左，调度62度
            { 158, new BrushData(158, "Brush/Level1/Tile/Tile_MoveDirByDistance2-4", typeof(Tile_MoveAllDirByDistance))},
            { 159, new BrushData(159, "Brush/Level1/Tile/Tile_MoveDirByDistance2-5", typeof(Tile_MoveAllDirByDistance))}, //气关卡：场景，气移动，左，调度62度
            { 160, new BrushData(160, "Brush/Level1/Tile/Tile_MoveDirByDistance2-6", typeof(Tile_MoveAllDirByDistance))}, //气关卡：场景，气移动，左，调度62度
            { 161, new BrushData(161, "Brush/Level1/Tile/Tile_MoveDirByDistance2-7", typeof(Tile_MoveAllDirByDistance)) }, //气关卡：场景，气移动，下，调度41度
            { 162, new BrushData(162, "Brush/Level1/Tile/Tile_MoveDirByDistance1-5", typeof(Tile_MoveAllDirByDistance)) }
        };

       

        //敌人对象的种类
        public static Dictionary<int, BrushData> m_enemyBrushs = new Dictionary<int, BrushData>()
        {
            { 1,new BrushData(1, "Brush/Level1/Enemy/Enemy_Normal", typeof(NormalEnemy))}, //场景，敌人
            { 7,new BrushData(7, "Brush/Level1/Enemy/Enemy_Chomper", typeof(Enemy_Anim))}, //场景，敌人
            { 2,new BrushData(2, "Brush/Level1/Enemy/Enemy_DropRock", typeof(Enemy_DropRock))}, //场景，敌人，下落-岩石
            { 30,new BrushData(30, "Brush/Level1/Enemy/Enemy_DropRock30", typeof(Enemy_DropRock))}, //芦苇: group:2    关卡：13
            { 31,new BrushData(31, "Brush/Level1/Enemy/Enemy_DropRock31", typeof(Enemy_DropRock))}, //trigger: group 3 关卡：16
            { 32,new BrushData(32, "Brush/Level1/Enemy/Enemy_DropRock32", typeof(Enemy_DropRock))}, //石块
            { 33,new BrushData(33, "Brush/Level1/Enemy/Enemy_DropRock33", typeof(Enemy_DropRock))}, //石块
            { 34,new BrushData(34, "Brush/Level1/Enemy/Enemy_DropRock34", typeof(Enemy_DropRock))}, //落石
            { 35,new BrushData(35, "Brush/Level1/Enemy/Enemy_DropRock35", typeof(Enemy_DropRock))}, //落石
            { 36,new BrushData(36, "Brush/Level1/Enemy/Enemy_DropRock36", typeof(Enemy_DropRock))}, //落石
            { 37,new BrushData(37, "Brush/Level1/Enemy/Enemy_DropRock37", typeof(Enemy_DropRock))}, //落石
            { 38,new BrushData(38, "Brush/Level1/Enemy/Enemy_DropRock38", typeof(Enemy_DropRock))}, //落石
            { 39,new BrushData(39, "Brush/Level1/Enemy/Enemy_DropRock39", typeof(Enemy_DropRock))}, //落石
            { 40,new BrushData(40, "Brush/Level1/Enemy/Enemy_DropRock40", typeof(Enemy_DropRock))}, //落石
            { 41,new BrushData(41, "Brush/Level1/Enemy/Enemy_DropRock41", typeof(Enemy_DropRock))}, //落石
            { 51,new BrushData(51, "Brush/Level1/Enemy/Enemy_DropRock51", typeof(Enemy_DropRock))}, //烟
            { 52,new BrushData(52, "Brush/Level1/Enemy/Enemy_MoveDirByDistance", typeof(Enemy_MoveAllDirByDistance))}, //场景，敌人 石头陷阱区域，随距离
            { 1001,new BrushData(1001, "Brush/Level1/Enemy/Enemy_DropRock1001", typeof(Enemy_DropRock))}, //芦苇: group:2    关卡：31
            { 1002,new BrushData(1002, "Brush/Level1/Enemy/Enemy_MoveDirByDistance1002", typeof(Enemy_MoveAllDirByDistance))}, //场景，敌人, BUG修复关卡-魔法雨
            { 1003,new BrushData(1003, "Brush/Level1/Enemy/Enemy_MoveDirByDistance1003", typeof(Enemy_MoveAllDirByDistance))}, //场景，敌人, BUG修复关卡-魔法雨
            //气---------------
            { 101,new BrushData(101, "Brush/Level1/Enemy/Enemy_MoveDirByDistance2-1", typeof(Enemy_MoveAllDirByDistance))}, //场景，敌人 石头陷阱区域，随距离
            { 102,new BrushData(102, "Brush/Level1/Enemy/Enemy_MoveDirByDistance2-2", typeof(Enemy_MoveAllDirByDistance))}, //场景，敌人 石头陷阱区域，随距离
            { 103,new BrushData(103, "Brush/Level1/Enemy/Enemy_MoveDirByDistance2-3", typeof(Enemy_MoveAllDirByDistance))}, //场景，敌人 石头陷阱区域，随距离
            { 104,new BrushData(104, "Brush/Level1/Enemy/Enemy_MoveDirByDistance2-4", typeof(Enemy_MoveAllDirByDistance))}, //场景，敌人 石头陷阱区域，随距离

        };



        //中景对象的种类
        public static Dictionary<int, BrushData> m_midgroundBrushs = new Dictionary<int, BrushData>()
        {
            { 1,new BrushData(1, "Brush/Level1/Midground/Mid_Normal", typeof(NormalEnemy))}, //场景，敌人

        };

        //触发区域对象的种类
        public static Dictionary<int, BrushData> m_triggerBoxBrushs = new Dictionary<int, BrushData>()
        {
        {  1,new BrushData(1, "Brush/Level1/TriggerBox/PathTrigger_LV1_A1_Right", typeof(PathTrigger))}, //触发区域，自动寻路：右
        {  26,new BrushData(26, "Brush/Level1/TriggerBox/PathTrigger_LV1_A1_Right1", typeof(PathTrigger))}, //触发区域，自动寻路：右
        { 2,new BrushData(2, "Brush/Level1/TriggerBox/CameraFollow_Pos", typeof(CameraFollow_Pos))}, //触发区域，相机跟随，固定相机位置
        { 3,new BrushData(3, "Brush/Level1/TriggerBox/CameraFollow_Rotation", typeof(CameraFollow_Rotation))}, //触发区域，相机跟随，固定相机位置及朝向
        { 4,new BrushData(4, "Brush/Level1/TriggerBox/CameraFollow_Path(1_2)", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道
        { 5,new BrushData(5, "Brush/Level1/TriggerBox/PathTrigger_MoveCurve", typeof(TriggerMoveRadian))}, //触发区域，移动轨迹：曲线
        { 6,new BrushData(6, "Brush/Level1/TriggerBox/PathTrigger_GlowWorm", typeof(PathTrigger_Glowworm))}, //触发区域，自动寻路：萤火虫
        { 7,new BrushData(7, "Brush/Level1/TriggerBox/PathTrigger_Fly", typeof(TriggerFly))}, //触发区域，自动寻路：自动飞行
        { 8,new BrushData(8, "Brush/Level1/TriggerBox/PathTrigger_RootPath", typeof(PathTrigger_LongPress))}, //触发区域，长按有触发
        { 9,new BrushData(9, "Brush/Level1/TriggerBox/TriggerAutoJump", typeof(TriggerJump))}, //触发区域，起跳
        { 10,new BrushData(10, "Brush/Level1/TriggerBox/Trigger_FallingBlock", typeof(TriggerFallingBlock))}, //触发区域，下落方块
        {  11,new BrushData(11, "Brush/Level1/TriggerBox/TriggerAutoJump", typeof(TriggerJump))}, //触发区域，自动跳跃
        {  12,new BrushData(12, "Brush/Level1/TriggerBox/TriggerAutoJump 1", typeof(TriggerJump))}, //触发区域，自动跳跃
        {  13,new BrushData(13, "Brush/Level1/TriggerBox/CameraFollow_Path1-1", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 1-1
        {  14,new BrushData(14, "Brush/Level1/TriggerBox/CameraFollow_Path1-2", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 1-2
        {  15,new BrushData(15, "Brush/Level1/TriggerBox/CameraFollow_Path1-3", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 1-3
        {  16,new BrushData(16, "Brush/Level1/TriggerBox/CameraFollow_Path1-3-1", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 1-3-1
        {  17,new BrushData(17, "Brush/Level1/TriggerBox/CameraFollow_Path1-4", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 1-4
        {  18,new BrushData(18, "Brush/Level1/TriggerBox/CameraFollow_Path2-1", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 2-1
        {  19,new BrushData(19, "Brush/Level1/TriggerBox/CameraFollow_Path2-2", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 2-2
        {  20,new BrushData(20, "Brush/Level1/TriggerBox/CameraFollow_Path3-1", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 3-1
         {  22,new BrushData(22, "Brush/Level1/TriggerBox/Trigger_FallingBlock2-3", typeof(TriggerFallingBlock))}, //触发区域，下落方块 2-3
         {  23,new BrushData(23, "Brush/Level1/TriggerBox/Trigger_FallingBlock1-1", typeof(TriggerFallingBlock))}, //触发区域，下落方块 1-1
         {  24,new BrushData(24, "Brush/Level1/TriggerBox/Trigger_FallingBlock1-2", typeof(TriggerFallingBlock))}, //触发区域，下落方块 1-2
          {  25,new BrushData(25, "Brush/Level1/TriggerBox/Trigger_FallingBlock2-1", typeof(TriggerFallingBlock))}, //触发区域，下落方块 2-1
        {  27,new BrushData(27, "Brush/Level1/TriggerBox/PathTrigger_LV1_A1_Right_Fly", typeof(PathTriggerFly))}, //触发区域，自动寻路：右
         {  28,new BrushData(28, "Brush/Level1/TriggerBox/Trigger_MoveDirByTrigger", typeof(Trigger_MoveAllDirByTrigger))}, //触发区域，通知触发改变方向
            {  29,new BrushData(29, "Brush/Level1/TriggerBox/DangerTipTrigger", typeof(DangerTipTrigger))}, //危险提示触发区

        #region 魔法雨：气
        {  51,new BrushData(51, "Brush/Level1/TriggerBox/CameraFollow_PathQi1-1", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 1-1
        {  52,new BrushData(52, "Brush/Level1/TriggerBox/CameraFollow_PathQi1-2", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 1-2
        {  53,new BrushData(53, "Brush/Level1/TriggerBox/CameraFollow_PathQi1-3", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 1-3
        {  54,new BrushData(54, "Brush/Level1/TriggerBox/CameraFollow_PathQi1-4", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 1-4
        {  55,new BrushData(55, "Brush/Level1/TriggerBox/CameraFollow_PathQi1-5", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 1-5
        {  56,new BrushData(56, "Brush/Level1/TriggerBox/CameraFollow_PathQi2-1", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 2-1
        {  57,new BrushData(57, "Brush/Level1/TriggerBox/CameraFollow_PathQi2-2", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 2-2
        {  58,new BrushData(58, "Brush/Level1/TriggerBox/CameraFollow_PathQi2-3", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 2-3
        {  59,new BrushData(59, "Brush/Level1/TriggerBox/CameraFollow_PathQi3-1", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 3-1
        {  60,new BrushData(60, "Brush/Level1/TriggerBox/Trigger_FallingBlockQi1-1", typeof(TriggerFallingBlock))}, //触发区域，下落方块 1-1
        {  61,new BrushData(61, "Brush/Level1/TriggerBox/Trigger_FallingBlockQi2-1", typeof(TriggerFallingBlock))}, //触发区域，下落方块 2-1
        {  62,new BrushData(62, "Brush/Level1/TriggerBox/Trigger_FallingBlockQi2-2", typeof(TriggerFallingBlock))}, //触发区域，下落方块 2-2
        {  63,new BrushData(63, "Brush/Level1/TriggerBox/Trigger_FallingBlockQi2-3", typeof(TriggerFallingBlock))}, //触发区域，下落方块 2-3

    #endregion

        {  64,new BrushData(64, "Brush/Level1/TriggerBox/Trigger_Scene1Anim", typeof(Trigger_Scene1Anim))}, //触发区域，巨大文字
        //研究所 关卡二
        {  65,new BrushData(65, "Brush/Level1/TriggerBox/TriggerKey", typeof(TriggerKey))}, //巨大文字
        {  66,new BrushData(66, "Brush/Level1/TriggerBox/TriggerDoor", typeof(TriggerDoor))}, //巨大文字
        {  67,new BrushData(67, "Brush/Level1/TriggerBox/TriggerProgress", typeof(TriggerProgress))},
        {  68,new BrushData(68, "Brush/Level1/TriggerBox/TriggerCollect", typeof(TriggerCollect))},
        {  69,new BrushData(69, "Brush/Level1/TriggerBox/TriggerMoveCamera", typeof(TriggerMoveCamera))},
        {  70,new BrushData(70, "Brush/Level1/TriggerBox/GuideSlowTrigger", typeof(GuideSlowTrigger))},

        #region 研究所 关卡二，气
        {  101,new BrushData(101, "Brush/Level1/TriggerBox/TriggerKeyQi2-1", typeof(TriggerKey))}, //巨大文字触发区 气关卡 2-1
        {  102,new BrushData(102, "Brush/Level1/TriggerBox/TriggerDoorQi2-1", typeof(TriggerDoor))}, //巨大文字解放区 气关卡 2-1
        {  103,new BrushData(103, "Brush/Level1/TriggerBox/TriggerDoorQi3-1", typeof(TriggerDoor))}, //巨大文字解放区 气关卡 3-1
        {  104,new BrushData(104, "Brush/Level1/TriggerBox/TriggerKeyQi3-1", typeof(TriggerKey))}, //巨大文字触发区 气关卡 3-1

        {  105,new BrushData(105, "Brush/Level1/TriggerBox/TriggerKeyQi4-1", typeof(TriggerKey))}, //巨大文字触发区 气关卡 4-1
        {  106,new BrushData(106, "Brush/Level1/TriggerBox/TriggerDoorQi4-1", typeof(TriggerDoor))}, //巨大文字解放区 气关卡 4-1
        {  71,new BrushData(71, "Brush/Level1/TriggerBox/Trigger_FallingBlockQi2-4", typeof(TriggerFallingBlock))}, //触发区域，下落方块 2-4
        {  72,new BrushData(72, "Brush/Level1/TriggerBox/Trigger_FallingBlockQi2-5", typeof(TriggerFallingBlock))}, //触发区域，下落方块 2-5
        {  1001,new BrushData(1001, "Brush/Level1/TriggerBox/Trigger_Scene2Anim", typeof(Trigger_Scene1Anim))}, //触发区域，动画：巨人向下打击
        {  1002,new BrushData(1002, "Brush/Level1/TriggerBox/CameraFollow_Path1002", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 4-1
        {  1003,new BrushData(1003, "Brush/Level1/TriggerBox/CameraFollow_Path1003", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 4-1
         { 91,new BrushData(91, "Brush/Level1/TriggerBox/CameraFollow_PathQi2-5", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 4-1
            {  1004,new BrushData(1004, "Brush/Level1/TriggerBox/CameraFollow_Path1004", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 5-1
            {  1005,new BrushData(1005, "Brush/Level1/TriggerBox/PathTrigger_Flylv2", typeof(TriggerFly))}, //触发区域，自动寻路：自动飞行 
            {  1100, new BrushData(1100, "Brush/Level1/TriggerBox/PassTrigger", typeof(PassTrigger))},
            {  1101, new BrushData(1101, "Brush/Level1/TriggerBox/GuideTrigger", typeof(GuideTrigger))},



        #endregion
            //拉普拉斯 关卡四
        {  1006,new BrushData(1006, "Brush/Level1/TriggerBox/CameraFollow_Path1006", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 6-1   
        {  1007,new BrushData(1007, "Brush/Level1/TriggerBox/CameraFollow_Path1007", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 7-1   
        {  1008,new BrushData(1008, "Brush/Level1/TriggerBox/CameraFollow_Path1008", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 8-1   
        {  1009,new BrushData(1009, "Brush/Level1/TriggerBox/CameraFollow_Path1009", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 9-1    
        {  1010,new BrushData(1010, "Brush/Level1/TriggerBox/CameraFollow_Path1010", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 10-1   
        {  1011,new BrushData(1011, "Brush/Level1/TriggerBox/CameraFollow_Path1011", typeof(CameraFollow_Path))}, //触发区域，相机跟随，固定轨道上下 11-1  
        };

        //声音对象的种类
        public static Dictionary<int, BrushData> m_midiBrushs = new Dictionary<int, BrushData>()
        {
            { 1,new BrushData(1, "Brush/Level1/Midi/Midi_Base", typeof(BaseMidi))}, //场景，声音

        };



        /// <summary>
        /// Chooses the catalogue for a TileObjectType and returns that very dictionary, not a copy,
        /// so anything a caller adds or removes changes the shared table. Only the Tile, Enemy,
        /// Midground and Midi cases are mapped; m_triggerBoxBrushs cannot be reached through this
        /// method and must be read from the field itself.
        /// </summary>
        public static Dictionary<int, BrushData> GetBrushDatasByType(TileObjectType tileType)
        {
            // Starts as a fresh empty dictionary, so the method never returns null; this instance
            // is kept only when no case matches.
            Dictionary<int, BrushData> temp = new Dictionary<int, BrushData>();
            // The switch only picks a reference; no entries are copied.
            switch (tileType)
            {
                // The tile table is the largest catalogue, with ids from 1 up to 162 and gaps
                // between them.
                case TileObjectType.Tile:
                    temp = m_tileBrushs;
                    break;
                // The enemy table's ids overlap the tile table's; for example, 1 and 41 occur in
                // both with different paths and types.
                case TileObjectType.Enemy:
                    temp = m_enemyBrushs;
                    break;
                // The midground table holds only id 1.
                case TileObjectType.Midground:
                    temp = m_midgroundBrushs;
                    break;
                // The sound table holds only id 1, the Midi_Base path paired with BaseMidi.
                case TileObjectType.Midi:
                    temp = m_midiBrushs;
                    break;
                // Any other TileObjectType falls through here, and the caller gets an empty table,
                // so every lookup on it misses.
                default:
                    break;
            }
            return temp;
        }

        /// <summary>
        /// Looks up one brush by object type and id. It returns null when the id is not in the
        /// chosen table or the type has no table. For example, (Tile, 8) gives the entry whose path
        /// ends in Tile_NormalJump, and (Enemy, 7) gives the Enemy_Chomper entry with Enemy_Anim.
        /// (Tile, 6) gives null because the tile table has no key 6, and a type that reaches the
        /// default branch gives null for every id. Callers must handle the null.
        /// </summary>
        public static BrushData GetBrushDataByTypeAddBrushID(TileObjectType tileType, int id)
        {           
            // Never null, since GetBrushDatasByType falls back to an empty dictionary.
            Dictionary<int, BrushData> temp = GetBrushDatasByType(tileType);
            // ContainsKey followed by the indexer does two lookups; the check keeps the indexer
            // from throwing KeyNotFoundException on a missing id.
            if (temp.ContainsKey(id))
                return temp[id];
            // Null stands for both a missing id and an unmapped type; the result alone cannot tell
            // the two apart.
            return null;
        }

         


    }

    /// <summary>
    /// Plain record for one brush: its id, a resource path and the component Type tied to it. All
    /// three fields are public and writable, and the tables hand the same instances to every
    /// caller, so changing a field on a returned BrushData changes the catalogue entry.
    /// </summary>
    [Serializable]
    public class BrushData
    {
        /// <summary>
        /// Copy of the dictionary key this entry is stored under; nothing in this class checks that
        /// the two agree.
        /// </summary>
        public int m_id;
        /// <summary>
        /// Path string exactly as written in the tables, with forward slashes and no file
        /// extension; this class only stores it.
        /// </summary>
        public string m_resourcesPath;

        /// <summary>
        /// Component type paired with the brush; several brushes share one type and differ only in
        /// path, such as the six tile entries using Tile_TurnDirection.
        /// </summary>
        public Type m_typeClass;

        /// <summary>
        /// Stores the arguments as given without validation, so a null path or type is accepted
        /// here.
        /// </summary>
        public BrushData(int id, string resourcesPath, Type typeClass)
        {
            m_id = id;

            m_resourcesPath = resourcesPath;

            m_typeClass = typeClass;
        }
        /// <summary>
        /// Formats the fields as BrushData(id,path,type), with the type written by Type.ToString,
        /// which gives its full name including any namespace.
        /// </summary>
        public override string ToString()
        {
            // A null m_typeClass makes this line throw NullReferenceException, while a null path
            // prints as an empty string.
            return "BrushData(" + m_id + "," + m_resourcesPath + "," + m_typeClass.ToString() + ")";
        }
    }
}
