/*
 * One background STA thread runs each test body in turn, so forms, timers and message pumping
 * behave as they do on the program's UI thread. The reflection helpers read private fields and
 * call private methods by name, searching up through the base types. Clips builds short video
 * files with ffmpeg in a per-process temp folder and reads stream facts with ffprobe.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Free3DVideoMaker.Tests
{
    /// <summary>
    /// Runs test bodies on one long-lived STA thread, as the program runs its forms, and reaches the
    /// form's private members the way its own handlers do.
    /// </summary>
    public static class Ui
    {
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        static Ui()
        {
            // The thread takes queued bodies one at a time and lives for the whole run, so thread
            // state such as the UI culture carries over between tests.
            var thread = new Thread(() => { foreach (var action in queue.GetConsumingEnumerable()) action(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Run(Action body)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            // The body's exception is caught on the STA thread and handed back to the caller, and
            // done is set either way so the caller never waits past the body.
            queue.Add(() => { try { body(); } catch (Exception e) { error = e; } finally { done.Set(); } });
            done.Wait();
            // Capture and Throw rethrow on the caller's thread with the original stack trace, so
            // xUnit reports the real failure.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Pumps the message loop until the condition holds; false on time-out.</summary>
        public static bool Pump(Func<bool> until, int timeoutMs = 20000)
        {
            var watch = Stopwatch.StartNew();
            // The condition is checked before each pump, so a condition that already holds returns
            // true at once; the 10 ms sleep keeps the loop from spinning.
            while (!until())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Member(target.GetType(), field).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            // The first type in the chain that declares a method of that name wins; overloads in
            // that same type make GetMethod throw an ambiguity error.
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info != null)
                    return info.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }

        public static void Click(object target, string method)
        {
            // Handlers are called with the target as sender and empty event args, which fits the
            // (object, EventArgs) signature.
            Call(target, method, target, EventArgs.Empty);
        }

        private static FieldInfo Member(Type type, string field)
        {
            for (; type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info != null)
                    return info;
            }
            throw new MissingFieldException(field);
        }
    }

    /// <summary>Small clips made with ffmpeg's lavfi test sources.</summary>
    public static class Clips
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "f3dvm-tests-" + Process.GetCurrentProcess().Id);

        public static string Make(string name, int width, int height, int frames, string source = "testsrc")
        {
            Directory.CreateDirectory(Folder);
            string path = Path.Combine(Folder, name);
            // An existing file is kept, so each name is built once per process, and a later call
            // with other settings gets the first clip.
            if (!File.Exists(path))
                Ffmpeg($"-y -f lavfi -i {source}=size={width}x{height}:rate=25 -frames:v {frames} -c:v mpeg4 \"{path}\"");
            return path;
        }

        public static string Probe(string path, string entries)
        {
            // -count_frames makes ffprobe decode the stream so nb_read_frames is filled in, and
            // csv=p=0 prints bare values, one line per section.
            return Run("ffprobe", $"-v error -count_frames -select_streams v:0 -show_entries stream={entries} -of csv=p=0 \"{path}\"").Trim();
        }

        public static void Ffmpeg(string args)
        {
            Run("ffmpeg", "-v error " + args);
        }

        private static string Run(string exe, string args)
        {
            var info = new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(info))
            {
                // Reading all the output before WaitForExit keeps a full pipe from blocking the
                // child process.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
