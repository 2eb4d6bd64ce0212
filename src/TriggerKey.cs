/*
 * Picks up a key on entry. The box announces COLLECTKEY with its screen position, sends keyData on
 * GetKey and replays the model's scale tween when there is one. It hides itself after disTime
 * seconds, reports the key id for levels 1 and 2, and spawns the key effect on the ball. keyData
 * is saved and loaded as JSON.
 */
using UnityEngine;
using System.Collections;

public class TriggerKey : BaseTriggerBox
{
    public Trigger_KeyData keyData;

    [Tooltip("销毁时间")]
    public float disTime = 0f;

    private TweenScale tweenScale;

    public override void Initialize()
    {
        base.Initialize();
    }

    void Awake()
    {
        if (tweenScale == null)
        {
            tweenScale = this.transform.FindChild("model").GetComponent<TweenScale>();
            // A model without a TweenScale is allowed here; the tween calls below are then
            // skipped.
            if(tweenScale != null)
            {
                tweenScale.enabled = false;
            }
            
        }
    }

    public override void Read(string info)
    {
        keyData = JsonUtility.FromJson<Trigger_KeyData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(keyData);
    }

    public override void TriggerEnter(Ball ball)
    {
        base.TriggerEnter(ball);

        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject((int)GameEvent.COLLECTKEY, Camera.main.WorldToScreenPoint(transform.position)));

        EventDispatcher.Instance.InvokeTrigger(EventNameList.GetKey, keyData);

        if (tweenScale != null)
        {
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }
        StartCoroutine(YieldDestroy());

        // Only level ids 1 and 2 are reported, as LEVEL0KEY and LEVEL1KEY; other levels send
        // nothing.
        switch(SelectLevelManager.GetSelectLevelDataModule.CurLevelId)
        {
            case 1:
                UmengUtils.m_builder.SendMessageByID(GAEventType.LEVEL0KEY, keyData.iKeyId.ToString());
                break;

            case 2:
                UmengUtils.m_builder.SendMessageByID(GAEventType.LEVEL1KEY, keyData.iKeyId.ToString());
                break;

            default:
                break;
        }

        PoolManager.instance.effectPool.DoSpawn("Effect_Getthekey", new Vector3(0f, -0.29431f, 0f), Quaternion.Euler(new Vector3(-90f, 0f, 0f)), ball.transform);
    }

    IEnumerator YieldDestroy()
    {
        yield return new WaitForSeconds(disTime);
        this.gameObject.SetActive(false);
    }
}
