/*
 * Builds the in-game HUD and animates its star and key models in response to events. OnCreate
 * binds two scale tweens and one position tween for each star of the current level, and binds
 * three key models. Position events store a world point converted from a screen point.
 * RefreshDiamond and RefreshKey later start their fly-in tweens from those stored points, so a
 * position event has to arrive before the refresh it belongs to. listTempStar records which scale
 * tween each star played last, and OnOpen clears it while hiding all stars and keys.
 */
using UnityEngine;
using System.Collections.Generic;
using LocalModels.Bean;

public class GamePlayingViewModule : EventObserver, Module, ViewModule
{
	private GameObject m_gameobject;
	/// <summary>
	/// Indexes into each TweenScale[] from GetComponents. That array follows component order on the
	/// object, so the prefab must list the grow tween first and the shrink tween second.
	/// </summary>
	private int tweenScaleOpen;
	private int tweenScaleClose = 1;
	private Transform preKey;
	private UIGrid gridKey;
	private List<GameObject> listObjKey = new List<GameObject>();
	private List<TweenScale[]> tweenScaleStar = new List<TweenScale[]>();
	private List<TweenPosition> tweenPosStar = new List<TweenPosition>();
	private List<TweenPosition> tweenPosKey = new List<TweenPosition>();
	private Vector3 posTriggerCollect;
	private Vector3 posTriggerKey;
	Dictionary<int,List<TweenScale[]>> dicTweenScaleKey = new Dictionary<int, List<TweenScale[]>>();
	private List<TweenScale[]> listTweenScaleKey = new List<TweenScale[]>();
	private List<TweenScale> listTempStar = new List<TweenScale>();
	private List<TweenScale> listTempKey = new List<TweenScale>();
	private List<Trigger_KeyData> listTempKeyData = new List<Trigger_KeyData>();

	public GamePlayingViewModule()
	{
	}

	public GameObject OnCreate()
	{      
		m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/GamePlayingUI")) as GameObject;
		Dictionary<string,GameObject> t_dic = ViewTools.collectAllGameObjects(m_gameobject);

		SelectLevelDataModule t_module = SelectLevelManager.GetSelectLevelDataModule;
		// The prefab needs objects named modelStar0 up to modelStar(LevelStar-1). A missing name
		// makes the dictionary lookup throw.
		for (int i = 0; i < t_module.GetLevelDataByCurId().LevelStar; i++)
		{
			TweenScale[] tweens = t_dic[string.Format("modelStar{0}",i)].GetComponents<TweenScale>();
			tweenScaleStar.Add(tweens);
			//绑定到开始缩小动画结束事件方法
			tweenScaleStar[i][tweenScaleClose].onFinished.Add(new EventDelegate(delegate() {
				OnTweenScaleStarFinish(tweens[tweenScaleClose]);
			}));

			TweenPosition t_PosStar = t_dic[string.Format("modelStar{0}",i)].GetComponent<TweenPosition>();
			tweenPosStar.Add(t_PosStar);			
		}
		// Slot k holds the key whose iKeyId is k+1, which matches the iKeyId-1 lookups in
		// EventRefreshKey, so key ids must be 1 to 3.
		for (int i = 0; i < 3; i++)
		{
			listObjKey.Add(t_dic[string.Format("3DUIModelKey10{0}",i+1)]);
			tweenPosKey.Add(t_dic[string.Format("3DUIModelKey10{0}",i+1)].GetComponent<TweenPosition>());
		}
		gridKey = t_dic["GroupKey"].GetComponent<UIGrid>();
		preKey = Resources.Load(string.Format("{0}{1}","Prefab/UI/","3DUIModelKey"),typeof(Transform)) as Transform;
		return m_gameobject;

	}

	//星星缩小动画播放结束执行方法
	void OnTweenScaleStarFinish(TweenScale tween)
	{
		if (listTempStar.Contains(tween))
			tween.gameObject.SetActive(false);
	}
	//钥匙缩小动画播放结束执行方法
	void OnTweenScaleKeyFinish(TweenScale tween)
	{		
		// EventRefreshKey adds a new finish handler on every shrink, so clearing here stops
		// handlers from piling up. The grid then closes the gap left by the hidden key.
		tween.gameObject.SetActive(false);
		tween.onFinished.Clear();	
		gridKey.repositionNow = true;
	}

	public void HandleEvent(EventObject eventObject)
	{
		if(m_gameobject == null)
		{
			return;
		}

		switch(eventObject.m_eventId)
		{
		case (int)EventNames.RefreshDiamond:
			EventRefreshDiamond(eventObject.m_eventObject);
			break;
		case (int)EventNames.RefreshKeyEvent:
			EventRefreshKey(eventObject.m_eventObject);
			break;
	    case (int)EventNames.TriggerCollectPosEvent:
			EventTriggerCollectPos(eventObject.m_eventObject);
			break;
		case (int)EventNames.TriggerKeyPosEvent:
			EventTriggerKeyPos(eventObject.m_eventObject);
			break;
		default:
			break;
		}
	}

	//收集钻石捕获Trigger点
	void EventTriggerCollectPos(object obj)
	{
		posTriggerCollect = GameLauncher._gameLancher.UI3DCamera.ScreenToWorldPoint((Vector3)obj);
	}
	//收集钥匙捕获Trigger点
	void EventTriggerKeyPos(object obj)
	{
		posTriggerKey = GameLauncher._gameLancher.UI3DCamera.ScreenToWorldPoint((Vector3)obj);
	}
	//钻石收集动画处理
	void EventRefreshDiamond(object obj)
	{
		// The payload is the number of stars collected. With three stars, a value of 2 grows stars
		// 0 and 1 if they are not already shown, and shrinks star 2 only if it was shown. A later
		// value of 1 then shrinks star 1.
		int index = (int)obj;

		//满星收集
		for (int i = 0; i < tweenScaleStar.Count; i++)
		{
			if (i < index)
			{
				// A star that is already shown is skipped, so repeating the same count does not
				// replay its animation.
				if (!listTempStar.Contains(tweenScaleStar[i][tweenScaleOpen]))
				{
					listTempStar.Add(tweenScaleStar[i][tweenScaleOpen]);
					//缩放动画播放
					tweenScaleStar[i][tweenScaleOpen].gameObject.SetActive(true);
					tweenScaleStar[i][tweenScaleOpen].ResetToBeginning();
					tweenScaleStar[i][tweenScaleOpen].Play(true);
					// Dropping the shrink tween lets the star shrink again later, and it keeps a
					// pending shrink finish from hiding the star.
					if (listTempStar.Contains(tweenScaleStar[i][tweenScaleClose]))
						listTempStar.Remove(tweenScaleStar[i][tweenScaleClose]);
					//获取动画播放到的那个像素位置
					tweenPosStar[i].transform.position = posTriggerCollect;
					tweenPosStar[i].from = tweenPosStar[i].transform.localPosition;
					//位置动画播放
					tweenPosStar[i].ResetToBeginning();
					tweenPosStar[i].Play(true);
				}
			}
			else
			{
				if (!listTempStar.Contains(tweenScaleStar[i][tweenScaleClose])
					&& listTempStar.Contains(tweenScaleStar[i][tweenScaleOpen]))
				{
					listTempStar.Add(tweenScaleStar[i][tweenScaleClose]);
					//缩放动画播放
					tweenScaleStar[i][tweenScaleClose].gameObject.SetActive(true);
					tweenScaleStar[i][tweenScaleClose].ResetToBeginning();
					tweenScaleStar[i][tweenScaleClose].Play(true);
					// Removing the grow tween marks the star as not shown, so a later higher count
					// grows it again.
					if (listTempStar.Contains(tweenScaleStar[i][tweenScaleOpen]))
						listTempStar.Remove(tweenScaleStar[i][tweenScaleOpen]);
				}
				
			}
		}
	}
	//钥匙收集动画处理
	void EventRefreshKey(object obj)
	{
		//获取到钥匙数据KeyModuleData
		KeyModuleData t_keyModData = (KeyModuleData)obj;
		List<Trigger_KeyData> listData = t_keyModData.listData;
		Trigger_KeyData mData = t_keyModData.currData;
		//通过钥匙数据获取到那一把钥匙
		TweenScale[] _tween = listObjKey[mData.iKeyId-1].GetComponents<TweenScale>();

	    TweenPosition t_tweenPos = null;
		//没激活的时候激活钥匙
		if (!listObjKey[mData.iKeyId-1].gameObject.activeSelf)
		{
			listObjKey[mData.iKeyId-1].SetActive(true);

			_tween[tweenScaleOpen].ResetToBeginning();
			_tween[tweenScaleOpen].Play(true);

			t_tweenPos = tweenPosKey[mData.iKeyId-1];
		}
		//激活播放动画
		else
		{

			Vector3 t_uiPos = GameLauncher._gameLancher.UI3DCamera.WorldToScreenPoint(_tween[tweenScaleClose].transform.position);
			EventDispatcher.Instance.InvokeTrigger(EventNameList.UIKeyPosition,new Vector3(t_uiPos.x,t_uiPos.y,t_uiPos.z));

			_tween[tweenScaleClose].ResetToBeginning();
			_tween[tweenScaleClose].Play(true);
			//添加钥匙缩小动画播放结束回调
			_tween[tweenScaleClose].onFinished.Add(new EventDelegate(delegate() {
				OnTweenScaleKeyFinish(_tween[tweenScaleClose]);
			}));
		}
	 
		if (t_tweenPos != null)
		{
			// The target x moves one grid cell left for each extra key. With cellWidth 80 and
			// three entries in listData, to becomes (-160, 0, 0).
			t_tweenPos.to = new Vector3(gridKey.cellWidth * - 1 * (listData.Count-1),0,0);
			t_tweenPos.transform.position = posTriggerKey;
			t_tweenPos.from = t_tweenPos.transform.localPosition;
			t_tweenPos.ResetToBeginning();
			t_tweenPos.Play(true);
		}
	}

	void InstanceKey(Trigger_KeyData mData,List<Trigger_KeyData> listData)
	{

	}
		
	public string GetName()
	{
		return ViewNames.GAMEPLAYING_VIEW;
	}

	public void OnClose()
	{
			
	}

	public void OnOpen()
	{
		// The grow and shrink tweens sit on the star's own object, so hiding the grow tween's
		// object hides the star.
		for (int i = 0; i < tweenScaleStar.Count; i++)
		{
			if (tweenScaleStar[i] != null)
			{
				if (tweenScaleStar[i][tweenScaleOpen].gameObject.activeSelf)
				{
					tweenScaleStar[i][tweenScaleOpen].gameObject.SetActive(false);
				}
			}
			
		}
		//隐藏钥匙
		for (int i = 0; i < listObjKey.Count; i++)
		{			
			listObjKey[i].SetActive(false);
		}
		// 清空动画集合
		listTempStar.Clear();

	}
	
	public void SubscribeEvents(EventSystem eventSystem)
	{
		eventSystem.SubscribeEvent((int)EventNames.RefreshDiamond,this);
		eventSystem.SubscribeEvent((int)EventNames.RefreshKeyEvent,this);
		eventSystem.SubscribeEvent((int)EventNames.TriggerCollectPosEvent,this);
		eventSystem.SubscribeEvent((int)EventNames.TriggerKeyPosEvent,this);
	}
}
