/*
 * Installs a desktop application shipped as an MSIX package embedded in the assembly. The resource
 * name and the Version compared against the installed package are both built from the same four
 * version constants, which keeps them in step. Install copies the resource to a fixed temp file
 * and opens that file with its registered handler. IsInstalled and GetInstalledVersion look the
 * package up by family name through the Windows PackageManager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Windows.Management.Deployment;

namespace PortableInstaller
{
    public class AccufitDesktopInstaller : IComponentInstaller
    {
        private const string PackageFamilyName = "melnelix-pc_500gktnthkrde";
        private readonly string RESOURCE_NAME = $"PortableInstaller.resources.MelnelixPCSoftware_{majorVersion}.{minorVersion}.{patchVersion}.{buildVersion}_x64.msix";
        private Version resourceVersion = new Version(majorVersion, minorVersion, patchVersion, buildVersion);
        // create private variables for the version of the MSIX package to install, should be the same as the version in the resource name
        private const int majorVersion = 2;
        private const int minorVersion = 2;
        private const int patchVersion = 0;
        private const int buildVersion = 0;

        public string ComponentName => "Accufit Desktop";
        public string ComponentDescription => "Installs the Accufit Desktop application.";

        public string DoStatusCheck()
        {
            if (!CheckForInstallationFiles())
            {
                throw new Exception("Installation files are missing or corrupted. Please ensure the installer is complete and try again.");
            }
            if (IsInstalled())
            {
                string installedVersion = GetInstalledVersion();
                if (new Version(installedVersion) < resourceVersion)
                {
                    return $"Application is installed but outdated. Installed version: {installedVersion}, To be installed: {resourceVersion}.";
                }
                return $"Application is already installed. Version: {installedVersion}.";
            }
            else return "Application not found. Installation is required.";
        }

        /// <summary>
        /// Only checks that the resource exists. The missing-resource exception is thrown just to
        /// reach the catch, which turns it into false.
        /// </summary>
        public bool CheckForInstallationFiles()
        {
            try
            {
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(RESOURCE_NAME))
                {
                    if (stream == null)
                    {
                        throw new FileNotFoundException($"Resource {RESOURCE_NAME} not found.");
                    }
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Overwrites any earlier Accufit.msix in the temp folder. Errors are written to the
        /// console and not rethrown.
        /// </summary>
        public void ExtractInstallationFiles()
        {
            // create a temporary file path for the extracted MSIX resource
            string tempFilePath = Path.Combine(Path.GetTempPath(), "Accufit.msix");
            try
            {
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(RESOURCE_NAME))
                using (var fileStream = File.Create(tempFilePath))
                {
                    stream.CopyTo(fileStream);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("MSIX Installation failed: " + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Takes the first package found for the family name and joins its four 16-bit parts into a
        /// dotted string that Version can parse again. If nothing is found, it returns the text
        /// "Not Installed".
        /// </summary>
        public string GetInstalledVersion()
        {
            var packageManager = new PackageManager();
            // Find packages for the specific family name (format: Name_PublisherID)
            var packages = packageManager.FindPackagesForUser("", PackageFamilyName);

            var p = packages.FirstOrDefault();
            if (p != null)
            {
                var version = p.Id.Version;
                // Packed versions are 16-bit components, so they fit well in standard Version object
                return $"{version.Major}.{version.Minor}.{version.Build}.{version.Revision}";
            }

            return "Not Installed";
        }

        /// <summary>
        /// Returns as soon as the shell has opened the package file. The installation itself
        /// continues in the external handler, so IsInstalled can still be false right afterwards.
        /// </summary>
        public void Install()
        {
            ExtractInstallationFiles();
            Console.WriteLine("Initiating MSIX installation...");

            // Open the extracted package with its registered handler
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = Path.Combine(Path.GetTempPath(), "Accufit.msix"),
                UseShellExecute = true
            };

            Process.Start(psi);
        }

        /// <summary>
        /// True when any package of this family is registered, whatever its version.
        /// </summary>
        public bool IsInstalled()
        {
            var packageManager = new PackageManager();

            var packages = packageManager.FindPackagesForUser("", PackageFamilyName);
            
            return packages.Any();
        }
    }
}
