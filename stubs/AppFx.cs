// Stands in for the maker's application framework: main form base, localization, message boxes
// (DVDVideoSoft.AppFx) and the options dialog base (DVDVideoSoft.DialogForms).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.AppFx
{
    public interface ILocalizable
    {
        void SetCulture(string culture);
    }

    // Holds the open forms and the user's UI culture, stored under the program's registry key.
    public class LocalizationManager
    {
        public const string CultureKey = "Culture";
        readonly string regKey;
        readonly List<ILocalizable> forms = new List<ILocalizable>();

        public LocalizationManager(string regKey) { this.regKey = regKey; }

        public void Add(ILocalizable form) { forms.Add(form); }

        public void Remove(ILocalizable form) { forms.Remove(form); }

        public void ApplyCultureForAll(string culture)
        {
            if (culture == null)
                culture = new RegistryPropsReader(regKey).Get(CultureKey, CultureInfo.CurrentUICulture.Name);
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(culture);
            foreach (ILocalizable form in forms.ToArray())
                form.SetCulture(culture);
        }

        public void WriteCurrentCulture()
        {
            new RegistryPropsWriter(regKey).Set(CultureKey, CultureInfo.CurrentUICulture.Name);
        }
    }

    public static class DvsSimpleMessageBox
    {
        public static DialogResult ShowMessageBox(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }
    }

    public class DvsMain : Form, ILocalizable
    {
        protected LocalizationManager locMgr;
        protected string appAsmName;
        protected bool showOfferScreen = true;

        public DvsMain()
        {
            appAsmName = GetType().Assembly.GetName().Name;
            locMgr = new LocalizationManager(@"Software\" + appAsmName);
            locMgr.Add(this);
            FormClosing += OnFormClosing;
        }

        Rectangle NormalBounds { get { return WindowState == FormWindowState.Normal ? Bounds : RestoreBounds; } }
        public int MainWindowLeftPos { get { return NormalBounds.X; } set { StartPosition = FormStartPosition.Manual; Left = value; } }
        public int MainWindowTopPos { get { return NormalBounds.Y; } set { StartPosition = FormStartPosition.Manual; Top = value; } }
        public int MainWindowWidth { get { return NormalBounds.Width; } set { Width = value; } }
        public int MainWindowHeight { get { return NormalBounds.Height; } set { Height = value; } }

        public string GetAppTitleWithVersion()
        {
            return appAsmName + " " + GetType().Assembly.GetName().Version.ToString(3);
        }

        public virtual void SetCulture(string culture)
        {
            Text = GetAppTitleWithVersion();
        }

        // The splash closes once this window is shown.
        public void SetSplash(Splash splash)
        {
            if (splash != null)
                Shown += delegate { splash.Close(); };
        }

        protected virtual void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            locMgr.WriteCurrentCulture();
        }

        public void ShowError(IWin32Window owner, string text, string caption)
        {
            MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // Stand-in for the maker's update server: no newer version is known.
        public void CheckForUpdates(bool silent)
        {
            if (!silent)
                MessageBox.Show(this, "No newer version of " + appAsmName + " is known.", appAsmName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public string GetTranslationForException(Exception ex)
        {
            StringBuilder text = new StringBuilder(ex.Message);
            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
                text.AppendLine().Append(inner.Message);
            return text.ToString();
        }

        // May be called from a worker thread; the message is shown on the UI thread.
        public void ShowModifiableErrorMessage(string message)
        {
            if (InvokeRequired)
                Invoke((MethodInvoker)delegate { ShowModifiableErrorMessage(message); });
            else
                MessageBox.Show(this, message, appAsmName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

namespace DVDVideoSoft.DialogForms
{
    using DVDVideoSoft.AppFx;

    public abstract class OptionsFormBase : Form, ILocalizable
    {
        public delegate void CultureChangedDelegate(string culture);
        public event CultureChangedDelegate CultureChanged;
        public event EventHandler CheckUpdatesClicked;

        protected abstract ComboBox GetLanguageCombo();

        protected void OnCheckUpdatesClick()
        {
            if (CheckUpdatesClicked != null)
                CheckUpdatesClicked(this, EventArgs.Empty);
        }

        // Lists the neutral (English) culture and each culture with a satellite assembly beside the exe.
        IEnumerable<CultureInfo> GetCultures()
        {
            yield return CultureInfo.GetCultureInfo("en");
            string asm = GetType().Assembly.GetName().Name + ".resources.dll";
            foreach (string dir in Directory.GetDirectories(Path.GetDirectoryName(GetType().Assembly.Location)))
                if (File.Exists(Path.Combine(dir, asm)))
                    yield return CultureInfo.GetCultureInfo(Path.GetFileName(dir));
        }

        public DialogResult ShowModal(PropsProvider props)
        {
            ComboBox combo = GetLanguageCombo();
            string current = CultureInfo.CurrentUICulture.Name;
            combo.DisplayMember = "NativeName";
            combo.Items.Clear();
            foreach (CultureInfo ci in GetCultures())
            {
                combo.Items.Add(ci);
                if (current == ci.Name || current.StartsWith(ci.Name + "-"))
                    combo.SelectedItem = ci;
            }
            if (combo.SelectedIndex < 0)
                combo.SelectedIndex = 0;
            combo.SelectedIndexChanged += delegate
            {
                if (CultureChanged != null)
                    CultureChanged(((CultureInfo)combo.SelectedItem).Name);
            };
            return ShowDialog();
        }

        // Re-reads the dialog's texts from its resources in the given culture.
        public virtual void SetCulture(string culture)
        {
            ComponentResourceManager res = new ComponentResourceManager(GetType());
            CultureInfo ci = CultureInfo.GetCultureInfo(culture);
            Text = res.GetString("$this.Text", ci) ?? Text;
            ApplyTexts(res, Controls, ci);
        }

        static void ApplyTexts(ComponentResourceManager res, Control.ControlCollection controls, CultureInfo ci)
        {
            foreach (Control c in controls)
            {
                string text = res.GetString(c.Name + ".Text", ci);
                if (text != null && !(c is ListControl))
                    c.Text = text;
                ApplyTexts(res, c.Controls, ci);
            }
        }
    }
}
