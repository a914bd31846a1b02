using Free3DVideoMaker.Defs;
using Free3DVideoMaker.VDInterop;
using Xunit;

namespace Free3DVideoMaker.Tests
{
    public class DefsConversionTests
    {
        [Fact]
        public void StoredNumbersBecomeDisplayModesAndMethods()
        {
            Assert.Equal(VideoFramesDisplayMethodType.DisplayOutput, VideoFramesDisplayMethod.IntToVideoFramesDisplayType((int)VideoFramesDisplayMethodType.DisplayOutput));
            Assert.Equal(VideoFramesDisplayMethodType.DisplayAll, VideoFramesDisplayMethod.IntToVideoFramesDisplayType(99));
            Assert.Equal(VideoFramesDisplayMethodType.DisplayAll, VideoFramesDisplayMethod.IntToVideoFramesDisplayType((int)VideoFramesDisplayMethodType.VideoFirstFrame));
            Assert.Equal(VDInteropDefs.Video3DAnaglyphMethod.Gray, VDInteropDefs.IntToAnaglyphMethod((int)VDInteropDefs.Video3DAnaglyphMethod.Gray));
            Assert.Equal(VDInteropDefs.IntToAnaglyphMethod(-3), VDInteropDefs.IntToAnaglyphMethod(0));
            Assert.NotEqual(VDInteropDefs.Video3DAnaglyphMethod.VIDEO_3D_ANAGLYPH_METHOD_UNKNOWN, VDInteropDefs.IntToAnaglyphMethod(77));
        }
    }
}
