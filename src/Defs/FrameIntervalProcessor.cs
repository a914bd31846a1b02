/*
 * Tracks the frame range of two video sources and maps user-chosen ranges onto them. Each source
 * range is held in its own FrameInterval created by the constructor; the setters and Init methods
 * copy start and end into it rather than storing the caller's object. GetResultIntervalToDisplay
 * works out a shared zero-based length from the overlap of each source with its user range. The
 * two per-source methods then shift that length back onto absolute frame numbers. The Correct
 * methods clamp a single frame number into a source's range so user input stays inside it.
 */
using System;

namespace Free3DVideoMaker.Defs
{
    public class FrameIntervalProcessor
    {
        /// <summary>
        /// The getter returns the processor's own instance, so changes made through it alter the
        /// stored range; assigning null is ignored and keeps the old range.
        /// </summary>
        public FrameInterval IntervalFromFirstSource
        {
            get
            {
                return fIntervalFromFirstSource;
            }
            set
            {
                if (value != null)
                    InitIntervalFromFirstSource(value.StartFrame, value.EndFrame);
            }
        }

        public FrameInterval IntervalFromSecondSource
        {
            get
            {
                return fIntervalFromSecondSource;
            }
            set
            {
                if (value != null)
                    InitIntervalFromSecondSource(value.StartFrame, value.EndFrame);
            }
        }

        /// <summary>
        /// Counts frames inclusively, so a range of 10 to 19 gives 10; an interval that
        /// IsValidInterval rejects counts as 0.
        /// </summary>
        public long FrameCountFromFirstSource
        {
            get
            {
                long iFrameCountFromFirstSource = 0;
                if (FrameInterval.IsValidInterval(fIntervalFromFirstSource))
                    iFrameCountFromFirstSource = fIntervalFromFirstSource.EndFrame - fIntervalFromFirstSource.StartFrame + 1;

                return iFrameCountFromFirstSource;
            }
        }

        public long FrameCountFromSecondSource
        {
            get
            {
                long iFrameCountFromSecondSource = 0;
                if (FrameInterval.IsValidInterval(fIntervalFromSecondSource))
                    iFrameCountFromSecondSource = fIntervalFromSecondSource.EndFrame - fIntervalFromSecondSource.StartFrame + 1;

                return iFrameCountFromSecondSource;
            }
        }

        private FrameInterval fIntervalFromFirstSource;

        private FrameInterval fIntervalFromSecondSource;

        private FrameInterval fResultIntervalToDisplay;

        public FrameIntervalProcessor()
        {
            fIntervalFromFirstSource = new FrameInterval();
            fIntervalFromSecondSource = new FrameInterval();
            fResultIntervalToDisplay = new FrameInterval();
        }

        /// <summary>
        /// Overwrites the existing interval object in place, so a reference obtained earlier from
        /// IntervalFromFirstSource sees the new values.
        /// </summary>
        public void InitIntervalFromFirstSource(long start, long end)
        {
            fIntervalFromFirstSource.StartFrame = start;
            fIntervalFromFirstSource.EndFrame = end;
        }

        public void InitIntervalFromSecondSource(long start, long end)
        {
            fIntervalFromSecondSource.StartFrame = start;
            fIntervalFromSecondSource.EndFrame = end;
        }


        /// <summary>
        /// Offsets the zero-based display interval by the later of the source start and the user
        /// start, which is where their overlap begins. Example: source 10..100 and user 25..60 give
        /// an offset of 25, so a display result of 0..20 becomes 25..45. Returns null whenever
        /// GetResultIntervalToDisplay does.
        /// </summary>
        public FrameInterval GetResultIntervalForFirstSource(FrameInterval firtsUserInterval, FrameInterval secondUserInterval)
        {
            FrameInterval ret = null;
            ret = GetResultIntervalToDisplay(firtsUserInterval, secondUserInterval);
            if (ret != null)
            {
                long startFrameDiff = Math.Max(fIntervalFromFirstSource.StartFrame, firtsUserInterval.StartFrame);
                ret.StartFrame += startFrameDiff;
                ret.EndFrame += startFrameDiff;
            }
            return ret;
        }

        /// <summary>
        /// Mirrors the first-source method, but takes the offset from the second source and the
        /// second user interval.
        /// </summary>
        public FrameInterval GetResultIntervalForSecondSource(FrameInterval firtsUserInterval, FrameInterval secondUserInterval)
        {
            FrameInterval ret = null;
            ret = GetResultIntervalToDisplay(firtsUserInterval, secondUserInterval);
            
            if (ret != null)
            {
                long startFrameDiff = Math.Max(fIntervalFromSecondSource.StartFrame, secondUserInterval.StartFrame);
                ret.StartFrame += startFrameDiff;
                ret.EndFrame += startFrameDiff;
            }
            return ret;
        }

        /// <summary>
        /// Produces an interval starting at 0 whose end is the span (end minus start) of the usable
        /// overlap, or null when nothing can be shown.
        /// </summary>
        public FrameInterval GetResultIntervalToDisplay(FrameInterval firtsUserInterval, FrameInterval secondUserInterval)
        {
            FrameInterval ret = null;
            bool isFirstSourceValid = FrameInterval.IsValidInterval(fIntervalFromFirstSource);
            bool isSecondSourceValid = FrameInterval.IsValidInterval(fIntervalFromSecondSource);
            bool isFirstUserIntervalValid = FrameInterval.IsValidInterval(firtsUserInterval);
            bool isSecondUserIntervalValid = FrameInterval.IsValidInterval(secondUserInterval);

            // With both sources valid, both user intervals must also be valid and both overlaps
            // non-null, or the result stays null.
            if (isFirstSourceValid && isSecondSourceValid)
            {
                if (isFirstUserIntervalValid && isSecondUserIntervalValid)
                {
                    FrameInterval resIntervalFromFirstSource = fIntervalFromFirstSource.Intersection(firtsUserInterval);
                    FrameInterval resIntervalFromSecondSource = fIntervalFromSecondSource.Intersection(secondUserInterval);
                    if (resIntervalFromFirstSource != null && resIntervalFromSecondSource != null)
                    {
                        // The shorter span wins so the same number of frames exists in each
                        // source: spans of 30 and 20 give 0..20.
                        ret = new FrameInterval(0, 0);
                        ret.EndFrame = Math.Min(resIntervalFromFirstSource.EndFrame - resIntervalFromFirstSource.StartFrame,
                            resIntervalFromSecondSource.EndFrame - resIntervalFromSecondSource.StartFrame);
                    }
                }
            }
            else if (isFirstSourceValid)
            {
                // Only the first source is set, so the second user interval is ignored and the
                // first overlap alone sets the length.
                if (isFirstUserIntervalValid)
                {
                    FrameInterval resIntervalFromFirstSource = fIntervalFromFirstSource.Intersection(firtsUserInterval);
                    if (resIntervalFromFirstSource != null)
                    {
                        ret = new FrameInterval(0, 0);
                        ret.EndFrame = resIntervalFromFirstSource.EndFrame - resIntervalFromFirstSource.StartFrame;
                    }
                }
            }
            else if (isSecondSourceValid)
            {
                // Only the second source is set, and the first user interval plays no part.
                if (isSecondUserIntervalValid)
                {
                    FrameInterval resIntervalFromSecondSource = fIntervalFromSecondSource.Intersection(secondUserInterval);
                    if (resIntervalFromSecondSource != null)
                    {
                        ret = new FrameInterval(0, 0);
                        ret.EndFrame = resIntervalFromSecondSource.EndFrame - resIntervalFromSecondSource.StartFrame;
                    }
                }
            }

            return ret;
        }


        /// <summary>
        /// Clamps a frame number into the first source's range: with 10..100, 5 becomes 10, 150
        /// becomes 100 and 40 stays 40. Returns 0 when the stored range is not valid.
        /// </summary>
        public long CorrectStartFrameFromFirstSource(long userStartPos)
        {
            if (FrameInterval.IsValidInterval(fIntervalFromFirstSource))
            {
                if (userStartPos < fIntervalFromFirstSource.StartFrame)
                {
                    return fIntervalFromFirstSource.StartFrame;
                }
                else if (userStartPos > fIntervalFromFirstSource.EndFrame)
                {
                    return fIntervalFromFirstSource.EndFrame;
                }
                else
                    return userStartPos;
            }
            return 0;
        }

        /// <summary>
        /// End frames use the same clamp as start frames, so both ends of a user range land inside
        /// the source.
        /// </summary>
        public long CorrectEndFrameFromFirstSource(long userStartPos)
        {
            return CorrectStartFrameFromFirstSource(userStartPos);
        }

        /// <summary>
        /// Same clamp against the second source's range, again returning 0 when that range is not
        /// valid.
        /// </summary>
        public long CorrectStartFrameFromSecondSource(long userStartPos)
        {
            if (FrameInterval.IsValidInterval(fIntervalFromSecondSource))
            {
                if (userStartPos < fIntervalFromSecondSource.StartFrame)
                {
                    return fIntervalFromSecondSource.StartFrame;
                }
                else if (userStartPos > fIntervalFromSecondSource.EndFrame)
                {
                    return fIntervalFromSecondSource.EndFrame;
                }
                else
                    return userStartPos;
            }


            return 0;
        }

        public long CorrectEndFrameFromSecondSource(long userStartPos)
        {
            return CorrectStartFrameFromSecondSource(userStartPos);
        }
    }
}
