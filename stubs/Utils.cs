// Stands in for the maker's utility libraries (namespaces DVDVideoSoft.Utils and DVDVideoSoft.AppFxApi).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DVDVideoSoft.Utils
{
    public class RegistryPropsReader
    {
        readonly string path;
        public RegistryPropsReader(string regKey) { path = regKey; }

        public T Get<T>(string name, T defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
            {
                object value = key == null ? null : key.GetValue(name);
                return value == null ? defaultValue : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
        }
    }

    public class RegistryPropsWriter
    {
        readonly string path;
        public RegistryPropsWriter(string regKey) { path = regKey; }

        public void Set(string name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
            {
                if (value is long)
                    key.SetValue(name, value, RegistryValueKind.QWord);
                else if (value is int || value is bool || value is Enum)
                    key.SetValue(name, Convert.ToInt32(value), RegistryValueKind.DWord);
                else
                    key.SetValue(name, Convert.ToString(value, CultureInfo.InvariantCulture), RegistryValueKind.String);
            }
        }
    }

    public interface IPropsSaveToHelper
    {
        void AddStorableValue(string name, object defaultValue);
        void SaveTo(RegistryPropsWriter writer);
    }

    // Holds registered values (stored value or default) and staged changes until SaveTo writes them.
    public class PropsProvider : IPropsSaveToHelper
    {
        readonly RegistryPropsReader reader;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly List<string> storable = new List<string>();

        public PropsProvider(RegistryPropsReader reader) { this.reader = reader; }

        public void Set(string name, object value) { values[name] = value; }

        void IPropsSaveToHelper.AddStorableValue(string name, object defaultValue)
        {
            storable.Add(name);
            if (!values.ContainsKey(name))
                values[name] = reader.Get(name, defaultValue);
        }

        void IPropsSaveToHelper.SaveTo(RegistryPropsWriter writer)
        {
            foreach (string name in storable)
                writer.Set(name, values[name]);
        }
    }

    public static class FileUtils
    {
        public static string GetOutputFolderPersonal(string appName)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), appName);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    public static class Helpers
    {
        public static int ConvSizeFloatToInt32(float size) { return (int)Math.Round(size); }
    }

    public static class OperationsHelper
    {
        public static bool IsRegularFile(string path)
        {
            return File.Exists(path);
        }
    }

    public static class VideoDefs
    {
        public const string AllVideoFormatsFileDialogFilter =
            "All video files|*.avi;*.mp4;*.m4v;*.mov;*.mkv;*.wmv;*.asf;*.flv;*.webm;*.mpg;*.mpeg;*.m2v;*.vob;*.ts;*.mts;*.m2ts;*.3gp;*.ogv;*.dv|All files|*.*";
    }
}

namespace DVDVideoSoft.AppFxApi
{
    public static class Programs
    {
        public enum ID { Free3DVideoMaker }

        public static string GetRegKey(ID id) { return @"Software\" + id; }
    }

    // Thrown where an error has already been shown to the user.
    public class CaughtAndHandledException : Exception
    {
    }

    public class Splash : Form
    {
        public static Splash ShowSplash(string appName, Bitmap image)
        {
            Splash splash = new Splash();
            splash.Text = appName;
            splash.FormBorderStyle = FormBorderStyle.None;
            splash.StartPosition = FormStartPosition.CenterScreen;
            splash.ShowInTaskbar = false;
            splash.ClientSize = image.Size;
            splash.BackgroundImage = image;
            splash.Show();
            Application.DoEvents();
            return splash;
        }
    }
}
