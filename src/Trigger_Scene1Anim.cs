using System;
using UnityEngine;

/// <summary>
/// A scene animation (the giant text, the giant's blow): its "ani" child's Animator plays animName
/// when the ball enters, or when a door sends PlaySceneAnim with this trigger's mountName; the
/// level reset (ResetSceneAnim) puts it back to "idle".
/// </summary>
public class Trigger_Scene1Anim : BaseTriggerBox
{
    [Serializable]
    public struct SceneAnimData
    {
        public string mountName;
        public string animName;
    }

    public SceneAnimData data;

    public override void Initialize()
    {
        base.Initialize();
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.PlaySceneAnim, PlaySceneAnim);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.ResetSceneAnim, ResetSceneAnim);
    }

    public override void Reset()
    {
        base.Reset();
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.PlaySceneAnim, PlaySceneAnim);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.ResetSceneAnim, ResetSceneAnim);
    }

    public override void TriggerEnter(Ball ball)
    {
        Play(AnimName);
    }

    string AnimName
    {
        get { return string.IsNullOrEmpty(data.animName) ? "play" : data.animName; }
    }

    void PlaySceneAnim(object mountName)
    {
        if (!string.IsNullOrEmpty(data.mountName) && data.mountName == mountName as string)
        {
            Play(AnimName);
        }
    }

    void ResetSceneAnim(object obj)
    {
        Play("idle");
    }

    void Play(string state)
    {
        Transform ani = transform.Find("ani");
        Animator animator = ani ? ani.GetComponent<Animator>() : GetComponentInChildren<Animator>();
        if (animator)
        {
            animator.Play(state);
        }
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<SceneAnimData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }
}
