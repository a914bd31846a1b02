/*
 * Drives the main window through whole jobs: opening one or two clips, linking frame ranges to the
 * engine, swapping eyes, converting and stopping, playing the output, context-menu actions and
 * closing during a conversion. Each test runs on the shared UI thread through Ui.Run, builds a
 * window with MainWindowTests.Open, reaches private fields and handlers by name through Ui, and
 * closes the window at the end. A modal dialog blocks the handler that shows it, so the helpers
 * first arm a 50 ms timer that answers the dialog from inside its own message loop. Clips A (60
 * frames) and B (40 frames) give the ranges the asserts expect.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.Controls;
using Free3DVideoMaker.Defs;
using Free3DVideoMaker.VDInterop;
using Xunit;

namespace Free3DVideoMaker.Tests
{
    /// <summary>The main window's jobs, driven through its controls and handlers.</summary>
    public class MainJobsTests
    {
        /// <summary>
        /// Clips.Make reuses a file of the same name, so these are built once per process; 60 and
        /// 40 frames give the selector ranges 0–59 and 0–39 asserted below, and 160x120 against
        /// 160x90 gives two different aspect ratios.
        /// </summary>
        static readonly string A = Clips.Make("jobs-a.avi", 160, 120, 60);
        static readonly string B = Clips.Make("jobs-b.avi", 160, 90, 40, "testsrc2");

        /// <summary>
        /// Each helper reads a private member of Main by name, so a renamed field or method fails
        /// only at run time, with a MissingFieldException or MissingMethodException from Ui.
        /// </summary>
        static VDWrapper Engine(Main main) { return Ui.Get<VDWrapper>(main, "videoWrapper"); }
        static RangeSelector Sel(Main main, string name) { return Ui.Get<RangeSelector>(main, name + "RangeSelector"); }
        static bool On(Main main, string control) { return Ui.Get<Control>(main, control).Enabled; }
        static FrameInterval Range(Main main, string which) { return Ui.Get<FrameInterval>(main, which + "Interval"); }
        static ActionType Action(Main main) { return (ActionType)Ui.Call(main, "GetCurrentAction"); }

        /// <summary>
        /// Both opens are asserted so that a failed load stops the test here rather than at a later
        /// range check.
        /// </summary>
        static Main OpenBoth(string first, string second)
        {
            var main = MainWindowTests.Open();
            Assert.True((bool)Ui.Call(main, "OpenFirstSource", first, true));
            Assert.True((bool)Ui.Call(main, "OpenSecondSource", second, true));
            return main;
        }

        /// <summary>Once the form is shown (as a modal dialog blocks), acts on it from a timer.</summary>
        static Timer WhenShown(Func<Form> find, Action<Form> act)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = find();
                // A null or hidden form means the dialog is not up yet, and the timer keeps
                // ticking until it is.
                if (form == null || !form.Visible)
                    return;
                // Disposing before act stops further ticks, so act runs once even while it pumps
                // messages; it also leaves the timer disabled, which callers read to learn that
                // the form did appear.
                timer.Dispose();
                act(form);
            };
            timer.Start();
            return timer;
        }

        /// <summary>Types the name into mono's file dialog and accepts it, or cancels it when null.</summary>
        static Timer Answer(FileDialog dialog, string name)
        {
            // The save dialog's visible window is held in its private form field, and that is what
            // WhenShown waits for.
            return WhenShown(() => Ui.Get<Form>(dialog, "form"), form =>
            {
                if (name != null)
                    Ui.Get<ComboBox>(dialog, "fileNameComboBox").Text = name;
                // Clicking the button ends the dialog's modal loop, so the blocked handler goes on
                // with the typed name or with the cancellation.
                Ui.Get<Button>(dialog, name == null ? "cancelButton" : "openSaveButton").PerformClick();
            });
        }

        static string[] Information(ToolStripMenuItem item)
        {
            string[] shown = null;
            // The timer is armed before the click because the information form is shown modally;
            // PerformClick returns only after act has closed it.
            WhenShown(() => Application.OpenForms.OfType<FileInformationForm>().FirstOrDefault(), form =>
            {
                shown = new[] { Ui.Get<TextBox>(form, "textBox_FileName").Text, Ui.Get<TextBox>(form, "textBox_VideoFormat_Codec").Text };
                form.Close();
            });
            item.PerformClick();
            // shown stays null if the form never became visible, and that fails here.
            Assert.NotNull(shown);
            return shown;
        }

        static int Frames(string file)
        {
            int n;
            // A missing file, or ffprobe output that does not parse as a number, counts as 0
            // frames.
            return File.Exists(file) && int.TryParse(Clips.Probe(file, "nb_read_frames"), out n) ? n : 0;
        }

        static string Output(string name)
        {
            // A fresh folder per call keeps outputs apart and lets ConvertsAndStops check that a
            // conversion creates the missing directory.
            return Path.Combine(Clips.Folder, Guid.NewGuid().ToString("N"), name);
        }

        [Fact]
        public void OpensFirstAndSecondVideo()
        {
            Ui.Run(() =>
            {
                var main = MainWindowTests.Open();
                Assert.True((bool)Ui.Call(main, "OpenFirstSource", A, true));
                // With only the first clip open the hint is shown, and the action button stays
                // disabled after a refresh.
                Assert.True(Ui.Get<bool>(main, "isHintShown"));
                Ui.Click(main, "RefreshUiState");
                Assert.False(On(main, "actionButton"));
                Ui.Call(main, "CloseSecondSource", false);
                Assert.True((bool)Ui.Call(main, "OpenSecondSource", B, true));
                Ui.Call(main, "CloseFirstSource", false);
                Assert.True((bool)Ui.Call(main, "OpenFirstSource", A, true));
                // After both sources have been reopened, the hint tooltip is gone.
                Assert.Null(Ui.Get<ToolTip>(main, "hintToolTip"));

                Assert.Equal(A, Engine(main).GetFirstMediaFileName());
                Assert.Equal(B, Engine(main).GetSecondMediaFileName());
                // The output selector spans A's 60 frames and the second selector spans B's 40;
                // the first selector's maximum is the shorter span, min(59, 39) = 39.
                Assert.Equal(new[] { 0, 59, 0, 59 }, new[] { Sel(main, "output").Minimum, Sel(main, "output").Maximum, Sel(main, "output").RangeFrom, Sel(main, "output").RangeTo });
                Assert.Equal(new[] { 0, 39, 0, 39 }, new[] { Sel(main, "second").Minimum, Sel(main, "second").Maximum, Sel(main, "second").RangeFrom, Sel(main, "second").RangeTo });
                Assert.Equal(39, Sel(main, "first").Maximum);
                Assert.True(On(main, "actionButton"));
                Assert.True(On(main, "firstPlayButton"));
                main.Close();
            });
        }

        [Fact]
        public void OneFileServesBothEyes()
        {
            Ui.Run(() =>
            {
                var main = MainWindowTests.Open();
                Ui.Call(main, "OpenFirstSource", A, true);
                // Checking the box with one clip open makes the engine read A for the second
                // source too, starting 5 frames later than the first.
                Ui.Get<CheckBox>(main, "rememberChoiceCheckBox").Checked = true;
                Assert.Equal(A, Engine(main).GetSecondMediaFileName());
                Assert.Equal(new long[] { 0, 5 }, new[] { Engine(main).GetStartFrameNumberFromFirstSrc(), Engine(main).GetStartFrameNumberFromSecondSrc() });
                Assert.Equal(5, Sel(main, "second").RangeFrom);
                // In this one-file mode the link button stays disabled.
                Assert.False(On(main, "linkButton"));
                main.Close();
            });
        }

        [Fact]
        public void SwapsLeftAndRight()
        {
            Ui.Run(() =>
            {
                var main = OpenBoth(A, B);
                // OnRunClick toggles the swap. With swap on, the second selector takes A's range
                // (max 59) and the output selector takes B's (max 39); a second click restores
                // them.
                Ui.Click(main, "OnRunClick");
                Assert.True(Engine(main).GetIsSwap3DVideoSources());
                Assert.Equal(new[] { 59, 39 }, new[] { Sel(main, "second").Maximum, Sel(main, "output").Maximum });
                Ui.Click(main, "OnRunClick");
                Assert.False(Engine(main).GetIsSwap3DVideoSources());
                Assert.Equal(new[] { 39, 59 }, new[] { Sel(main, "second").Maximum, Sel(main, "output").Maximum });
                // The third click leaves swap on, and closing and reopening the second source
                // turns it off again.
                Ui.Click(main, "OnRunClick");
                Ui.Call(main, "CloseSecondSource", false);
                Assert.True((bool)Ui.Call(main, "OpenSecondSource", B, true));
                Assert.False(Engine(main).GetIsSwap3DVideoSources());
                main.Close();
            });
        }

        [Fact]
        public void AnaglyphMethodReachesEngineAtTheCurrentFrame()
        {
            Ui.Run(() =>
            {
                var main = OpenBoth(A, B);
                Sel(main, "output").RangeFrom = 10;
                Sel(main, "first").Position = 5;
                // Frame 0 is requested first, so the later 15 can only come from the method change
                // re-requesting the frame at the current position: output start 10 plus position
                // 5.
                Engine(main).RequestInputVideoFrameFromFirstSrc(0);
                var combo = Ui.Get<ComboBox>(main, "anaglyphComboBox");
                // The combo's items are AnaglyphMethod objects, and the Gray entry is found by Id
                // rather than by index.
                combo.SelectedIndex = combo.Items.Cast<AnaglyphMethod>().ToList().FindIndex(m => m.Id == VDInteropDefs.Video3DAnaglyphMethod.Gray);
                Assert.Equal(VDInteropDefs.Video3DAnaglyphMethod.Gray, Engine(main).GetCurrentAnaglyphMethod());
                Assert.Equal(15, Engine(main).GetCurrentInputVideoFrameFromFirstSrc());
                main.Close();
            });
        }

        [Fact]
        public void FrameRangesAndTrackBarDriveTheEngine()
        {
            Ui.Run(() =>
            {
                var main = OpenBoth(A, B);
                var engine = Engine(main);
                Sel(main, "output").RangeFrom = 10;
                Sel(main, "second").RangeTo = 30;
                // The output selector sets the first source's interval and the second selector
                // sets the second's. A start of 10 in A gives 10–59, an end of 30 in B gives 0–30,
                // and the engine holds the same numbers.
                Assert.Equal(new long[] { 10, 59, 0, 30 }, new[] { Range(main, "first").StartFrame, Range(main, "first").EndFrame, Range(main, "second").StartFrame, Range(main, "second").EndFrame });
                Assert.Equal(new long[] { 10, 59, 0, 30 }, new[] { engine.GetStartFrameNumberFromFirstSrc(), engine.GetEndFrameNumberFromFirstSrc(), engine.GetStartFrameNumberFromSecondSrc(), engine.GetEndFrameNumberFromSecondSrc() });
                // The first selector moves both sources together, so its maximum is the shorter
                // span: min(59 − 10, 30 − 0) = 30.
                Assert.Equal(30, Sel(main, "first").Maximum);

                Sel(main, "first").Position = 5;
                Assert.Equal(15, engine.GetCurrentInputVideoFrameFromFirstSrc());
                // Position 5 maps to frame 10 + 5 = 15 in the first source and 0 + 5 = 5 in the
                // second, and the other two selectors mirror these.
                Assert.Equal(new[] { 15, 5 }, new[] { Sel(main, "output").Position, Sel(main, "second").Position });
                main.Close();
            });
        }

        [Fact]
        public void OutputPathIsBrowsedOrTyped()
        {
            Ui.Run(() =>
            {
                var main = MainWindowTests.Open();
                var box = Ui.Get<TextBox>(main, "inputPathBox");
                box.Text = Path.Combine(Clips.Folder, "typed.avi");
                // Typing into the box updates currentFileName directly.
                Assert.Equal(box.Text, Ui.Get<string>(main, "currentFileName"));

                string browsed = Path.Combine(Clips.Folder, "browsed.avi");
                // The handler named OnStopClick shows the save dialog modally, so the answer is
                // armed before the click; a disabled timer afterwards proves that the dialog came
                // up.
                var prompt = Answer(Ui.Get<SaveFileDialog>(main, "outputFileDialog"), browsed);
                Ui.Click(main, "OnStopClick");
                Assert.False(prompt.Enabled);
                Assert.Equal(browsed, box.Text);
                Assert.Equal(browsed, Ui.Get<string>(main, "currentFileName"));
                main.Close();
            });
        }

        [Fact]
        public void ConvertsAndStops()
        {
            // 500 frames at 320x240 make the conversion long enough to be caught busy and stopped
            // part way.
            string slow = Clips.Make("jobs-long.avi", 320, 240, 500);
            Ui.Run(() =>
            {
                var main = OpenBoth(slow, slow);
                string target;
                // The job is stopped once by calling ConvertMediaFiles again and once through the
                // stop button, and both ways must return the window to Normal.
                foreach (string stop in new[] { "ConvertMediaFiles", "OnStopButtonClick" })
                {
                    Ui.Get<TextBox>(main, "inputPathBox").Text = target = Output(stop + ".avi");
                    Ui.Click(main, "ConvertMediaFiles");
                    // Waiting for IsBusy makes sure the stop lands while the engine is converting.
                    Assert.True(Ui.Pump(() => Engine(main).IsBusy()));
                    Ui.Click(main, stop);
                    Assert.True(Ui.Pump(() => Action(main) == ActionType.Normal));
                    // A count below 500 shows that the stop cut the output short.
                    Assert.InRange(Frames(target), 0, 499);
                }

                Ui.Call(main, "SetSources", A, B);
                var seen = new List<int>();
                // Progress values are collected so the run can be shown to reach 100.
                Ui.Get<BackgroundWorker>(main, "conversionWorker").ProgressChanged += (s, e) => seen.Add(e.ProgressPercentage);
                // The target has no extension, yet the probe below still finds an avi container.
                Ui.Get<TextBox>(main, "inputPathBox").Text = target = Output("12364");
                Ui.Click(main, "ConvertMediaFiles");
                // The fresh GUID folder exists right after the click, so starting the conversion
                // creates it.
                Assert.True(Directory.Exists(Path.GetDirectoryName(target)));
                Assert.True(Ui.Get<ProgressBar>(main, "progressBar").Visible && Ui.Get<Label>(main, "statusLabel").Visible);
                Assert.True(Ui.Pump(() => Action(main) == ActionType.Normal));
                // ffprobe prints the frame count and the container name on two lines. The output
                // has 40 frames, which is B's length and the shorter clip's. Carriage returns are
                // dropped so the compare works with either line ending.
                Assert.Equal("40\navi", Clips.Probe(target, "nb_read_frames:format=format_name").Replace("\r", ""));
                Assert.Contains(100, seen);
                Assert.True(On(main, "playInputButton"));
                main.Close();
            });
        }

        [Fact]
        public void PlaysOutputInSystemPlayer()
        {
            string bin = Path.Combine(Clips.Folder, "bin"), log = Path.Combine(bin, "opened.txt");
            Directory.CreateDirectory(bin);
            // This shell script is named xdg-open and writes its first argument to the log; placed
            // first on PATH, it is the one found when the output is opened through xdg-open.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > \"" + log + "\"\n");
            // The script must be executable to be run from PATH.
            System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(bin, "xdg-open") + "\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                Ui.Run(() =>
                {
                    var main = MainWindowTests.Open();
                    Ui.Get<TextBox>(main, "inputPathBox").Text = A;
                    // A path in the box is enough to enable the play button, with no sources open.
                    Assert.True(On(main, "playInputButton"));
                    Ui.Click(main, "OnPlayInputClick");
                    // The log holds the path the script was called with, so after trimming the
                    // newline it must match A exactly.
                    Assert.True(Ui.Pump(() => File.Exists(log) && File.ReadAllText(log).Trim() == A));
                    main.Close();
                });
            }
            finally
            {
                // PATH is restored even when the test fails, since later tests in the process
                // share it.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void ContextMenuJobs()
        {
            Ui.Run(() =>
            {
                var main = OpenBoth(A, B);
                Func<string, ToolStripMenuItem> item = name => Ui.Get<ToolStripMenuItem>(main, name);
                var table = Ui.Get<TableLayoutPanel>(main, "framesTable");
                var boxes = new[] { "firstPreviewBox", "centerPreview", "secondPreviewBox" }.Select(name => Ui.Get<PictureBox>(main, name)).ToArray();
                Func<string> widths = () => string.Join(" ", table.ColumnStyles.Cast<ColumnStyle>().Select(c => Math.Round(c.Width)));
                // Column widths follow the clips' aspect ratios: 4:3 against 16:9 gives 1.333 /
                // (1.333 + 1.778) ≈ 43 percent on one side and 57 on the other, with the center
                // column at 0.
                Assert.Equal("43 0 57", widths());
                // alignCenterMenuItem evens the outer columns to 50 and 50.
                item("alignCenterMenuItem").PerformClick();
                Assert.Equal("50 0 50", widths());
                item("alignCenterMenuItem").PerformClick();
                item("fileMenuItem2").PerformClick();
                Assert.Equal("50 0 50", widths());
                item("helpMenuItem").PerformClick();
                // helpMenuItem puts single borders around all three preview boxes.
                Assert.All(boxes, box => Assert.Equal(BorderStyle.FixedSingle, box.BorderStyle));

                // Each entry names a menu item and the visibility it must leave on the first,
                // center and second preview boxes, with 1 meaning visible; openLastMenuItem, for
                // example, shows only the center box.
                foreach (var mode in new[] { "fileMenuItem:111", "openLastMenuItem:010", "anaglyphMenuItem:100", "audioMenuItem:001", "compressorMenuItem:110", "helpMenuItem2:011", "exitMenuItem:101" })
                {
                    item(mode.Split(':')[0]).PerformClick();
                    Assert.Equal(mode.Split(':')[1], string.Concat(boxes.Select(box => box.Visible ? "1" : "0")));
                }

                // Both clips are encoded with mpeg4, so A's codec name is expected for B as well.
                string codec = Clips.Probe(A, "codec_long_name");
                Assert.Equal(new[] { A, codec }, Information(item("framesMenuItem")));
                Assert.Equal(new[] { B, codec }, Information(item("displayMenuItem")));
                // The output item shows whichever file currentFileName holds.
                Assert.Equal(Ui.Get<string>(main, "currentFileName"), Information(item("outputMenuItem"))[0]);

                foreach (string copy in new[] { "zoomMenuItem", "fitMenuItem", "resetMenuItem" })
                    item(copy).PerformClick();
                // The three items are checked only for leaving no error on either engine server.
                Assert.False(Engine(main).GetPrimaryServerLastError().IsError() || Engine(main).GetSlaveServerLastError().IsError());
                // Putting text on the clipboard first means an image there can only have come from
                // sourceMenuItem.
                Clipboard.SetText("none");
                item("sourceMenuItem").PerformClick();
                Assert.True(Clipboard.ContainsImage());
                main.Close();
            });
        }

        [Fact]
        public void ClosingStopsConversionSavesAndStopsEngine()
        {
            string slow = Clips.Make("jobs-long.avi", 320, 240, 500);
            Ui.Run(() =>
            {
                var main = OpenBoth(slow, slow);
                string target = Output("closing.avi");
                Ui.Get<TextBox>(main, "inputPathBox").Text = target;
                Ui.Click(main, "ConvertMediaFiles");
                Assert.True(Ui.Pump(() => Engine(main).IsBusy()));
                // Closing during a conversion stops the engine at once, while the worker finishes
                // on its own a little later.
                main.Close();
                Assert.False(Engine(main).IsStarted());
                Assert.True(Ui.Pump(() => !Ui.Get<BackgroundWorker>(main, "conversionWorker").IsBusy));
                Assert.InRange(Frames(target), 0, 499);
                // The value is read straight from the settings provider's private dictionary,
                // which shows that closing stored the output path under that key.
                Assert.Equal(target, Ui.Get<System.Collections.Generic.Dictionary<string, object>>(SettingsManager.GetInstance().PropertiesProvider, "values")[Strings.Messages.gm(3020)]);
            });
        }

        [Fact]
        public void RangesOnOpeningAreClippedAndShiftedForOneFile()
        {
            Ui.Run(() =>
            {
                var main = OpenBoth(A, B);
                Sel(main, "output").RangeFrom = 30;
                Ui.Call(main, "CloseFirstSource", false);
                // Opening the 40-frame B as the first source keeps the start at 30 and clips the
                // end to B's last frame, 39.
                Ui.Call(main, "OpenFirstSource", B, true);
                Assert.Equal(new long[] { 30, 39 }, new[] { Engine(main).GetStartFrameNumberFromFirstSrc(), Engine(main).GetEndFrameNumberFromFirstSrc() });

                Sel(main, "output").RangeFrom = 37;
                Sel(main, "second").RangeFrom = 37;
                Ui.Get<CheckBox>(main, "rememberChoiceCheckBox").Checked = true;
                // With one file for both eyes, the second start sits 5 frames from the first. A
                // first start of 0 gave 5 in OneFileServesBothEyes, and here 37 gives 32; 37 + 5
                // would pass B's last frame, 39.
                Ui.Call(main, "SetSources", B, B);
                Assert.Equal(new long[] { 37, 32 }, new[] { Range(main, "first").StartFrame, Range(main, "second").StartFrame });
                Assert.Equal(32, Engine(main).GetStartFrameNumberFromSecondSrc());
                main.Close();
            });
        }

        [Fact]
        public void ConvertAsksForBlankPathAndLocksButtonsWhileRunning()
        {
            Ui.Run(() =>
            {
                var main = OpenBoth(A, B);
                var dialog = Ui.Get<SaveFileDialog>(main, "outputFileDialog");
                var controls = new[] { "actionButton", "playInputButton", "stopAllButton", "linkButton", "rememberChoiceCheckBox", "firstPlayButton" };
                // A blank path makes ConvertMediaFiles ask for one through the save dialog, and
                // cancelling leaves the window in Normal with no progress shown.
                Ui.Get<TextBox>(main, "inputPathBox").Text = "";
                var prompt = Answer(dialog, null);
                Ui.Click(main, "ConvertMediaFiles");
                Assert.False(prompt.Enabled);
                Assert.Equal(ActionType.Normal, Action(main));
                Assert.False(Ui.Get<ProgressBar>(main, "progressBar").Visible);

                string target = Path.Combine(Clips.Folder, "prompted.avi");
                // Deleting the target first lets File.Exists prove that this run wrote it.
                File.Delete(target);
                Answer(dialog, target);
                Ui.Click(main, "ConvertMediaFiles");
                Assert.Equal(target, Ui.Get<TextBox>(main, "inputPathBox").Text);
                Assert.Equal(ActionType.MediaFileConversion, Action(main));
                // While the conversion runs, only the action button stays enabled (the first digit
                // follows the order of the controls array), and all six are enabled again once the
                // job ends.
                Assert.Equal("100000", string.Concat(controls.Select(c => On(main, c) ? "1" : "0")));
                Assert.True(Ui.Pump(() => Action(main) == ActionType.Normal));
                Assert.Equal("111111", string.Concat(controls.Select(c => On(main, c) ? "1" : "0")));
                Assert.True(File.Exists(target));
                main.Close();
            });
        }
    }
}
