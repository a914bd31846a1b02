/*
 * Tests that drive VDWrapper through the same call order Main uses: Start, open one or two
 * sources, work on them, then Stop. Two shared clips are made once with ffmpeg through Clips and
 * held in static fields. With wraps each test body so the wrapper is always stopped, even when an
 * assertion throws. The tests cover reading source options, saving stereo output, stopping a
 * running conversion, open errors and filter management on both servers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Free3DVideoMaker.VDInterop;
using Xunit;
using static Free3DVideoMaker.VDInterop.VDInteropDefs;

namespace Free3DVideoMaker.Tests
{
    /// <summary>
    /// VDWrapper as Main drives it. Bodies run through Ui.Run only to keep them apart from the form
    /// tests, whose wrappers load the same engine libraries.
    /// </summary>
    public class WrapperTests
    {
        /// <summary>
        /// Left-eye source at 160x120; the first test expects its frame positions to run from 0
        /// through 29.
        /// </summary>
        private static readonly string Left = Clips.Make("w-left.avi", 160, 120, 30);
        private static readonly string Right = MakeRightWithAudio();

        /// <summary>
        /// Builds the right-eye source with ffmpeg: a 128x96 test pattern at 25 fps muxed with a
        /// 22050 Hz sine tone. The output option -t 0.8 cuts the file to 20 frames (0.8 s × 25
        /// fps), which gives the 0..19 range asserted below.
        /// </summary>
        private static string MakeRightWithAudio()
        {
            string path = Path.Combine(Clips.Folder, "w-right.avi");
            Clips.Ffmpeg($"-y -f lavfi -i testsrc2=size=128x96:rate=25 -f lavfi -i sine=sample_rate=22050 -t 0.8 -c:v mpeg4 -c:a pcm_s16le \"{path}\"");
            return path;
        }

        /// <summary>
        /// Runs body on a started wrapper with any non-null sources opened first. Stop sits in
        /// finally, so a failed open or a failed assertion still shuts the wrapper down.
        /// </summary>
        private static void With(string first, string second, Action<VDWrapper> body)
        {
            Ui.Run(() =>
            {
                var wrapper = new VDWrapper();
                wrapper.Start();
                try
                {
                    if (first != null)
                        wrapper.OpenFirstMediaFile(first);
                    if (second != null)
                        wrapper.OpenSecondMediaFile(second);
                    body(wrapper);
                }
                finally
                {
                    wrapper.Stop();
                }
            });
        }

        [Fact]
        public void OpensTwoSourcesAndReadsTheirOptions()
        {
            With(Left, Right, w =>
            {
                Assert.True(w.IsBothMediaFilesOpened());
                Assert.Equal(Left, w.GetFirstMediaFileName());
                Assert.Equal(Right, w.GetSecondMediaFileName());
                var file1 = w.GetMediaFileOptionsFromFirstSrc();
                var file2 = w.GetMediaFileOptionsFromSecondSrc();
                // Both clips are checked at 25 fps. The left source gives positions 0..29 and the
                // right gives 0..19 from its 0.8 s cut.
                Assert.Equal((0L, 29L), (file1.firstVideoFramePos, file1.lastVideoFramePos));
                Assert.Equal((0L, 19L), (file2.firstVideoFramePos, file2.lastVideoFramePos));
                var video1 = w.GetVideoStreamOptionsFromFirstSrc();
                var video2 = w.GetVideoStreamOptionsFromSecondSrc();
                Assert.Equal((160, 120, 25.0, "mpeg4"), (video1.width, video1.height, video1.frameRate, video1.codec.name));
                Assert.Equal((128, 96, 25.0, "mpeg4"), (video2.width, video2.height, video2.frameRate, video2.codec.name));
                // Only the right clip carries audio: one mono pcm_s16le stream at 22050 Hz.
                Assert.Empty(w.GetAudioStreamsFromFirstSrc());
                var audio = w.GetAudioStreamsFromSecondSrc().Single();
                Assert.Equal((22050, 1, "pcm_s16le"), (audio.sampleRate, audio.channels, audio.codec.name));
            });
        }

        [Fact]
        public void SavesTheShorterRangeAtTheLeftSizeAsSwapMethodAndCompressorSay()
        {
            With(Left, Right, w =>
            {
                var progress = new List<double>();
                var completed = new List<ulong>();
                var callbacks = new FileConversionCallbackOptions
                {
                    statusOfFileConversionEventHandler = (status, system, custom, frame) => progress.Add(status.progress),
                    fileConversionCompleteEventHandler = (status, system, custom, frame) => completed.Add(status)
                };
                // Saves under Clips.Folder with the shared callbacks, so progress and completed
                // build up across every save in this test.
                string Save(string name)
                {
                    string path = Path.Combine(Clips.Folder, name);
                    w.SaveMediaFile(path, callbacks);
                    return path;
                }
                // Hashes the decoded output through ffmpeg's md5 muxer, so two saves can be
                // compared by their content.
                string Md5(string path)
                {
                    Clips.Ffmpeg($"-y -i \"{path}\" -f md5 \"{path}.md5\"");
                    return File.ReadAllText(path + ".md5");
                }

                // The first range 5..24 holds 20 frames and the second range 2..13 holds 12. The
                // save below expects 12 frames, the shorter of the two, at the left source's
                // 160x120 size.
                w.DefineStartAndEndFrameNumbersForFirstSrc(5, 24);
                w.DefineStartAndEndFrameNumbersForSecondSrc(2, 13);
                w.SetCurrentAnaglyphMethod(Video3DAnaglyphMethod.Gray);
                w.ActivateCompressor(w.GetCompressorByName("mjpeg").id);
                string gray = Save("w-gray.avi");
                Assert.Equal("mjpeg,160,120,12", Clips.Probe(gray, "codec_name,width,height,nb_read_frames"));
                // The last progress report is 100, and exactly one completion arrives with status
                // 0.
                Assert.Equal(100.0, progress.Last());
                Assert.Equal(new ulong[] { 0 }, completed);

                // Swapping the sources makes the right clip set the frame size, so the output is
                // 128x96. It still has 12 frames because the ranges stay as defined.
                w.SetIsSwap3DVideoSources(true);
                Assert.Equal("128,96,12", Clips.Probe(Save("w-swapped.avi"), "width,height,nb_read_frames"));
                w.SetIsSwap3DVideoSources(false);
                w.SetCurrentAnaglyphMethod(Video3DAnaglyphMethod.Optimized);
                // Gray and Optimized anaglyphs are saved with the same ranges and compressor, so
                // their decoded hashes should differ only because of the anaglyph method.
                Assert.NotEqual(Md5(gray), Md5(Save("w-optimized.avi")));
            });
        }

        [Fact]
        public void StopMediaFileConversionEndsALongConversionEarly()
        {
            // A 300-frame clip is used for both sources so the conversion is still running when
            // the stop call arrives.
            string longClip = Clips.Make("w-long.avi", 160, 120, 300);
            string path = Path.Combine(Clips.Folder, "w-stopped.avi");
            With(longClip, longClip, w =>
            {
                // This event is set by the first status callback, so the test only checks IsBusy
                // once the conversion has actually started.
                var reported = new ManualResetEventSlim();
                ulong? completed = null;
                var callbacks = new FileConversionCallbackOptions
                {
                    statusOfFileConversionEventHandler = (status, system, custom, frame) => reported.Set(),
                    fileConversionCompleteEventHandler = (status, system, custom, frame) => completed = status
                };
                w.ActivateCompressor(w.GetCompressorByName("jpeg2000").id);
                // SaveMediaFile runs on a worker task so this thread stays free to call
                // StopMediaFileConversion while the save is still going.
                var save = Task.Run(() => w.SaveMediaFile(path, callbacks));
                Assert.True(reported.Wait(20000));
                Assert.True(w.IsBusy());
                w.StopMediaFileConversion();
                Assert.True(save.Wait(20000));
                // A stopped conversion reports completion status 1, unlike the 0 seen after a full
                // save.
                Assert.Equal(1ul, completed);
                Assert.False(w.IsBusy());
            });
            // The output is probed after the wrapper has stopped. Its frame count must fall below
            // the 300 input frames.
            Assert.InRange(int.Parse(Clips.Probe(path, "nb_read_frames")), 0, 299);
        }

        [Fact]
        public void OpeningAMissingFileOrANonVideoRaisesVDException()
        {
            string text = Path.Combine(Clips.Folder, "w-not-video.avi");
            // The folder is created here because the text file below must be written into it, and
            // this test makes no clip of its own.
            Directory.CreateDirectory(Clips.Folder);
            File.WriteAllText(text, "not a video");
            With(null, null, w =>
            {
                // Both open methods must behave the same way. A missing path raises custom error
                // 17. An existing file that is not video raises 18 along with a non-zero system
                // error.
                foreach (var open in new Action<string>[] { w.OpenFirstMediaFile, w.OpenSecondMediaFile })
                {
                    Assert.Equal(17ul, Assert.Throws<VDException>(() => open(text + ".missing")).CustomError);
                    var error = Assert.Throws<VDException>(() => open(text));
                    Assert.Equal(18ul, error.CustomError);
                    Assert.NotEqual(0ul, error.SystemError);
                }
                // Failed opens leave no source open.
                Assert.False(w.IsAnyMediaFilesOpened());
            });
        }

        [Fact]
        public void FiltersCanBeListedActivatedMovedAndDeactivated()
        {
            With(null, null, w =>
            {
                // The same checks run on the primary server and then on the slave server. The
                // local functions below pick which server's methods each call goes to.
                foreach (bool primary in new[] { true, false })
                {
                    uint Count() => primary ? w.GetFiltersCountInPrimaryServer() : w.GetFiltersCountInSlaveServer();
                    uint Active() => primary ? w.GetActiveFiltersCountInPrimaryServer() : w.GetActiveFiltersCountInSlaveServer();
                    FilterOptions ByIndex(uint i) => primary ? w.GetFilterByIndexFromPrimaryServer(i) : w.GetFilterByIndexFromSlaveServer(i);
                    FilterOptions ActiveByIndex(uint i) => primary ? w.GetActiveFilterByIndexFromPrimaryServer(i) : w.GetActiveFilterByIndexFromSlaveServer(i);
                    void Activate(ulong id) { if (primary) w.ActivateFilterInPrimaryServer(id); else w.ActivateFilterInSlaveServer(id); }
                    void Deactivate(ulong id) { if (primary) w.DeactivateFilterInPrimaryServer(id); else w.DeactivateFilterInSlaveServer(id); }
                    void Move(ulong id, uint to) { if (primary) w.MoveFilterPositionInPrimaryServer(id, to); else w.MoveFilterPositionInSlaveServer(id, to); }

                    // Each server lists one filter, the two-source 3D filter. Index 1 is out of
                    // range and raises custom error 10.
                    Assert.Equal(1u, Count());
                    var filter = ByIndex(0);
                    Assert.Equal(FilterType.FILTER_TYPE_3DVIDEO_FROM_TWO_SOURCES, filter.filterType);
                    Assert.NotEmpty(filter.name);
                    Assert.Equal(10ul, Assert.Throws<VDException>(() => ByIndex(1)).CustomError);
                    // Start activates the 3D filter of each server.
                    Assert.Equal(1u, Active());
                    Assert.Equal(filter.id, ActiveByIndex(0).id);
                    // Moving the only filter to position 0 succeeds, while position 1 raises 28.
                    Move(filter.id, 0);
                    Assert.Equal(28ul, Assert.Throws<VDException>(() => Move(filter.id, 1)).CustomError);
                    Deactivate(filter.id);
                    Assert.Equal(0u, Active());
                    // Deactivating a filter that is already inactive raises 30. Activating an id
                    // with no filter raises 11. Re-activating the real filter restores the count
                    // of one.
                    Assert.Equal(30ul, Assert.Throws<VDException>(() => Deactivate(filter.id)).CustomError);
                    Assert.Equal(11ul, Assert.Throws<VDException>(() => Activate(filter.id + 1)).CustomError);
                    Activate(filter.id);
                    Assert.Equal(1u, Active());
                }
            });
        }
    }
}
