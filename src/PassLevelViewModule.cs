/*
 * Level-complete screen. OnCreate binds five buttons by their prefab names, and Return closes this
 * view and opens level select. OnOpen looks up the current level's table row and, for each of its
 * stars, hides the first child of the matching slot under Sprite_Star_list. HandleEvent and
 * SubscribeEvents are empty, so the screen reacts to no events.
 */
using UnityEngine;
using LocalModels.Bean;

public class PassLevelViewModule : EventObserver , Module , ViewModule,ILanguage 
{
	[Tooltip("通关界面 游戏对象")]
	private GameObject m_gameobject;
	[Tooltip("分享按钮 游戏对象")]
	private GameObject SharedButton;
	[Tooltip("返回按钮 游戏对象")]
	private GameObject ReturnButton;
	[Tooltip("下一关按钮 游戏对象")]
	private GameObject NextLevelButton;
	[Tooltip("关卡名称")]
	private UILabel LevelName;
	private UILabel LevelProgress;
	private GameObject LevelStarList;
	private GameObject RightSelectBtn;
	private GameObject LeftSelectBtn;

    public PassLevelViewModule()
    {
    }

    public string GetName()
    {
        return ViewNames.PASS_VIEW;
    }

    public void HandleEvent(EventObject eventObject)
    {
    }

    public void OnClose()
    {
    }


    public GameObject OnCreate()
    {
        m_gameobject = GameObject.Instantiate(ResourcesManager.Load<GameObject>("Prefab/UI/PassLevelViewUI")) as GameObject;
        var t_dic = ViewTools.collectAllGameObjects(m_gameobject);
		// Lookups use the prefab's object names, so Share_Btn and Sprite_Star_list must exist
		// under exactly those names.
		ReturnButton = t_dic["ReturnButton"];
		SharedButton = t_dic["Share_Btn"];
        NextLevelButton = t_dic["NextLevelButton"];
        RightSelectBtn = t_dic["RightSelectBtn"];
        LevelStarList = t_dic["Sprite_Star_list"];
        LeftSelectBtn = t_dic["LeftSelectBtn"];
        LevelProgress = t_dic["LevelProgress"].GetComponent<UILabel>();
        LevelName = t_dic["LevelName"].GetComponent<UILabel>();

		UIEventListener.Get (RightSelectBtn).onClick = RightSelectBtnClick;
		UIEventListener.Get (LeftSelectBtn).onClick = LeftSelectBtnClick;		
		UIEventListener.Get (SharedButton).onClick = SharedButtonClick;
		UIEventListener.Get (NextLevelButton).onClick = NextLevelButtonClick;
		UIEventListener.Get (ReturnButton).onClick = ReturnButtonClick;

        return m_gameobject;
    }
	
	private void LeftSelectBtnClick(GameObject go)
	{
	}
	
	private void RightSelectBtnClick(GameObject go)
	{
	 }
	//下一关
	private void NextLevelButtonClick(GameObject go)
	{
		int nextId = SelectLevelManager.GetSelectLevelDataModule.CurLevelId+1;
	}

	private void SharedButtonClick(GameObject go)
	{
	}

	//返回按钮点击
	private void ReturnButtonClick(GameObject go)
	{
		Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.PASS_VIEW);
        Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.SELECT_VIEW);
	}

	public void OnLanguageChange()
	{
	}

	public void OnOpen()
	{
		SelectLevelDataModule t_module = SelectLevelManager.GetSelectLevelDataModule;

		// Reads CurLevelId from the shared level data module, so the star count matches the
		// currently selected level.
		LevelConfig_Levels_levelTable levelTable = t_module.GetLevelTableById(t_module.CurLevelId);
		// Child i of Sprite_Star_list is star slot i. The list needs at least levelStar children,
		// each with a child of its own, or GetChild throws.
		for (int i = 0; i < levelTable.levelStar; i++)
			LevelStarList.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
		
	}

    public void SubscribeEvents(EventSystem eventSystem)
    {
    }
}
