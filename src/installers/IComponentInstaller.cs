/*
 * Contract each wizard step relies on: display text, a status check, detection and an
 * extract-then-install action.
 */
namespace PortableInstaller
{
    public interface IComponentInstaller
    {
        string ComponentName { get; }
        string ComponentDescription { get; }
        string DoStatusCheck();
        bool IsInstalled();
        string GetInstalledVersion();
        void ExtractInstallationFiles();
        void Install();
    }
}
