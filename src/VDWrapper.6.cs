/*
 * Wraps delegates taken from numbered procedure slots so the first and second video sources and
 * the output can be asked for frames, frame ranges, counts, sizes and stream options. Each method
 * runs the matching EnsureFirstMediaFileOpened or EnsureSecondMediaFileOpened call before it
 * fetches its delegate, so that check always comes before the slot is invoked. Getters pass a
 * zero-initialised local by ref and return whatever the delegate leaves in it. NoInlining keeps
 * each wrapper as its own call frame.
 */
using Free3DVideoMaker.VDInterop;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Free3DVideoMaker
{
    public partial class VDWrapper
    {
        /// <summary>
        /// Requests a frame from the second source. The frame number is passed to the slot 79
        /// delegate unchanged, and nothing is returned or checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RequestInputVideoFrameFromSecondSrc(long frameNumber)
        {
            EnsureSecondMediaFileOpened();

            var proc = procedureSlot79.GetProc();
            proc(frameNumber);
    
        }

        /// <summary>
        /// Output requests run the first-source check, not a separate output check, before the
        /// frame number goes to slot 82.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RequestOutputVideoFrame(long frameNumber)
        {
            EnsureFirstMediaFileOpened();

            var proc = procedureSlot82.GetProc();
            proc(frameNumber);
        }

        /// <summary>
        /// Both flags and the frame number are passed through to slot 80 unchanged and in this
        /// order. The delegate's result is not inspected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RequestInputVideoFrameExFromFirstSrc(bool forceUpdate, bool askFrameAgain, long frameNumber)
        {
            EnsureFirstMediaFileOpened();

            var proc = procedureSlot80.GetProc();
            proc(forceUpdate, askFrameAgain, frameNumber);

        }

        /// <summary>
        /// Second-source twin of the first-source Ex request. It uses slot 81 and the second-source
        /// check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RequestInputVideoFrameExFromSecondSrc(bool forceUpdate, bool askFrameAgain, long frameNumber)
        {
            EnsureSecondMediaFileOpened();

            var proc = procedureSlot81.GetProc();
            proc(forceUpdate, askFrameAgain, frameNumber);

        }

        /// <summary>
        /// Output Ex request. Like RequestOutputVideoFrame, it runs the first-source check and then
        /// forwards the flags and the frame number to slot 83.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RequestOutputVideoFrameEx(bool forceUpdate, bool askFrameAgain, long frameNumber)
        {
            EnsureFirstMediaFileOpened();

            var proc = procedureSlot83.GetProc();
            proc(forceUpdate, askFrameAgain, frameNumber);

        }

        /// <summary>
        /// Reads the current frame of the first source. The local starts at 0 because C# needs a
        /// ref argument to be assigned, so 0 comes back if the delegate writes nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetCurrentInputVideoFrameFromFirstSrc()
        {
            EnsureFirstMediaFileOpened();

            var proc = procedureSlot84.GetProc();
            long frameNumber = 0;
            proc(ref frameNumber);
            return frameNumber;
        }

        /// <summary>
        /// Same read as the first-source version, made through slot 85 after the second-source
        /// check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetCurrentInputVideoFrameFromSecondSrc()
        {
            EnsureSecondMediaFileOpened();

            var proc = procedureSlot85.GetProc();
            long frameNumber = 0;
            proc(ref frameNumber);
            return frameNumber;
        }

        /// <summary>
        /// Reads the current output frame through slot 86. The first-source check comes first, as
        /// in the output requests.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetCurrentOutpuVideoFrame()
        {
            EnsureFirstMediaFileOpened();

            var proc = procedureSlot86.GetProc();
            long frameNumber = 0;
            proc(ref frameNumber);
            return frameNumber;
        }

        /// <summary>
        /// Start and end are forwarded as given. No ordering or range check is made here, so start
        /// greater than end reaches the delegate as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DefineStartAndEndFrameNumbersForFirstSrc(long startFrameNumber, long endFrameNumber)
        {
            EnsureFirstMediaFileOpened();

            var proc = procedureSlot87.GetProc();
            proc(startFrameNumber, endFrameNumber);
        }

        /// <summary>
        /// Second-source range setter, using slot 88.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DefineStartAndEndFrameNumbersForSecondSrc(long startFrameNumber, long endFrameNumber)
        {
            EnsureSecondMediaFileOpened();

            var proc = procedureSlot88.GetProc();
            proc(startFrameNumber, endFrameNumber);
        }

        /// <summary>
        /// Returns the start frame of the first source through slot 89. It pairs with the range set
        /// by DefineStartAndEndFrameNumbersForFirstSrc.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetStartFrameNumberFromFirstSrc()
        {
            EnsureFirstMediaFileOpened();

            var proc = procedureSlot89.GetProc();
            long frameNumber = 0;
            proc(ref frameNumber);
            return frameNumber;
        }

        /// <summary>
        /// This getter takes its delegate from startFrameSecondGetter rather than from a numbered
        /// slot. It follows the same zero-initialised ref pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetStartFrameNumberFromSecondSrc()
        {
            EnsureSecondMediaFileOpened();

            var proc = startFrameSecondGetter.GetProc();
            long frameNumber = 0;
            proc(ref frameNumber);
            return frameNumber;
        }

        /// <summary>
        /// End frame of the first source, from slot 91.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetEndFrameNumberFromFirstSrc()
        {
            EnsureFirstMediaFileOpened();

            var proc = procedureSlot91.GetProc();
            long frameNumber = 0;
            proc(ref frameNumber);
            return frameNumber;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetEndFrameNumberFromSecondSrc()
        {
            EnsureSecondMediaFileOpened();

            var proc = procedureSlot92.GetProc();
            long frameNumber = 0;
            proc(ref frameNumber);
            return frameNumber;
        }

        /// <summary>
        /// Frame count of the first source. It is returned as long, and 0 is the result if the
        /// delegate leaves the value untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetVideoFramesCountFromFirstSrc()
        {
            EnsureFirstMediaFileOpened();

            var proc = procedureSlot93.GetProc();
            long value = 0;
            proc(ref value);
            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetVideoFramesCountFromSecondSrc()
        {
            EnsureSecondMediaFileOpened();

            var proc = procedureSlot94.GetProc();
            long value = 0;
            proc(ref value);
            return value;
        }

        /// <summary>
        /// Width and height are filled through two ref ints and packed into a System.Drawing.Size.
        /// Both start at 0, so an untouched pair gives Size(0, 0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Size GetVideoFrameSizeFromFirstSrc()
        {
            EnsureFirstMediaFileOpened();

            var proc = procedureSlot95.GetProc();
            int width = 0;
            int height = 0;
            proc(ref width, ref height);
            return new Size(width, height);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Size GetVideoFrameSizeFromSecondSrc()
        {
            EnsureSecondMediaFileOpened();

            var proc = procedureSlot96.GetProc();
            int width = 0;
            int height = 0;
            proc(ref width, ref height);
            return new Size(width, height);
        }

        /// <summary>
        /// A default MediaFileOptions struct is passed by ref for the delegate to fill. The struct
        /// is returned as it stands afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VDInteropDefs.MediaFileOptions GetMediaFileOptionsFromFirstSrc()
        {
            EnsureFirstMediaFileOpened();

            var proc = procedureSlot97.GetProc();
            VDInteropDefs.MediaFileOptions options = new VDInteropDefs.MediaFileOptions();
            proc(ref options);
            return options;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VDInteropDefs.MediaFileOptions GetMediaFileOptionsFromSecondSrc()
        {
            EnsureSecondMediaFileOpened();

            var proc = procedureSlot98.GetProc();
            VDInteropDefs.MediaFileOptions options = new VDInteropDefs.MediaFileOptions();
            proc(ref options);
            return options;
        }

        /// <summary>
        /// Uses two slots. Slot 99 reports how many video streams there are, and slot 101 reads the
        /// options of one stream by index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VDInteropDefs.VideoStreamOptions GetVideoStreamOptionsFromFirstSrc()
        {
            EnsureFirstMediaFileOpened();

            var proc = procedureSlot99.GetProc();
            var proc1 = procedureSlot101.GetProc();
            uint videoStreamCount = 0;
            proc(ref videoStreamCount);
            // With no video streams the method returns a default VideoStreamOptions and never
            // calls the per-stream delegate.
            if (videoStreamCount == 0)
                return new VDInteropDefs.VideoStreamOptions();
            else
            {
                VDInteropDefs.VideoStreamOptions options = new VDInteropDefs.VideoStreamOptions();
                // Only stream index 0 is read, however many streams were reported. With a count of
                // 3, streams 1 and 2 are ignored.
                proc1(0, ref options);
                return options;
            }
        }

        /// <summary>
        /// Second-source version. Slot 100 gives the count and slot 102 reads stream 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VDInteropDefs.VideoStreamOptions GetVideoStreamOptionsFromSecondSrc()
        {
            EnsureSecondMediaFileOpened();

            var proc = procedureSlot100.GetProc();
            var proc1 = procedureSlot102.GetProc();
            uint videoStreamCount = 0;
            proc(ref videoStreamCount);
            if (videoStreamCount == 0)
                return new VDInteropDefs.VideoStreamOptions();
            else
            {
                VDInteropDefs.VideoStreamOptions options = new VDInteropDefs.VideoStreamOptions();
                proc1(0, ref options);
                return options;
            }
        }

        /// <summary>
        /// Builds a list of the first source's audio streams. Slot 103 gives the count, and slot
        /// 105 fills one entry per index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<VDInteropDefs.AudioStreamOptions> GetAudioStreamsFromFirstSrc()
        {
            EnsureFirstMediaFileOpened();
            var proc = procedureSlot103.GetProc();
            var proc1 = procedureSlot105.GetProc();
            IList<VDInteropDefs.AudioStreamOptions> streams = new List<VDInteropDefs.AudioStreamOptions>();
            uint count = 0;
            // Only count decides the early return. The value returned by this call is overwritten
            // in the loop before it is ever tested.
            var result = proc(ref count);
            // With zero streams an empty list is returned, never null.
            if (count == 0)
                return streams;
            // n is an int compared against the uint count and cast to uint for the index argument,
            // so indexes run from 0 to count minus 1.
            for (int n = 0; n < count; ++n)
            {
                VDInteropDefs.AudioStreamOptions option = new VDInteropDefs.AudioStreamOptions();
                result = proc1((uint)(n), ref option);
                // Only entries whose call returns 0 are kept, and skipped ones leave no gap. For
                // example, with a count of 3 and index 1 failing, the list holds streams 0 and 2
                // at positions 0 and 1.
                if (result == 0)
                    streams.Add(option);
            }
            return streams;
        }

        /// <summary>
        /// Mirror of the first-source audio listing. Slot 104 gives the count and slot 106 fills
        /// each entry, with the same zero-result filter and no gaps.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<VDInteropDefs.AudioStreamOptions> GetAudioStreamsFromSecondSrc()
        {
            EnsureSecondMediaFileOpened();
            var proc = procedureSlot104.GetProc();
            var proc1 = procedureSlot106.GetProc();
            IList<VDInteropDefs.AudioStreamOptions> streams = new List<VDInteropDefs.AudioStreamOptions>();
            uint count = 0;
            var result = proc(ref count);
            if (count == 0)
                return streams;
            for (int n = 0; n < count; ++n)
            {
                VDInteropDefs.AudioStreamOptions option = new VDInteropDefs.AudioStreamOptions();
                result = proc1((uint)(n), ref option);
                if (result == 0)
                    streams.Add(option);
            }
            return streams;
        }


    }
}
