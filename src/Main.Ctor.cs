using System;
using System.Drawing;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using Free3DVideoMaker.Defs;

namespace Free3DVideoMaker
{
    public partial class Main : DvsMain
    {
        public Main()
        {
            InitializeComponent();
            videoWrapper = new VDWrapper();
            firstInterval = new FrameInterval();
            secondInterval = new FrameInterval();
            LoadSettings();
            RefreshControls();
        }

        /// <summary>
        /// The area of a preview box that its video frame may fill.
        /// </summary>
        private RectangleF GetResizableRect(PictureBox box)
        {
            return box.ClientRectangle;
        }

        private Size GetRectKind(PictureBox box)
        {
            return box.Size;
        }

        /// <summary>
        /// Stops a running conversion, as the action button does while one runs.
        /// </summary>
        private void OnStopButtonClick(object sender, EventArgs e)
        {
            if (!videoWrapper.IsStarted())
                return;

            if (videoWrapper.IsBusy() && GetCurrentAction() == ActionType.MediaFileConversion)
                videoWrapper.StopMediaFileConversion();
        }
    }
}
