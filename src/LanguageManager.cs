public static class LanguageManager
{
    /// <summary>
    /// The text with this id in the current language.
    /// </summary>
    public static string GetInfoByID(int id)
    {
        return Singleton<DataModuleManager>.GetSingleton().GetDataModule<LanguageDataModule>(DataNames.LanguageDataModule).GetText(id);
    }
}
