/*
 * A mutable value holding a rectangle's position and size as four integers.
 */
namespace Free3DVideoMaker.Defs
{
    public struct VideoFrameDisplayOptions
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
    }
}
