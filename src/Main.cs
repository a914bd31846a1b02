/*
 * Holds the main window's state for combining two video sources into one anaglyph 3D output: saved
 * settings, frame intervals, stream and compressor options, and a wrapper over the video engine.
 * LoadSettings fills the fields from the settings singleton, using its GetDefault values when
 * nothing is stored. RefreshControls then copies those fields onto the menus, previews, combo box
 * and range selectors. SaveSettings writes the state back and saves it. UpdateWorkerState and
 * UpdateButtonStates read the wrapper's started and opened state, and the current action under
 * syncRoot, to start or cancel the second worker and to enable buttons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.Controls;
using Free3DVideoMaker.Defs;
using Free3DVideoMaker.VDInterop;
using DVDVideoSoft.Utils;
using DVDVideoSoft.DialogForms;

namespace Free3DVideoMaker
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Read only through GetCurrentAction under syncRoot; while it is MediaFileConversion,
        /// UpdateButtonStates turns off output playback, stop-all, link and the checkbox.
        /// </summary>
        private ActionType currentAction = ActionType.Normal;
        private bool keepAspectRatio = false;
        private bool alignCenterImages = false;
        private bool showImageFrameBorders = false;
        private bool createPreviewFrames = false;
        /// <summary>
        /// Mirrors rememberChoiceCheckBox and is loaded with the single-source-file default; when
        /// true, the link button starts out disabled.
        /// </summary>
        private bool isChecked = false;
        private bool hasPendingDub = false;
        /// <summary>
        /// When loaded as true, LoadSettings also restores the window's position and size.
        /// </summary>
        private bool usePreviousWindowPosition = false;
        private bool isHintShown = false;
        private bool isCancelRequested = false;
        private string firstSourcePath = null;
        private string defaultPath = null;
        private string currentFileName = null;
        private VideoFramesDisplayMethodType displayMethod = VideoFramesDisplayMethodType.VideoFirstFrame;
        /// <summary>
        /// Start and end frames for each source, loaded by LoadSettings and clamped there so
        /// neither is negative.
        /// </summary>
        private FrameInterval firstInterval;
        private FrameInterval secondInterval;
        private FrameIntervalProcessor intervalProcessor = new FrameIntervalProcessor();
        private VDInteropDefs.MediaCompressorOptions compressorOptions = new VDInteropDefs.MediaCompressorOptions();
        private VDInteropDefs.Video3DAnaglyphMethod anaglyphMethod = VDInteropDefs.Video3DAnaglyphMethod.VIDEO_3D_ANAGLYPH_METHOD_UNKNOWN;
        private VDInteropDefs.MediaFileOptions firstFileOptions = new VDInteropDefs.MediaFileOptions();
        private VDInteropDefs.MediaFileOptions secondFileOptions = new VDInteropDefs.MediaFileOptions();
        private VDInteropDefs.VideoStreamOptions firstVideoStreamOptions = new VDInteropDefs.VideoStreamOptions();
        private IList<VDInteropDefs.AudioStreamOptions> firstAudioOptions = new List<VDInteropDefs.AudioStreamOptions>();
        private VDInteropDefs.VideoStreamOptions secondVideoStreamOptions = new VDInteropDefs.VideoStreamOptions();
        private IList<VDInteropDefs.AudioStreamOptions> secondAudioOptions = new List<VDInteropDefs.AudioStreamOptions>();
        /// <summary>
        /// Created unsignaled; UpdateWorkerState resets it before starting the worker and sets it
        /// before cancelling, and setting a manual-reset event releases every thread waiting on it.
        /// </summary>
        private ManualResetEvent pauseEvent = new ManualResetEvent(false);
        /// <summary>
        /// Starts null and is dereferenced without a check by UpdateWorkerState and
        /// UpdateButtonStates, so it must be assigned before either runs.
        /// </summary>
        private VDWrapper videoWrapper = null;
        private ToolTip hintToolTip = new ToolTip();

        /// <summary>
        /// Static, so one lock object is shared by all Main instances.
        /// </summary>
        private static volatile object syncRoot = new object();
        /// <summary>
        /// The application's file-system name with a ".$$$" suffix appended.
        /// </summary>
        private static readonly string defaultTitle = Utils.GetAppNameUsingInCodeForFileSystem() + ".$$$";

        private IContainer components;
        private Button stopButton;
        private ProgressBar progressBar;
        private Label statusLabel;
        private Button optionsButton;
        private ComboBox anaglyphComboBox;
        private Label firstVideoLabel;
        private Label secondVideoLabel;
        private Label outputLabel;
        private Label durationLabel;
        private Button openInputButton;
        private Button firstPlayButton;
        private TextBox inputPathBox;
        private Button actionButton;
        private Button linkButton;
        private Button stopAllButton;
        private Panel contentPanel;
        private BackgroundWorker conversionWorker;
        private OpenFileDialog inputFileDialog;
        private SaveFileDialog outputFileDialog;
        private PictureBox firstPreviewBox;
        private PictureBox secondPreviewBox;
        private PictureBox centerPreview;
        private TableLayoutPanel framesTable;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem fileMenuItem2;
        private ToolStripMenuItem alignCenterMenuItem;
        private ToolStripMenuItem helpMenuItem;
        private ToolStripSeparator firstSeparator;
        private ToolStripMenuItem framesMenuItem;
        private ToolStripMenuItem displayMenuItem;
        private ToolStripSeparator secondSeparator;
        private ToolStripMenuItem fileMenuItem;
        private ToolStripMenuItem openLastMenuItem;
        private ToolStripMenuItem anaglyphMenuItem;
        private ToolStripMenuItem compressorMenuItem;
        private ToolStripMenuItem audioMenuItem;
        private ToolStripMenuItem helpMenuItem2;
        private ToolStripMenuItem exitMenuItem;
        private ToolStripSeparator thirdSeparator;
        private ToolStripMenuItem zoomMenuItem;
        private ToolStripMenuItem fitMenuItem;
        private ToolStripMenuItem resetMenuItem;
        private ToolStripMenuItem sourceMenuItem;
        private ToolStripMenuItem outputMenuItem;
        private CheckBox rememberChoiceCheckBox;
        private ToolStripSeparator fourthSeparator;
        private Button playInputButton;
        private BackgroundWorker conversionWorker2;
        private RangeSelector firstRangeSelector;
        private RangeSelector secondRangeSelector;
        private RangeSelector outputRangeSelector;
        private Label firstDurationLabel;
        private Label secondDurationLabel;

        /// <summary>
        /// Each value is read with the settings manager's matching GetDefault method as fallback,
        /// so a missing entry yields that default.
        /// </summary>
        private void LoadSettings()
        {
            SettingsManager sm = SettingsManager.GetInstance();

            firstSourcePath = sm.GetPropertyAsString(Strings.Messages.gm(2126), sm.GetDefaultLastFirstInputFile());
            defaultPath = sm.GetPropertyAsString(Strings.Messages.gm(2166), sm.GetDefaultLastSecondInputFile());
            currentFileName = sm.GetPropertyAsString(Strings.Messages.gm(2208), sm.GetDefaultLastOutputFile());
            // Replaced with a fresh object, so every option other than name returns to its default
            // before the name is read.
            compressorOptions = new VDInteropDefs.MediaCompressorOptions();
            compressorOptions.name = sm.GetPropertyAsString(Strings.Messages.gm(2240), sm.GetDefaultVideoCompressor());

            keepAspectRatio = sm.GetPropertyAsBool(Strings.Messages.gm(2274), sm.GetDefaultKeepAspectRatioAtDisplaying());
            alignCenterImages = sm.GetPropertyAsBool(Strings.Messages.gm(2332), sm.GetDefaultAlignCenterImages());
            showImageFrameBorders = sm.GetPropertyAsBool(Strings.Messages.gm(2370), sm.GetDefaultShowImageFrameBorders());
            // The stored int is converted to the enum here, and SaveSettings casts it back to int.
            displayMethod = VideoFramesDisplayMethod.IntToVideoFramesDisplayType(sm.GetPropertyAsInt(Strings.Messages.gm(2416), sm.GetDefaultWhatImagesShow()));
            anaglyphMethod = VDInteropDefs.IntToAnaglyphMethod(sm.GetPropertyAsInt(Strings.Messages.gm(2448), sm.GetDefaultAnaglyphMethod()));
            isChecked = sm.GetPropertyAsBool(Strings.Messages.gm(2480), sm.GetDefaultUseSingleSourceFile());

            firstInterval.StartFrame = sm.GetPropertyAsInt64(Strings.Messages.gm(2522), sm.GetDefaultStartFrameFirstVideo());
            firstInterval.EndFrame = sm.GetPropertyAsInt64(Strings.Messages.gm(2566), sm.GetDefaultEndFrameFirstVideo());
            secondInterval.StartFrame = sm.GetPropertyAsInt64(Strings.Messages.gm(2606), sm.GetDefaultStartFrameSecondVideo());
            secondInterval.EndFrame = sm.GetPropertyAsInt64(Strings.Messages.gm(2652), sm.GetDefaultEndFrameSecondVideo());

            // A stored negative frame such as -5 becomes 0; values of zero or more are kept.
            if (firstInterval.StartFrame < 0) firstInterval.StartFrame = 0;
            if (firstInterval.EndFrame < 0) firstInterval.EndFrame = 0;
            if (secondInterval.StartFrame < 0) secondInterval.StartFrame = 0;
            if (secondInterval.EndFrame < 0) secondInterval.EndFrame = 0;

            hasPendingDub = sm.GetPropertyAsBool(Strings.Messages.gm(2694), sm.GetDefaultOpenLastInputFilesAtStarting());
            usePreviousWindowPosition = sm.GetPropertyAsBool(Strings.Messages.gm(2754), sm.GetDefaultUsePreviousMainWindowPosition());

            // When the flag is false, the window bounds keep whatever values they already had.
            if (usePreviousWindowPosition)
            {
                MainWindowLeftPos = sm.GetPropertyAsInt(Strings.Messages.gm(2816), sm.GetDefaultMainWindowLeftPos());
                MainWindowTopPos = sm.GetPropertyAsInt(Strings.Messages.gm(2854), sm.GetDefaultMainWindowTopPos());
                MainWindowWidth = sm.GetPropertyAsInt(Strings.Messages.gm(2890), sm.GetDefaultMainWindowWidth());
                MainWindowHeight = sm.GetPropertyAsInt(Strings.Messages.gm(2924), sm.GetDefaultMainWindowHeight());
            }
        }

        /// <summary>
        /// Every value is written first, and one Save call at the end persists them all.
        /// </summary>
        private void SaveSettings()
        {
            SettingsManager sm = SettingsManager.GetInstance();

            sm.SetProperty(Strings.Messages.gm(2960), hasPendingDub);
            // The text is trimmed first, so "  clip.avi " is stored as "clip.avi".
            sm.SetProperty(Strings.Messages.gm(3020), inputPathBox.Text.Trim());
            sm.SetProperty(Strings.Messages.gm(3052), anaglyphMethod);
            // A null compressor name is stored as an empty string.
            sm.SetProperty(Strings.Messages.gm(3084), compressorOptions.name != null ? compressorOptions.name : "");

            sm.SetProperty(Strings.Messages.gm(3118), keepAspectRatio);
            sm.SetProperty(Strings.Messages.gm(3176), alignCenterImages);
            sm.SetProperty(Strings.Messages.gm(3214), showImageFrameBorders);
            sm.SetProperty(Strings.Messages.gm(3260), (int)displayMethod);

            sm.SetProperty(Strings.Messages.gm(3292), firstInterval.StartFrame);
            sm.SetProperty(Strings.Messages.gm(3336), firstInterval.EndFrame);
            sm.SetProperty(Strings.Messages.gm(3376), secondInterval.StartFrame);
            sm.SetProperty(Strings.Messages.gm(3422), secondInterval.EndFrame);

            sm.SetProperty(Strings.Messages.gm(3464), isChecked);
            sm.SetProperty(Strings.Messages.gm(3506), usePreviousWindowPosition);
            // The bounds are written whether or not usePreviousWindowPosition is set, so the next
            // load that restores them gets the latest values.
            sm.SetProperty(Strings.Messages.gm(3568), MainWindowLeftPos);
            sm.SetProperty(Strings.Messages.gm(3606), MainWindowTopPos);
            sm.SetProperty(Strings.Messages.gm(3642), MainWindowWidth);
            sm.SetProperty(Strings.Messages.gm(3676), MainWindowHeight);

            sm.Save();
        }

        /// <summary>
        /// Pushes the loaded fields onto the controls, then recomputes button states from them.
        /// </summary>
        private void RefreshControls()
        {
            SettingsManager sm = SettingsManager.GetInstance();

            // The text box is filled from stored settings, with the last-output-file default as
            // fallback.
            inputPathBox.Text = sm.GetPropertyAsString(Strings.Messages.gm(3712), sm.GetDefaultLastOutputFile());

            fileMenuItem2.Checked = keepAspectRatio;
            alignCenterMenuItem.Checked = alignCenterImages;
            // Centering can be toggled only while keep-aspect-ratio is on.
            alignCenterMenuItem.Enabled = keepAspectRatio;
            helpMenuItem.Checked = showImageFrameBorders;
            rememberChoiceCheckBox.Checked = isChecked;

            // The chained assignment gives all three preview boxes the same border style.
            firstPreviewBox.BorderStyle = centerPreview.BorderStyle = secondPreviewBox.BorderStyle = showImageFrameBorders ? BorderStyle.FixedSingle : BorderStyle.None;
            // The combo box is filled first so that the following call has items to select among.
            MainFormHelper.FillComboboxByAnaglyphMethods(anaglyphComboBox);
            MainFormHelper.SelectAnaglyphMethodInCombobox(anaglyphComboBox, anaglyphMethod);

            // Only the first range selector keeps its current-position marker.
            outputRangeSelector.ShowCurrentPosMarker = false;
            secondRangeSelector.ShowCurrentPosMarker = false;

            // These updates run after every field above is applied, so they see the refreshed
            // state.
            UpdateActionButton();
            BindRangeSelectors();
            UpdateButtonStates();
            UpdateLinkButton();

            // A filter is set only when none exists, so an existing filter is left as it is.
            if (string.IsNullOrEmpty(inputFileDialog.Filter))
            {
                inputFileDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
            }
        }

        /// <summary>
        /// Reads the shared action under syncRoot, the same lock object for all instances.
        /// </summary>
        private ActionType GetCurrentAction()
        {
            lock (syncRoot)
            {
                return currentAction;
            }
        }

        /// <summary>
        /// Starts the second worker when start is true and cancels it when false, but does nothing
        /// unless the wrapper is started and at least one media file is open.
        /// </summary>
        private void UpdateWorkerState(bool start)
        {
            if (!videoWrapper.IsStarted() || !videoWrapper.IsAnyMediaFilesOpened())
            {
                return;
            }

            if (start)
            {
                // The IsBusy check matters because RunWorkerAsync throws InvalidOperationException
                // while the worker is still running.
                if (!conversionWorker2.IsBusy)
                {
                    // Unsignaled before the run begins, so any wait on the event blocks until it
                    // is set.
                    pauseEvent.Reset();
                    conversionWorker2.RunWorkerAsync();
                }
            }
            else if (conversionWorker2.IsBusy)
            {
                // Set before cancelling so any thread waiting on the event is released while the
                // cancellation request goes through.
                pauseEvent.Set();
                conversionWorker2.CancelAsync();
            }
        }

        /// <summary>
        /// Works out every flag first and assigns the controls at the end; for example, a started
        /// wrapper with both files open during conversion leaves only the action, options and
        /// output-play buttons able to be on, and the output-play button is then turned off too.
        /// </summary>
        private void UpdateButtonStates()
        {
            bool firstPlayEnabled = false;
            bool playOutputEnabled = false;
            bool actionEnabled = false;
            bool stopAllEnabled = true;
            bool linkEnabled = !isChecked;
            bool checkBoxEnabled = true;

            // Output playback needs a remembered output path that exists on disk.
            if (!string.IsNullOrEmpty(currentFileName) && File.Exists(currentFileName))
            {
                playOutputEnabled = true;
            }

            // With the wrapper not started, stop-all and link are off and the action and
            // first-play buttons stay off.
            if (!videoWrapper.IsStarted())
            {
                stopAllEnabled = false;
                linkEnabled = false;
            }
            else if (videoWrapper.IsBothMediaFilesOpened())
            {
                // The action button needs both sources open.
                actionEnabled = true;

                // During conversion, the controls that could change the inputs or output are
                // turned off.
                if (GetCurrentAction() == ActionType.MediaFileConversion)
                {
                    playOutputEnabled = false;
                    stopAllEnabled = false;
                    linkEnabled = false;
                    checkBoxEnabled = false;
                }
                else
                {
                    // First-source playback is enabled only while both files are open and no
                    // conversion is running.
                    firstPlayEnabled = true;
                }
            }

            firstPlayButton.Enabled = firstPlayEnabled;
            playInputButton.Enabled = playOutputEnabled;
            stopAllButton.Enabled = stopAllEnabled;
            linkButton.Enabled = linkEnabled;
            actionButton.Enabled = actionEnabled;
            // The options button is enabled in every state.
            optionsButton.Enabled = true;
            rememberChoiceCheckBox.Enabled = checkBoxEnabled;
        }
    }
}
