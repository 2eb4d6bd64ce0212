/// <summary>
/// Gives static access to the SelectLevelDataModule, looked up by name in the DataModuleManager
/// singleton on each call.
/// </summary>
public static class SelectLevelManager
{
    /// <summary>
    /// The registered SelectLevelDataModule.
    /// </summary>
    public static SelectLevelDataModule GetSelectLevelDataModule
    {
        get
        {
            return Singleton<DataModuleManager>.GetSingleton().GetDataModule<SelectLevelDataModule>(DataNames.SelectLevelDataModule);
        }
    }
}
