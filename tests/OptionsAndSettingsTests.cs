/*
 * Checks the options dialog and settings storage: OK applies the border flag and the compressor
 * while Cancel leaves them alone, a language change reaches the open forms, the registry and the
 * next start, and only registered settings are saved and read back. ShowOptions arms a timer that
 * finds the modal dialog among the window's owned forms, lets the test act on it and then clicks a
 * button, which ends the dialog so the handler returns. Settings come from the SettingsManager
 * singleton, so values written here stay for later tests in the process.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Utils;
using Free3DVideoMaker.Defs;
using Free3DVideoMaker.VDInterop;
using Xunit;

namespace Free3DVideoMaker.Tests
{
    public class OptionsAndSettingsTests
    {
        /// <summary>Runs Main's options handler; once the dialog shows, acts on it and clicks the named button.</summary>
        static void ShowOptions(Main main, Action<OptionsForm> act, string button)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                var dialog = main.OwnedForms.OfType<OptionsForm>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                // Stopping before act keeps later ticks from acting on the same dialog while it is
                // still visible.
                timer.Stop();
                act(dialog);
                Ui.Get<Button>(dialog, button).PerformClick();
            };
            timer.Start();
            Ui.Click(main, "ShowOptionsDialog");
            // The timer is disposed only after the handler has returned, by which time the dialog
            // has closed.
            timer.Dispose();
        }

        /// <summary>
        /// Combo items expose their compressor through a member named Compressor, reached by
        /// reflection, and only its name is compared.
        /// </summary>
        static string Compressor(object item) => ((VDInteropDefs.MediaCompressorOptions)Ui.Call(item, "Compressor")).name;

        [Fact]
        public void OptionsOkAppliesFlagsAndCompressorCancelChangesNothing()
        {
            Ui.Run(() =>
            {
                var main = MainWindowTests.Open();
                var box = Ui.Get<PictureBox>(main, "firstPreviewBox");
                bool borders = Ui.Get<bool>(main, "showImageFrameBorders");
                string before = Ui.Get<VDInteropDefs.MediaCompressorOptions>(main, "compressorOptions").name, picked = null, shown = null;
                int listed = 0;
                bool shownBorders = false;
                // The same change runs for Cancel and for OK: it flips the border flag and picks
                // the last compressor, recording that choice so OK can be checked against it.
                Action<OptionsForm> change = d =>
                {
                    var check = Ui.Get<CheckBox>(d, "cbShowImageFrameBorders");
                    check.Checked = !check.Checked;
                    var combo = Ui.Get<ComboBox>(d, "comboCompressor");
                    listed = combo.Items.Count;
                    combo.SelectedIndex = combo.Items.Count - 1;
                    picked = Compressor(combo.SelectedItem);
                };

                ShowOptions(main, change, "btnCancel");
                // More than one listed compressor shows that the list was filled.
                Assert.True(listed > 1);
                Assert.Equal(borders, Ui.Get<bool>(main, "showImageFrameBorders"));
                Assert.Equal(before, Ui.Get<VDInteropDefs.MediaCompressorOptions>(main, "compressorOptions").name);

                ShowOptions(main, change, "btnOK");
                Assert.Equal(!borders, Ui.Get<bool>(main, "showImageFrameBorders"));
                // The flag reaches the preview at once, so borders on before OK means no border
                // after it.
                Assert.Equal(borders ? BorderStyle.None : BorderStyle.FixedSingle, box.BorderStyle);
                Assert.Equal(picked, Ui.Get<VDInteropDefs.MediaCompressorOptions>(main, "compressorOptions").name);

                // Reopened, the dialog shows the applied flag and compressor.
                ShowOptions(main, d =>
                {
                    shownBorders = Ui.Get<CheckBox>(d, "cbShowImageFrameBorders").Checked;
                    shown = Compressor(Ui.Get<ComboBox>(d, "comboCompressor").SelectedItem);
                }, "btnCancel");
                Assert.Equal(!borders, shownBorders);
                Assert.Equal(picked, shown);
                main.Close();
            });
        }

        [Fact]
        public void LanguageChoiceReachesEveryFormRefillsComboAndIsAppliedAtLoad()
        {
            Ui.Run(() =>
            {
                var main = MainWindowTests.Open();
                string original = Thread.CurrentThread.CurrentUICulture.Name, dialogText = null;
                var combo = Ui.Get<ComboBox>(main, "anaglyphComboBox");
                object firstItem = combo.Items[0];
                var method = ((AnaglyphMethod)combo.SelectedItem).Id;
                // Clearing the title and the label means any text they show later must come from
                // the culture change.
                main.Text = "";

                ShowOptions(main, d =>
                {
                    Ui.Get<Label>(d, "lblLang").Text = "";
                    // Invoking the dialog's CultureChanged delegate runs the same path as picking
                    // a language in the list.
                    Ui.Get<OptionsFormBase.CultureChangedDelegate>(d, "CultureChanged")("de");
                    dialogText = Ui.Get<Label>(d, "lblLang").Text;
                }, "btnCancel");
                Assert.Equal("de", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("Language:", dialogText);
                Assert.Equal(main.GetAppTitleWithVersion() + "3914", main.Text);
                // The anaglyph items are rebuilt as new objects with the same count, and the
                // selection is kept by Id.
                Assert.NotSame(firstItem, combo.Items[0]);
                Assert.Equal(4, combo.Items.Count);
                Assert.Equal(method, ((AnaglyphMethod)combo.SelectedItem).Id);
                // The chosen culture is stored at once, not only when the window closes.
                Assert.Equal("de", new RegistryPropsReader(Programs.GetRegKey(Programs.ID.Free3DVideoMaker)).Get("Culture", "?"));
                main.Close();

                // Ui runs every test on one thread, so that thread's culture is reset here;
                // reopening must then load the stored choice again.
                Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo(original);
                main = MainWindowTests.Open();
                Assert.Equal("de", Thread.CurrentThread.CurrentUICulture.Name);
                // Applying the original culture before closing leaves the shared thread as it was
                // for later tests.
                Ui.Call(main, "ApplyLanguage", original);
                main.Close();
                Assert.Equal(original, Thread.CurrentThread.CurrentUICulture.Name);
            });
        }

        [Fact]
        public void RegisteredSettingIsSavedAndReadBackUnregisteredIsNot()
        {
            Ui.Run(() =>
            {
                var sm = SettingsManager.GetInstance();
                string path = Guid.NewGuid().ToString(), unregistered = Strings.Messages.gm(2960);
                string stored = sm.GetPropertyAsString(Strings.Messages.gm(11468), null);
                // Writing the opposite of the current value makes the write a real change.
                bool keep = !sm.GetPropertyAsBool(Strings.Messages.gm(11708), true);

                sm.SetProperty(Strings.Messages.gm(11468), path);
                sm.SetProperty(Strings.Messages.gm(11708), keep);
                sm.SetProperty(unregistered, path);
                // SetProperty alone does not change what is read back; the new values show only
                // after Save.
                Assert.Equal(stored, sm.GetPropertyAsString(Strings.Messages.gm(11468), null));
                sm.Save();
                Assert.Equal(path, sm.GetPropertyAsString(Strings.Messages.gm(11468), null));
                Assert.Equal(keep, sm.GetPropertyAsBool(Strings.Messages.gm(11708), !keep));
                // The unregistered key is not kept, so its default comes back.
                Assert.Equal("absent", sm.GetPropertyAsString(unregistered, "absent"));
            });
        }
    }
}
