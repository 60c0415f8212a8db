namespace _Scripts.Helpers
{
    /// <summary>
    /// Start-up switches of the game's data; with NotLoadLanguage set, SdkInit leaves the SDK
    /// alone.
    /// </summary>
    public static class DatabaseManager
    {
        public static bool NotLoadLanguage;
    }
}
