/*
 * Names used as Animator bool parameters and, for Stumble, as a state name; they are
 * case-sensitive and must match the Animator controller exactly.
 */
using UnityEngine;

public class CharacterAnimationName
{ 
    public const string RunAnim = "run";
    public const string OneJumpAnim = "oneJump";
    public const string TwoJumpAnim = "twoJump";
    public const string HangAnim = "hang";
    public const string CrashDieAnim = "crashDie";
    public const string DropDieAnim = "dropDie";
    public const string StumbleDie = "StumbleDie";
    public const string Stumble = "Stumble";
    public const string Idle = "idle";
    public const string Drop = "Drop";
    public const string SlowRun = "SlowRun"; 
}
