using System.Collections.Generic;

/// <summary>
/// Keeps the data modules by GetName and subscribes each to the EventSystem when registered.
/// </summary>
public class DataModuleManager : Singleton<DataModuleManager>
{
    private Dictionary<string, Module> m_modules = new Dictionary<string, Module>();

    public void RegisterDataModule(Module module)
    {
        m_modules[module.GetName()] = module;
        module.SubscribeEvents(Singleton<EventSystem>.GetSingleton());
    }

    public T GetDataModule<T>(string name) where T : class
    {
        Module module;
        return m_modules.TryGetValue(name, out module) ? module as T : null;
    }
}

/// <summary>
/// Keys of the data modules; each equals what that module returns from GetName.
/// </summary>
public static class DataNames
{
    public const string SelectLevelDataModule = "SelectLevelDataModule";
    public const string GameDataModule = "GameDataModule";
    public const string LanguageDataModule = "LanguageDataModule";
}
