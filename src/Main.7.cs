/*
 * Sets two static fields once, before the window class is first used: a new shared object and a
 * default title read from the string table.
 */
namespace Free3DVideoMaker
{
    using System.Windows.Forms;

    using DVDVideoSoft.AppFx;
    using DVDVideoSoft.AppFxApi;
    using DVDVideoSoft.Utils;
    using DVDVideoSoft.DialogForms;
    using DVDVideoSoft.Controls;

    using Free3DVideoMaker.VDInterop;

    using ProcessMemory;

    public partial class Main : DvsMain
    {
        static Main()
        {
            syncRoot = new object();
            defaultTitle = StringTable.LookupString(9538);
        }
    }
}
