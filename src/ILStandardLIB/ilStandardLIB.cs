using System;
using System.IO;

namespace ILStandardLIB
{
    /// <summary>
    /// Application-wide names, folders and resources.
    /// </summary>
    public static class ilStandardLIB
    {
        public static RsrcMngrStndrd RsrcMngr { get; set; }

        public static string ApplicationName { get; set; }

        /// <summary>
        /// The running program's folder, without a trailing separator.
        /// </summary>
        public static string ApplicationFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }

        /// <summary>
        /// This program's data folder under the user's application data folder, created when missing.
        /// </summary>
        public static string AppDataFolder
        {
            get { return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationName)).FullName; }
        }

        public static bool Is64BitMode
        {
            get { return Environment.Is64BitProcess; }
        }
    }
}
