/*
 * Keeps the program's persisted settings in the registry, under the key that Programs returns for
 * this program. A lazily created single instance builds a registry reader, a registry writer on
 * the same key, and a PropsProvider fed by the reader. It then registers twenty storable values,
 * each with a default taken from the matching GetDefault method. The typed GetPropertyAs methods
 * read directly from the reader, using the default the caller passes in. SetProperty changes only
 * the provider, and values reach the registry only when Save hands the provider the writer. The
 * default file paths are rooted in a personal output folder for this program.
 */
using System;
using DVDVideoSoft.Utils;
using System.IO;
using DVDVideoSoft.AppFxApi;
using System.Media;
using DVDVideoSoft.Controls;
using System.Windows.Forms;

namespace Free3DVideoMaker
{
    public class SettingsManager
    {
        // key for property
        public const String LastFirstInputFile = "LastFirstInputFile";
        public const String LastSecondInputFile = "LastSecondInputFile";
        public const String OpenLastInputFilesAtStarting = "OpenLastInputFilesAtStarting";
        public const String LastOutputFile = "LastOutputFile";
        public const String AnaglyphMethod = "AnaglyphMethod";
        public const String VideoCompressor = "VideoCompressor";
        public const String KeepAspectRatioAtDisplaying = "KeepAspectRatioAtDisplaying";
        public const String AlignCenterImages = "AlignCenterImages";
        public const String ShowImageFrameBorders = "ShowImageFrameBorders";
        public const String WhatImagesShow = "WhatImagesShow";
        public const String StartFrameFirstVideo = "StartFrameFirstVideo";
        public const String EndFrameFirstVideo = "EndFrameFirstVideo";
        public const String StartFrameSecondVideo = "StartFrameSecondVideo";
        public const String EndFrameSecondVideo = "EndFrameSecondVideo";
        public const String UseSingleSourceFile = "UseSingleSourceFile";
        public const String UsePreviousMainWindowPosition = "UsePreviousMainWindowPosition";
        public const String MainWindowLeftPos = "MainWindowLeftPos";
        public const String MainWindowTopPos = "MainWindowTopPos";
        public const String MainWindowWidth = "MainWindowWidth";
        public const String MainWindowHeight = "MainWindowHeight";
        
        // single instance
        static SettingsManager instance;

        /// <summary>
        /// The provider is built on propsReader; it receives SetProperty changes and registered
        /// defaults, and Save flushes it.
        /// </summary>
        PropsProvider propertiesProvider;
        RegistryPropsReader propsReader;
        RegistryPropsWriter propsWriter;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private SettingsManager()
        {
            // The static constructor has already made this same call; it runs again each time an
            // instance is constructed.
            InitializeSettingsProtection();

            // Reader and writer share one registry key, so values written by Save are the ones the
            // GetPropertyAs methods read back.
            String regKey = Programs.GetRegKey(Programs.ID.Free3DVideoMaker);
            propsReader = new RegistryPropsReader(regKey);
            propsWriter = new RegistryPropsWriter(regKey);
            propertiesProvider = new PropsProvider(propsReader);

            // The registrations go through IPropsSaveToHelper, the same interface Save uses. Each
            // one pairs a name from Strings.Messages with the value of the matching GetDefault
            // method, in the order of the constants above.
            IPropsSaveToHelper helper = propertiesProvider;
            // Defaults are evaluated once, here. The path defaults therefore reflect the output
            // folder as it is when the instance is first created.
            helper.AddStorableValue(Strings.Messages.gm(11468), GetDefaultLastFirstInputFile());
            helper.AddStorableValue(Strings.Messages.gm(11508), GetDefaultLastSecondInputFile());
            helper.AddStorableValue(Strings.Messages.gm(11550), GetDefaultOpenLastInputFilesAtStarting());
            helper.AddStorableValue(Strings.Messages.gm(11610), GetDefaultLastOutputFile());
            helper.AddStorableValue(Strings.Messages.gm(11642), GetDefaultAnaglyphMethod());
            helper.AddStorableValue(Strings.Messages.gm(11674), GetDefaultVideoCompressor());
            helper.AddStorableValue(Strings.Messages.gm(11708), GetDefaultKeepAspectRatioAtDisplaying());
            helper.AddStorableValue(Strings.Messages.gm(11766), GetDefaultAlignCenterImages());
            helper.AddStorableValue(Strings.Messages.gm(11804), GetDefaultShowImageFrameBorders());
            helper.AddStorableValue(Strings.Messages.gm(11850), GetDefaultWhatImagesShow());
            helper.AddStorableValue(Strings.Messages.gm(11882), GetDefaultStartFrameFirstVideo());
            helper.AddStorableValue(Strings.Messages.gm(11926), GetDefaultEndFrameFirstVideo());
            helper.AddStorableValue(Strings.Messages.gm(11966), GetDefaultStartFrameSecondVideo());
            helper.AddStorableValue(Strings.Messages.gm(12012), GetDefaultEndFrameSecondVideo());
            helper.AddStorableValue(Strings.Messages.gm(12054), GetDefaultUseSingleSourceFile());
            helper.AddStorableValue(Strings.Messages.gm(12096), GetDefaultUsePreviousMainWindowPosition());
            helper.AddStorableValue(Strings.Messages.gm(12158), GetDefaultMainWindowLeftPos());
            helper.AddStorableValue(Strings.Messages.gm(12196), GetDefaultMainWindowTopPos());
            helper.AddStorableValue(Strings.Messages.gm(12232), GetDefaultMainWindowWidth());
            helper.AddStorableValue(Strings.Messages.gm(12266), GetDefaultMainWindowHeight());
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SettingsManager GetInstance()
        {
            // The instance is created on the first call only, and every later call returns that
            // same object with its reader, writer and registrations.
            if (instance == null)
            {
                instance = new SettingsManager();
            }
            return instance;
        }

        /// <summary>
        /// This exposes the shared provider itself, so changes made through it are flushed by the
        /// next Save just like SetProperty changes.
        /// </summary>
        public PropsProvider PropertiesProvider
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return propertiesProvider;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public String GetDefaultPath()
        {
            // Programs.ID.Free3DVideoMaker.ToString() gives the enum member's name,
            // Free3DVideoMaker, which is the folder identifier passed in.
            return FileUtils.GetOutputFolderPersonal(Programs.ID.Free3DVideoMaker.ToString());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public String GetDefaultLastFirstInputFile()
        {
            // The default input path is a Strings.Messages file name joined onto GetDefaultPath by
            // CombinePath.
            return (String)CombinePath(GetDefaultPath(), Strings.Messages.gm(12302));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public String GetDefaultLastSecondInputFile()
        {
            return (String)CombinePath(GetDefaultPath(), Strings.Messages.gm(12332));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean GetDefaultOpenLastInputFilesAtStarting()
        {
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public String GetDefaultLastOutputFile()
        {
            // The default output path is built the same way: a Strings.Messages name joined onto
            // the personal output folder.
            return (String)CombinePath(GetDefaultPath(), Strings.Messages.gm(12364));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetDefaultAnaglyphMethod()
        {
            // This value is stored and returned as an int, not an enum.
            return 4;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public String GetDefaultVideoCompressor()
        {
            return "";
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean GetDefaultKeepAspectRatioAtDisplaying()
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean GetDefaultAlignCenterImages()
        {
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean GetDefaultShowImageFrameBorders()
        {
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetDefaultWhatImagesShow()
        {
            return 4;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public long GetDefaultStartFrameFirstVideo()
        {
            // All four frame defaults, for the start and end of each video, are 0L, and they are
            // stored as longs to match GetPropertyAsInt64.
            return 0L;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public long GetDefaultEndFrameFirstVideo()
        {
            return 0L;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public long GetDefaultStartFrameSecondVideo()
        {
            return 0L;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public long GetDefaultEndFrameSecondVideo()
        {
            return 0L;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean GetDefaultUseSingleSourceFile()
        {
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean GetDefaultUsePreviousMainWindowPosition()
        {
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetDefaultMainWindowLeftPos()
        {
            // The default window geometry is left 5, top 100, width 900 and height 600.
            return 5;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetDefaultMainWindowTopPos()
        {
            return 100;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetDefaultMainWindowWidth()
        {
            return 900;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetDefaultMainWindowHeight()
        {
            return 600;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public String GetPropertyAsString(String key, String defaultValue)
        {
            // The caller's defaultValue is passed to the reader; the default registered in the
            // constructor is not used on this path.
            return propsReader.Get<String>(key, defaultValue);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Int32 GetPropertyAsInt(String key, Int32 defaultValue)
        {
            // This is the Int32 version of the same read, and it suits the int defaults such as
            // the window geometry.
            return propsReader.Get<Int32>(key, defaultValue);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Int64 GetPropertyAsInt64(String key, Int64 defaultValue)
        {
            // This is the Int64 version, used for the frame-number settings whose defaults are
            // longs.
            return propsReader.Get<Int64>(key, defaultValue);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean GetPropertyAsBool(String key, Boolean defaultValue)
        {
            return propsReader.Get<Boolean>(key, defaultValue);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetProperty(String key, Object value)
        {
            // This changes only the in-memory provider; the registry is untouched until Save is
            // called.
            propertiesProvider.Set(key, value);
        }

        /// <summary>
        /// The provider's values are written through propsWriter to the same registry key the
        /// reader uses.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Save()
        {
            ((IPropsSaveToHelper)propertiesProvider).SaveTo(propsWriter);
        }

        /// <summary>
        /// The static constructor runs once, before the first use of the type, so the bootstrap
        /// call precedes GetInstance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static SettingsManager()
        {
            InitializeSettingsProtection();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeSettingsProtection()
        {
            FaultReporter.Bootstrapper.StAWlmgzFJdVA();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object CombinePath(Object e, Object h)
        {
            // Path.Combine returns h unchanged when h is a rooted path, and it throws if either
            // argument is null.
            return System.IO.Path.Combine((String)e, (String)h);
        }
    }
}
