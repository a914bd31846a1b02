/*
 * Labels the long-running action; stopping a conversion checks for MediaFileConversion.
 */
namespace Free3DVideoMaker.Defs
{
    public enum ActionType
    {
        Normal = 0,
        ServerInitializing = 1,
        ServerUninitializing = 2,
        MediaFileConversion = 3,
        ApplicationClosing = 4
    }
}
