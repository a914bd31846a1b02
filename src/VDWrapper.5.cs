/*
 * Wraps a native video engine so that two source files can be loaded and shown, with an output
 * frame built from them. Most public methods first run a guard: either that the wrapper is
 * started, or that the first or second file is opened. They then fetch a delegate from a procedure
 * holder with GetProc and call it, passing each Size as separate width and height. Opening and
 * closing the second file set and clear isPlaying under writeLock, while closing the first file
 * clears isFileOpened under loadLock.
 */
using System;
using System.Security;
using System.Drawing;
using System.IO;
using Free3DVideoMaker.VDInterop;

namespace Free3DVideoMaker
{
    public partial class VDWrapper
    {
        /// <summary>
        /// Checks run in a fixed order: started, non-empty name, file exists, not already opened.
        /// Only then is the native procedure called with the path. The second VDException argument
        /// tells these failure cases apart, and isPlaying changes only after a successful native
        /// call.
        /// </summary>
        public void OpenSecondMediaFile(string fileName)
        {
            EnsureStarted();

            if (string.IsNullOrEmpty(fileName))
            {
                throw new VDException(0UL, 16UL, string.Format(InvalidFileNameFormat, fileName));
            }

            // File.Exists also returns false for a directory path or a path the process cannot
            // access, so those cases throw here too.
            if (!File.Exists(fileName))
            {
                throw new VDException(0UL, 17UL, string.Format(UnsupportedFileFormat, fileName));
            }

            // Rejecting a second open before the native call leaves the state from the earlier
            // open untouched.
            if (IsSecondMediaFileOpened())
            {
                throw new VDException(0UL, 19UL, MissingFileMessage);
            }

            ExportProcedure openIn2 = procedureSlot54Holder();
            uint errorCode = openIn2(fileName);

            // Zero means success. Any other value is passed through as the exception's first
            // argument, so the caller sees the native code: a return of 5 becomes VDException(5,
            // 18, ...).
            if (0 != errorCode)
            {
                throw new VDException(errorCode, 18UL, CannotLoadFileUnsupported);
            }

            // This is reached only after the native open succeeded, so a failed open leaves
            // isPlaying unchanged.
            lock (writeLock)
            {
                isPlaying = true;
            }
        }

        /// <summary>
        /// Fetches the open procedure from openFileRetryHolder each time a second file is opened,
        /// instead of caching the delegate.
        /// </summary>
        private ExportProcedure procedureSlot54Holder()
        {
            return openFileRetryHolder.GetProc();
        }

        /// <summary>
        /// Exceptions from the release step are swallowed. Once EnsureStarted passes, isFileOpened
        /// is therefore cleared even if the native release fails.
        /// </summary>
        public void CloseFirstMediaFile()
        {
            EnsureStarted();

            try
            {
                ReleaseFirstMediaFile();
            }
            catch (Exception) { }

            lock (loadLock)
            {
                isFileOpened = false;
            }
        }

        /// <summary>
        /// Follows the same pattern as CloseFirstMediaFile, but releases through
        /// ReleaseFirstMediaFileOnServer and clears isPlaying under writeLock. Together with
        /// OpenSecondMediaFile, this is one of the two places in this code that write that flag.
        /// </summary>
        public void CloseSecondMediaFile()
        {
            EnsureStarted();

            try
            {
                ReleaseFirstMediaFileOnServer();
            }
            catch (Exception) { }

            lock (writeLock)
            {
                isPlaying = false;
            }
        }
        
        /// <summary>
        /// After the start check, all work is done by ConvertMediaFiles, which receives the target
        /// name and callback unchanged.
        /// </summary>
        public void SaveMediaFile(string fileName, VDInteropDefs.FileConversionCallbackOptions callback)
        {
            EnsureStarted();
            ConvertMediaFiles(fileName, callback);
        }

        /// <summary>
        /// Stopping a conversion is done by ShutdownSlaveServer, with only the start check in front
        /// of it.
        /// </summary>
        public void StopMediaFileConversion()
        {
            EnsureStarted();
            ShutdownSlaveServer();
        }

        /// <summary>
        /// The window-init methods check only that the wrapper is started, not that a file is
        /// opened. The Size is split for the native call, so a 640x360 size becomes (hwnd, 640,
        /// 360).
        /// </summary>
        public void InitInputVideoFrameWindowFromFirstSrc(UInt64 hwnd, Size size)
        {
            EnsureStarted();
            FinishProcedure initInputVideoFrameWindowFromFirstSrc = procedureSlot55.GetProc();
            initInputVideoFrameWindowFromFirstSrc(hwnd, size.Width, size.Height);
        }

        public void InitInputVideoFrameWindowFromSecondSrc(UInt64 hwnd, Size size)
        {
            EnsureStarted();
            FinishProcedure initInputVideoFrameWindowFromSecondSrc = procedureSlot56.GetProc();
            initInputVideoFrameWindowFromSecondSrc(hwnd, size.Width, size.Height);
        }

        public void InitOutputVideoFrameWindow(UInt64 hwnd, Size size)
        {
            EnsureStarted();
            OutputFrameWindowInitializer initOutputVideoFrameWindow = procedureSlot57.GetProc();
            initOutputVideoFrameWindow(hwnd, size.Width, size.Height);
        }

        /// <summary>
        /// Needs the first file opened. The recalculate flag is forwarded to the native procedure
        /// as given.
        /// </summary>
        public void ResetInputVideoFrameSizeFromFirstSrc(Size size, bool recalculate)
        {
            EnsureFirstMediaFileOpened();
            FlagSeekCallback resetInputVideoFrameSizeFromFirstSrc = procedureSlot58.GetProc();
            resetInputVideoFrameSizeFromFirstSrc(size.Width, size.Height, recalculate);
        }

        /// <summary>
        /// The second-source variants guard on the second file instead of the first, with
        /// EnsureSecondMediaFileOpened.
        /// </summary>
        public void ResetInputVideoFrameSizeFromSecondSrc(Size size, bool recalculate)
        {
            EnsureSecondMediaFileOpened();
            FlagSeekCallback resetInputVideoFrameSizeFromSecondSrc = procedureSlot59.GetProc();
            resetInputVideoFrameSizeFromSecondSrc(size.Width, size.Height, recalculate);
        }

        /// <summary>
        /// Output-frame operations are guarded by the first file only, even though the output frame
        /// is separate from either input.
        /// </summary>
        public void ResetOutputVideoFrameSize(Size size, bool recalculate)
        {
            EnsureFirstMediaFileOpened();
            FlagWriteCallback resetOutputVideoFrameSize = procedureSlot60.GetProc();
            resetOutputVideoFrameSize(size.Width, size.Height, recalculate);
        }

        /// <summary>
        /// The bool is passed straight through, and this wrapper keeps no visibility state of its
        /// own.
        /// </summary>
        public void ShowInputVideoFrameFromFirstSrc(bool show)
        {
            EnsureFirstMediaFileOpened();
            BoolProbeCallback showInputVideoFrameFromFirstSrc = procedureSlot61.GetProc();
            showInputVideoFrameFromFirstSrc(show);
        }

        public void ShowInputVideoFrameFromSecondSrc(bool show)
        {
            EnsureSecondMediaFileOpened();
            BoolProbeCallback showInputVideoFrameFromSecondSrc = procedureSlot62.GetProc();
            showInputVideoFrameFromSecondSrc(show);
        }

        public void ShowOutputVideoFrame(bool show)
        {
            EnsureFirstMediaFileOpened();
            BoolStateCallback showOutputVideoFrame = outputFrameShowProc.GetProc();
            showOutputVideoFrame(show);
        }

        /// <summary>
        /// Each repaint and force-repaint method differs only in its guard and in which procedure
        /// holder it reads. Nothing is cached between calls.
        /// </summary>
        public void RepaintInputVideoFrameFromFirstSrc()
        {
            EnsureFirstMediaFileOpened();
            CountQuery repaintInputVideoFrameFromFirstSrc = procedureSlot64.GetProc();
            repaintInputVideoFrameFromFirstSrc();
        }

        public void RepaintInputVideoFrameFromSecondSrc()
        {
            EnsureSecondMediaFileOpened();
            CountQuery repaintInputVideoFrameFromSecondSrc = procedureSlot65.GetProc();
            repaintInputVideoFrameFromSecondSrc();
        }

        public void RepaintOutputVideoFrame()
        {
            EnsureFirstMediaFileOpened();
            MixAudioProcedure repaintOutputVideoFrame = procedureSlot66.GetProc();
            repaintOutputVideoFrame();
        }

        public void RepaintInputAndOutputVideoFrame()
        {
            EnsureFirstMediaFileOpened();
            InitializeDelegate repaintInputAndOutputVideoFrame = procedureSlot67.GetProc();
            repaintInputAndOutputVideoFrame();
        }

        public void ForceRepaintInputVideoFrameFromFirstSrc()
        {
            EnsureFirstMediaFileOpened();
            DetachProcedure forceRepaintInputVideoFrameFromFirstSrc = procedureSlot68.GetProc();
            forceRepaintInputVideoFrameFromFirstSrc();
        }

        public void ForceRepaintInputVideoFrameFromSecondSrc()
        {
            EnsureSecondMediaFileOpened();
            DetachProcedure forceRepaintInputVideoFrameFromSecondSrc = procedureSlot69.GetProc();
            forceRepaintInputVideoFrameFromSecondSrc();
        }

        public void ForceRepaintOutputVideoFrame()
        {
            EnsureFirstMediaFileOpened();
            CapabilityQuery forceRepaintOutputVideoFrame = procedureSlot70.GetProc();
            forceRepaintOutputVideoFrame();
        }

        public void ForceRepaintInputAndOutputVideoFrame()
        {
            EnsureFirstMediaFileOpened();
            InputAndOutputFrameForceRepainter forceRepaintInputAndOutputVideoFrame = procedureSlot71.GetProc();
            forceRepaintInputAndOutputVideoFrame();
        }

        /// <summary>
        /// The destroy methods are guarded by the opened-file checks, while the init methods use
        /// only EnsureStarted. So calling a destroy method after the matching file has been closed
        /// runs into a different guard than the init did.
        /// </summary>
        public void DestroyInputVideoFrameWindowFromFirstSrc()
        {
            EnsureFirstMediaFileOpened();
            CloseSession destroyInputVideoFrameWindowFromFirstSrc = procedureSlot72.GetProc();
            destroyInputVideoFrameWindowFromFirstSrc();
        }

        public void DestroyInputVideoFrameWindowFromSecondSrc()
        {
            EnsureSecondMediaFileOpened();
            CloseSession destroyInputVideoFrameWindowFromSecondSrc = procedureSlot73.GetProc();
            destroyInputVideoFrameWindowFromSecondSrc();
        }

        public void DestroyOutputVideoFrameWindow()
        {
            EnsureFirstMediaFileOpened();
            HeightQuery destroyOutputVideoFrameWindow = outputFrameDestroyProc.GetProc();
            destroyOutputVideoFrameWindow();
        }
        
        /// <summary>
        /// Aspect-ratio settings need only the start check, so they do not depend on any file being
        /// opened.
        /// </summary>
        public void KeepAspectRatioForInputFrameWindowFromFirstSrc(bool keep)
        {
            EnsureStarted();
            InputFrameAspectRatioKeeper keepAspectRatioForInputFrameWindowFromFirstScr = procedureSlot75.GetProc();
            keepAspectRatioForInputFrameWindowFromFirstScr(keep);
        }

        public void KeepAspectRatioForInputFrameWindowFromSecondSrc(bool keep)
        {
            EnsureStarted();
            InputFrameAspectRatioKeeper keepAspectRatioForInputFrameWindowFromSecondScr = procedureSlot76.GetProc();
            keepAspectRatioForInputFrameWindowFromSecondScr(keep);
        }

        public void KeepAspectRatioForOutputFrameWindow(bool keep)
        {
            EnsureStarted();
            OutputFrameAspectRatioKeeper keepAspectRatioForOutputFrameWindow = outputFrameAspectRatioProc.GetProc();
            keepAspectRatioForOutputFrameWindow(keep);
        }
        
        /// <summary>
        /// frameNumber is forwarded as a signed 64-bit value with no range check in this method.
        /// Any bounds handling is left to the native procedure.
        /// </summary>
        public void RequestInputVideoFrameFromFirstSrc(Int64 frameNumber)
        {
            EnsureFirstMediaFileOpened();
            InputFrameFeeder requestInputVideoFrameFromFirstScr = procedureSlot78.GetProc();
            requestInputVideoFrameFromFirstScr(frameNumber);
        }
    }

}
