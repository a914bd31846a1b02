/*
 * Describes an inclusive range of frame numbers. Static helpers accept null or invalid intervals
 * and return a neutral result for them, and each instance method simply passes this to its static
 * twin.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;

namespace Free3DVideoMaker.Defs
{
	public class FrameInterval
	{
		private long startFrame;
		private long endFrame;
		public FrameInterval()
		{
			startFrame = 0;
			endFrame = 0;
		}
		/// <summary>
		/// Resets to 0..0, which still counts as a valid one-frame interval.
		/// </summary>
		public void Clear()
		{
			startFrame = 0;
			endFrame = 0;
		}
		public FrameInterval(long start, long end)
		{
			startFrame = start;
			endFrame = end;
		}
		public long AdjustFrame(long frameNumber)
		{
			return AdjustFrame(this, frameNumber);
		}
		/// <summary>
		/// Valid means non-null, both ends non-negative and start not after end; 5..5 is valid,
		/// 6..5 is not.
		/// </summary>
		public static bool IsValidInterval(FrameInterval interval)
		{
			if (interval == null)
			{
				return false;
			}
			if (interval.StartFrame < 0)
			{
				return false;
			}
			if (interval.EndFrame < 0)
			{
				return false;
			}
			return interval.StartFrame <= interval.EndFrame;
		}
		/// <summary>
		/// Both ends are included: for 10..20, frames 10 and 20 are contained and 21 is not.
		/// </summary>
		public static bool Contains(FrameInterval interval, long pos)
		{
			if (!IsValidInterval(interval))
			{
				return false;
			}
			if (pos >= interval.StartFrame)
			{
				return pos <= interval.EndFrame;
			}
			return false;
		}
		/// <summary>
		/// Gives null if either interval is invalid or they do not overlap; 0..10 with 5..15 gives
		/// 5..10, and 0..10 with 10..20 gives 10..10 because shared ends count as overlap.
		/// </summary>
		public static FrameInterval Intersection(FrameInterval first, FrameInterval second)
		{
			if (!IsValidInterval(first))
			{
				return null;
			}
			if (!IsValidInterval(second))
			{
				return null;
			}
			if (first.EndFrame < second.StartFrame)
			{
				return null;
			}
			if (first.StartFrame > second.EndFrame)
			{
				return null;
			}
			return new FrameInterval(Math.Max(first.StartFrame, second.StartFrame), Math.Min(first.EndFrame, second.EndFrame));
		}
		/// <summary>
		/// Clamps without checking validity; a null interval returns the frame unchanged, and for
		/// 10..20 the frame 3 becomes 10 and 25 becomes 20.
		/// </summary>
		public static long AdjustFrame(FrameInterval interval, long frameNumber)
		{
			if (interval == null)
			{
				return frameNumber;
			}
			if (frameNumber < interval.StartFrame)
			{
				return interval.StartFrame;
			}
			if (frameNumber > interval.EndFrame)
			{
				return interval.EndFrame;
			}
			return frameNumber;
		}
		public long StartFrame
		{
			get
			{
				return startFrame;
			}
			set
			{
				startFrame = value;
			}
		}
		public long EndFrame
		{
			get
			{
				return endFrame;
			}
			set
			{
				endFrame = value;
			}
		}
		/// <summary>
		/// Counts inclusively, so 10..20 gives 11; an invalid interval gives 0.
		/// </summary>
		public long FramesCount
		{
			get
			{
				if (!this.IsValidInterval())
				{
					return 0;
				}
				return endFrame - startFrame + 1;
			}
		}
		public bool IsValidInterval()
		{
			return IsValidInterval(this);
		}
		public bool Contains(long pos)
		{
			return Contains(this, pos);
		}
		public FrameInterval Intersection(FrameInterval intreval)
		{
			return Intersection(this, intreval);
		}
	}
}
