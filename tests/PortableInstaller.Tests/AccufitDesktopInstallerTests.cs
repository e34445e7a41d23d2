/*
 * Checks that AccufitDesktopInstaller writes its embedded package to the temp folder as
 * Accufit.msix, and that it reports status by comparing the installed version against 2.2.0.0.
 * TempFolderTest points the temp path at a fresh folder, so each test starts with nothing
 * extracted or installed.
 */
using System.IO;
using Xunit;

namespace PortableInstaller.Tests
{
    public class AccufitDesktopInstallerTests : TempFolderTest
    {
        private readonly AccufitDesktopInstaller installer = new AccufitDesktopInstaller();

        [Fact]
        public void ExtractInstallationFilesWritesTheEmbeddedPackage()
        {
            Assert.True(installer.CheckForInstallationFiles());

            installer.ExtractInstallationFiles();

            // The embedded resource is read straight from the assembly, so the extracted file is
            // compared byte for byte with its source.
            var embedded = new MemoryStream();
            typeof(AccufitDesktopInstaller).Assembly
                .GetManifestResourceStream("PortableInstaller.resources.MelnelixPCSoftware_2.2.0.0_x64.msix")
                .CopyTo(embedded);
            Assert.Equal(embedded.ToArray(), File.ReadAllBytes(Path.Combine(TempFolder, "Accufit.msix")));
        }

        [Fact]
        public void DoStatusCheckComparesTheInstalledVersion()
        {
            Assert.Equal("Application not found. Installation is required.", installer.DoStatusCheck());

            // PackageManager.FindPackagesForUser looks for a file named by the package family name
            // under InstalledPackages in the temp folder. Writing a version into that file makes
            // the package look installed.
            string installed = Path.Combine(Directory.CreateDirectory(Path.Combine(TempFolder, "InstalledPackages")).FullName, "melnelix-pc_500gktnthkrde");
            File.WriteAllText(installed, "2.1.0.0");
            Assert.Equal("Application is installed but outdated. Installed version: 2.1.0.0, To be installed: 2.2.0.0.", installer.DoStatusCheck());

            // This matches the version to be installed, so the check reports the package as
            // already installed rather than outdated.
            File.WriteAllText(installed, "2.2.0.0");
            Assert.Equal("Application is already installed. Version: 2.2.0.0.", installer.DoStatusCheck());
        }
    }
}
