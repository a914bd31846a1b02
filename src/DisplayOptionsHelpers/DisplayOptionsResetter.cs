/*
 * Zeroes the X, Y, Width and Height of a caller's VideoFrameDisplayOptions, passed by reference.
 */
using Free3DVideoMaker.Defs;

namespace DisplayOptionsHelpers
{
    internal class DisplayOptionsResetter
    {
        public static void ResetDisplayOptions(ref VideoFrameDisplayOptions opt)
        {
            opt.X = 0;
            opt.Y = 0;
            opt.Width = 0;
            opt.Height = 0;
        }
    }
}
