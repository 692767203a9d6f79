namespace EventMonitor.MultiLanguages
{
    /// <summary>
    /// The languages of the event monitor's texts, by culture name. EventMonitorUI.Language holds
    /// one, and each listed event takes it.
    /// </summary>
    public static class Languages
    {
        /// <summary>
        /// The language the monitor starts with.
        /// </summary>
        public const string English = "en-US";
    }
}
