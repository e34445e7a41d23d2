// Stand-in for Windows' package manager (Windows.Management.Deployment.PackageManager), compiled into
// the app off Windows only, where the WinRT one can't load. Installed packages are files in a folder
// under the temp folder, each named by its package family name and holding its version, e.g. 2.1.0.0.
using System;
using System.Collections.Generic;
using System.IO;

namespace Windows.Management.Deployment
{
    public class PackageManager
    {
        /// <summary>
        /// userSecurityId is ignored in this stub, unlike Windows' PackageManager, which lists that
        /// user's packages.
        /// </summary>
        public IEnumerable<Package> FindPackagesForUser(string userSecurityId, string packageFamilyName)
        {
            string path = Path.Combine(Path.GetTempPath(), "InstalledPackages", packageFamilyName);
            if (File.Exists(path))
            {
                Version version = new Version(File.ReadAllText(path).Trim());
                yield return new Package { Id = new PackageId { Version = new PackageVersion
                {
                    Major = (ushort)version.Major,
                    Minor = (ushort)version.Minor,
                    Build = (ushort)version.Build,
                    Revision = (ushort)version.Revision
                } } };
            }
        }
    }

    public class Package
    {
        public PackageId Id { get; set; }
    }

    public class PackageId
    {
        public PackageVersion Version { get; set; }
    }

    public struct PackageVersion
    {
        public ushort Major;
        public ushort Minor;
        public ushort Build;
        public ushort Revision;
    }
}
