/*
 * Drives the start screen and the 3D level backdrop behind it. OnCreate sets up level data, then
 * loads the MainUI prefab and caches its buttons and alpha and position tweens. Pressing Play runs
 * those tweens, and when the view's alpha tween finishes the screen closes and an OPENSELECTVIEW
 * event is dispatched. The backdrop (a showcase model plus a scene prefab, with ambient and fog
 * settings) is built on the first open and rebuilt on level events, and m_showSceneId records
 * which level it shows. OnClose raises Reverseflag so the next open plays the button tweens back
 * in reverse.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Description: 游戏开始界面模块
/// </summary>
public class GameNewStartViewModule : EventObserver, Module, ViewModule, ILanguage
{
    #region 【UI元素】

    /// <summary>
    /// Description: 游戏开始界面游戏对象
    /// </summary>
    private GameObject m_gameobject;
    GameObject PlayStart;                                                                           // 开始按钮

    TweenAlpha tweenTitleMgr;
    TweenAlpha tweenViewMgr;
    TweenAlpha tweenPlayBtnMgr;
    TweenPosition tweenShopPos;
    TweenPosition tweenSettingPos;

    GameObject SettingButton;
    GameObject ShopButton;
    GameObject PlayStartBack;
    GameStartData m_data;
    /// <summary>
    /// Set by OnClose and cleared by the next OnOpen, which then plays the button tweens in
    /// reverse.
    /// </summary>
    bool Reverseflag = false;
    private GameObject game3dObj;

    private GameObject m_scene;
    /// <summary>
    /// Each scene prefab instance is added here when built and nothing is removed, so a non-empty
    /// list means a scene has been built at least once.
    /// </summary>
    List<GameObject> m_sceneList = new List<GameObject>();
    List<GameObject> m_showCase_list = new List<GameObject>();           // 存储展示模型 

    /// <summary>
    /// Starts at 1, so a CREATELEVEL event for level 1 arriving before anything is built returns
    /// without building.
    /// </summary>
    int m_showSceneId = 1;                                               // 已经创建出来的场景ID
    #endregion 【UI元素】

    #region 【ViewModule】

    public string GetName()
    {
        return ViewNames.GAME_START_VIEW;
    }

    // 创建UI界面
    public GameObject OnCreate()
    {
        // Level data is set up here, before the first OnOpen reads CurLevelId.
        SelectLevelManager.GetSelectLevelDataModule.InitLevelData();

        m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/MainUI")) as GameObject;          // 游戏开始界面
        Dictionary<string, GameObject> tempDictionary = ViewTools.collectAllGameObjects(m_gameobject);                       // 收集所有子空间
        PlayStart = tempDictionary["PlayStart"];
        ShopButton = tempDictionary["ShopButton"];
        SettingButton = tempDictionary["SettingButton"];
        PlayStartBack = tempDictionary["PlayStartBack"];

        // Settings is bound through an EventDelegate while Shop and Play use UIEventListener, so
        // their handlers differ in signature.
        ViewTools.subscribeButtonEvent(SettingButton, new EventDelegate(SettingButtonClick));

        UIEventListener.Get(ShopButton).onClick = ShopButtonClick;             // 监听商店按钮
        UIEventListener.Get(PlayStart).onClick = PlayStartClick;

        tweenPlayBtnMgr = tempDictionary["PlayStartBack"].GetComponent<TweenAlpha>();
        tweenTitleMgr = tempDictionary["TITLE"].GetComponent<TweenAlpha>();
        tweenViewMgr = m_gameobject.GetComponent<TweenAlpha>();
        tweenShopPos = ShopButton.GetComponent<TweenPosition>();
        tweenSettingPos = SettingButton.GetComponent<TweenPosition>();


        return m_gameobject;
    }
    #endregion

    #region 【UI事件】
    void ShopButtonClick(GameObject go)
    {
    }

    void SettingButtonClick()
    {
        ReportData reportData = new ReportData { bestScore = 10, score = 10, starNum = 5, isBest = false };
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.SETTING);
        // Passes m_data to the settings view; it stays null until SetData is called.
        Singleton<ViewModuleManager>.GetSingleton().GetViewModule<SettingViewModule>(ViewNames.SETTING).SetData(m_data);
    }

    /// <summary>
    /// Enabling the tweeners starts them. tweenViewMgr was rewound in OnOpen and is only enabled,
    /// not played forward; ChangeView runs when it finishes.
    /// </summary>
    void PlayStartClick(GameObject go)
    {
        tweenViewMgr.enabled = true;
        tweenPlayBtnMgr.enabled = true;
        tweenShopPos.enabled = true;
        tweenSettingPos.enabled = true;
        tweenShopPos.PlayForward();
        tweenSettingPos.PlayForward();
        tweenPlayBtnMgr.PlayForward();
        tweenViewMgr.AddOnFinished(ChangeView);
    }

    /// <summary>
    /// Disables the tweeners so they stop updating while the view is closed, then closes the start
    /// view and dispatches OPENSELECTVIEW with a null payload.
    /// </summary>
    void ChangeView()
    {
        tweenViewMgr.enabled = false;
        tweenPlayBtnMgr.enabled = false;
        tweenShopPos.enabled = false;
        tweenSettingPos.enabled = false;
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.GAME_START_VIEW);        // 关闭游戏开始界面
        Singleton<EventSystem>.GetSingleton().DispatchEvent(new EventObject(EventNames.OPENSELECTVIEW, null));
    }
    #endregion UI事件


    #region 【创建场景】

    /// <summary>
    /// 创建场景与相机
    /// </summary>
    /// <param name="isOnOpenCallBack">根据当前是否为首次打开进行相应操作</param>
    void CreateSceneAndCamera(bool isOnOpenCallBack, int curLevelId)
    {
        // CREATELEVEL with the level already shown keeps the existing scene.
        if (!isOnOpenCallBack && m_showSceneId == curLevelId)
        {
            return;
        }
        // The first build finds the list empty and skips the destroy.
        if (m_sceneList.Count > 0)
        {
            GameObject.Destroy(m_scene);
        }

        // The old showcase model is removed from the list and destroyed before a new one is made.
        if (game3dObj && m_showCase_list.Count > 0)
        {
            m_showCase_list.Remove(game3dObj);
            GameObject.Destroy(game3dObj);
        }
        SceneData _sceneData = GameDataModule.m_LevelDataDic[curLevelId];
        // The open path always builds, because the level check above applies only when
        // isOnOpenCallBack is false.
        if (isOnOpenCallBack)
        {
            game3dObj = GameObject.Instantiate(_sceneData.SenceMoudleObj) as GameObject;
            game3dObj.transform.position = Vector3.zero;
            game3dObj.transform.rotation = Quaternion.identity;
            m_scene = GameObject.Instantiate(ResourcesManager.Load<GameObject>(_sceneData.scenePathName)) as GameObject;
          
            m_sceneList.Add(m_scene);

            m_showCase_list.Add(game3dObj);
        }
        else
        {
            // Rebuilds only when the level differs from the one already shown.
            if (m_showSceneId != curLevelId)
            {
                GameObject.Destroy(m_scene);
                game3dObj = GameObject.Instantiate(_sceneData.SenceMoudleObj) as GameObject;
                game3dObj.transform.position = Vector3.zero;
                game3dObj.transform.rotation = Quaternion.identity;
                m_scene = GameObject.Instantiate(ResourcesManager.Load<GameObject>(_sceneData.scenePathName)) as GameObject;
                m_sceneList.Add(m_scene);
                m_showCase_list.Add(game3dObj);
            }

        }
        // Lighting is applied on every run that reaches this point: ambient from m_colorString,
        // fog colour from m_fogColorString, with m_vfogDistance.x as the fog start and .y as the
        // fog end.
        RenderSettings.ambientLight = ColorConventor.HexToColor(_sceneData.m_colorString);//设置场景环境色
        RenderSettings.fogColor = ColorConventor.HexToColor(_sceneData.m_fogColorString);//设置迷雾颜色
        RenderSettings.fogEndDistance = _sceneData.m_vfogDistance.y;//设置迷雾效果远近
        RenderSettings.fogStartDistance = _sceneData.m_vfogDistance.x;//设置迷雾效果远近

        // The next CREATELEVEL compares against this value: while level 3 is shown, CREATELEVEL 3
        // returns early and CREATELEVEL 4 rebuilds.
        m_showSceneId = curLevelId;
    }


    /// <summary>
    /// 创建场景与相机
    /// </summary>
    /// <param name="isOnOpenCallBack">根据当前是否为首次打开进行相应操作</param>
    void CreateCurrSceneAndCamera(bool isOnOpenCallBack, int curLevelId)
    {
        // Unlike CreateSceneAndCamera, this method has no level comparison, so both branches tear
        // down and rebuild even when curLevelId is already shown. It serves CREATELEVEL_NOTCHANGE.
        if (m_sceneList.Count > 0)
        {
            GameObject.Destroy(m_scene);
        }

        if (game3dObj && m_showCase_list.Count > 0)
        {
            m_showCase_list.Remove(game3dObj);
            GameObject.Destroy(game3dObj);
        }

        SceneData _sceneData = GameDataModule.m_LevelDataDic[curLevelId];
        if (isOnOpenCallBack)
        {
            game3dObj = GameObject.Instantiate(_sceneData.SenceMoudleObj) as GameObject;
            game3dObj.transform.position = Vector3.zero;
            game3dObj.transform.rotation = Quaternion.identity;
            Debug.Log(_sceneData.scenePathName);
            m_scene = GameObject.Instantiate(ResourcesManager.Load<GameObject>(_sceneData.scenePathName)) as GameObject;
            m_sceneList.Add(m_scene);

            m_showCase_list.Add(game3dObj);
        }
        else
        {
            GameObject.Destroy(m_scene);
            game3dObj = GameObject.Instantiate(_sceneData.SenceMoudleObj) as GameObject;
            game3dObj.transform.position = Vector3.zero;
            game3dObj.transform.rotation = Quaternion.identity;

            m_scene = GameObject.Instantiate(ResourcesManager.Load<GameObject>(_sceneData.scenePathName)) as GameObject;
            m_sceneList.Add(m_scene);
            m_showCase_list.Add(game3dObj);

        }
        RenderSettings.ambientLight = ColorConventor.HexToColor(_sceneData.m_colorString);//设置场景环境色
        RenderSettings.fogColor = ColorConventor.HexToColor(_sceneData.m_fogColorString);//设置迷雾颜色
        RenderSettings.fogEndDistance = _sceneData.m_vfogDistance.y;//设置迷雾效果远近
        RenderSettings.fogStartDistance = _sceneData.m_vfogDistance.x;//设置迷雾效果远近

        m_showSceneId = curLevelId;
    }

    #endregion 【创建场景】

    #region 生命周期

    /// <summary>
    /// Description: 当UI打开时调用，更新UI上的值及摄像机回归初始位置
    /// </summary>
    public void OnOpen()
    {

        // Builds the backdrop only when no showcase model exists. Unity's object bool test turns
        // false once a Destroy takes effect, so after event 14 the next open rebuilds here.
        if (!game3dObj)
        {
            CreateSceneAndCamera(true, SelectLevelManager.GetSelectLevelDataModule.CurLevelId);
        }

        // The view alpha tween is rewound but not played, which leaves it ready for PlayStartClick
        // to enable.
        tweenViewMgr.ResetToBeginning();
        tweenTitleMgr.ResetToBeginning();
        tweenTitleMgr.PlayForward();
        // After a close, the shop, settings and play button tweens that PlayStartClick pushed
        // forward are played in reverse to bring them back.
        if (Reverseflag)
        {
            Reverseflag = false;
            tweenShopPos.PlayReverse();
            tweenSettingPos.PlayReverse();
            tweenPlayBtnMgr.PlayReverse();
        }

        MusicController.PlayMusic("SelectLevel", true);
    }

    public void OnClose()
    {
        Reverseflag = true;
    }

    public void SetData(GameStartData data)
    {
        m_data = data;
    }

    #endregion 生命周期

    #region 侦听广播

    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent(EventNames.CHANGE_LANGUANGE, this);
        // Event id 14 is subscribed by raw number; its handler below destroys only the showcase
        // model.
        eventSystem.SubscribeEvent(14, this);
        eventSystem.SubscribeEvent(EventNames.CREATELEVEL, this);
        eventSystem.SubscribeEvent(EventNames.CREATELEVEL_NOTCHANGE, this);
       


    }
    /// <summary>
    /// UI界面打开时处理，更新UI显示
    /// </summary>
    /// <param name="eventObject"></param>
    public void HandleEvent(EventObject eventObject)
    {
        if (m_gameobject == null)
        {
            return;
        }
        switch (eventObject.m_eventId)
        {

            case EventNames.CHANGE_LANGUANGE:
                // The payload must be a boxed int, or this cast throws InvalidCastException.
                LanguageType _langaugeType = (LanguageType)(int)eventObject.m_eventObject;
                OnLanguageChange();
                break;
            case EventNames.CREATELEVEL:
                // CREATELEVEL rebuilds only when the level changes, while CREATELEVEL_NOTCHANGE
                // always rebuilds the given level. Both payloads are the level id as a boxed int.
                CreateSceneAndCamera(false, (int)eventObject.m_eventObject);
                break;
            case EventNames.CREATELEVEL_NOTCHANGE:
                CreateCurrSceneAndCamera(false, (int)eventObject.m_eventObject);
                break;
            case 14:
                // m_scene and m_showSceneId are left untouched, so the next OnOpen rebuilds both
                // the model and the scene for the current level.
                if (game3dObj && m_showCase_list.Count > 0)
                {
                    m_showCase_list.Remove(game3dObj);
                    GameObject.Destroy(game3dObj);
                }
                break;
           
            default:
                break;
        }
    }
    #endregion 侦听广播

    #region 语言变化

    public void OnLanguageChange()
    {
        SetHandleLabel();
    }

    private void SetHandleLabel()
    {
    }

    #endregion 语言变化
}
