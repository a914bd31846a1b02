using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Free3DVideoMaker.Defs;
using Free3DVideoMaker.VDInterop;

namespace Free3DVideoMaker
{
    /// <summary>
    /// Form-side work shared by the Main partial files: the anaglyph combo, the preview frame
    /// windows and the frames table.
    /// </summary>
    internal static class MainFormHelper
    {
        /// <summary>
        /// Refills the combo with one entry per method, named in the current culture; a method
        /// that was selected stays selected.
        /// </summary>
        public static void FillComboboxByAnaglyphMethods(ComboBox combo)
        {
            AnaglyphMethod selected = combo.SelectedItem as AnaglyphMethod;

            combo.Items.Clear();
            AddAnaglyphMethod(combo, VDInteropDefs.Video3DAnaglyphMethod.TrueDark, StringResources.TrueDark);
            AddAnaglyphMethod(combo, VDInteropDefs.Video3DAnaglyphMethod.Gray, StringResources.Gray);
            AddAnaglyphMethod(combo, VDInteropDefs.Video3DAnaglyphMethod.ColorRedCyan, StringResources.ColorRedCyan);
            AddAnaglyphMethod(combo, VDInteropDefs.Video3DAnaglyphMethod.Optimized, StringResources.Optimized);

            if (selected != null)
                SelectAnaglyphMethodInCombobox(combo, selected.Id);
        }

        /// <summary>
        /// A culture whose resources hold no text for a method shows the method's own name.
        /// </summary>
        private static void AddAnaglyphMethod(ComboBox combo, VDInteropDefs.Video3DAnaglyphMethod method, string name)
        {
            combo.Items.Add(new AnaglyphMethod(method, name ?? method.ToString()));
        }

        public static void SelectAnaglyphMethodInCombobox(ComboBox combo, VDInteropDefs.Video3DAnaglyphMethod method)
        {
            for (int i = 0; i < combo.Items.Count; i++)
            {
                if (((AnaglyphMethod)combo.Items[i]).Id == method)
                {
                    combo.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Gives each open source its preview window and, with both open, the output its own;
        /// swapped, the first source draws into the second box and the reverse.
        /// </summary>
        public static void CreateVideoFrames(VDWrapper wrapper, bool swapped,
            PictureBox firstBox, PictureBox secondBox, PictureBox outputBox)
        {
            PictureBox firstSourceBox = swapped ? secondBox : firstBox;
            PictureBox secondSourceBox = swapped ? firstBox : secondBox;

            if (wrapper.IsFirstMediaFileOpened())
                wrapper.InitInputVideoFrameWindowFromFirstSrc((ulong)firstSourceBox.Handle.ToInt64(), firstSourceBox.Size);

            if (wrapper.IsSecondMediaFileOpened())
                wrapper.InitInputVideoFrameWindowFromSecondSrc((ulong)secondSourceBox.Handle.ToInt64(), secondSourceBox.Size);

            if (wrapper.IsBothMediaFilesOpened())
                wrapper.InitOutputVideoFrameWindow((ulong)outputBox.Handle.ToInt64(), outputBox.Size);
        }

        public static void DestroyVideoFrames(VDWrapper wrapper)
        {
            if (wrapper.IsFirstMediaFileOpened())
                wrapper.DestroyInputVideoFrameWindowFromFirstSrc();

            if (wrapper.IsSecondMediaFileOpened())
                wrapper.DestroyInputVideoFrameWindowFromSecondSrc();

            if (wrapper.IsBothMediaFilesOpened())
                wrapper.DestroyOutputVideoFrameWindow();
        }

        public static void UpdateVideoDubKeepAspectRatio(VDWrapper wrapper, bool keepAspectRatio)
        {
            wrapper.KeepAspectRatioForInputFrameWindowFromFirstSrc(keepAspectRatio);
            wrapper.KeepAspectRatioForInputFrameWindowFromSecondSrc(keepAspectRatio);
            wrapper.KeepAspectRatioForOutputFrameWindow(keepAspectRatio);
        }

        /// <summary>
        /// A new border style recreates a box's window handle, so with both sources open the frame
        /// windows are destroyed first and created again on the new handles.
        /// </summary>
        public static void UpdateVideoFramesBorderStyles(VDWrapper wrapper,
            PictureBox firstBox, PictureBox secondBox, PictureBox outputBox,
            bool bothOpened, bool showBorders, bool swapped)
        {
            BorderStyle style = showBorders ? BorderStyle.FixedSingle : BorderStyle.None;

            if (firstBox.BorderStyle == style && secondBox.BorderStyle == style && outputBox.BorderStyle == style)
                return;

            if (bothOpened)
                DestroyVideoFrames(wrapper);

            firstBox.BorderStyle = secondBox.BorderStyle = outputBox.BorderStyle = style;

            if (bothOpened)
                CreateVideoFrames(wrapper, swapped, firstBox, secondBox, outputBox);
        }

        /// <summary>
        /// Shows in the table (columns: first, output, second) the boxes the display method names.
        /// Visible columns share the width equally; with the aspect ratio kept and the images
        /// centred, each open video's column is as wide as its aspect ratio asks.
        /// </summary>
        public static void UpdateTableWithVideoFrames(TableLayoutPanel table,
            PictureBox firstBox, PictureBox secondBox, PictureBox outputBox,
            VideoFramesDisplayMethodType method, bool keepAspectRatio, bool alignCenter,
            bool firstOpened, bool secondOpened, bool outputOpened,
            int firstWidth, int firstHeight, int secondWidth, int secondHeight,
            int outputWidth, int outputHeight)
        {
            bool showFirst = method == VideoFramesDisplayMethodType.DisplayAll
                || method == VideoFramesDisplayMethodType.VideoFirstFrame
                || method == VideoFramesDisplayMethodType.DisplayFirstInput
                || method == VideoFramesDisplayMethodType.DisplayFirstInputAndSecondInput
                || method == VideoFramesDisplayMethodType.DisplayFirstInputAndOutput;
            bool showSecond = method == VideoFramesDisplayMethodType.DisplayAll
                || method == VideoFramesDisplayMethodType.VideoFirstFrame
                || method == VideoFramesDisplayMethodType.DisplaySecondInput
                || method == VideoFramesDisplayMethodType.DisplayFirstInputAndSecondInput
                || method == VideoFramesDisplayMethodType.DisplaySecondInputAndOutput;
            bool showOutput = method == VideoFramesDisplayMethodType.DisplayAll
                || method == VideoFramesDisplayMethodType.VideoFirstFrame
                || method == VideoFramesDisplayMethodType.DisplayOutput
                || method == VideoFramesDisplayMethodType.DisplayFirstInputAndOutput
                || method == VideoFramesDisplayMethodType.DisplaySecondInputAndOutput;

            bool fit = keepAspectRatio && alignCenter;
            float[] widths = {
                showFirst ? ColumnWeight(fit && firstOpened, firstWidth, firstHeight) : 0f,
                showOutput ? ColumnWeight(fit && outputOpened, outputWidth, outputHeight) : 0f,
                showSecond ? ColumnWeight(fit && secondOpened, secondWidth, secondHeight) : 0f };
            float total = widths[0] + widths[1] + widths[2];

            table.SuspendLayout();
            table.ColumnCount = 3;
            table.ColumnStyles.Clear();
            foreach (float width in widths)
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, width * 100f / total));
            firstBox.Visible = showFirst;
            outputBox.Visible = showOutput;
            secondBox.Visible = showSecond;
            table.ResumeLayout(true);
        }

        private static float ColumnWeight(bool byAspectRatio, int width, int height)
        {
            if (byAspectRatio && width > 0 && height > 0)
                return (float)width / height;
            return 1f;
        }

        /// <summary>
        /// Opens the file in the program the system associates with it. Mono's shell execute runs
        /// a file rather than opening it, so on Unix the desktop's opener is asked directly.
        /// </summary>
        public static void RunVideoFile(string fileName)
        {
            ProcessStartInfo info = Environment.OSVersion.Platform == PlatformID.Unix
                ? new ProcessStartInfo("xdg-open", "\"" + fileName + "\"")
                : new ProcessStartInfo(fileName);
            info.UseShellExecute = true;
            Process.Start(info);
        }

        /// <summary>
        /// Puts on the clipboard one image of the shown preview boxes side by side, in the given
        /// order, as they are on screen after a forced repaint.
        /// </summary>
        public static void CopyApplicationScreenshotsToClipboard(PictureBox firstBox,
            PictureBox outputBox, PictureBox secondBox, VDWrapper wrapper)
        {
            if (wrapper.IsFirstMediaFileOpened())
                wrapper.ForceRepaintInputAndOutputVideoFrame();
            if (wrapper.IsSecondMediaFileOpened())
                wrapper.ForceRepaintInputVideoFrameFromSecondSrc();

            PictureBox[] boxes = { firstBox, outputBox, secondBox };
            int width = 0, height = 0;
            foreach (PictureBox box in boxes)
            {
                if (!box.Visible)
                    continue;
                width += box.Width;
                height = Math.Max(height, box.Height);
            }

            // The clipboard keeps the image, so it is not disposed here.
            Bitmap image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
            {
                int x = 0;
                foreach (PictureBox box in boxes)
                {
                    if (!box.Visible)
                        continue;
                    g.CopyFromScreen(box.PointToScreen(Point.Empty), new Point(x, 0), box.Size);
                    x += box.Width;
                }
            }
            Clipboard.SetImage(image);
        }
    }
}
