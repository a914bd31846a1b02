/*
 * Routes the main form's menu, button and control events to the video wrapper and to other members
 * of this form. Handlers that touch media first check that the wrapper is started, and return
 * quietly when it is not. Opening a file either replaces one source or, while isChecked is set,
 * gives the same file to both sources. ConvertMediaFiles resolves and prepares the output path,
 * switches the UI to a running state, records the action under syncRoot and starts
 * conversionWorker. Calling it again while the wrapper is busy with that conversion stops the
 * conversion instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Utils;

using Conversion;
using Free3DVideoMaker.Defs;
using static Free3DVideoMaker.VDInterop.VDInteropDefs;

namespace Free3DVideoMaker
{
    public partial class Main : DvsMain
    {
        #region Events
        private void OnFormLoad(object e, EventArgs h)
        {
            UpdateWorkerState(true);
        }

        private void OnPaintPreview(object e, PaintEventArgs h)
        {
            // Runs on every paint of the preview, so the refresh happens whenever the control is
            // redrawn.
            RefreshPreviews(false);
        }

        private void RefreshUiState(object e, EventArgs h)
        {
            UpdateHintToolTip(false);
            RefreshVideoFrameTable();
            ResetVideoFrameSizes();
        }

        private void ApplyCulture(string culture)
        {
            // Applies the culture to every form registered with locMgr, then writes it out as the
            // current culture.
            locMgr.ApplyCultureForAll(culture);
            locMgr.WriteCurrentCulture();
        }

        public override void SetCulture(string culture)
        {
            // The title is rebuilt from the versioned application title plus a string-table entry;
            // this body does not read the culture argument.
            Text = string.Concat(GetAppTitleWithVersion(), ResourceStrings.StringTable.gm(3914));
        }

        private void ClearPreview(object e, EventArgs h)
        {
            UpdateHintToolTip(false);
        }

        private void OpenInputFile(object e, EventArgs h)
        {
            if (!videoWrapper.IsStarted())
                return;

            if(inputFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            // While isChecked is set, one file feeds both sources, so the chosen path is passed
            // twice and the separate close-and-open steps below are skipped.
            if (isChecked)
            {
                SetSources(inputFileDialog.FileName, inputFileDialog.FileName);
                return;
            }

            // A first source that is already open is closed before the new one is opened.
            if (videoWrapper.IsFirstMediaFileOpened())
            {
                CloseFirstSource(false);
            }
            OpenFirstSource(inputFileDialog.FileName, true);
        }

        private void OpenSecondInputFile(object e, EventArgs h)
        {
            if (!videoWrapper.IsStarted())
                return;

            if(inputFileDialog.ShowDialog(this) != DialogResult.OK)
                return;

            // Only the second source is replaced; the first stays as it is.
            if (videoWrapper.IsSecondMediaFileOpened())
            {
                CloseSecondSource(false);
            }
            OpenSecondSource(inputFileDialog.FileName, true);
        }

        private void OnRunClick(object e, EventArgs h)
        {
            SyncSelectorPositions();
        }

        private void OnStopClick(object e, EventArgs h)
        {
            PromptForOutputPath();
        }

        private void OnPlayInputClick(object e, EventArgs h)
        {
            // currentFileName follows the path text box, and only a path that is a regular file is
            // run.
            if (OperationsHelper.IsRegularFile(currentFileName))
            {
                MainFormHelper.RunVideoFile(currentFileName);
            }
        }

        private void ConvertMediaFiles(object e, EventArgs h)
        {
            string outputPath;
            string directory;
            TextHolder parameters;

            if (!videoWrapper.IsStarted())
                return;

            // The same handler starts and stops conversion. While the wrapper is busy, a click
            // stops it only if the running action is a conversion; any other busy action makes the
            // click do nothing.
            if (videoWrapper.IsBusy())
            {
                if (GetCurrentAction() == ActionType.MediaFileConversion)
                {
                    videoWrapper.StopMediaFileConversion();
                }
                return;
            }

            // The trimmed text box value is the output path. When it is blank the user is
            // prompted, and an empty result, such as a cancelled prompt, aborts before any UI
            // state changes.
            outputPath = inputPathBox.Text.Trim();
            if (string.IsNullOrEmpty(outputPath))
            {
                outputPath = PromptForOutputPath();
            }
            if (string.IsNullOrEmpty(outputPath))
                return;

            // For an output of C:\out\movie.avi the folder C:\out is created if missing. A bare
            // file name gives an empty directory, which Directory.CreateDirectory rejects, so that
            // case also ends in the message box and returns.
            directory = Path.GetDirectoryName(outputPath);
            if (!Directory.Exists(directory))
            {
                try
                {
                    Directory.CreateDirectory(directory);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    return;
                }
            }

            // The output path is handed to the background worker wrapped in a TextHolder.
            parameters = new TextHolder();
            parameters.SetText(outputPath);

            // The button text, status label and a reset continuous progress bar show the running
            // state before the worker starts.
            actionButton.Text = ResourceStrings.StringTable.gm(3928);
            statusLabel.Visible = true;
            statusLabel.Text = ResourceStrings.StringTable.gm(3940);
            progressBar.Visible = true;
            progressBar.Value = 0;
            progressBar.Style = ProgressBarStyle.Continuous;

            // The action is recorded under syncRoot before the buttons are updated and before the
            // worker starts. A later click on this handler therefore finds MediaFileConversion and
            // takes the stop branch.
            lock (syncRoot)
            {
                currentAction = ActionType.MediaFileConversion;
            }
            UpdateButtonStates();

            // The frame views are destroyed before the worker is started.
            MainFormHelper.DestroyVideoFrames(videoWrapper);
            conversionWorker.RunWorkerAsync(parameters);
        }

        private void ShowOptionsDialog(object e, EventArgs h)
        {
            // The dialog is filled from this form's fields. It is registered with locMgr while
            // open, so a language change made inside it also reaches it, and it is unregistered
            // and disposed afterward.
            OptionsForm options = new OptionsForm(this);

            options.KeepFrameAspectRatio = keepAspectRatio;
            options.AlignCenterImages = alignCenterImages;
            options.ShowImageFrameBorders = showImageFrameBorders;
            options.UsePreviousMainWindowPosition = usePreviousWindowPosition;
            options.OpenLastInputFilesAtStarting = hasPendingDub;
            // With the wrapper not started there are no compressors to list, so the dialog gets an
            // empty list and keeps the current selection.
            options.CompressorsList = videoWrapper.IsStarted() ? videoWrapper.GetListOfCompressors() : new List<MediaCompressorOptions>();
            options.SelectedCompressor = compressorOptions;
            options.CheckUpdatesClicked += OnCheckForUpdatesClicked;
            options.CultureChanged += ApplyLanguage;
            locMgr.Add(options);

            // Only OK copies the settings back; any other result leaves every field unchanged.
            if (options.ShowModal(SettingsManager.GetInstance().PropertiesProvider) == DialogResult.OK)
            {
                keepAspectRatio = options.KeepFrameAspectRatio;
                alignCenterImages = options.AlignCenterImages;
                showImageFrameBorders = options.ShowImageFrameBorders;
                usePreviousWindowPosition = options.UsePreviousMainWindowPosition;
                hasPendingDub = options.OpenLastInputFilesAtStarting;
                compressorOptions = options.SelectedCompressor;

                // While a conversion is running, new settings set isCancelRequested rather than
                // refreshing the frame views at once.
                if (GetCurrentAction() == ActionType.MediaFileConversion)
                {
                    isCancelRequested = true;
                }
                else
                {
                    RefreshFrameViews();
                }
            }

            locMgr.Remove(options);
            options.Dispose();
        }

        private void MnuActionPlay_Click(object e, EventArgs h)
        {
        }

        private void OnAnaglyphMethodChanged(object e, EventArgs h)
        {
            AnaglyphMethod method;
            long currentFrame = 0;

            // The selected item is cast directly, so the combo box items must be AnaglyphMethod
            // instances.
            method = (AnaglyphMethod) anaglyphComboBox.SelectedItem;
            if(videoWrapper.IsStarted())
            {
                videoWrapper.SetCurrentAnaglyphMethod(method.Id);
            }
            // The shown frame is the interval start plus the selector offset. For example, a
            // StartFrame of 100 and a Position of 25 request frame 125. The frame is requested
            // even when the wrapper is not started.
            currentFrame = firstInterval.StartFrame + firstRangeSelector.Position;
            RequestFrameAtOffset(true, true, currentFrame);
        }

        private void UpdateControlStates(object e, EventArgs h)
        {
            bool wasChecked = isChecked;
            bool reopen = false;
            string path = null;

            // The checkbox state is stored before the wrapper check, so it is kept even when
            // nothing can be reopened yet.
            isChecked = rememberChoiceCheckBox.Checked;
            UpdateLinkButton();

            if (!videoWrapper.IsStarted())
                return;

            // Reopening happens only when the box changes from unchecked to checked and exactly
            // one source is open. That source is then set as both sources; with both or neither
            // open, nothing changes.
            if (!wasChecked && isChecked)
            {
                if (videoWrapper.IsFirstMediaFileOpened() && !videoWrapper.IsSecondMediaFileOpened())
                {
                    reopen = true;
                    path = firstSourcePath;
                }
                else if (!videoWrapper.IsFirstMediaFileOpened() && videoWrapper.IsSecondMediaFileOpened())
                {
                    reopen = true;
                    path = defaultPath;
                }
            }

            if (reopen)
            {
                SetSources(path, path);
            }
        }

        private void OnClearClick(object e, EventArgs h)
        {
            UpdateActionButton();
        }

        private void OnInputPathChanged(object e, EventArgs h)
        {
            currentFileName = inputPathBox.Text;
        }

        private void OnFileMenuOpening(object e, EventArgs h)
        {
            SetKeepAspectRatio(fileMenuItem2.Checked);
        }

        private void OnToolsMenuOpening(object e, EventArgs h)
        {
            SetSideBySide(alignCenterMenuItem.Checked);
        }

        private void OnHelpMenuOpening(object e, EventArgs h)
        {
            SetShowImageFrameBorders(helpMenuItem.Checked);
        }

        private void OnEnablePreviewClick(object e, EventArgs h)
        {
            FillFileInformation(true);
        }

        private void OnDisablePreviewClick(object e, EventArgs h)
        {
            FillFileInformation(false);
        }

        private void OnAboutClick(object e, EventArgs h)
        {
            CreateFileInformation();
        }

        private void OnFormClosing2(object e, CancelEventArgs h)
        {
            alignCenterMenuItem.Checked = keepAspectRatio;
        }

        private void OnDisplayAllClick(object e, EventArgs h)
        {
            // Each display handler selects one VideoFramesDisplayMethodType and passes it to
            // SetDisplayMethod.
            SetDisplayMethod(VideoFramesDisplayMethodType.DisplayAll);
        }

        private void OnDisplayOutputClick(object e, EventArgs h)
        {
            SetDisplayMethod(VideoFramesDisplayMethodType.DisplayOutput);
        }

        private void OnDisplayFirstInputClick(object e, EventArgs h)
        {
            SetDisplayMethod(VideoFramesDisplayMethodType.DisplayFirstInput);
        }

        private void OnDisplaySecondInputClick(object e, EventArgs h)
        {
            SetDisplayMethod(VideoFramesDisplayMethodType.DisplaySecondInput);
        }

        private void OnDisplayFirstInputAndOutputClick(object e, EventArgs h)
        {
            SetDisplayMethod(VideoFramesDisplayMethodType.DisplayFirstInputAndOutput);
        }

        private void OnDisplaySecondInputAndOutputClick(object e, EventArgs h)
        {
            SetDisplayMethod(VideoFramesDisplayMethodType.DisplaySecondInputAndOutput);
        }

        private void OnDisplayFirstAndSecondInputClick(object e, EventArgs h)
        {
            SetDisplayMethod(VideoFramesDisplayMethodType.DisplayFirstInputAndSecondInput);
        }

        private void OnCopyFirstInputClick(object e, EventArgs h)
        {
            if (!videoWrapper.IsStarted() || !videoWrapper.IsFirstMediaFileOpened())
                return;

            videoWrapper.CopyInputFrameFromFirstSrcToClipboard();
        }

        private void CopySecondInputFrameToClipboard_Click(object e, EventArgs h)
        {
            if (!videoWrapper.IsStarted() || !videoWrapper.IsSecondMediaFileOpened())
                return;

            videoWrapper.CopyInputFrameFromSecondSrcToClipboard();
        }

        private void OnCopyOutputClick(object e, EventArgs h)
        {
            // Copying the output frame needs only the first source to be open, not the second.
            if (!videoWrapper.IsStarted() || !videoWrapper.IsFirstMediaFileOpened())
                return;

            videoWrapper.CopyOutputFrameToClipboard();
        }

        private void OnCopyScreenshotsClick(object e, EventArgs h)
        {
            // The screenshot copy takes both input previews, the center preview and the wrapper,
            // and runs without the started check.
            MainFormHelper.CopyApplicationScreenshotsToClipboard(firstPreviewBox, centerPreview, secondPreviewBox, videoWrapper);
        }

        private void ApplyFrameRange()
        {
            int position;
            long index;

            if (!videoWrapper.IsStarted())
                return;

            // The frame index uses the same rule as the anaglyph handler, interval start plus
            // selector position. The raw position is then passed on so the range selectors line up
            // with it.
            position = firstRangeSelector.Position;
            index = firstInterval.StartFrame + position;

            RequestFrameAtOffset(false, false, index);
            SyncRangeSelectorPositions(position);
        }
        #endregion
    }
}
