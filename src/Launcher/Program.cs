/*
 * Marks the main thread single-threaded apartment, then hands startup to Startup.RunApplication.
 */
using System;

namespace Launcher
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Startup.RunApplication();
        }
    }
}
