/*
 * Boots the application by registering its parts with their managers. Starup runs the four
 * registrations in a fixed order: messages, data modules, view modules, then states. Every data
 * module is therefore registered before any view module.
 */
using UnityEngine;

public class GameApp : StateContainer 
{
    public void Starup()
    {
        RegisterAllMessage();
        RegisterAllDataModules();
        RegisterAllViewModules();
        RegisterAllState();
    }

    /// <summary>
    /// Registers nothing; Starup still calls it first.
    /// </summary>
    void RegisterAllMessage()
    {
    }

    /// <summary>
    /// 注册所有数据模块
    /// </summary>
    void RegisterAllDataModules()
    {
        // Data modules go to the shared DataModuleManager singleton, so other code reaches them
        // through the same GetSingleton call.
        DataModuleManager data_mgr = Singleton<DataModuleManager>.GetSingleton();
        data_mgr.RegisterDataModule(new LanguageDataModule());
        data_mgr.RegisterDataModule(new SelectLevelDataModule());
        data_mgr.RegisterDataModule(new GameDataModule());
    }

    /// <summary>
    /// 注册所有界面模块
    /// </summary>
    void RegisterAllViewModules()
    {
        ViewModuleManager view_mgr = Singleton<ViewModuleManager>.GetSingleton();
        // Every view is registered with the same layer, VL_NORMAL, and the same mutex type,
        // NONE_MUTEX.
        view_mgr.RegisterViewModule(new GameNewStartViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        view_mgr.RegisterViewModule(new PlayViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        view_mgr.RegisterViewModule(new ReportViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        view_mgr.RegisterViewModule(new ShareViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        view_mgr.RegisterViewModule(new SettingViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        view_mgr.RegisterViewModule(new LoadingViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        view_mgr.RegisterViewModule(new TestViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        view_mgr.RegisterViewModule(new SelectLevelViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        view_mgr.RegisterViewModule(new DeathViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        view_mgr.RegisterViewModule(new PassLevelViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        view_mgr.RegisterViewModule(new GuideViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        view_mgr.RegisterViewModule(new GamePlayingViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX); 
        view_mgr.RegisterViewModule(new ExitViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
        view_mgr.RegisterViewModule(new ToScoreViewModule(), ViewLayer.VL_NORMAL, MutexType.NONE_MUTEX);
    }

    void RegisterAllState()
    {
        // RegisterState comes from StateContainer; InGameState is the only state registered here.
        RegisterState(new InGameState());  
    }
}
