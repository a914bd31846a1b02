using Free3DVideoMaker.Defs;
using Xunit;

namespace Free3DVideoMaker.Tests
{
    public class FrameIntervalTests
    {
        [Fact]
        public void IntersectionOverlapsOrGivesNull()
        {
            var both = FrameInterval.Intersection(new FrameInterval(0, 10), new FrameInterval(5, 20));
            Assert.Equal(5, both.StartFrame);
            Assert.Equal(10, both.EndFrame);
            Assert.Null(FrameInterval.Intersection(new FrameInterval(0, 4), new FrameInterval(5, 20)));
            Assert.Null(FrameInterval.Intersection(new FrameInterval(8, 2), new FrameInterval(0, 20)));
            Assert.Null(FrameInterval.Intersection(new FrameInterval(-1, 3), new FrameInterval(0, 20)));
        }

        [Fact]
        public void ClampingAndFrameCount()
        {
            var range = new FrameInterval(10, 20);
            Assert.Equal(10, range.AdjustFrame(3));
            Assert.Equal(20, range.AdjustFrame(25));
            Assert.Equal(15, range.AdjustFrame(15));
            Assert.Equal(7, FrameInterval.AdjustFrame(null, 7));
            Assert.Equal(11, range.FramesCount);
            Assert.Equal(1, new FrameInterval(5, 5).FramesCount);
            Assert.Equal(0, new FrameInterval(6, 5).FramesCount);
            Assert.True(range.Contains(20));
            Assert.False(range.Contains(21));
        }

        [Fact]
        public void SharedResultIntervalIsShiftedPerSource()
        {
            var processor = new FrameIntervalProcessor();
            processor.InitIntervalFromFirstSource(0, 99);
            processor.InitIntervalFromSecondSource(0, 60);
            var firstUser = new FrameInterval(20, 50);
            var secondUser = new FrameInterval(5, 30);

            var shared = processor.GetResultIntervalToDisplay(firstUser, secondUser);
            Assert.Equal(0, shared.StartFrame);
            Assert.Equal(25, shared.EndFrame);
            var first = processor.GetResultIntervalForFirstSource(firstUser, secondUser);
            Assert.Equal(20, first.StartFrame);
            Assert.Equal(45, first.EndFrame);
            var second = processor.GetResultIntervalForSecondSource(firstUser, secondUser);
            Assert.Equal(5, second.StartFrame);
            Assert.Equal(30, second.EndFrame);
            Assert.Equal(100, processor.FrameCountFromFirstSource);
            Assert.Equal(20, firstUser.StartFrame);
        }

        [Fact]
        public void InvalidOrDisjointRangesGiveNoResult()
        {
            var processor = new FrameIntervalProcessor();
            processor.InitIntervalFromFirstSource(0, 99);
            processor.InitIntervalFromSecondSource(0, 60);
            Assert.Null(processor.GetResultIntervalToDisplay(new FrameInterval(20, 50), new FrameInterval(30, 5)));
            Assert.Null(processor.GetResultIntervalToDisplay(new FrameInterval(20, 50), new FrameInterval(70, 80)));

            var single = new FrameIntervalProcessor();
            single.InitIntervalFromFirstSource(0, 99);
            single.InitIntervalFromSecondSource(5, -1);
            var onlyFirst = single.GetResultIntervalToDisplay(new FrameInterval(90, 150), new FrameInterval(3, 1));
            Assert.Equal(9, onlyFirst.EndFrame);
            Assert.Equal(0, single.FrameCountFromSecondSource);
        }

        [Fact]
        public void UserFramesAreClampedToEachSource()
        {
            var processor = new FrameIntervalProcessor();
            processor.InitIntervalFromFirstSource(10, 99);
            Assert.Equal(10, processor.CorrectStartFrameFromFirstSource(2));
            Assert.Equal(99, processor.CorrectEndFrameFromFirstSource(500));
            Assert.Equal(42, processor.CorrectStartFrameFromFirstSource(42));
            processor.InitIntervalFromSecondSource(9, 3);
            Assert.Equal(0, processor.CorrectEndFrameFromSecondSource(5));
        }
    }
}
