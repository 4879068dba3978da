using System;
using System.IO;
using Activatar;
using ILStandardLIB;

namespace ILVSLib
{
    /// <summary>
    /// Licensing classes; a class rather than a namespace, so that callers reach them as
    /// Licensing.X through a using directive for ILVSLib.
    /// </summary>
    public static class Licensing
    {
        /// <summary>
        /// Activates, reloads and removes this program's license on this machine.
        /// </summary>
        public class LicenseActivationInfo
        {
            readonly string m_MachineId;

            public LicenseActivationInfo() : this(null)
            {
            }

            /// <param name="debugMachineId">When not null, sent for activation in place of this machine's key.</param>
            public LicenseActivationInfo(string debugMachineId)
            {
                m_MachineId = debugMachineId ?? new ProductLicenseManager().MachineId;
            }

            /// <summary>
            /// The name of the string resource that says why the last activation failed.
            /// </summary>
            public string Message { get; private set; }

            /// <summary>
            /// Asks the license server to activate this program for the serial number on this machine.
            /// </summary>
            public bool ActivateSN(string serialNo)
            {
                if (new LicenseServer().Activate(ilStandardLIB.ApplicationName, serialNo, m_MachineId))
                    return true;
                Message = "ActivationRefused";
                return false;
            }

            /// <summary>
            /// Loads this program's license again; with throwOnError, a license that cannot be loaded
            /// throws.
            /// </summary>
            public void UpdateActivationInfo(bool throwOnError)
            {
                try
                {
                    new ProductLicenseManager().LoadLicense(ilStandardLIB.ApplicationName);
                }
                catch (Exception)
                {
                    if (throwOnError)
                        throw;
                }
            }

            /// <summary>
            /// Removes this program's license files from this machine.
            /// </summary>
            public void DeactivateLicense()
            {
                foreach (string licFile in Directory.GetFiles(ilStandardLIB.AppDataFolder, "*.lic"))
                    File.Delete(licFile);
            }
        }
    }
}
