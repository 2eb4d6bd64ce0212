/*
 * Shows a danger tip between two child colliders, Startcollider and Endcollider, whose world
 * positions are saved and loaded as JSON. A collider touching this box is broadcast on
 * TriggerDangerTip, and TriggerAction in the box that owns it shows the "Trigger" child for
 * Startcollider and hides it for Endcollider. The tip starts hidden once Initialize has run.
 */
using UnityEngine;

public class DangerTipTrigger : BaseTriggerBox
{
    private GameObject triggerObj;

    [System.Serializable]
    public struct Tile_DangerTipData
    {
        [HideInInspector]
        public Vector3 endPos;
        [HideInInspector]
        public Vector3 beginPos;
    }

    public Tile_DangerTipData data;

    public override void Initialize()
    {
        base.Initialize();
        triggerObj = transform.Find("Trigger").gameObject;
        triggerObj.SetActive(false);

        // Every DangerTipTrigger listens to the shared TriggerDangerTip event and takes only its
        // own colliders.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.TriggerDangerTip, TriggerAction);
    }

    public override void Read(string info)
    {
        // The saved values are world positions, and a missing child is skipped, so its saved
        // position is not applied.
        data = JsonUtility.FromJson<Tile_DangerTipData>(info);
        Transform beginCollider = transform.Find("Startcollider");
        Transform endCollider = transform.Find("Endcollider");
        
        if (beginCollider)
        {
            beginCollider.position = data.beginPos;
        }
        if (endCollider)
        {
            endCollider.position = data.endPos;
        }
    }

    public override string Write()
    {
        // The current collider positions are copied into data first, so positions moved in the
        // scene are what gets saved; a missing child leaves its old value in data.
        Transform beginCollider = transform.Find("Startcollider");
        Transform endCollider = transform.Find("Endcollider");

        if (beginCollider)
        {
            data.beginPos = beginCollider.position;
        }
        if (endCollider)
        {
            data.endPos = endCollider.position;
        }

        return JsonUtility.ToJson(data);
    }

    public override void TriggerEnter(Ball ball)
    {
        
    }

    public override void TriggerEnter(Collider collider)
    {
        base.TriggerEnter(collider);
        if (collider)
        {
            // A null collider is not broadcast.
            EventDispatcher.Instance.InvokeTrigger(EventNameList.TriggerDangerTip, collider);
        }
    }

    public override void TriggerStay(Collider collider)
    {
        base.TriggerStay(collider);
        if (collider)
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.TriggerDangerTip, collider);
        }
    }

    void OnDestroy()
    {
        // Removing the listener keeps the dispatcher from calling TriggerAction on a destroyed
        // box.
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.TriggerDangerTip, TriggerAction);
    }

    void TriggerAction(object data)
    {
        Collider collider = data as Collider;
        // Another box's colliders, colliders with other names and a null payload change nothing.
        if (!collider || collider.transform.parent != transform)
        {
            return;
        }
        if (collider && collider.name == "Startcollider")
        {
            triggerObj.SetActive(true);
        }
        else if (collider && collider.name == "Endcollider")
        {
            triggerObj.SetActive(false);
        }
    }
}
