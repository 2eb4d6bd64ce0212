/*
 * Holds shared string constants: resource folder prefixes, a key for 3D UI models, audio clip
 * names, a music name and effect pool names.
 */
using UnityEngine;

public class CommonDefine
{
    /// <summary>
    /// The path prefixes end in a slash so a file name can be appended directly.
    /// </summary>
    public const string ResourcesPath_Effect = "Pack/Effect/";
    public const string ResourcesPath_UI = "Prefab/UI/";

    public const string UI3DModelKey = "3DUIModelKey";
    
    public const string Audio_Getthekey = "Getthekey";
    public const string Audio_Openthedoor = "Openthedoor";
    /// <summary>
    /// DropDie and CrashDie share one value, so both deaths play the same clip.
    /// </summary>
    public const string Audio_DropDie = "down";
    public const string Audio_CrashDie = "down";
    public const string Audio_Error = "error";
    public const string Audio_Right = "right";
    /// <summary>
    /// These two audio names equal EffectPool_BestAction and EffectPool_PefectAction below, so the
    /// same key serves both the sound and the pooled effect.
    /// </summary>
    public const string Audio_BestAction = "Effect_Best_Action";
    public const string Audio_PefectAction = "Effect_Pefect_Action";

	public const string Music_SelectLevel ="SelectLevel";
	
    //音效对象池的变量
    public const string EffectPool_Getthekey = "Effect_Getthekey";
    public const string EffectPool_Openthedoor = "Effect_Openthedoor";
    public const string EffectPool_UIDeathStar = "Effect_UIDeathStar";
    public const string EffectPool_UIGetKey = "Effect_UIGetKey";
    public const string EffectPool_GetCollect = "Effect_GetCollect";
    public const string EffectPool_UICollect = "Effect_UICollect";
    public const string EffectPool_UIProgress = "Effect_UIProgress";
    public const string EffectPool_UIBest = "Effect_UIBest";
    public const string EffectPool_UIPefect = "Effect_UIPefect";

    public const string EffectPool_DiamondDrop = "Effect_DiamondDrop";//diamond掉落
    public const string EffectPool_BestAction = "Effect_Best_Action";  //action最佳得分的烟花效果
    public const string EffectPool_PefectAction = "Effect_Pefect_Action";//action完美无缺的烟花效果
    public const string EffectPool_PefectParticle = "Effect_PefectParticle";//完美无缺的圆柱消失的特效


    
    
}
