/*
 * Opens and closes the two video sources of the editor and keeps the frame previews and the two
 * range selectors in step with them. Each open method needs a started videoWrapper. It sets up the
 * preview windows, opens the file, reads its file, stream and audio options, and fits the saved
 * frame interval to the file's frame span. It then requests the first frames, records the path in
 * settings, reapplies both source ranges and, if asked, refreshes the UI. The close methods stop
 * the worker, close the file and clear the source interval and the stored path. BindRangeSelectors
 * maps the source intervals onto outputRangeSelector and secondRangeSelector; the mapping swaps
 * with createPreviewFrames.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;
using DVDVideoSoft.Controls;
using DVDVideoSoft.DialogForms;

using Free3DVideoMaker.Defs;
using Free3DVideoMaker.VDInterop;

namespace Free3DVideoMaker
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Does nothing until the wrapper is started. Otherwise it restyles the frame borders, then
        /// refreshes the frame table, the frame sizes and the previews, in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshFrameViews()
        {
            if (!videoWrapper.IsStarted())
            {
                return;
            }

            // The flag built from both IsXMediaFileOpened checks is true only while both sources
            // are open, so the border styling can tell a single-source state from a paired one.
            MainFormHelper.UpdateVideoFramesBorderStyles(videoWrapper,
                firstPreviewBox, secondPreviewBox, centerPreview,
                videoWrapper.IsFirstMediaFileOpened() && videoWrapper.IsSecondMediaFileOpened(), showImageFrameBorders, createPreviewFrames);

            this.RefreshVideoFrameTable();
            this.ResetVideoFrameSizes();
            this.RefreshPreviews(true);
        }

        /// <summary>
        /// Returns true at once, without reopening or refreshing the UI, if the first source is
        /// already open. Returns false when the wrapper is not started, the name is null or empty,
        /// or the file does not exist. A failure inside the try shows an error, leaves ret false
        /// and leaves firstSourcePath unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool OpenFirstSource(string fileName, bool updateUI)
        {
            bool ret = false;

            if (!this.videoWrapper.IsStarted())
            {
                return false;
            }

            if (this.videoWrapper.IsFirstMediaFileOpened())
            {
                return true;
            }

            if (String.IsNullOrEmpty(fileName))
            {
                return false;
            }

            if (!File.Exists(fileName))
            {
                return false;
            }

            try
            {
                bool needToChooseCompressor = false;

                // Preview widths are converted to unsigned sizes for the wrapper's frame windows.
                // The center preview size is computed here even if it ends up unused.
                ulong sz = (ulong)Helpers.ConvSizeFloatToInt32(this.GetResizableRect(this.firstPreviewBox).Width);
                ulong outputSz = (ulong)Helpers.ConvSizeFloatToInt32(this.GetResizableRect(this.centerPreview).Width);
                videoWrapper.InitInputVideoFrameWindowFromFirstSrc(sz, GetRectKind(this.firstPreviewBox));

                // The output window is initialized only when the second source is already open,
                // because the center preview needs both inputs.
                if (videoWrapper.IsSecondMediaFileOpened())
                {
                    videoWrapper.InitOutputVideoFrameWindow(outputSz, GetRectKind(this.centerPreview));
                }
                // The file is opened only after its input window exists. The options read next
                // come from the newly opened file.
                videoWrapper.OpenFirstMediaFile(fileName);
                this.firstFileOptions = this.videoWrapper.GetMediaFileOptionsFromFirstSrc();
                this.firstVideoStreamOptions = this.videoWrapper.GetVideoStreamOptionsFromFirstSrc();
                this.firstAudioOptions = this.videoWrapper.GetAudioStreamsFromFirstSrc();

                // choose compressor
                if (String.IsNullOrEmpty(this.compressorOptions.name))
                {
                    // A compressor is picked again when none is named yet, when no first path is
                    // remembered, or when the new path differs. The compare ignores case, so
                    // "C:\a.avi" and "c:\A.AVI" count as the same file and keep the current
                    // compressor.
                    needToChooseCompressor = true;
                }
                else
                {
                    if (String.IsNullOrEmpty(this.firstSourcePath))
                    {
                        needToChooseCompressor = true;
                    }
                    else if (String.Compare(this.firstSourcePath, fileName, true) != 0)
                    {
                        needToChooseCompressor = true;
                    }
                }
                // The compressor is looked up only when the stream reports a codec name. Otherwise
                // the previous compressorOptions stay in place even if a new pick was wanted.
                if (needToChooseCompressor && !String.IsNullOrEmpty(this.firstVideoStreamOptions.codec.name))
                {
                    this.compressorOptions = this.videoWrapper.GetCompressorByName(this.firstVideoStreamOptions.codec.name);
                }

                // Records the file's full frame span, which the saved interval is fitted to below.
                this.intervalProcessor.InitIntervalFromFirstSource(this.firstFileOptions.firstVideoFramePos, this.firstFileOptions.lastVideoFramePos);
                // A saved interval is reused only if it is valid and covers more than one frame.
                // It is replaced by FrameInterval.Intersection with the file span, and it falls
                // back to the full span when that returns null.
                if (this.firstInterval.IsValidInterval() && (this.firstInterval.FramesCount > 1))
                {
                    FrameInterval interval = FrameInterval.Intersection(this.firstInterval, this.intervalProcessor.IntervalFromFirstSource);
                    if (interval != null)
                    {
                        this.firstInterval = interval;
                    }
                    else
                    {
                        this.firstInterval.StartFrame = this.firstFileOptions.firstVideoFramePos;
                        this.firstInterval.EndFrame = this.firstFileOptions.lastVideoFramePos;
                    }
                }
                else
                {
                    // With no usable saved interval, the whole file from firstVideoFramePos to
                    // lastVideoFramePos is selected.
                    this.firstInterval.StartFrame = this.firstFileOptions.firstVideoFramePos;
                    this.firstInterval.EndFrame = this.firstFileOptions.lastVideoFramePos;
                }

                // request to copy a first video frame to the first output window
                this.videoWrapper.RequestInputVideoFrameFromFirstSrc(this.firstFileOptions.firstVideoFramePos + 1);
                if (videoWrapper.IsSecondMediaFileOpened())
                {
                    this.videoWrapper.RequestOutputVideoFrame(this.firstFileOptions.firstVideoFramePos + 1);
                }

                // Stores the path under LAST_OPENED_MEDIA_FILE_1 so it can be offered again later.
                SettingsManager.GetInstance().SetProperty(Textes.LAST_OPENED_MEDIA_FILE_1, fileName);

                // ret and firstSourcePath are set only after every earlier step has succeeded.
                ret = true;
                this.firstSourcePath = fileName;
                // Both source ranges are reapplied, not only the first, since the pair is now in a
                // new state.
                this.ApplyFirstSourceRange();
                this.ApplySecondSourceRange();
            }
            catch (VDException ex)
            {
                // Prefers the wrapper's verbose text for the custom error code, falling back to
                // the exception message when that text is null or empty.
                String errorMsg = VDWrapper.GetVerboseError(ex.CustomError);
                this.ShowError(this, String.IsNullOrEmpty(errorMsg) ? ex.Message : errorMsg, defaultTitle);
            }
            catch (Exception ex)
            {
                this.ShowError(this, ex.Message, defaultTitle);
            }

            // The UI refresh runs whether or not the open succeeded, so the controls also reflect
            // a failed open.
            if (updateUI)
            {
                this.RefreshVideoFrameTable();
                this.ResetVideoFrameSizes();
                // RefreshFrameViews repeats the table and size refresh, then refreshes the
                // previews.
                this.RefreshFrameViews();
                this.BindRangeSelectors();
                this.ConfigureRangeSelectors(true, true);
                this.SeekToStart();
                this.UpdateHintToolTip(true);
                this.UpdateButtonStates();
            }

            return ret;
        }

        /// <summary>
        /// Returns quietly when the wrapper is not started or the first source is not open, so it
        /// can be called before any open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseFirstSource(bool updateUI)
        {
            if (!this.videoWrapper.IsStarted())
            {
                return;
            }

            if (!this.videoWrapper.IsFirstMediaFileOpened())
            {
                return;
            }

            // The worker is stopped before the file is closed.
            this.UpdateWorkerState(false);
            this.videoWrapper.CloseFirstMediaFile();
            // Clearing createPreviewFrames switches BindRangeSelectors to its other mapping of
            // sources to selectors.
            this.createPreviewFrames = false;
            this.intervalProcessor.IntervalFromFirstSource.Clear();
            // An empty firstSourcePath makes the next OpenFirstSource choose a compressor again.
            this.firstSourcePath = "";

            if (updateUI)
            {
                this.ConfigureRangeSelectors(false, false);
                this.RefreshFrameViews();
                this.BindRangeSelectors();
                this.UpdateButtonStates();
            }
        }

        /// <summary>
        /// Follows OpenFirstSource, except that it makes no compressor choice, stores its path in
        /// defaultPath and may offset the second interval's start.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool OpenSecondSource(String fileName, bool updateUI)
        {
            bool ret = false;

            if (!this.videoWrapper.IsStarted())
            {
                return false;
            }

            if (this.videoWrapper.IsSecondMediaFileOpened())
            {
                return true;
            }

            if (String.IsNullOrEmpty(fileName))
            {
                return false;
            }

            if (!File.Exists(fileName))
            {
                return false;
            }

            try
            {
                ulong sz = (ulong)Helpers.ConvSizeFloatToInt32(this.GetResizableRect(this.secondPreviewBox).Width);
                ulong outputSz = (ulong)Helpers.ConvSizeFloatToInt32(this.GetResizableRect(this.centerPreview).Width);
                // The second source gets its own input window, sized from secondPreviewBox.
                videoWrapper.InitInputVideoFrameWindowFromSecondSrc(sz, GetRectKind(this.secondPreviewBox));

                if (videoWrapper.IsFirstMediaFileOpened())
                {
                    videoWrapper.InitOutputVideoFrameWindow(outputSz, GetRectKind(this.centerPreview));
                }
                videoWrapper.OpenSecondMediaFile(fileName);

                this.secondFileOptions = this.videoWrapper.GetMediaFileOptionsFromSecondSrc();
                this.secondVideoStreamOptions = this.videoWrapper.GetVideoStreamOptionsFromSecondSrc();
                this.secondAudioOptions = this.videoWrapper.GetAudioStreamsFromSecondSrc();

                this.intervalProcessor.InitIntervalFromSecondSource(this.secondFileOptions.firstVideoFramePos, this.secondFileOptions.lastVideoFramePos);
                // Same rule as for the first source: a saved interval of more than one frame is
                // replaced by its Intersection with the file span, or by the full span when that
                // returns null.
                if (this.secondInterval.IsValidInterval() && (this.secondInterval.FramesCount > 1))
                {
                    FrameInterval interval = FrameInterval.Intersection(this.secondInterval,
                        this.intervalProcessor.IntervalFromSecondSource
                        );
                    if (interval != null)
                    {
                        this.secondInterval = interval;
                    }
                    else
                    {
                        this.secondInterval.StartFrame = this.secondFileOptions.firstVideoFramePos;
                        this.secondInterval.EndFrame = this.secondFileOptions.lastVideoFramePos;
                    }
                }
                else
                {
                    this.secondInterval.StartFrame = this.secondFileOptions.firstVideoFramePos;
                    this.secondInterval.EndFrame = this.secondFileOptions.lastVideoFramePos;
                }

                // When isChecked is set, the first source is open, both sources have equal frame
                // counts and both intervals start on the same frame, the second start is offset by
                // five frames. It moves forward if that stays within the source's end, or back if
                // that stays at or after its start. For a span 0–1000 with both starts at 0, the
                // second start becomes 5. With both starts at 998 it becomes 993.
                if (isChecked && videoWrapper.IsFirstMediaFileOpened()
                    && (this.intervalProcessor.IntervalFromFirstSource.FramesCount == this.intervalProcessor.IntervalFromSecondSource.FramesCount)
                    && (this.firstInterval.StartFrame == this.secondInterval.StartFrame)
                    )
                {
                    // for better anaglyph effect
                    if (this.secondInterval.StartFrame + 5 <= this.intervalProcessor.IntervalFromSecondSource.EndFrame)
                    {
                        this.secondInterval.StartFrame += 5;
                    }
                    else
                    {
                        if(this.secondInterval.StartFrame - 5 >= this.intervalProcessor.IntervalFromSecondSource.StartFrame)
                        {
                           this.secondInterval.StartFrame -= 5;
                        }
                    }
                }

                this.videoWrapper.RequestInputVideoFrameFromSecondSrc(this.secondFileOptions.firstVideoFramePos + 1);
                if (videoWrapper.IsFirstMediaFileOpened())
                {
                    // The output frame is requested at the first source's position, not the
                    // second's.
                    this.videoWrapper.RequestOutputVideoFrame(this.firstFileOptions.firstVideoFramePos + 1);
                }

                SettingsManager.GetInstance().SetProperty(Textes.LAST_OPENED_MEDIA_FILE_2, fileName);

                ret = true;
                // The second source's path is kept in defaultPath. CloseSecondSource clears it.
                this.defaultPath = fileName;
                this.ApplyFirstSourceRange();
                this.ApplySecondSourceRange();
            }
            catch (VDException ex)
            {
                String errorMsg = VDWrapper.GetVerboseError(ex.CustomError);
                this.ShowError(this, String.IsNullOrEmpty(errorMsg) ? ex.Message : errorMsg, defaultTitle);
            }
            catch (Exception ex)
            {
                this.ShowError(this, ex.Message, defaultTitle);
            }

            // Same refresh sequence as the first source, except that the hint tooltip is not
            // updated here.
            if (updateUI)
            {
                this.RefreshVideoFrameTable();
                this.ResetVideoFrameSizes();
                this.RefreshFrameViews();
                this.BindRangeSelectors();
                this.ConfigureRangeSelectors(true, true);
                this.SeekToStart();
                this.UpdateButtonStates();
            }

            return ret;
        }

        /// <summary>
        /// Mirror of CloseFirstSource for the second source, clearing defaultPath instead of
        /// firstSourcePath.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseSecondSource(bool updateUI)
        {
            if (!this.videoWrapper.IsStarted())
            {
                return;
            }

            if (!this.videoWrapper.IsSecondMediaFileOpened())
            {
                return;
            }

            // Stops the worker before the file is closed, as the first-source close does.
            this.UpdateWorkerState(false);
            this.videoWrapper.CloseSecondMediaFile();
            this.createPreviewFrames = false;
            this.intervalProcessor.IntervalFromSecondSource.Clear();
            this.defaultPath = "";

            if (updateUI)
            {
                this.ConfigureRangeSelectors(false, false);
                this.RefreshFrameViews();
                this.BindRangeSelectors();
                this.UpdateButtonStates();
            }
        }

        /// <summary>
        /// Does nothing unless the wrapper is started. Both sources are closed without a UI
        /// refresh, then reopened with one, so the UI refreshes after each open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetSources(string firstFileName, string secondFileName)
        {
            if (!this.videoWrapper.IsStarted())
            {
                return;
            }

            this.CloseFirstSource(false);
            this.CloseSecondSource(false);
            // The first source is opened before the second. The output window setup and the
            // five-frame offset in OpenSecondSource only act when the first source is already
            // open.
            this.OpenFirstSource(firstFileName, true);

            if (this.isChecked)
            {
                // With isChecked set, the same file feeds both sides and secondFileName is
                // ignored.
                this.OpenSecondSource(firstFileName, true);
            }
            else
            {
                this.OpenSecondSource(secondFileName, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateLinkButton()
        {
            // The link button is enabled only while isChecked is off.
            linkButton.Enabled = !isChecked;
        }

        /// <summary>
        /// Does nothing until the wrapper is started. A source's interval is bound to a selector
        /// only if that source is open and its span has more than one frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BindRangeSelectors()
        {
            if (!this.videoWrapper.IsStarted())
            {
                return;
            }

            // With both sources open, both selectors show their current-position marker, even if
            // neither span is bound below.
            if (this.videoWrapper.IsFirstMediaFileOpened() && this.videoWrapper.IsSecondMediaFileOpened())
            {
                if (!this.outputRangeSelector.ShowCurrentPosMarker)
                {
                    this.outputRangeSelector.ShowCurrentPosMarker = true;
                }
                if (!this.secondRangeSelector.ShowCurrentPosMarker)
                {
                    this.secondRangeSelector.ShowCurrentPosMarker = true;
                }
            }

            if (this.createPreviewFrames)
            {
                if (this.videoWrapper.IsFirstMediaFileOpened() && (this.intervalProcessor.IntervalFromFirstSource.FramesCount > 1))
                {
                    if (!this.secondRangeSelector.ShowCurrentPosMarker)
                    {
                        this.secondRangeSelector.ShowCurrentPosMarker = true;
                    }

                    // Handlers are detached before Minimum, Maximum and the range are set, so
                    // those assignments cannot reach them. Detaching first also keeps repeated
                    // calls from subscribing twice.
                    this.secondRangeSelector.RangeFromChanged -= new RangeSelector.RangeFromChangedDelegate(this.ResolveFirstStartFrame);
                    this.secondRangeSelector.RangeToChanged -= new RangeSelector.RangeToChangedDelegate(this.ResolveFirstEndFrame);

                    // Frame positions are cast to int for the selector. The file span gives the
                    // limits and the chosen interval gives the selected range.
                    this.secondRangeSelector.Minimum = (int)this.intervalProcessor.IntervalFromFirstSource.StartFrame;
                    this.secondRangeSelector.Maximum = (int)this.intervalProcessor.IntervalFromFirstSource.EndFrame;
                    this.secondRangeSelector.RangeFrom = (int)this.firstInterval.StartFrame;
                    this.secondRangeSelector.RangeTo = (int)this.firstInterval.EndFrame;

                    // Reattached only after all four values are set, so later user changes flow
                    // back into the interval.
                    this.secondRangeSelector.RangeToChanged += new RangeSelector.RangeToChangedDelegate(this.ResolveFirstEndFrame);
                    this.secondRangeSelector.RangeFromChanged += new RangeSelector.RangeFromChangedDelegate(this.ResolveFirstStartFrame);
                }

                if (this.videoWrapper.IsSecondMediaFileOpened() && (this.intervalProcessor.IntervalFromSecondSource.FramesCount > 1))
                {
                    if (!this.outputRangeSelector.ShowCurrentPosMarker)
                    {
                        this.outputRangeSelector.ShowCurrentPosMarker = true;
                    }

                    this.outputRangeSelector.RangeFromChanged -= new RangeSelector.RangeFromChangedDelegate(this.ResolveSecondStartFrame);
                    this.outputRangeSelector.RangeToChanged -= new RangeSelector.RangeToChangedDelegate(this.ResolveSecondEndFrame);

                    this.outputRangeSelector.Minimum = (int)this.intervalProcessor.IntervalFromSecondSource.StartFrame;
                    this.outputRangeSelector.Maximum = (int)this.intervalProcessor.IntervalFromSecondSource.EndFrame;
                    this.outputRangeSelector.RangeFrom = (int)this.secondInterval.StartFrame;
                    this.outputRangeSelector.RangeTo = (int)this.secondInterval.EndFrame;

                    this.outputRangeSelector.RangeToChanged += new RangeSelector.RangeToChangedDelegate(this.ResolveSecondEndFrame);
                    this.outputRangeSelector.RangeFromChanged += new RangeSelector.RangeFromChangedDelegate(this.ResolveSecondStartFrame);
                }
            }
            else
            {
                // Without preview frames the mapping swaps. outputRangeSelector now shows the
                // first source, yet it keeps the ResolveSecond handlers.
                if (this.videoWrapper.IsFirstMediaFileOpened() && (this.intervalProcessor.IntervalFromFirstSource.FramesCount > 1))
                {
                    if (!this.outputRangeSelector.ShowCurrentPosMarker)
                    {
                        this.outputRangeSelector.ShowCurrentPosMarker = true;
                    }

                    this.outputRangeSelector.RangeFromChanged -= new RangeSelector.RangeFromChangedDelegate(this.ResolveSecondStartFrame);
                    this.outputRangeSelector.RangeToChanged -= new RangeSelector.RangeToChangedDelegate(this.ResolveSecondEndFrame);

                    this.outputRangeSelector.Minimum = (int)this.intervalProcessor.IntervalFromFirstSource.StartFrame;
                    this.outputRangeSelector.Maximum = (int)this.intervalProcessor.IntervalFromFirstSource.EndFrame;
                    this.outputRangeSelector.RangeFrom = (int)this.firstInterval.StartFrame;
                    this.outputRangeSelector.RangeTo = (int)this.firstInterval.EndFrame;

                    this.outputRangeSelector.RangeToChanged += new RangeSelector.RangeToChangedDelegate(this.ResolveSecondEndFrame);
                    this.outputRangeSelector.RangeFromChanged += new RangeSelector.RangeFromChangedDelegate(this.ResolveSecondStartFrame);
                }

                // secondRangeSelector shows the second source here, while it keeps the
                // ResolveFirst handlers.
                if (this.videoWrapper.IsSecondMediaFileOpened() && (this.intervalProcessor.IntervalFromSecondSource.FramesCount > 1))
                {
                    if (!this.secondRangeSelector.ShowCurrentPosMarker)
                    {
                        this.secondRangeSelector.ShowCurrentPosMarker = true;
                    }

                    // The same detach, set, reattach order as above applies to
                    // secondRangeSelector.
                    this.secondRangeSelector.RangeFromChanged -= new RangeSelector.RangeFromChangedDelegate(this.ResolveFirstStartFrame);
                    this.secondRangeSelector.RangeToChanged -= new RangeSelector.RangeToChangedDelegate(this.ResolveFirstEndFrame);

                    this.secondRangeSelector.Minimum = (int)this.intervalProcessor.IntervalFromSecondSource.StartFrame;
                    this.secondRangeSelector.Maximum = (int)this.intervalProcessor.IntervalFromSecondSource.EndFrame;
                    this.secondRangeSelector.RangeFrom = (int)this.secondInterval.StartFrame;
                    this.secondRangeSelector.RangeTo = (int)this.secondInterval.EndFrame;

                    this.secondRangeSelector.RangeToChanged += new RangeSelector.RangeToChangedDelegate(this.ResolveFirstEndFrame);
                    this.secondRangeSelector.RangeFromChanged += new RangeSelector.RangeFromChangedDelegate(this.ResolveFirstStartFrame);
                }
            }
        }
    }
}
