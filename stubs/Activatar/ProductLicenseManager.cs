// Stand-in for the Activatar licensing library and its licence server, which no package registry
// serves. A licence's vendor signature cannot be verified here, so every licence is refused, and
// the licence server refuses every activation.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Activatar
{
    public class ProductLicenseManager
    {
        /// <summary>
        /// This machine's key, computed from the machine's name, processors and operating system.
        /// </summary>
        public string MachineId
        {
            get
            {
                string machine = string.Join("|", Environment.MachineName, Environment.ProcessorCount, Environment.OSVersion, Environment.Is64BitOperatingSystem);
                using (SHA256 sha = SHA256.Create())
                    return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(machine)), 0, 16).Replace("-", "");
            }
        }

        public ProductLicense LoadLicense(string productName)
        {
            throw new InvalidOperationException($"The license of {productName} cannot be verified: its vendor signature cannot be checked on this machine.");
        }
    }

    public class ProductLicense
    {
        public LicenseInfo Info { get; private set; }
    }

    public class LicenseInfo
    {
        public string SerialNumber { get; private set; }

        public byte[] MachineHash { get; private set; }
    }

    public class LicenseServer
    {
        /// <summary>
        /// Asks the server to activate the product for the serial number on the machine; returns
        /// whether it did.
        /// </summary>
        public bool Activate(string productName, string serialNumber, string machineId)
        {
            return false;
        }
    }
}
