/*
 * Checks that Cp2102DriverInstaller unpacks its driver package into CP2102_Driver_Files under the
 * temp folder. It also checks that InstallDriver rejects a folder with no .inf file, and that the
 * status check finds the driver only after pnputil has added it.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace PortableInstaller.Tests
{
    public class Cp2102DriverInstallerTests : TempFolderTest
    {
        private readonly Cp2102DriverInstaller installer = new Cp2102DriverInstaller();
        private string DriverFolder => Path.Combine(TempFolder, "CP2102_Driver_Files");

        [Fact]
        public void ExtractInstallationFilesUnpacksTheDriverPackage()
        {
            installer.ExtractInstallationFiles();

            Assert.True(File.Exists(Path.Combine(DriverFolder, "silabser.inf")));
        }

        [Fact]
        public void InstallDriverRefusesAFolderWithoutInf()
        {
            // The fresh temp folder holds no files, so it contains no .inf file.
            var exception = Assert.Throws<Exception>(() => installer.InstallDriver(TempFolder));

            Assert.Equal("No .inf file found in the driver package.", exception.Message);
        }

        [Fact]
        public void DoStatusCheckFindsTheDriverOnceAdded()
        {
            Assert.Equal("Driver not found. Installation is required.", installer.DoStatusCheck());

            installer.ExtractInstallationFiles();
            // pnputil adds the extracted driver to the system driver store, outside the temp
            // folder, so deleting the temp folder in Dispose does not remove it.
            using (Process pnputil = Process.Start("pnputil", new[] { "/add-driver", Path.Combine(DriverFolder, "silabser.inf"), "/install" }))
            {
                // Waiting for pnputil to exit ensures the status check runs only after the driver
                // has been added.
                pnputil.WaitForExit();
            }

            Assert.Equal("Driver is already installed. Version: 11.3.0.34.", installer.DoStatusCheck());
        }
    }
}
