// Stand-in for Cylerio.CommonLibrary.Licensing (the maker's licence check, which can't be had).
// It always refuses: no licence file, key, date or setting makes ValidateLicenseKey report Valid or Ok.
using System;
using System.IO;

namespace Cylerio.CommonLibrary.Licensing
{
    [Flags]
    public enum LicenseStatus
    {
        MachineIdValid = 1,
        Valid = 2,
        NotExpired = 4,
        CorrectProduct = 8,
        Ok = MachineIdValid | Valid | NotExpired | CorrectProduct
    }

    public class License
    {
        /// <summary>The licence file: Cylerio\license.lic in the common application data folder.</summary>
        public string LicenseFile { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Cylerio", "license.lic");

        public string Client { get; private set; }

        public string LicenseKey { get; private set; }

        public DateTime ExpirationDate { get; private set; }

        /// <summary>No flag is ever set: the stand-in refuses every licence.</summary>
        public LicenseStatus Status { get; private set; }

        /// <summary>False when the licence file is missing or unreadable.</summary>
        public bool TryLoad()
        {
            try
            {
                Load();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Reads the licence file: client on the first line, key on the second.</summary>
        public void Load()
        {
            string[] lines = File.ReadAllLines(LicenseFile);
            Client = lines.Length > 0 ? lines[0] : "";
            LicenseKey = lines.Length > 1 ? lines[1] : "";
        }

        /// <summary>The stand-in can't check a key, so the status stays empty whatever is loaded.</summary>
        public LicenseStatus ValidateLicenseKey(string appName)
        {
            Status = 0;
            return Status;
        }
    }
}
