namespace Free3DVideoMaker.Defs
{
    /// <summary>
    /// Which preview boxes are shown; VideoFirstFrame is the state before settings are loaded.
    /// </summary>
    public enum VideoFramesDisplayMethodType
    {
        DisplayAll = 0,
        DisplayFirstInput = 1,
        DisplaySecondInput = 2,
        DisplayOutput = 3,
        DisplayFirstInputAndSecondInput = 4,
        DisplayFirstInputAndOutput = 5,
        DisplaySecondInputAndOutput = 6,
        VideoFirstFrame = 7
    }
}
