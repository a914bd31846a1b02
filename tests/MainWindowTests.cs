/*
 * Opens the main window and checks its starting state: the anaglyph choices and the default method
 * from settings, which buttons are enabled with no sources, and that closing the window stops the
 * engine. Open is shared with the other test classes and waits until the action is Normal and the
 * engine has started.
 */
using System.Windows.Forms;
using Free3DVideoMaker.Defs;
using Free3DVideoMaker.VDInterop;
using Xunit;

namespace Free3DVideoMaker.Tests
{
    public class MainWindowTests
    {
        internal static Main Open()
        {
            var main = new Main();
            main.Show();
            // Pump returns false after its time-out, so a window that never finishes starting
            // fails here.
            Assert.True(Ui.Pump(() => (ActionType)Ui.Call(main, "GetCurrentAction") == ActionType.Normal && Ui.Get<VDWrapper>(main, "videoWrapper").IsStarted()));
            return main;
        }

        [Fact]
        public void StartsWithControlsFilledFromDefaults()
        {
            Ui.Run(() =>
            {
                var main = Open();
                var combo = Ui.Get<ComboBox>(main, "anaglyphComboBox");
                Assert.Equal(4, combo.Items.Count);
                Assert.Equal(VDInteropDefs.IntToAnaglyphMethod(SettingsManager.GetInstance().GetDefaultAnaglyphMethod()), ((AnaglyphMethod)combo.SelectedItem).Id);
                Assert.False(Ui.Get<Button>(main, "actionButton").Enabled);
                Assert.False(Ui.Get<Button>(main, "firstPlayButton").Enabled);
                Assert.True(Ui.Get<Button>(main, "stopAllButton").Enabled);
                Assert.True(Ui.Get<Button>(main, "optionsButton").Enabled);
                // A nonzero sum shows that the layout has placed the action button.
                Assert.NotEqual(0, Ui.Get<Button>(main, "actionButton").Left + Ui.Get<Button>(main, "actionButton").Top);
                main.Close();
                Assert.False(Ui.Get<VDWrapper>(main, "videoWrapper").IsStarted());
            });
        }
    }
}
