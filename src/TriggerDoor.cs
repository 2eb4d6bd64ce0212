/*
 * Locked door that lets the ball through only when the key with a matching id has been collected.
 * GetKey events set haveKey, and UIKeyPosition events place the flying key model. Two contacts
 * drive the door. The first switches it from Warning to Into and, with the key, plays the key
 * flight, the animation and the effect. The second deactivates the door after disTime when the key
 * is held, or crashes the ball without it. Reset restores the keyless Warning state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerDoor : BaseTriggerBox
{
    [HideInInspector]public Trigger_KeyData dirDoorData;
    public Tile_TriggerDoor data;
    bool haveKey;
    Transform checkTrans;
    Transform keyTrans;
    [Tooltip("销毁时间")]
    public float disTime;
    Animator ani;
    private DoorTransferState transferState = DoorTransferState.Warning;
    public TriggerDoor()
    {
      
    }
    public override void Initialize()
    {
        base.Initialize();
    }
    /// <summary>
    /// Awake is the only place that registers these listeners, and OnDestroy removes them.
    /// </summary>
    void Awake()
    {
        RegisterEvent();
        // The "modelFly" key model stays hidden until an unlock shows it.
        keyTrans = transform.FindChild("modelFly");
        if (keyTrans)
        {
            keyTrans.gameObject.SetActive(false);
        }
    }
    public override void Reset()
    {
        base.Reset();
        // The door is new again: no key, and the first contact only warns.
        haveKey = false;
        transferState = DoorTransferState.Warning;
    }
    void OnDestroy()
    {
        CancelEvent();
    }
    public override void Read(string info)
    {
        data = JsonUtility.FromJson<Tile_TriggerDoor>(info);
        Transform checkTrans = transform.Find("check");
        Transform collisionTrans = transform.Find("collision");
        if (checkTrans)
        {
            checkTrans.position = data.checkPos;
        }
        if (collisionTrans)
        {
            collisionTrans.position=data.collisionPos;
        }
        if (keyTrans == null)
        {
            keyTrans = transform.FindChild("modelFly");
        }
        // iKeyId is copied into dirDoorData because GetKey compares against it and UseKey sends
        // it.
        keyTrans.position = data.keyPos;
        dirDoorData.iKeyId = data.iKeyId;
    }

    public override string Write()
    {
        Transform checkTrans=transform.Find("check");
        Transform collisionTrans=transform.Find("collision");
        if (checkTrans)
        {
            data.checkPos=checkTrans.position;
        }
        if (collisionTrans)
        {
            data.collisionPos=collisionTrans.position;
        }
        if (keyTrans == null)
        {
            keyTrans = transform.FindChild("modelFly");
        }
        data.keyPos=keyTrans.position;
        return JsonUtility.ToJson(data);
    }

    void RegisterEvent()
    {
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.GetKey, GetKey);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.UIKeyPosition, EventUIKeyPosition);
    }

    void CancelEvent()
    {
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.GetKey, GetKey);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.UIKeyPosition, EventUIKeyPosition);
    }
    void EventUIKeyPosition(object mPos)
    {
        // The payload is unboxed as a Vector3, so any other payload type throws
        // InvalidCastException.
        Vector3 pos = (Vector3)mPos;
        if (keyTrans)
        {
            TweenPosition tweenPosition = keyTrans.GetComponent<TweenPosition>();
            // The screen point becomes a world position, and the tween's start is reset to it, so
            // the key flies from there.
            tweenPosition.transform.position = Camera.main.ScreenToWorldPoint(pos);
            tweenPosition.from = tweenPosition.transform.localPosition;
        }
    }
    void GetKey(object dir)
    {
        // Only an event carrying this door's key id sets haveKey; nothing here clears it again,
        // only Reset does.
        if (((Trigger_KeyData)dir).iKeyId == dirDoorData.iKeyId)
        {
            haveKey = true;
        }
    }
    //小球在与大门打开的机关接触的时候首先打开大门的动画，然后小球进入大门
    public override void TriggerEnter(Ball ball)
    {
        base.TriggerEnter(ball);
        if(transferState == DoorTransferState.Warning)
        {
            // The state changes with or without the key, so a keyless ball's first contact is
            // harmless and its second is fatal.
            transferState = DoorTransferState.Into;
            if (haveKey)
            {
                EventDispatcher.Instance.InvokeTrigger(EventNameList.UseKey, dirDoorData);
                EventDispatcher.Instance.InvokeTrigger(EventNameList.PlaySceneAnim, data.mountName);
                if (keyTrans)
                {
                    TweenPosition tweenPosition = keyTrans.GetComponent<TweenPosition>();
                    tweenPosition.enabled = true;
                    tweenPosition.SetOnFinished(keyFlyAniFinish);
                    //位置移动结束时候钥匙动画开始
                    keyTrans.gameObject.SetActive(true);
                }
                //按钮的动画需要播放
                CancelInvoke("clearKeyAni");
                // The cancel above stops a pending clearKeyAni from cutting the key animation
                // short.
                Transform ani = transform.Find("ani");
                if (ani)
                {
                    Animator animator = ani.GetComponent<Animator>();
                    if (animator)
                    {
                        animator.Play("keyAni");
                    }
                }
                //开门特效播放  
                PoolManager.instance.effectPool.DoSpawn("Effect_Openthedoor", transform.position, transform.rotation, transform);
            }
        }
        else if(transferState == DoorTransferState.Into)
        {
            if (haveKey)
            {
                // Runs as a coroutine on this object, so the wait stops if the object is
                // deactivated first.
                StartCoroutine(YieldDestroy());
            }
            else
            {
                EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichBallState, BallState.CrashDie);
            }
        }
    }
    void keyFlyAniFinish()
    {
        // Cancelling before Invoke keeps only one clearKeyAni pending, 3 seconds after the last
        // tween finish.
        CancelInvoke("clearKeyAni");
        Invoke("clearKeyAni", 3);
    }
    public void clearKeyAni()
    {
        CancelInvoke("clearKeyAni");
        Transform ani = transform.Find("ani");
        if (ani)
        {
            Animator animator = ani.GetComponent<Animator>();
            if (animator)
            {
                animator.Play("idle");
            }
        }
    }
    //销毁关卡性质大门
    IEnumerator YieldDestroy()
    {
        yield return new WaitForSeconds(disTime);
        // The door is deactivated rather than destroyed, so OnDestroy does not run and the
        // listeners stay registered.
        gameObject.SetActive(false);
    }
}
