using System.Reflection;

namespace Free3DVideoMaker
{
    public static class Utils
    {
        /// <summary>
        /// The assembly's short name, used wherever the program names itself in files and folders.
        /// </summary>
        public static string GetAppNameUsingInCodeForFileSystem()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }
    }
}
