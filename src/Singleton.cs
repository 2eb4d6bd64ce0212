/// <summary>
/// One shared instance per type, made on first use. Managers derive from it so that
/// ViewModuleManager.GetSingleton() and Singleton&lt;ViewModuleManager&gt;.GetSingleton() are the same.
/// </summary>
public class Singleton<T> where T : new()
{
    private static T s_instance;

    public static T GetSingleton()
    {
        if (s_instance == null)
        {
            s_instance = new T();
        }
        return s_instance;
    }
}
