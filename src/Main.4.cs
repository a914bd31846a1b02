/*
 * Keeps the frame-range controls and previews of two video sources in step with the video engine
 * behind `videoWrapper`, and handles the main form's load and close. The user's chosen intervals
 * for each source pass through `intervalProcessor` before the engine or the three range selectors
 * see them. When both sources are open, the processor's combined intervals are used; otherwise
 * only the open source's own interval is. `currentAction` is written under `syncRoot`, and its
 * value makes the preview refresh stand down during conversion and shutdown.
 */
#region

using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;

#endregion

namespace Free3DVideoMaker
{
    public partial class Main : DvsMain
    {
        #region Private functions

        /// <summary>
        /// Sends the first source's interval to the engine after `intervalProcessor` corrects both
        /// ends. Nothing is sent if the engine isn't started, no first file is open or the interval
        /// isn't valid, so the engine keeps its previous range.
        /// </summary>
        private void ApplyFirstSourceRange()
        {
            if (!videoWrapper.IsStarted())
                return;

            if (videoWrapper.IsFirstMediaFileOpened() && firstInterval.IsValidInterval())
                videoWrapper.DefineStartAndEndFrameNumbersForFirstSrc(
                    intervalProcessor.CorrectStartFrameFromFirstSource(firstInterval.StartFrame),
                    intervalProcessor.CorrectEndFrameFromFirstSource(firstInterval.EndFrame));
        }

        /// <summary>
        /// Same as the first-source version, but for the second source's interval and its own
        /// correction methods.
        /// </summary>
        private void ApplySecondSourceRange()
        {
            if (!videoWrapper.IsStarted())
                return;

            if (videoWrapper.IsSecondMediaFileOpened() && secondInterval.IsValidInterval())
                videoWrapper.DefineStartAndEndFrameNumbersForSecondSrc(
                    intervalProcessor.CorrectStartFrameFromSecondSource(secondInterval.StartFrame),
                    intervalProcessor.CorrectEndFrameFromSecondSource(secondInterval.EndFrame));
        }

        #region Videoediting events

        /// <summary>
        /// Redraws the previews of the open sources; `force` chooses the forced repaint calls. The
        /// output frame is redrawn only in the first-source branch, so with only the second source
        /// open the output view is left as it is.
        /// </summary>
        private void RefreshPreviews(bool force)
        {
            if (!videoWrapper.IsStarted())
                return;

            // No repaint while a conversion runs or the application is closing; `OnFormClosing`
            // sets the closing state.
            if (GetCurrentAction() == Defs.ActionType.MediaFileConversion)
                return;

            if (GetCurrentAction() == Defs.ActionType.ApplicationClosing)
                return;

            if (videoWrapper.IsFirstMediaFileOpened())
            {
                if (force)
                {
                    videoWrapper.ForceRepaintInputVideoFrameFromFirstSrc();
                    videoWrapper.ForceRepaintOutputVideoFrame();
                }
                else
                {
                    videoWrapper.RepaintInputVideoFrameFromFirstSrc();
                    videoWrapper.RepaintOutputVideoFrame();
                }
            }

            if (videoWrapper.IsSecondMediaFileOpened())
            {
                if (force)
                    videoWrapper.ForceRepaintInputVideoFrameFromSecondSrc();
                else
                    videoWrapper.RepaintInputVideoFrameFromSecondSrc();
            }
        }

        /// <summary>
        /// Returns the chosen path, or null if the dialog isn't confirmed with OK. On OK the path
        /// also becomes `currentFileName` and fills `inputPathBox`, so the next prompt opens in
        /// that file's folder.
        /// </summary>
        private string PromptForOutputPath()
        {
            string result = null;

            // The folder is used only if it still exists; otherwise the dialog keeps its own
            // initial directory.
            if (!string.IsNullOrEmpty(currentFileName))
            {
                string folder = Path.GetDirectoryName(currentFileName);
                if (Directory.Exists(folder))
                    outputFileDialog.InitialDirectory = folder;
            }

            if (outputFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                result = outputFileDialog.FileName;
                currentFileName = outputFileDialog.FileName;
                inputPathBox.Text = outputFileDialog.FileName;
            }

            return result;
        }

        /// <summary>
        /// Moves all three range selectors to the frame at `offset`, which is counted from the
        /// start of the shown range. `firstRangeSelector` takes the relative position. The other
        /// two take absolute frame numbers in their source. For example, a lone first source with
        /// interval 100–200 and offset 30 puts `firstRangeSelector` at 30 and that source's
        /// selector at 130.
        /// </summary>
        private void SyncRangeSelectorPositions(long offset)
        {
            if (!videoWrapper.IsStarted())
                return;

            if (!videoWrapper.IsAnyMediaFilesOpened())
                return;

            long position = 0L;
            Defs.FrameInterval displayInterval = null;
            Defs.FrameInterval firstResult = null;
            Defs.FrameInterval secondResult = null;

            // The combined intervals come from `intervalProcessor` only when both sources are
            // open. With one source they stay null and the fallback branches below are used.
            if (videoWrapper.IsFirstMediaFileOpened() && videoWrapper.IsSecondMediaFileOpened())
            {
                displayInterval = intervalProcessor.GetResultIntervalToDisplay(firstInterval, secondInterval);
                firstResult = intervalProcessor.GetResultIntervalForFirstSource(firstInterval, secondInterval);
                secondResult = intervalProcessor.GetResultIntervalForSecondSource(firstInterval, secondInterval);
            }

            // The handler is detached so that setting `Position` here doesn't fire
            // `ApplyFrameRange`. It is reattached right after. The other two selectors are set
            // without this guard.
            firstRangeSelector.PositionChanged -= ApplyFrameRange;
            if (displayInterval != null)
            {
                firstRangeSelector.Position = (int)displayInterval.AdjustFrame(offset);
            }
            else
            {
                // With one source open, the offset is kept only if it lands inside that source's
                // valid interval; otherwise the selector goes to 0.
                position = 0L;
                if (videoWrapper.IsFirstMediaFileOpened() && !videoWrapper.IsSecondMediaFileOpened())
                {
                    if (firstInterval.IsValidInterval() && firstInterval.Contains(firstInterval.StartFrame + offset))
                        position = offset;
                }
                else if (!videoWrapper.IsFirstMediaFileOpened() && videoWrapper.IsSecondMediaFileOpened())
                {
                    if (secondInterval.IsValidInterval() && secondInterval.Contains(secondInterval.StartFrame + offset))
                        position = offset;
                }
                firstRangeSelector.Position = (int)position;
            }
            firstRangeSelector.PositionChanged += ApplyFrameRange;

            // `createPreviewFrames` swaps which selector follows which source. When it is true,
            // `secondRangeSelector` tracks the first source and `outputRangeSelector` the second;
            // when it is false it is the other way round.
            if (createPreviewFrames)
            {
                if (firstResult != null)
                {
                    secondRangeSelector.Position = (int)firstResult.AdjustFrame(firstResult.StartFrame + offset);
                }
                else
                {
                    position = 0L;
                    // Falls back to an absolute frame only when just the first source is open and
                    // the frame is inside its interval. In every other case, including both
                    // sources open, the position is 0.
                    if (videoWrapper.IsFirstMediaFileOpened() && !videoWrapper.IsSecondMediaFileOpened() &&
                        firstInterval.IsValidInterval() && firstInterval.Contains(firstInterval.StartFrame + offset))
                        position = firstInterval.StartFrame + offset;
                    secondRangeSelector.Position = (int)position;
                }

                if (secondResult != null)
                {
                    outputRangeSelector.Position = (int)secondResult.AdjustFrame(secondResult.StartFrame + offset);
                }
                else
                {
                    position = 0L;
                    if (!videoWrapper.IsFirstMediaFileOpened() && videoWrapper.IsSecondMediaFileOpened() &&
                        secondInterval.IsValidInterval() && secondInterval.Contains(secondInterval.StartFrame + offset))
                        position = secondInterval.StartFrame + offset;
                    outputRangeSelector.Position = (int)position;
                }
            }
            else
            {
                if (firstResult != null)
                {
                    outputRangeSelector.Position = (int)firstResult.AdjustFrame(firstResult.StartFrame + offset);
                }
                else
                {
                    position = 0L;
                    if (videoWrapper.IsFirstMediaFileOpened() && !videoWrapper.IsSecondMediaFileOpened() &&
                        firstInterval.IsValidInterval() && firstInterval.Contains(firstInterval.StartFrame + offset))
                        position = firstInterval.StartFrame + offset;
                    outputRangeSelector.Position = (int)position;
                }

                if (secondResult != null)
                {
                    secondRangeSelector.Position = (int)secondResult.AdjustFrame(secondResult.StartFrame + offset);
                }
                else
                {
                    position = 0L;
                    if (!videoWrapper.IsFirstMediaFileOpened() && videoWrapper.IsSecondMediaFileOpened() &&
                        secondInterval.IsValidInterval() && secondInterval.Contains(secondInterval.StartFrame + offset))
                        position = secondInterval.StartFrame + offset;
                    secondRangeSelector.Position = (int)position;
                }
            }

            firstRangeSelector.Refresh();
            outputRangeSelector.Refresh();
            secondRangeSelector.Refresh();
        }

        /// <summary>
        /// Resizes `firstRangeSelector` to the current range, keeps its position where it can, asks
        /// for the frame there and then lines up the other selectors. With both sources open, the
        /// range is the processor's result interval for the first source. With one source, it is
        /// that source's own interval, and only if the interval is valid.
        /// </summary>
        private void ConfigureRangeSelectors(bool firstOption, bool secondOption)
        {
            if (!videoWrapper.IsStarted())
                return;

            Defs.FrameInterval interval = null;
            long position = 0L;

            if (videoWrapper.IsFirstMediaFileOpened() && videoWrapper.IsSecondMediaFileOpened())
            {
                interval = intervalProcessor.GetResultIntervalForFirstSource(firstInterval, secondInterval);
            }
            else if (videoWrapper.IsFirstMediaFileOpened() && !videoWrapper.IsSecondMediaFileOpened())
            {
                if (firstInterval.IsValidInterval())
                    interval = firstInterval;
            }
            else if (!videoWrapper.IsFirstMediaFileOpened() && videoWrapper.IsSecondMediaFileOpened())
            {
                if (secondInterval.IsValidInterval())
                    interval = secondInterval;
            }

            if (interval != null)
            {
                // The selector's relative position is turned into a frame, adjusted by the
                // interval and turned back into an offset. For example, interval 100–250 with the
                // selector at 40 gives frame 140 and offset 40, inside a 0–150 range if
                // `AdjustFrame` returns 140 unchanged. A result before `StartFrame` is kept as
                // returned.
                position = interval.AdjustFrame(interval.StartFrame + firstRangeSelector.Position);
                if (position - interval.StartFrame >= 0L)
                    position -= interval.StartFrame;

                firstRangeSelector.PositionChanged -= ApplyFrameRange;
                firstRangeSelector.Minimum = 0;
                firstRangeSelector.Maximum = (int)(interval.EndFrame - interval.StartFrame);
                firstRangeSelector.Position = (int)position;
                firstRangeSelector.PositionChanged += ApplyFrameRange;
            }
            else
            {
                // With no usable interval the selector shrinks to 0–0, again with the handler
                // detached so it doesn't fire.
                firstRangeSelector.PositionChanged -= ApplyFrameRange;
                firstRangeSelector.Minimum = 0;
                firstRangeSelector.Maximum = 0;
                firstRangeSelector.Position = 0;
                firstRangeSelector.PositionChanged += ApplyFrameRange;
            }

            // `RequestFrameAtOffset` takes the absolute frame, or 0 when there is no interval.
            // `SyncRangeSelectorPositions` takes the relative offset that was just put on the
            // selector.
            RequestFrameAtOffset(firstOption, secondOption, interval == null ? 0L : interval.StartFrame + position);
            SyncRangeSelectorPositions((int)position);
        }

        #endregion

        /// <summary>
        /// Marks the engine as initializing, applies localized text and shows an endless marquee
        /// progress bar. It then starts `conversionWorker` in the background and refreshes the
        /// frame views.
        /// </summary>
        private void OnMainFormLoad(object sender, EventArgs e)
        {
            lock (syncRoot)
            {
                currentAction = Defs.ActionType.ServerInitializing;
            }

            locMgr.ApplyCultureForAll(null);

            statusLabel.Visible = true;
            statusLabel.Text = Strings.Messages.GetString(3864);
            progressBar.Visible = true;
            progressBar.MarqueeAnimationSpeed = 50;
            progressBar.Style = ProgressBarStyle.Marquee;

            conversionWorker.RunWorkerAsync();
            RefreshFrameViews();
        }

        /// <summary>
        /// A running conversion is stopped first, then the thread pauses for 700 ms before closing
        /// goes on.
        /// </summary>
        protected override void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (videoWrapper.IsStarted() && GetCurrentAction() == Defs.ActionType.MediaFileConversion)
            {
                videoWrapper.StopMediaFileConversion();
                Thread.Sleep(700);
            }

            // Any error from `SaveSettings` is ignored so that it can't stop the form from
            // closing.
            try
            {
                SaveSettings();
            }
            catch (Exception)
            {
            }

            // From this point `RefreshPreviews` does nothing, because it returns early on
            // `ApplicationClosing`.
            lock (syncRoot)
            {
                currentAction = Defs.ActionType.ApplicationClosing;
            }

            UpdateWorkerState(false);
            showOfferScreen = false;
            base.OnFormClosing(sender, e);
        }

        /// <summary>
        /// Stops the engine if it is running and shows any error in a message box instead of
        /// throwing. The action is then reset to `Normal`.
        /// </summary>
        private void OnMainFormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (videoWrapper.IsStarted())
                    videoWrapper.Stop();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }

            lock (syncRoot)
            {
                currentAction = Defs.ActionType.Normal;
            }
        }

        /// <summary>
        /// When playback ends, the worker state is updated with `false`, as `OnFormClosing` also
        /// does.
        /// </summary>
        private void OnPlaybackStopped(object sender, EventArgs e)
        {
            UpdateWorkerState(false);
        }

        #endregion
    }
}
