/*
 * Runs one level's play. Awake builds the ball and camera from the current level's scene data and
 * registers event listeners. SwitchState then turns SwtichGameState events into start, pause,
 * resume, guide, reset and end actions. While the state is GAME, Update steps the camera, ball and
 * map each frame and then the input handler, whose taps act on HandleTile to turn, jump or fall.
 * Key, progress, element and collect events are forwarded to the data modules.
 */
using UnityEngine;
using LocalModels.Bean;

/// <summary>
/// SwtichGameStateHandler casts the event's integer payload straight to this enum, so reordering
/// members changes which state an event selects.
/// </summary>
public enum GameState
{
	GAME_NULL,  //游戏空状态
	GAME_INIT,  //游戏初始化
	GAME_RESET, //重置
	GAME,       //游戏进行状态
	GAME_GUIDE,  //游戏引导状态
	GAME_PAUSE,//游戏暂停状态
	GAME_CONTINUE,//游戏暂停后继续
	GAME_END,   //游戏结束
}

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Points at the last controller that ran Awake; DestoryGameController sets it back to null.
	/// </summary>
	public static GameController m_gameControl;

	//摄像机控制器
	public CameraManager m_cameraManager;

	//角色
	public Ball m_ball;

	//场景
	public GameObject m_scene;

	public GameMapController m_mapController;
	//运行状态
	public GameState m_curState;

	#region 属性设置
	/// <summary>
	/// Setting this only stores the value and skips SwitchState, so none of a state's side effects
	/// run.
	/// </summary>
	public GameState CurState {
		get {
			return m_curState;
		}
		set {
			m_curState = value;
		}
	}

	#region 动态关卡数据设置
	/// <summary>
	/// Shared by all code through the class. Init, Reset, GuideHandle and HandlerTile put it back
	/// to 5.0.
	/// </summary>
	public static float ROLE_SPEED = 5.0f; //小球移动速度

	//摄像机出生位置
	public static Vector3 CAMERA_POS = new Vector3(0,4,0);

	//小球出生位置
	public static Vector3 ROLE_POS = new Vector3 (0, -0.25f, 8.0f);

	//摄像机移动距离
	public static float CAMERA_MOTOR = 4.5f;

	public static Vector3 CAMERA_ROTAIION = new Vector3(16, 0, 0);

	//摄像机俯视模式
	public static int CAMERA_MODEINDEX = 0;
	//摄像机主题颜色
	public static Color CAMERA_COLOR ;
	#endregion
	/// <summary>
	/// The tile the next tap acts on. It is assigned outside this class, and cleared here after a
	/// jump-to-point tile and on Reset.
	/// </summary>
	public BaseTile _handleTile;
	public BaseTile HandleTile {
		get {
			return _handleTile;
		}
		set {
			_handleTile = value;
		}
	}
	#endregion


	public delegate void onOpUpdate();

	/// <summary>
	/// Per-frame input step. Awake binds it to OnPhone, and Update calls it only in the GAME state.
	/// </summary>
	private onOpUpdate m_onOpUpdate;
	//需要放主场景放置此脚本
	public bool isFly = true;

	/// <summary>
	/// 调用摄像机控制器状态控制关卡运行状态
	/// </summary>
	private void SwitchState(GameState _gamestate)
	{
		// The state is stored before the switch, so states with no case, such as GAME_NULL, are
		// still recorded; GAME_CONTINUE overwrites it below.
		m_curState = _gamestate;
		switch (_gamestate) {
		case GameState.GAME_INIT:
			Init();
			break;
		case GameState.GAME:
			// The current level's table row supplies the music to play.
			LocalModels.Bean.LevelConfig_Levels_levelTable mtable = SelectLevelManager.GetSelectLevelDataModule.GetLevelTableById(SelectLevelManager.GetSelectLevelDataModule.CurLevelId);
			MusicController.PlayMusic(mtable.levelMusic);
			// GuideHandle later reads this enabled flag to decide whether to resume music and
			// camera.
			CameraManager.cameraManager.m_cameraController.enabled = true;
			EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichBallState, BallState.Move);

			EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "run");
			Singleton<EventSystem>.GetSingleton().DispatchEvent (new EventObject(18, null)); 

			UmengUtils.m_builder.StartLevel(SelectLevelManager.GetSelectLevelDataModule.CurLevelId);
			break;
		case GameState.GAME_END:
			// Music stops, analytics are reported, the battle count and ad check run, and the
			// death view replaces the playing view.
			MusicController.PauseMusic();
			GameEndReport();
			GameLauncher._gameLancher.setBattleCount();
			ADUtils.Instance.isCanShowAd();
			Singleton<ViewModuleManager>.GetSingleton().OpenView(ViewNames.DEATH_VIEW);
			Singleton<EventSystem>.GetSingleton().DispatchEvent (new EventObject(19, null)); 
			Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.GAMEPLAYING_VIEW);
			break;
		case GameState.GAME_RESET:
			Reset();
			break;
		case GameState.GAME_PAUSE:
			EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichBallState, BallState.Pause);
			MusicController.PauseMusic();
			break;
		case GameState.GAME_CONTINUE:
			// Continue is not kept as a state of its own; it becomes GAME again so Update resumes
			// the per-frame loop, and the paused ball and music go on from where they stopped.
			m_curState = GameState.GAME;
			// If the ball is not paused, the state still becomes GAME but the ball and music are
			// left as they are.
			if (m_ball.CurrentState == BallState.Pause) {
				m_ball.GuideEnd();
				MusicController.ContinuePlay();
			}
			break;
		case GameState.GAME_GUIDE:
			// GuideHandle resumes music and camera later, but only if the camera controller is
			// disabled by then.
			MusicController.PauseMusic();
			m_cameraManager.Pause();
			break;
		}
	}

	/// <summary>
	/// Reports the finished level to analytics as a completion when progress (0..1) is full,
	/// otherwise as a failure.
	/// </summary>
	private void GameEndReport()
	{
		var selectLevelDataModule = Singleton<DataModuleManager>.GetSingleton().GetDataModule<SelectLevelDataModule> (DataNames.SelectLevelDataModule);
		var levelData = selectLevelDataModule.GetLevelDataByCurId ();

		// Only a progress of at least 1.0 counts as finished; 0.99 is reported as a failure.
		if (levelData.levelTempProgress >= 1.0f) {
			UmengUtils.m_builder.FinishLevel(levelData.LevelID);
		} else {
			UmengUtils.m_builder.FailLevel(levelData.LevelID);
		}

        // Only levels 1 and 2 send a percent event. The value is progress times 100, truncated, so
        // a progress of 0.3725 sends "37".
        switch (levelData.LevelID) {
		case 1:
			UmengUtils.m_builder.SendMessageByID(GAEventType.LEVEL0PERCENT, ((int)(levelData.levelTempProgress*100)).ToString());
			break;
		case 2:
			UmengUtils.m_builder.SendMessageByID(GAEventType.LEVEL1PERCENT, ((int)(levelData.levelTempProgress*100)).ToString());
			break;
		default:
			break;
		}
	}

	//初始化
	private void Awake() {
		m_gameControl = this;
		// The input step is bound to touch handling; Init then builds the level before the
		// listeners are added.
		m_onOpUpdate = new onOpUpdate(OnPhone);
		Init();
		InitEvent();
	}

	//初始化游戏内容
	private void Init() {
		//关卡信息数据模块
		SelectLevelDataModule selectLevelDataModule = Singleton<DataModuleManager>.GetSingleton().GetDataModule<SelectLevelDataModule> (DataNames.SelectLevelDataModule);
		SelectLevelData levelData = selectLevelDataModule.GetLevelDataByCurId();

		// Scene data is looked up by level id, and the static fields below take this level's
		// camera and spawn values from it.
		SceneData sceneData = GameDataModule.GetSceneDataByLevelID(levelData.LevelID);



		CAMERA_POS = sceneData.CameraBornPoint;
		CAMERA_COLOR = sceneData.MainCameraColor;
		ROLE_POS = sceneData.RoleBornPoint;
		CAMERA_MOTOR = sceneData.CameraMotorDistance;

		CAMERA_ROTAIION = sceneData.CameraRotation;
		CAMERA_MODEINDEX = sceneData.CameraModeIndex;
		// A run that ended inside a guide's slow stretch leaves the static speed lowered.
		ROLE_SPEED = 5.0f;



		//创建角色
		m_ball = Instantiate (ResourcesManager.Load<GameObject> ("Prefab/Game/Role")).GetComponent<Ball> ();
		EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation,"idle");
		m_ball.transform.parent = transform;
		// ROLE_POS was just copied from the scene data, so the ball spawns at this level's point.
		m_ball.transform.position = ROLE_POS;
		m_ball.Init ();

		//实例化摄像机
		m_cameraManager = Instantiate(ResourcesManager.Load<GameObject>("Prefab/Game/CameraController")).GetComponent<CameraManager>();
		m_cameraManager.transform.position = Vector3.zero;
		// Parented like the ball, so it goes when the controller is destroyed.
		m_cameraManager.transform.parent = transform;
		m_cameraManager.Init();

		// The level's tile map name is handed to RevertMap.
		RevertMap.OutputTileMapScripTable (levelData.TileMapName);

	}

	//初始化游戏事件
	private void InitEvent() {
		// Each listener added here has a matching removal in RemoveEvent; keep the two lists in
		// step.
		EventDispatcher.Instance.AddListenerTrigger (EventNameList.SwtichGameState, SwtichGameStateHandler);
		EventDispatcher.Instance.AddListenerTrigger(EventNameList.GuideHandle,GuideHandle);
		EventDispatcher.Instance.AddListenerTrigger (EventNameList.GetKey,GetKey);
		EventDispatcher.Instance.AddListenerTrigger (EventNameList.UseKey,UseKey);
		EventDispatcher.Instance.AddListenerTrigger (EventNameList.OverElement,OverElement);
		EventDispatcher.Instance.AddListenerTrigger (EventNameList.PathProgress,PathProgress);
		EventDispatcher.Instance.AddListenerTrigger (EventNameList.GetCollect,GetCollect);
	}

	private void RemoveEvent() {
		EventDispatcher.Instance.RemoveListenerTrigger (EventNameList.SwtichGameState, SwtichGameStateHandler);
		EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.GuideHandle,GuideHandle);
		EventDispatcher.Instance.RemoveListenerTrigger (EventNameList.GetKey,GetKey);
		EventDispatcher.Instance.RemoveListenerTrigger (EventNameList.UseKey,UseKey);
		EventDispatcher.Instance.RemoveListenerTrigger (EventNameList.OverElement,OverElement);
		EventDispatcher.Instance.RemoveListenerTrigger (EventNameList.PathProgress,PathProgress);
		EventDispatcher.Instance.RemoveListenerTrigger (EventNameList.GetCollect,GetCollect);
	}

	private void GetKey(object eventdata) {
		// Direct cast: any payload that is not a Trigger_KeyData throws InvalidCastException.
		Trigger_KeyData _key = (Trigger_KeyData)eventdata;
		GameDataModule gameDataModule = Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule> (DataNames.GameDataModule);
		gameDataModule.GetKey (_key);
	}

	private void HasKey(object eventdata) {
		Trigger_KeyData _key = (Trigger_KeyData)eventdata;
		GameDataModule gameDataModule = Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule> (DataNames.GameDataModule);
		gameDataModule.HasKey (_key);
	}

	private void UseKey(object eventdata) {
		Trigger_KeyData _key = (Trigger_KeyData)eventdata;
		GameDataModule gameDataModule = Singleton<DataModuleManager>.GetSingleton().GetDataModule<GameDataModule> (DataNames.GameDataModule);
		gameDataModule.UseKey (_key);
	}

	private void OverElement(object eventdata) {
		// The cast uses as, so a payload of another type is passed on as null.
		BaseElement element = eventdata as BaseElement;
		SelectLevelDataModule selectLevelDataModule = Singleton<DataModuleManager>.GetSingleton().GetDataModule<SelectLevelDataModule> (DataNames.SelectLevelDataModule);
		SelectLevelData levelData = selectLevelDataModule.GetLevelDataByCurId();
		levelData.OverElement (element);
	}

	private void PathProgress(object eventdata) {
		// Unboxing needs a boxed float exactly; a boxed double or int throws.
		float tempProgress = (float)eventdata;
		SelectLevelDataModule selectLevelDataModule = Singleton<DataModuleManager>.GetSingleton().GetDataModule<SelectLevelDataModule> (DataNames.SelectLevelDataModule);
		SelectLevelData levelData = selectLevelDataModule.GetLevelDataByCurId();
		levelData.SetPathProgress (tempProgress);
	}

	private void GetCollect(object eventdata) {
		SelectLevelDataModule selectLevelDataModule = Singleton<DataModuleManager>.GetSingleton().GetDataModule<SelectLevelDataModule> (DataNames.SelectLevelDataModule);
		SelectLevelData levelData = selectLevelDataModule.GetLevelDataByCurId();
		// Each event adds 1, whatever its payload.
		levelData.SetCollect (1);
	}

	private void SwtichGameStateHandler(object eventdata)
	{
		// For example, a payload of (int)GameState.GAME_END runs the end-of-level branch.
		SwitchState ((GameState)((int)eventdata));
	}

	private void GuideHandle(object eventobj)
	{
		// The state goes back to GAME directly, without SwitchState, so the GAME case's music and
		// analytics do not run again.
		m_curState = GameState.GAME;

		// With true, the hinted tile is acted on as if tapped, and a turn also restarts the run
		// animation.
		HandlerTile (true);

		Ball.theBall.m_bFatureGuiding = false;
		ROLE_SPEED = 5.0f;

		if(!m_cameraManager.m_cameraController.enabled)
		{
			MusicController.ContinuePlay();
			m_cameraManager.Continue();
		}
	}

	//重置
	private void Reset() {
		// The camera, ball, speed, map, music and scene animation are put back, and HandleTile is
		// cleared so no tile from the last run answers the next tap.
		m_cameraManager.Reset ();
		m_ball.Reset ();
		ROLE_SPEED = 5.0f;
		RevertMap.DeleteMap ();
		RevertMap.ResetMap ();
		MusicController.StopMusic ();
		EventDispatcher.Instance.InvokeTrigger (EventNameList.ResetSceneAnim, null);
		HandleTile = null;
	}

	public void DestoryGameController() {
		CameraManager.cameraManager.RemoveEvent ();
		CameraManager.cameraManager = null;
		Ball.theBall.ResetEvent();
		Ball.theBall = null;
		RevertMap.DeleteMap ();
		// Unity's Destroy takes effect at the end of the frame, so RemoveEvent and the static
		// reset below still run.
		Destroy (gameObject);
		RemoveEvent ();
		m_gameControl = null;
	}

	private void Update() {

		// Pause, guide and end states fall outside this check, so the camera, ball, map and input
		// all stop stepping.
		if (m_curState == GameState.GAME) {
			//更新摄像机
			m_cameraManager.CameraUpdate ();
			//更新小球
			m_ball.UpdateBall ();
			
			RevertMap.UpdateMap ();

			m_onOpUpdate ();
		}
	}

	//处理PC端点击
	private void OnWindow() {
		// With auto-move on, the current tile is acted on every frame without a click.
		if (GameLauncher._gameLancher.isAutoMove) {
			HandlerTile(false);
		}

		if(Input.GetMouseButtonDown(0)) {
			HandlerTile(false);
		}
		// The button held down is a long press until it is let go.
		EventDispatcher.Instance.InvokeTrigger(EventNameList.LongPress, Input.GetMouseButton(0));

	}

	//处理手机端事件
	private void OnPhone() {
		if (GameLauncher._gameLancher.isAutoMove) {
			HandlerTile(false);
		}
		// Only a single touch in its Began phase counts as a tap; two or more fingers are ignored.
		if(Input.touchCount == 1) {
			if(Input.GetTouch(0).phase == TouchPhase.Began) {
				HandlerTile(false);
			}
		}
		// A touch held down is a long press until it is let go.
		EventDispatcher.Instance.InvokeTrigger(EventNameList.LongPress, Input.touchCount == 1
			&& Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled);
	}

	#region  处理方案
	//判断处理当前tile
	private void HandlerTile(bool bIsCancleGuide = false) {
		// A ball in any of the three death states ignores taps.
		if(Ball.theBall.CurrentState == BallState.CrashDie || Ball.theBall.CurrentState == BallState.DropDie
			|| Ball.theBall.CurrentState == BallState.Stumbledeath)
			return;
		// Acting on a turn or jump tile answers the guide's hint, so its hand goes; one left open
		// would send GuideHandle (back to GAME) when clicked after the run.
		if (HandleTile is Tile_TurnDirection || HandleTile is Tile_NormalJump || HandleTile is Tile_JumpToPoint)
			Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.GUIDE_VIEW);
		if(HandleTile != null && HandleTile is Tile_TurnDirection) {
			//改变方向

			if (Ball.theBall.m_bFatureGuiding) {
				Ball.theBall.m_bFatureGuiding = false;
				ROLE_SPEED = 5.0f;
				EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "run");
			}

			if (bIsCancleGuide) {
				EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "run");
			}

			// The turn tile is hidden but stays in HandleTile; only the jump-to-point branch
			// clears it.
			HandleTile.setModeHide();

			EventDispatcher.Instance.InvokeTrigger (EventNameList.RefreshBallDir, HandleTile as Tile_TurnDirection);
		}
		else if(HandleTile != null && HandleTile is Tile_NormalJump) {
			//向前跳
			if (Ball.theBall.m_bFatureGuiding) {
				Ball.theBall.m_bFatureGuiding = false;
			}
			// Unlike the other branches, the jump resets the speed even when no guide was running.
			ROLE_SPEED = 5.0f;
			HandleTile.setModeHide();
			EventDispatcher.Instance.InvokeTrigger(EventNameList.StartJump, HandleTile);
		}
		else if (HandleTile != null && HandleTile is Tile_JumpToPoint) 
		{
            
			if (Ball.theBall.m_bFatureGuiding)
			{
				Ball.theBall.m_bFatureGuiding = false;
				ROLE_SPEED = 5.0f;
			}

			Tile_JumpToPoint mtile = HandleTile as Tile_JumpToPoint;
			mtile.TriggerEffect();
			mtile.BallJump(Ball.theBall);

			mtile.setModeHide();

			// Clearing it means a second tap cannot fire the same jump again.
			HandleTile = null;
			
		}
		else {
			//直接下落
			if(Ball.theBall.m_iBeginErrorHandle >= 6)
				Ball.theBall.handleErrorTile();
		}
	}
	#endregion

}
