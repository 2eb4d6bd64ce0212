/*
 * Runs the post-game result screen. On the main-game-over event it reads the current level's data
 * from SelectLevelDataModule and starts a coroutine that names the level, pops in the earned
 * stars, reveals the buttons, shows a best-progress or perfect badge and fills the progress bar.
 * OnCreate must run first: it instantiates the prefab, caches every label, tween and star, and
 * wires the logo tween callbacks, and HandleEvent ignores events until then. When level 1 is fully
 * cleared, a logo animation plays first and its chained tween callbacks start the same coroutine
 * afterwards. The three buttons close this view and hand over to the game, level-select or start
 * view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Description: 死亡界面模块
/// </summary>
public class DeathViewModule : EventObserver, Module, ViewModule, ILanguage
{
    #region 属性

    /// <summary>
    /// Description: 死亡界面游戏对象
    /// </summary>
    [Tooltip("死亡界面游戏对象")]
    private GameObject m_gameobject;

    GameObject LeftSelectBtn;
    [Tooltip("关卡名称")]
    UILabel LevelName;
    [Tooltip("关卡 进度")]
    UILabel LevelProgress;//进度
    GameObject SharedButton;//分享
    GameObject RestartdButton;//重试按钮
    TweenScale tweenPosLevelName;//关卡名称
    TweenPosition tweenPosLevelButton;//下一关，重试，分享按钮
    TweenPosition tweenPosBestProgress;//最佳进度
    TweenScale tweenScaleBestProgress;//最佳进度
    TweenPosition tweenPosPrefect;//Prefect
    /// <summary>
    /// Filled from every TweenScale on the picPrefect object. tweenIndexOne (default 0) and
    /// tweenIndexTwo (1) pick the first two, so that object must carry at least two TweenScale
    /// components.
    /// </summary>
    TweenScale[] tweenScalePrefect;//Prefect
    Transform groupPefectParticle;//粒子特效
    int tweenIndexOne;//普通光束动画下标
    [Tooltip("关卡进度条")]
    UISprite picProgress;//显示成绩的进度条
    [Tooltip("前往下一关的按钮")]
    GameObject btnNextlevel;
    /// <summary>
    /// Each list gets five entries added in OnCreate in matching index order, so star i in listStar
    /// pairs with scale tween i in listStarScale.
    /// </summary>
    List<TweenScale> listStarScale = new List<TweenScale>();
    List<TweenColor> listStarColor = new List<TweenColor>();
    int tweenIndexTwo = 1;
    UIGrid gridStar;//星星在Group下面的布局
    List<GameObject> listStar = new List<GameObject>();
    GameObject showViewObj;
    GameObject logoViewObj;

    /// <summary>
    /// 临时显示的流星，方便对其进行删除
    /// </summary>
    Transform objTempEffectParticle;

    #endregion 属性

    #region ViewModule 成员

    public string GetName()
    {
        return ViewNames.DEATH_VIEW;
    }
    /// <summary>
    /// Acts only on MAINGAMEOVER, and only after OnCreate has set m_gameobject.
    /// </summary>
    public void HandleEvent(EventObject eventObject)
    {
        if (m_gameobject == null)
        {
            return;
        }
        switch (eventObject.m_eventId)
        {
            case EventNames.MAINGAMEOVER:
                SelectLevelDataModule _mSelectLevelDataModule = Singleton<DataModuleManager>.GetSingleton().GetDataModule<SelectLevelDataModule>(DataNames.SelectLevelDataModule);
                SelectLevelData curLevelData = _mSelectLevelDataModule.GetLevelDataByCurId();
                // Level 1 with progress at or above 1 (fully cleared) detours through the logo
                // animation. AniCallBack starts YieldDeath later, so returning here keeps the
                // coroutine from running twice.
                if (curLevelData.levelTempProgress >= 1 && curLevelData.LevelID == 1)
                {
                    showLogoAni();
                    return;
                }
                // Every other result starts the result coroutine immediately under the DEATH_VIEW
                // coroutine type.
                CoroutineManager.CreateCoroutine(CoroutineManagerType.DEATH_VIEW, YieldDeath(curLevelData));
                break;
        }
    }
    /// <summary>
    /// Hides the result panel and puts the logo at zero height, y=200 and full opacity before
    /// replaying its position and scale tweens, so a repeat run starts from the same pose. When the
    /// position tween finishes, the callback set in OnCreate calls beginTweenAlpha.
    /// </summary>
    void showLogoAni()
    {
        if (showViewObj) showViewObj.SetActive(false);
        if (logoViewObj) logoViewObj.SetActive(true);
        logoViewObj.transform.localScale = new Vector3(1,0,1);
        logoViewObj.transform.localPosition = new Vector3(0,200,0);
        logoViewObj.GetComponent<UILabel>().color = new Color(1,1,1,1);
        TweenPosition tp = logoViewObj.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.Play();
        TweenScale ts = logoViewObj.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.Play();
    }
    /// <summary>
    /// Second step of the logo chain, called when the logo's TweenPosition finishes. When this
    /// TweenAlpha finishes, AniCallBack runs.
    /// </summary>
    void beginTweenAlpha()
    {
        TweenAlpha ta = logoViewObj.GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.Play();
    }
    /// <summary>
    /// Last step of the logo chain: swaps the result panel back in and starts YieldDeath with the
    /// current level data read again from the data module.
    /// </summary>
    void AniCallBack(){
        if (showViewObj) showViewObj.SetActive(true);
        if (logoViewObj) logoViewObj.SetActive(false);
        SelectLevelDataModule _mSelectLevelDataModule = Singleton<DataModuleManager>.GetSingleton().GetDataModule<SelectLevelDataModule>(DataNames.SelectLevelDataModule);
        SelectLevelData curLevelData = _mSelectLevelDataModule.GetLevelDataByCurId();
        CoroutineManager.CreateCoroutine(CoroutineManagerType.DEATH_VIEW, YieldDeath(curLevelData));
    }
    /// <summary>
    /// Description:进度条
    /// </summary>
    IEnumerator YieldDeath(SelectLevelData curLevelData)
    {

        #region 初始化状态
        // Level names are consecutive language IDs starting at 27: level 1 reads ID 27 and level 3
        // reads ID 29.
        LevelName.text = LanguageManager.GetInfoByID( 27 + curLevelData.LevelID - 1);
        tweenPosLevelName.ResetToBeginning();
        tweenPosLevelName.Play();

        // Every tween is rewound before anything is shown, so a second game over replays from the
        // first frame instead of the last.
        tweenPosLevelButton.ResetToBeginning();
        tweenPosBestProgress.ResetToBeginning();
        tweenScaleBestProgress.ResetToBeginning();
        tweenPosPrefect.ResetToBeginning();
        tweenScalePrefect[tweenIndexOne].ResetToBeginning();
        tweenScalePrefect[tweenIndexTwo].ResetToBeginning();

        // Hides all result widgets. The select button is switched back on right after, so it is
        // the only one visible during the intro.
        picProgress.gameObject.SetActive(false);
        tweenPosPrefect.gameObject.SetActive(false);
        LeftSelectBtn.gameObject.SetActive(false);
        btnNextlevel.SetActive(false);
        RestartdButton.SetActive(false);
        tweenPosBestProgress.gameObject.SetActive(false);

        LeftSelectBtn.gameObject.SetActive(true);

        LevelProgress.text = string.Format("0%");
        picProgress.fillAmount = 0;

        for (int i = 0, count = listStar.Count; i < listStar.Count; i++)
        {
            listStar[i].gameObject.SetActive(false);
        }
        // Indexes listStarScale, which holds five entries, by LevelStar, so a LevelStar above five
        // throws ArgumentOutOfRangeException.
        for (int i = 0; i < curLevelData.LevelStar; i++)
        {
            listStarScale[i].ResetToBeginning();
        }

        #endregion 初始化状态

        #region 逐颗显示星级

        picProgress.gameObject.SetActive(true);
        float _delay = 0;
        // Stars pop in one at a time. Star i shows only if it is within the five slots and below
        // levelTempStar, and the loop waits for each star's tween duration. With LevelStar 3 and
        // levelTempStar 2, stars 0 and 1 appear and slot 2 stays hidden.
        for (int i = 0; i < curLevelData.LevelStar; i++)
        {
            if (i < listStar.Count && i < curLevelData.levelTempStar)
            {
                listStar[i].gameObject.SetActive(true);
                listStarScale[i].ResetToBeginning();
                listStarScale[i].PlayForward();
                PoolManager.instance.effectPool.DoSpawn("Effect_UIDeathStar", listStar[i].transform.position, listStar[i].transform.rotation);
                yield return new WaitForSeconds(listStarScale[i].duration);
            }
        }
        #endregion 逐颗显示星级

        #region 显示最好成绩及“是否完美”
        tweenPosLevelButton.Play();

        // A cleared run (progress 1 or more) offers the next level; otherwise only retry is shown.
        btnNextlevel.SetActive(curLevelData.levelTempProgress >= 1);
        RestartdButton.SetActive(curLevelData.levelTempProgress < 1);

        bool isPefect = false;
        // Perfect means fully cleared with levelTempStar at least LevelStar: progress 1 with 3 of
        // 3 stars is perfect, while 2 of 3 is not.
        isPefect = curLevelData.levelTempProgress >= 1 && !(curLevelData.LevelStar > curLevelData.levelTempStar);
        if (isPefect)//完美
        {
            // Stored in objTempEffectParticle because it outlives the coroutine; OnClose returns
            // it to the pool.
            objTempEffectParticle = PoolManager.instance.effectPool.DoSpawn("Effect_PefectParticle", groupPefectParticle.position, groupPefectParticle.rotation);
        }

        // The best-progress badge shows only on a non-perfect run, so it never appears together
        // with the perfect badge. The coroutine waits for its slide before spawning the follow-up
        // effect.
        if (curLevelData.isBestProgress && !isPefect)//无“完美”且最好进度
        {
            tweenPosBestProgress.gameObject.SetActive(true);
            tweenPosBestProgress.Play();
            tweenScaleBestProgress.Play();
            yield return new WaitForSeconds(tweenPosBestProgress.duration);
            PoolManager.instance.effectPool.DoSpawn("Effect_Best_Action", tweenScaleBestProgress.transform.position, tweenScaleBestProgress.transform.rotation);
        }

        #endregion 显示最好成绩及“是否完美”
        #region 进度条
        float progress = 0;
        // Each step is proportional to the target, so the bar reaches it in about a third of a
        // second whatever its size. For a target of 0.6 at 60 fps the step is about 0.03, so the
        // fill takes about 20 frames. A target of 0 skips the loop and leaves the bar at 0%.
        while (progress < curLevelData.levelTempProgress)
        {
            progress += Time.deltaTime * curLevelData.levelTempProgress * 3;
            // Clamps the last step so the bar and text stop exactly at the target; a target of
            // 0.456 ends as 46%.
            if (progress > curLevelData.levelTempProgress)
            {
                progress = curLevelData.levelTempProgress;
            }
            picProgress.fillAmount = progress;

            LevelProgress.text = string.Format("{0}%", System.Math.Round(progress * 100, 0));
            // One progress effect is spawned on every frame while the bar moves.
            PoolManager.instance.effectPool.DoSpawn("Effect_UIProgress", picProgress.transform.position, picProgress.transform.rotation);
            yield return new WaitForEndOfFrame();    //协同程序
        }
        #endregion 进度条


        // The perfect badge comes after the bar finishes filling. Its follow-up effect spawns at
        // the best-progress badge's position.
        if (isPefect)
        {
            tweenPosPrefect.gameObject.SetActive(true);
            tweenPosPrefect.Play();
            tweenScalePrefect[tweenIndexOne].Play();
            tweenScalePrefect[tweenIndexTwo].Play();
            PoolManager.instance.effectPool.DoSpawn("Effect_UIPefect", tweenScalePrefect[tweenIndexOne].transform.position, tweenScalePrefect[tweenIndexOne].transform.rotation);
            yield return new WaitForSeconds(tweenScalePrefect[tweenIndexOne].duration);
            PoolManager.instance.effectPool.DoSpawn("Effect_Pefect_Action", tweenScaleBestProgress.transform.position, tweenScaleBestProgress.transform.rotation);
        }

    }
    public void OnClose()
    {
        // Only the perfect particle is tracked. It goes back to the pool and the field is cleared,
        // so a later close does not despawn it again.
        if (objTempEffectParticle != null)
        {
            PoolManager.instance.effectPool.Despwan(objTempEffectParticle);
            objTempEffectParticle = null;
        }
    }

    public GameObject OnCreate()
    {
        // Every name lookup below uses the dictionary indexer, so a prefab missing any named child
        // throws KeyNotFoundException here.
        m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/DeathViewUI")) as GameObject;
        Dictionary<string, GameObject> tempDictionary = ViewTools.collectAllGameObjects(m_gameobject);
        LeftSelectBtn = tempDictionary["LeftSelectBtn"];
        UIEventListener.Get(LeftSelectBtn).onClick = LeftSelectBtnClick;

        LevelName = tempDictionary["LevelName"].GetComponent<UILabel>();
        LevelProgress = tempDictionary["LevelProgress"].GetComponent<UILabel>();
        RestartdButton = tempDictionary["Restart"];
        btnNextlevel = tempDictionary["NextLevel"];
        gridStar = tempDictionary["Sprite_Star_list"].GetComponent<UIGrid>();

        tweenPosLevelName = tempDictionary["LevelName"].GetComponent<TweenScale>();
        tweenPosLevelButton = tempDictionary["Tween_Button"].GetComponent<TweenPosition>();
        tweenPosBestProgress = tempDictionary["picBestpicBestProgress"].GetComponent<TweenPosition>();
        tweenScaleBestProgress = tempDictionary["picBestpicBestProgress"].GetComponent<TweenScale>();
        tweenPosPrefect = tempDictionary["picPrefect"].GetComponent<TweenPosition>();
        tweenScalePrefect = tempDictionary["picPrefect"].GetComponents<TweenScale>();
        picProgress = tempDictionary["picProgress"].GetComponent<UISprite>();

        showViewObj = tempDictionary["ShowView"];
        logoViewObj = tempDictionary["LogoView"];
        // Wires the logo chain: the end of the position tween calls beginTweenAlpha, and the end
        // of the alpha tween calls AniCallBack. showLogoAni only plays the tweens and relies on
        // these hooks.
        TweenAlpha ta = logoViewObj.GetComponent<TweenAlpha>();
        ta.SetOnFinished(AniCallBack);
        TweenPosition tp = logoViewObj.GetComponent<TweenPosition>();
        tp.SetOnFinished(beginTweenAlpha);

        UIEventListener.Get(RestartdButton).onClick = RestartdButtonClick;
        UIEventListener.Get(btnNextlevel).onClick = NextLevelButtonClick;
        groupPefectParticle = tempDictionary["Effect_PefectParticle"].transform;

        // Registers StarModel0 to StarModel4 together with their Star_Light0 to Star_Light4 scale
        // tweens, in matching order.
        for (int i = 0; i < 5; i++)
        {
            listStar.Add(tempDictionary[string.Format("StarModel{0}", i)]);
            listStarScale.Add(tempDictionary[string.Format("Star_Light{0}", i)].GetComponent<TweenScale>());
        }
        return m_gameobject;
    }

    /// <summary>
    /// Retry replaces this view with the in-game view and asks for a GAME_RESET state switch.
    /// </summary>
    void RestartdButtonClick(GameObject go)
    {
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.DEATH_VIEW);
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.TEST_VIEW);          // 打开游戏主界面
        EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichGameState, GameState.GAME_RESET);
    }
    /// <summary>
    /// Next level opens level select, has it move to the next level, and then destroys the game
    /// controller.
    /// </summary>
    void NextLevelButtonClick(GameObject go)
    {
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.DEATH_VIEW);
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.SELECT_VIEW);          // 打开选关界面
        Singleton<ViewModuleManager>.GetSingleton().GetViewModule<SelectLevelViewModule>(ViewNames.SELECT_VIEW).SelectNextLevel();
        GameController.m_gameControl.DestoryGameController();
    }
    void SharedButtonClick(GameObject go)
    {
    }
    /// <summary>
    /// Goes back to the start view and destroys the game controller, as the next-level path does.
    /// </summary>
    void LeftSelectBtnClick(GameObject go)
    {
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.DEATH_VIEW);
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.GAME_START_VIEW);          // 打开游戏主界面
        GameController.m_gameControl.DestoryGameController();
    }
    #endregion ViewModule 成员

    #region 语言变化

    public void OnLanguageChange()
    {
       
    }

    #endregion 语言变化


    #region 生命周期

    /// <summary>
    /// Closes the in-game view underneath and raises ResetScoreNull with no payload.
    /// </summary>
    public void OnOpen()
    {
        Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.TEST_VIEW);          // 关闭游戏界面
        EventDispatcher.Instance.InvokeTrigger(EventNameList.ResetScoreNull, null);

    }

    #endregion 生命周期

    #region EventListener

    public void SubscribeEvents(EventSystem eventSystem)
    {
        eventSystem.SubscribeEvent(EventNames.CHANGE_LANGUANGE, this);
        eventSystem.SubscribeEvent(EventNames.MAINGAMEOVER, this);
    }

    #endregion EventListener
}
