using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace ILStandardLIB
{
    /// <summary>
    /// An application's folder under the system's common application data folder, created when missing.
    /// </summary>
    public class CommonApplicationData
    {
        public CommonApplicationData(string companyFolder, string applicationFolder, bool allUsers)
        {
            ApplicationFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), companyFolder, applicationFolder);
            DirectoryInfo folder = Directory.CreateDirectory(ApplicationFolderPath);
            // Access rules exist on Windows only; elsewhere the framework cannot set them.
            if (allUsers && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                DirectorySecurity security = folder.GetAccessControl();
                security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
                folder.SetAccessControl(security);
            }
        }

        public string ApplicationFolderPath { get; private set; }
    }
}
