using System;
using System.IO;
using Xunit;

// Every test points TMPDIR, and so Path.GetTempPath(), at a folder of its own: none may run beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PortableInstaller.Tests
{
    public abstract class TempFolderTest : IDisposable
    {
        private readonly string previous = Environment.GetEnvironmentVariable("TMPDIR");
        /// <summary>
        /// Field initializers run before the constructor sets TMPDIR, so this folder is made under
        /// the temp path that held before the test.
        /// </summary>
        protected readonly string TempFolder = Directory.CreateTempSubdirectory("PortableInstaller.Tests.").FullName;

        protected TempFolderTest()
        {
            Environment.SetEnvironmentVariable("TMPDIR", TempFolder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("TMPDIR", previous);
            Directory.Delete(TempFolder, true);
        }
    }
}
