/*
 * Pairs a completion handler and a work handler with BackgroundWorker event signatures to drive
 * preview refresh and UI reset for the main form. The work handler keeps refreshing previews until
 * pauseEvent is signalled. The completion handler branches on the current action and, after server
 * start-up or media conversion, sets the action back to Normal under syncRoot and resets the
 * status label, progress bar and buttons.
 */
#pragma warning disable 1591

namespace Free3DVideoMaker
{
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows.Forms;
    using DVDVideoSoft.AppFx;
    using DVDVideoSoft.Controls;
    using DVDVideoSoft.DialogForms;
    using Free3DVideoMaker.Defs;
    using VDInterop;
    using static VDInterop.VDInteropDefs;

    public partial class Main : DvsMain
    {
        #region ** event handlers **

        private void OnFormClosing3(object sender, CancelEventArgs e)
        {
        }

        private void OnConversionCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The action is read before any branch resets it, so the switch sees which operation
            // just finished; ServerUninitializing and unlisted actions change nothing.
            ActionType lastCompletedAction = GetCurrentAction();

            switch (lastCompletedAction)
            {
            case ActionType.ServerInitializing:
                // Writing currentAction under syncRoot keeps it consistent with code that reads it
                // through the same lock.
                lock (syncRoot)
                {
                    currentAction = ActionType.Normal;
                }

                if (videoWrapper.IsStarted())
                {
                    // The stored compressor options are replaced by the wrapper's own entry with
                    // the same name, only once the wrapper has started.
                    compressorOptions = videoWrapper.GetCompressorByName(compressorOptions.name);
                }

                statusLabel.Visible = false;
                statusLabel.Text = String.Empty;
                progressBar.Visible = false;
                progressBar.Value = 0;
                progressBar.Style = ProgressBarStyle.Continuous;

                if (videoWrapper.IsStarted())
                {
                    MainFormHelper.UpdateVideoDubKeepAspectRatio(videoWrapper, keepAspectRatio);

                    if (hasPendingDub)
                    {
                        // A source recorded while the server was starting is applied now from
                        // firstSourcePath and defaultPath.
                        SetSources(firstSourcePath, defaultPath);
                    }
                }

                UpdateButtonStates();
                break;

            case ActionType.ServerUninitializing:
                break;

            case ActionType.MediaFileConversion:
                lock (syncRoot)
                {
                    currentAction = ActionType.Normal;
                }

                // After conversion the frames are rebuilt and the current frame of the first
                // source is requested again, so the previews show it.
                MainFormHelper.CreateVideoFrames(videoWrapper, createPreviewFrames,
                    firstPreviewBox, secondPreviewBox, centerPreview);

                videoWrapper.RequestInputVideoFrameExFromFirstSrc(
                    true, true, videoWrapper.GetCurrentInputVideoFrameFromFirstSrc());

                actionButton.Text = Strings.Messages.gm(4076);

                statusLabel.Visible = false;
                statusLabel.Text = String.Empty;
                progressBar.Visible = false;
                progressBar.Value = 0;
                progressBar.Style = ProgressBarStyle.Continuous;

                VDError lastError = videoWrapper.GetPrimaryServerLastError();

                // Only custom error 70 shows a message; UpdateActionButton runs only when no error
                // is reported.
                if (lastError.IsError())
                {
                    if (lastError.CustomError == 70)
                    {
                        MessageBox.Show(Strings.Messages.gm(4096));
                    }
                }
                else
                {
                    UpdateActionButton();
                }

                if (isCancelRequested)
                {
                    // Frame views are refreshed only after a cancel request, ahead of the general
                    // preview refresh.
                    RefreshFrameViews();
                }

                RefreshPreviews(true);

                UpdateButtonStates();
                break;
            }
        }

        private void OnConversionDoWork(object sender, DoWorkEventArgs e)
        {
            RefreshPreviews(false);

            // WaitOne times out every 100 ms, so previews refresh about ten times a second until
            // pauseEvent is set.
            while (false == pauseEvent.WaitOne(100))
            {
                RefreshPreviews(false);
            }

            // Conversion and closing end the work at once; any other action gets one more refresh
            // after a 200 ms pause.
            if (GetCurrentAction() == ActionType.MediaFileConversion)
            {
                return;
            }

            if (GetCurrentAction() == ActionType.ApplicationClosing)
            {
                return;
            }

            Thread.Sleep(200);

            RefreshPreviews(false);
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when called with disposing true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion ** event handlers **
    }
}

#pragma warning restore 1591
