/*
 * A WPF page that shows one installer step and moves the wizard forward. The constructor gives the
 * page a fresh InstallerViewModel and fills it from the given component, running its status check
 * straight away. The button handlers then read the component back out of that view model. The
 * sequence is fixed by exact runtime type: a Cp2102DriverInstaller step leads to a new page for
 * AccufitDesktopInstaller, and that step leads to SummaryPage, whether the step was installed or
 * skipped.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace PortableInstaller
{
    /// <summary>
    /// Interaction logic for InstallComponent.xaml
    /// </summary>
    public partial class InstallComponent : Page
    {
        public InstallComponent(IComponentInstaller installer)
        {
            InitializeComponent();
            DataContext = new InstallerViewModel();
            
            // Dynamically set the current task
            ConfigureForComponent(installer);
        }
        /// <summary>
        /// Matches by exact runtime type, so any other IComponentInstaller, including a subclass of
        /// these two, leaves the view model unfilled. An exception from DoStatusCheck propagates
        /// out of the page constructor.
        /// </summary>
        public void ConfigureForComponent(IComponentInstaller component)
        {
            if(component.GetType() == typeof(Cp2102DriverInstaller))
            {
                var vm = (InstallerViewModel)DataContext;
                vm.Installer = component;
                vm.PageTitle = component.ComponentName;
                vm.Description = component.ComponentDescription;
                vm.InstallButtonText = "Install";
                vm.SkipButtonText = "Skip Driver";
                vm.Status = component.DoStatusCheck();
            }
            else if(component.GetType() == typeof(AccufitDesktopInstaller))
            {
                var vm = (InstallerViewModel)DataContext;
                vm.Installer = component;
                vm.PageTitle = component.ComponentName;
                vm.Description = component.ComponentDescription;
                vm.InstallButtonText = "Install";
                vm.SkipButtonText = "Skip";
                vm.Status = component.DoStatusCheck();
            }
        }

        /// <summary>
        /// Skipping installs nothing. It moves to the same next step that Install_Button_Click
        /// would.
        /// </summary>
        private void Skip_Button_Click(object sender, RoutedEventArgs e)
        {
            if(((InstallerViewModel)DataContext).Installer.GetType() == typeof(Cp2102DriverInstaller))
            {
                // if skipping first component, install second
                this.NavigationService.Navigate(new InstallComponent(new AccufitDesktopInstaller()));
            }

            else if(((InstallerViewModel)DataContext).Installer.GetType() == typeof(AccufitDesktopInstaller))
            {
                // if skipping second component, go to summary page
                this.NavigationService.Navigate(new SummaryPage());
            }
        }

        /// <summary>
        /// Install runs synchronously on the UI thread before navigating. The driver step blocks
        /// until pnputil exits, while the desktop step returns once its package file has been
        /// opened, so the next page can appear before that installer finishes.
        /// </summary>
        private void Install_Button_Click(object sender, RoutedEventArgs e)
        {
            ((InstallerViewModel)DataContext).Installer.Install();

            if(((InstallerViewModel)DataContext).Installer.GetType() == typeof(Cp2102DriverInstaller))
            {
                // install second component
                this.NavigationService.Navigate(new InstallComponent(new AccufitDesktopInstaller()));
            }

            else if(((InstallerViewModel)DataContext).Installer.GetType() == typeof(AccufitDesktopInstaller))
            {
                // summary page
                this.NavigationService.Navigate(new SummaryPage());
            }
        }
    }
}
