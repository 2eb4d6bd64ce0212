/*
 * Carries a flying object on the ball between two colliders. Touching colliders are broadcast on
 * TriggerFly, and the box that owns a collider shows PathPreafab. For its "Trigger" child, that
 * box reparents the child to the ball and disables its collider; for "Endcollider", it detaches
 * that child again.
 */
using UnityEngine;

public class TriggerFly : BaseTriggerBox
{
    public GameObject PathPreafab;
    private GameObject obj;

    public override void Initialize()
    {
        base.Initialize();
        PathPreafab.SetActive(false);
        // Shared TriggerFly event: each TriggerFly instance takes only its own colliders.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.TriggerFly, TriggerAction);
    }

    void OnDestroy()
    {
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.TriggerFly, TriggerAction);
    }

    public override void TriggerEnter(Collider collider)
    {
        base.TriggerEnter(collider);
        if (collider)
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.TriggerFly, collider);
        }
    }

    void TriggerAction(object data)
    {
        // A payload that is not a Collider passes this check and still shows the path.
        if (data is Collider entered && entered.transform.parent != transform)
        {
            return;
        }
        // Shown for any payload of this box, including colliders that match neither name.
        PathPreafab.SetActive(true);
        Collider collider = data as Collider;
        if (collider && (collider.name == "Trigger"))
        {
            collider.transform.parent = Ball.theBall.transform;
            obj = collider.transform.gameObject;
            // With its collider off, the carried Trigger cannot raise another contact.
            obj.GetComponent<Collider>().enabled = false;
        }
        else if(collider && collider.name == "Endcollider")
        {
            obj.transform.parent = null;
        }
    }
}
