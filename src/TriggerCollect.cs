/*
 * Collects a coin on entry: the box announces COLLECTCOIN with its screen position, sends
 * GetCollect, replays the model's scale tween, spawns the pickup effect and hides itself after
 * disTime seconds.
 */
using UnityEngine;
using System.Collections;

public class TriggerCollect : BaseTriggerBox
{
    private TweenScale tweenScale;

    [Tooltip("销毁时间")]
    public float disTime = 0f;

    public override void Initialize()
    {
        base.Initialize();

    }

    void Awake()
    {
        if(tweenScale == null)
        {
            // Needs a "model" child with a TweenScale; the tween stays disabled until a pickup
            // replays it.
            tweenScale = this.transform.FindChild("model").GetComponent<TweenScale>();
            tweenScale.enabled = false;
        }
    }

    public override void TriggerEnter(Ball ball)
    {
        base.TriggerEnter(ball);

        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)GameEvent.COLLECTCOIN, Camera.main.WorldToScreenPoint(transform.position)));

        EventDispatcher.Instance.InvokeTrigger(EventNameList.GetCollect,null);
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
        StartCoroutine(YieldDestroy());

        PoolManager.instance.effectPool.DoSpawn("Effect_GetCollect", this.transform.position, this.transform.rotation, null);
    }

    IEnumerator YieldDestroy()
    {      
        yield return new WaitForSeconds(disTime);
        this.gameObject.SetActive(false);
    }
}
