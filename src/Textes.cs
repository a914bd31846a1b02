namespace Free3DVideoMaker
{
    /// <summary>
    /// Settings keys under which the last opened source files are remembered.
    /// </summary>
    public static class Textes
    {
        public const string LAST_OPENED_MEDIA_FILE_1 = SettingsManager.LastFirstInputFile;
        public const string LAST_OPENED_MEDIA_FILE_2 = SettingsManager.LastSecondInputFile;
    }
}
