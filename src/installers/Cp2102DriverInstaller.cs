/*
 * Installs a USB serial driver from a zip embedded in the assembly, using the pnputil command-line
 * tool. Install extracts the zip into a fixed temp folder, finds an .inf file there and runs
 * pnputil /add-driver with /install under an elevation prompt, waiting for it to exit. Detection
 * runs pnputil separately for each check. IsInstalled searches the plain /enum-drivers text for
 * two strings. GetInstalledVersion parses the CSV listing into DriverInfo records and picks the
 * first one whose provider or original inf name matches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PortableInstaller
{
    public class Cp2102DriverInstaller : IComponentInstaller
    {
        private const string HARDWARE_ID = "VID_10C4&PID_EA60";
        private const string ZIP_RESOURCE_NAME = "PortableInstaller.resources.CP210x_Universal_Windows_Driver.zip";

        public string ComponentName => "Accufit USB Driver";
        public string ComponentDescription => "Driver to allow your PC to communicate with the Accufit over USB";
        
        /// <summary>
        /// Returns the negation of IsInstalled. It is not part of IComponentInstaller.
        /// </summary>
        public bool needsInstallation()
        {
            return !IsInstalled();
        }

        /// <summary>
        /// Unlike the desktop installer, this never checks the embedded files and never reports an
        /// outdated version. The version text is empty when GetInstalledVersion finds no match.
        /// </summary>
        public string DoStatusCheck()
        {
            if (IsInstalled())
            {
                string installedVersion = GetInstalledVersion();
                return $"Driver is already installed. Version: {installedVersion}.";
            }
            else return "Driver not found. Installation is required.";
        }

        /// <summary>
        /// Searches subfolders too, so the zip's folder layout does not matter. When several .inf
        /// files exist, only the first one Directory.GetFiles returns is used.
        /// </summary>
        public void InstallDriver(string driverFolderPath)
        {
            // 1. Find the .inf file inside the extracted folder
            var infFile = Directory.GetFiles(driverFolderPath, "*.inf", SearchOption.AllDirectories).FirstOrDefault();
            if (infFile == null) throw new Exception("No .inf file found in the driver package.");

            // 2. Run pnputil to add and install the driver
            // /add-driver adds it to the store, /install triggers the PnP manager
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = "pnputil",
                Arguments = $"/add-driver \"{infFile}\" /install",
                Verb = "runas", // Requests Administrator privileges
                UseShellExecute = true
            };

            // Waits for pnputil so Install returns only after the driver step ends. A declined
            // prompt is caught below and returns normally, while other start failures propagate to
            // the caller.
            try
            {
                Process p = Process.Start(psi);
                p.WaitForExit();
            }
            catch (Win32Exception ex) when (ex.NativeErrorCode == 1223) // ERROR_CANCELLED: the administrator prompt was declined
            {
                Console.WriteLine("Driver installation cancelled: " + ex.Message);
            }
        }
        /// <summary>
        /// Runs pnputil without a window and reads its entire output before deciding. Output
        /// redirection requires UseShellExecute to be false. An occurrence of either string
        /// anywhere in the listing counts as installed.
        /// </summary>
        public bool IsInstalled()
        {
            ProcessStartInfo psi = new ProcessStartInfo("pnputil", "/enum-drivers")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using (Process proc = Process.Start(psi))
            {
                string output = proc.StandardOutput.ReadToEnd();

                // Check for common part of CP2102 driver names
                return output.Contains("Silicon Labs") || output.Contains("silabser");
            }
        }

        /// <summary>
        /// Splits each row on the quote-comma-quote separator and trims the remaining quotes. For
        /// example, the row "a","b","c" becomes a, b, c. That row has only three columns, so it is
        /// dropped.
        /// </summary>
        private List<DriverInfo> GetAllDrivers()
        {
            List<DriverInfo> drivers = new List<DriverInfo>();
            ProcessStartInfo psi = new ProcessStartInfo("pnputil", "/enum-drivers /format csv")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using (Process proc = Process.Start(psi))
            {
                string output = proc.StandardOutput.ReadToEnd();
                string[] lines = output.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                // Skip the header row (i = 1)
                for (int i = 1; i < lines.Length; i++)
                {
                    // Split CSV while respecting quotes
                    string[] columns = lines[i].Split(new[] { "\",\"" }, StringSplitOptions.None)
                                               .Select(v => v.Trim('\"')).ToArray();

                    // Indices 0 to 3 and 7 assume the column order of the header row skipped
                    // above.
                    if (columns.Length >= 8)
                    {
                        drivers.Add(new DriverInfo
                        {
                            PublishedName = columns[0],
                            OriginalName = columns[1],
                            ProviderName = columns[2],
                            ClassName = columns[3],
                            DriverVersion = columns[7]
                        });
                    }
                }

                return drivers;
            }
        }
        /// <summary>
        /// Holds one row of the driver listing. GetAllDrivers never sets DriverDate, so ToString
        /// and the debug output show it as empty.
        /// </summary>
        public class DriverInfo
        {
            public string PublishedName { get; set; } = ""; // e.g., oem12.inf
            public string OriginalName { get; set; } = "";
            public string ProviderName { get; set; } = "";
            public string ClassName { get; set; } = "";
            public string DriverVersion { get; set; } = "";
            public string DriverDate { get; set; } = "";

            public override string ToString()
            {
                return $"[{PublishedName}] {ProviderName} - {ClassName} (v{DriverVersion} dated {DriverDate})";
            }
        }
        /// <summary>
        /// Any exception, including a failure to start pnputil, is written to the console and ends
        /// in an empty string, the same result as finding no match.
        /// </summary>
        public string GetInstalledVersion()
        {
            try
            {
                var allDrivers = GetAllDrivers();

                // Find the one that matches our CP2102 installer
                var match = allDrivers.FirstOrDefault(d =>
                    d.ProviderName.Contains("Silicon Laboratories") ||
                    d.OriginalName.Contains("silabser.inf"));

                if (match != null)
                {
                    // Print the debug info
                    Console.WriteLine("CP2102 Driver Found!");
                    Console.WriteLine($"  Version:  {match.DriverVersion}");
                    Console.WriteLine($"  Date:     {match.DriverDate}");
                    Console.WriteLine($"  Inf Name: {match.PublishedName}");

                    return match.DriverVersion;
                }
                else
                {
                    Console.WriteLine("CP2102 Driver not found in system.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error checking version: " + ex.Message);
            }

            return "";
        }

        /// <summary>
        /// Deletes any earlier extraction first, because ExtractToDirectory throws when a file it
        /// would write already exists. A missing resource gives a null stream, which ZipArchive
        /// rejects with an exception that propagates.
        /// </summary>
        public void ExtractInstallationFiles()
        {
            // create the temporary directory for driver files
            string tempDirectoryPath = Path.Combine(Path.GetTempPath(), "CP2102_Driver_Files");

            // 2. Prepare the destination folder
            if (Directory.Exists(tempDirectoryPath)) Directory.Delete(tempDirectoryPath, true);
            Directory.CreateDirectory(tempDirectoryPath);

            // 3. Load the zip resource stream
            Assembly assembly = Assembly.GetExecutingAssembly();

            using (Stream resourceStream = assembly.GetManifestResourceStream(ZIP_RESOURCE_NAME))
            using (ZipArchive archive = new ZipArchive(resourceStream))
            {
                // 4. Extract all files to the temporary directory
                archive.ExtractToDirectory(tempDirectoryPath);
            }
        }

        /// <summary>
        /// The folder path must match the one built in ExtractInstallationFiles, since
        /// InstallDriver searches only there.
        /// </summary>
        public void Install()
        {
            ExtractInstallationFiles();
            InstallDriver(Path.Combine(Path.GetTempPath(), "CP2102_Driver_Files"));
        }
    }
}
