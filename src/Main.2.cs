/*
 * Part of the main form that drives a two-source 3D preview through videoWrapper. It shows a hint
 * balloon, opens file information dialogs, swaps which source feeds which preview, maps range
 * selector offsets to source frames, and applies display settings. Most methods first check that
 * videoWrapper is started and which of the two media files are open, and return quietly otherwise.
 * The display setters share one pattern: they return if the value is unchanged, store it in a
 * field, call RefreshVideoFrameTable to lay out the table and ResetVideoFrameSizes to resize the
 * rendered frames, and, except for SetDisplayMethod, call RefreshPreviews. The createPreviewFrames
 * flag records whether the two sources are swapped, and the swap, file information and border code
 * read it.
 */
using System;
using System.IO;
using System.Windows.Forms;

using DVDVideoSoft.AppFx;

using Free3DVideoMaker.Defs;
using Free3DVideoMaker.VDInterop;

namespace Free3DVideoMaker
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Shows or removes the balloon hint above the output range selector. It does nothing until
        /// the wrapper is started and the first media file is open.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateHintToolTip(bool show)
        {
            if (videoWrapper == null)
                return;

            if (!videoWrapper.IsStarted())
                return;

            if (!videoWrapper.IsFirstMediaFileOpened())
                return;

            if (show)
            {
                // The hint is shown only while isHintShown is false. Hiding it below does not
                // reset this flag, so in this code the balloon appears at most once.
                if (isHintShown)
                    return;

                if (hintToolTip == null)
                    hintToolTip = new ToolTip();

                hintToolTip.UseAnimation = false;
                hintToolTip.UseFading = false;
                hintToolTip.IsBalloon = true;

                // The balloon is placed relative to outputRangeSelector: 15 pixels left of the
                // selector's current range X position and 82 pixels above its top. It stays up for
                // 10000 ms.
                hintToolTip.Show(StringResources.HintString, outputRangeSelector,
                    (int)outputRangeSelector.GetRangePositions().X - 15, -82, 10000);

                isHintShown = true;
            }
            else
            {
                if (hintToolTip != null)
                {
                    // Disposing and nulling the tooltip means the next show builds a fresh
                    // ToolTip.
                    hintToolTip.Dispose();
                    hintToolTip = null;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SeekToStart()
        {
            SyncRangeSelectorPositions(0L);
        }

        /// <summary>
        /// Builds the file information dialog for the result. It uses the first source's stream
        /// options, the first audio track if any, and the display interval that intervalProcessor
        /// derives from both intervals.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CreateFileInformation()
        {
            if (!videoWrapper.IsStarted())
                return;

            FileInformationForm fileInfoForm = new FileInformationForm();

            // If the first file is not open, the dialog is still shown, just with none of its
            // fields set.
            if (videoWrapper.IsFirstMediaFileOpened())
            {
                VDInteropDefs.VideoStreamOptions videoOptions = firstVideoStreamOptions;
                VDInteropDefs.AudioStreamOptions audioOptions = new VDInteropDefs.AudioStreamOptions();

                if (firstAudioOptions.Count > 0)
                    audioOptions = firstAudioOptions[0];

                // When a compressor is chosen, its name and description replace the source codec
                // in the displayed video options.
                if (!string.IsNullOrEmpty(compressorOptions.name))
                {
                    videoOptions.codec.name = compressorOptions.name;
                    videoOptions.codec.desc = compressorOptions.desc;
                }

                fileInfoForm.FileName = currentFileName;

                fileInfoForm.VideoFrameInterval =
                    intervalProcessor.GetResultIntervalToDisplay(firstInterval, secondInterval);

                fileInfoForm.VideoStreamOptions = videoOptions;
                fileInfoForm.AudioStreamOptions = audioOptions;
            }

            // A form shown with ShowDialog is not disposed when closed, so it is disposed
            // explicitly here.
            fileInfoForm.ShowDialog(this);
            fileInfoForm.Dispose();
        }

        /// <summary>
        /// Shows information for one input file. Which file is chosen depends on both isFirst and
        /// the swap flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillFileInformation(Boolean isFirst)
        {
            if (!videoWrapper.IsStarted())
                return;

            FileInformationForm fileInfoForm = new FileInformationForm();

            // The comparison flips the choice while the sources are swapped. With isFirst true and
            // createPreviewFrames false, true != false picks the first file. With
            // createPreviewFrames true, the same call shows the second file.
            if (isFirst != createPreviewFrames)
            {
                // show first media file info
                if (videoWrapper.IsFirstMediaFileOpened())
                {
                    fileInfoForm.FileName = videoWrapper.GetFirstMediaFileName();

                    fileInfoForm.VideoFrameInterval =
                        intervalProcessor.IntervalFromFirstSource;

                    fileInfoForm.VideoStreamOptions = firstVideoStreamOptions;

                    // Only the first audio track is shown. Empty default options are used when the
                    // file has no audio.
                    if (firstAudioOptions.Count > 0)
                        fileInfoForm.AudioStreamOptions = firstAudioOptions[0];
                    else
                        fileInfoForm.AudioStreamOptions = new VDInteropDefs.AudioStreamOptions();
                }
            }
            else
            {
                // show second media file info
                if (videoWrapper.IsSecondMediaFileOpened())
                {
                    fileInfoForm.FileName = videoWrapper.GetSecondMediaFileName();

                    fileInfoForm.VideoFrameInterval =
                        intervalProcessor.IntervalFromSecondSource;

                    fileInfoForm.VideoStreamOptions = secondVideoStreamOptions;

                    if (secondAudioOptions.Count > 0)
                        fileInfoForm.AudioStreamOptions = secondAudioOptions[0];
                    else
                        fileInfoForm.AudioStreamOptions = new VDInteropDefs.AudioStreamOptions();
                }
            }

            fileInfoForm.ShowDialog(this);
            fileInfoForm.Dispose();
        }

        /// <summary>
        /// Toggles the swap of the two sources and rebuilds the preview frames. It then realigns
        /// the second and output range selectors to the first selector's position. It requires both
        /// files to be open.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SyncSelectorPositions()
        {
            if (!videoWrapper.IsStarted())
                return;

            if (!videoWrapper.IsBothMediaFilesOpened())
                return;

            createPreviewFrames = !createPreviewFrames;

            // The hint is removed before the frames are destroyed and recreated.
            UpdateHintToolTip(false);

            // The old frames must be destroyed before the swap flag is passed to the wrapper and
            // new frames are created for the new arrangement.
            MainFormHelper.DestroyVideoFrames(videoWrapper);
            videoWrapper.SetIsSwap3DVideoSources(createPreviewFrames);

            MainFormHelper.CreateVideoFrames(videoWrapper, createPreviewFrames,
                firstPreviewBox,
                secondPreviewBox,
                centerPreview);

            videoWrapper.RequestInputVideoFrameExFromFirstSrc(true, true,
                videoWrapper.GetCurrentInputVideoFrameFromFirstSrc());

            BindRangeSelectors();

            // pos is the offset on the first selector. Each other selector is set to an interval
            // start plus this offset. For example, StartFrame 100 and pos 25 give position 125.
            int pos = firstRangeSelector.Position;

            FrameInterval fintf =
                intervalProcessor.GetResultIntervalForFirstSource(firstInterval, secondInterval);

            FrameInterval fints =
                intervalProcessor.GetResultIntervalForSecondSource(firstInterval, secondInterval);

            // When swapped, the second selector follows the first source's interval and the output
            // selector follows the second source's. When not swapped, these are reversed.
            if (createPreviewFrames)
            {
                if (videoWrapper.IsFirstMediaFileOpened())
                {
                    // If intervalProcessor returns no combined interval, the raw interval of that
                    // source is used as the base instead.
                    if (fintf != null)
                        secondRangeSelector.Position = (int)fintf.StartFrame + pos;
                    else
                        secondRangeSelector.Position = (int)firstInterval.StartFrame + pos;
                }

                if (videoWrapper.IsSecondMediaFileOpened())
                {
                    if (fints != null)
                        outputRangeSelector.Position = (int)fints.StartFrame + pos;
                    else
                        outputRangeSelector.Position = (int)secondInterval.StartFrame + pos;
                }
            }
            else
            {
                if (videoWrapper.IsFirstMediaFileOpened())
                {
                    if (fintf != null)
                        outputRangeSelector.Position = (int)fintf.StartFrame + pos;
                    else
                        outputRangeSelector.Position = (int)firstInterval.StartFrame + pos;
                }

                if (videoWrapper.IsSecondMediaFileOpened())
                {
                    if (fints != null)
                        secondRangeSelector.Position = (int)fints.StartFrame + pos;
                    else
                        secondRangeSelector.Position = (int)secondInterval.StartFrame + pos;
                }
            }

            // The current frame is requested again after the selector positions change, and
            // previews are then refreshed.
            videoWrapper.RequestInputVideoFrameExFromFirstSrc(true, true,
                videoWrapper.GetCurrentInputVideoFrameFromFirstSrc());

            RefreshPreviews(true);
        }

        /// <summary>
        /// Turns a selector offset into a source frame and asks the wrapper to render it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RequestFrameAtOffset(Boolean forceFill, Boolean setFramePositions,
            long frame)
        {
            if (!videoWrapper.IsStarted())
                return;

            if (!videoWrapper.IsAnyMediaFilesOpened())
                return;

            // With both files open, the frame always comes from the first source through the
            // combined interval. If no combined interval exists, nothing is requested.
            if (videoWrapper.IsFirstMediaFileOpened() && videoWrapper.IsSecondMediaFileOpened())
            {
                FrameInterval fins =
                    intervalProcessor.GetResultIntervalForFirstSource(firstInterval, secondInterval);

                if (fins == null)
                    return;

                videoWrapper.RequestInputVideoFrameExFromFirstSrc(forceFill,
                    setFramePositions, fins.AdjustFrame(frame));
                return;
            }

            // With only one file open, that file's own interval maps the frame, but only if the
            // interval is valid.
            if (videoWrapper.IsFirstMediaFileOpened())
            {
                if (firstInterval.IsValidInterval())
                {
                    videoWrapper.RequestInputVideoFrameExFromFirstSrc(forceFill,
                        setFramePositions, firstInterval.AdjustFrame(frame));
                }
                return;
            }

            if (videoWrapper.IsSecondMediaFileOpened())
            {
                if (secondInterval.IsValidInterval())
                {
                    videoWrapper.RequestInputVideoFrameExFromSecondSrc(forceFill,
                        setFramePositions, secondInterval.AdjustFrame(frame));
                }
            }
        }

        /// <summary>
        /// Changes how frames are arranged and redoes the layout. It has no started check of its
        /// own, but the two methods it calls check for that themselves.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetDisplayMethod(VideoFramesDisplayMethodType dispMethod)
        {
            if (displayMethod == dispMethod)
                return;

            displayMethod = dispMethod;

            RefreshVideoFrameTable();
            ResetVideoFrameSizes();
        }

        /// <summary>
        /// Stores the aspect ratio setting, passes it to the wrapper, and redoes layout, sizes and
        /// previews.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetKeepAspectRatio(Boolean keepAspectRatio)
        {
            if (!videoWrapper.IsStarted())
                return;

            if (this.keepAspectRatio == keepAspectRatio)
                return;

            this.keepAspectRatio = keepAspectRatio;

            MainFormHelper.UpdateVideoDubKeepAspectRatio(videoWrapper,
                keepAspectRatio);

            RefreshVideoFrameTable();
            ResetVideoFrameSizes();
            RefreshPreviews(true);
        }

        /// <summary>
        /// Sets alignCenterImages. It is ignored while keepAspectRatio is off, matching
        /// ResetVideoFrameSizes, which uses the flag only together with keepAspectRatio.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetSideBySide(Boolean keepDimmScaled)
        {
            if (!videoWrapper.IsStarted())
                return;

            if (!keepAspectRatio)
                return;

            if (alignCenterImages == keepDimmScaled)
                return;

            alignCenterImages = keepDimmScaled;

            RefreshVideoFrameTable();
            ResetVideoFrameSizes();
            RefreshPreviews(true);
        }

        /// <summary>
        /// Updates frame border styles for the current swap state and for whether both files are
        /// open, then redoes layout, sizes and previews.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetShowImageFrameBorders(Boolean showInFrameBorders)
        {
            if (!videoWrapper.IsStarted())
                return;

            if (showImageFrameBorders == showInFrameBorders)
                return;

            showImageFrameBorders = showInFrameBorders;
            MainFormHelper.UpdateVideoFramesBorderStyles(videoWrapper,
                firstPreviewBox, secondPreviewBox, centerPreview,
                videoWrapper.IsFirstMediaFileOpened() &&
                videoWrapper.IsSecondMediaFileOpened(),
                showInFrameBorders, createPreviewFrames);

            RefreshVideoFrameTable();
            ResetVideoFrameSizes();
            RefreshPreviews(true);
        }

        /// <summary>
        /// Resizes the wrapper's render targets to the current preview rectangles. It is skipped
        /// while a conversion is running.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ResetVideoFrameSizes()
        {
            if (!videoWrapper.IsStarted())
                return;

            if (GetCurrentAction() == ActionType.MediaFileConversion)
                return;

            // Both the first input frame and the output frame are resized only when the first file
            // is open. The second input frame is resized on its own.
            if (videoWrapper.IsFirstMediaFileOpened())
            {
                videoWrapper.ResetInputVideoFrameSizeFromFirstSrc(GetRectKind(firstPreviewBox),
                    keepAspectRatio && alignCenterImages);
                videoWrapper.ResetOutputVideoFrameSize(GetRectKind(centerPreview),
                    keepAspectRatio && alignCenterImages);
            }

            if (!videoWrapper.IsSecondMediaFileOpened())
                return;

            videoWrapper.ResetInputVideoFrameSizeFromSecondSrc(GetRectKind(secondPreviewBox),
                keepAspectRatio && alignCenterImages);
        }

        /// <summary>
        /// Rebuilds the table of preview boxes from the display method, the aspect and alignment
        /// flags, which files are open, and the stream sizes. The final width and height pair also
        /// comes from the first stream.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RefreshVideoFrameTable()
        {
            if (!videoWrapper.IsStarted())
                return;

            MainFormHelper.UpdateTableWithVideoFrames(framesTable,
                firstPreviewBox, secondPreviewBox, centerPreview,
                displayMethod, keepAspectRatio, alignCenterImages,
                videoWrapper.IsFirstMediaFileOpened(),
                videoWrapper.IsSecondMediaFileOpened(),
                videoWrapper.IsFirstMediaFileOpened() ||
                videoWrapper.IsSecondMediaFileOpened(),
                firstVideoStreamOptions.width, firstVideoStreamOptions.height,
                secondVideoStreamOptions.width, secondVideoStreamOptions.height,
                firstVideoStreamOptions.width, firstVideoStreamOptions.height);
        }

        /// <summary>
        /// Sets whether the play button can be used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateActionButton()
        {
            // The button is enabled first and then disabled if the file is missing. File.Exists
            // returns false for a null or empty name, so the button is also disabled when no file
            // name is set.
            playInputButton.Enabled = true;

            // The play button is enabled only while the current output file exists on disk.
            if (!File.Exists(currentFileName))
                playInputButton.Enabled = false;
        }
    }
}
