/*
 * Holds the text and installer that the install page binds to, and tells bound views when any of
 * them changes. Every property setter goes through Set, which stores the new value and then raises
 * PropertyChanged with the setter's own property name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PortableInstaller
{
    /// <summary>
    /// What the install page shows for the component it installs.
    /// </summary>
    public class InstallerViewModel : INotifyPropertyChanged
    {
        private IComponentInstaller installer;
        private string pageTitle;
        private string description;
        private string installButtonText;
        private string skipButtonText;
        private string status;

        public event PropertyChangedEventHandler PropertyChanged;

        public IComponentInstaller Installer { get => installer; set => Set(ref installer, value); }
        public string PageTitle { get => pageTitle; set => Set(ref pageTitle, value); }
        public string Description { get => description; set => Set(ref description, value); }
        public string InstallButtonText { get => installButtonText; set => Set(ref installButtonText, value); }
        public string SkipButtonText { get => skipButtonText; set => Set(ref skipButtonText, value); }
        public string Status { get => status; set => Set(ref status, value); }

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property, so Status's setter passes
        /// "Status". The event fires on every assignment, even when the value is unchanged.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // The value is stored before the event fires, so handlers that read the property back
            // see the new value.
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
