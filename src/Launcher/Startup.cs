/*
 * Starts the Windows Forms application by setting the visual-style and text-rendering defaults and
 * running a bootstrap call. It then tries to show a splash screen built from an embedded image,
 * creates the main form, hands it the splash, and runs the message loop on that form. The
 * NoInlining helpers below each wrap one framework call and pass values as Object, so callers cast
 * the results back. A failure while making the splash is swallowed and startup continues without
 * one. A CaughtAndHandledException from the main form's constructor closes the splash and returns
 * without entering the message loop.
 */
using System;
using DVDVideoSoft.Utils;
using System.IO;
using DVDVideoSoft.AppFxApi;

namespace Launcher
{
    static class Startup
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunApplication()
        {
            // All three locals start as null, so later code can test splash and mainForm against
            // null.
            String appName = default(String); Free3DVideoMaker.Main mainForm = default(Free3DVideoMaker.Main); Splash splash = default(Splash);

            // Both defaults must be set before any window is created, because WinForms throws from
            // SetCompatibleTextRenderingDefault once a window exists; the splash is created only
            // after this.
            ApplyVisualStyles();
            SetCompatibleTextRendering(false);
            InitializeProtection();

            // The executing assembly's simple name is both the splash title and the prefix of the
            // splash image's resource name.
            appName = (String)GetShortName(GetAssemblyName(GetExecutingAssembly()));

            try
            {
                // The image is read from the assembly that defines Main, under appName followed by
                // a table string; a missing resource yields a null stream, the Bitmap constructor
                // throws, and the empty catch leaves splash null.
                splash = Splash.ShowSplash(appName, new System.Drawing.Bitmap((Stream)OpenResourceStream(GetTypeFromHandle(typeof(Free3DVideoMaker.Main).TypeHandle).Assembly, ConcatStrings(appName, ResourceStrings.StringTable.gm(11442)))));
            }
            catch
            {
            }
            
            // Only CaughtAndHandledException is caught here; any other exception from the
            // constructor or SetSplash leaves RunApplication.
            try
            {
                mainForm = new Free3DVideoMaker.Main();
                mainForm.SetSplash(splash);
            }
            catch (CaughtAndHandledException)
            {
                if (splash != null)
                {
                    CloseForm(splash);
                }
                // Setting mainForm to null routes control into the early return below.
                mainForm = null;
            }
            
            if (mainForm == null)
            {
                if (splash != null)
                {
                    CloseForm(splash);
                }
                return;
            }

            // The splash is not closed on this path; after SetSplash the main form holds it. Run
            // blocks until the main form closes.
            RunForm(mainForm);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyVisualStyles()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
        }
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCompatibleTextRendering(Boolean e)
        {
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(e);
        }
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeProtection()
        {
            FaultReporter.Bootstrapper.StAWlmgzFJdVA();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetExecutingAssembly()
        {
            return (System.Reflection.Assembly.GetExecutingAssembly());
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetAssemblyName(Object e)
        {
            return (((System.Reflection.Assembly)e).GetName());
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object GetShortName(Object e)
        {
            return (((System.Reflection.AssemblyName)e).Name);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Type GetTypeFromHandle(RuntimeTypeHandle e)
        {
            return (Type.GetTypeFromHandle(e));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object ConcatStrings(Object e, Object h)
        {
            return ((String)e + (String)h);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Object OpenResourceStream(Object e, Object h)
        {
            // GetManifestResourceStream returns null rather than throwing when no resource has
            // that name.
            return (((System.Reflection.Assembly)e).GetManifestResourceStream((String)h));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseForm(Object e)
        {
            ((System.Windows.Forms.Form)e).Close();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunForm(Object e)
        {
            // Application.Run shows the form and processes messages until that form closes, which
            // ends the application's message loop.
            System.Windows.Forms.Application.Run((System.Windows.Forms.Form)e);
        }
    }
    
}
