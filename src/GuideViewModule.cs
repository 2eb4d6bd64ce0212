/*
 * Tutorial overlay. Opening restarts the scale and color tweens on the circle and the hand, and
 * tapping the hand raises the GuideHandle trigger and then closes this view. It subscribes to
 * ChangeLanguage, but HandleEvent acts on no event id.
 */
using UnityEngine;

public class GuideViewModule : EventObserver ,Module,ViewModule
{
	private GameObject m_gameObject;
	private GameObject HandleSprite;
	private TweenScale tweenClick;
	private TweenScale tweenHand;
	private TweenColor tweenColor;
	
	public GuideViewModule()
    {
    }
    public GameObject OnCreate()
    {
		m_gameObject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/GuideUI")) as GameObject;
		var t_dic = ViewTools.collectAllGameObjects(m_gameObject);
		HandleSprite = t_dic["HandleSprite"];
		tweenClick = t_dic["picQuan"].GetComponent<TweenScale>();
		tweenHand = t_dic["HandleSprite"].GetComponent<TweenScale>();
		tweenColor = t_dic["picQuan"].GetComponent<TweenColor>();
        UIEventListener.Get(HandleSprite).onClick = HandleSpriteOnClick;
		return m_gameObject;
	}

	public string GetName()
	{
		return ViewNames.GUIDE_VIEW;
	}

	public void OnOpen()
	{
		// Calling ResetToBeginning before Play makes each opening replay from the start instead of
		// resuming where the last one stopped.
		tweenClick.ResetToBeginning();
		tweenClick.Play(true);
		
		tweenHand.ResetToBeginning();
		tweenHand.Play(true);

		tweenColor.ResetToBeginning();
		tweenColor.Play(true);
	}

	public void OnClose()
	{
	}

	void HandleSpriteOnClick(object obj)
	{
		// The trigger is raised with no payload, before the view closes.
		EventDispatcher.Instance.InvokeTrigger(EventNameList.GuideHandle,null);
		Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.GUIDE_VIEW);
	}

	public void SubscribeEvents(EventSystem eventSystem)
	{
		eventSystem.SubscribeEvent((int)EventNames.ChangeLanguage,this);
	}
	
	public void HandleEvent(EventObject eventObject)
	{
		if(m_gameObject == null)
		{
			return;
		}
		
		switch(eventObject.m_eventId)
		{
		default:
			break;
		}
	}
}
