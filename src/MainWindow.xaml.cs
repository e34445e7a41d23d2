/*
 * Opens the main window with its frame on the first wizard step, the driver installer page, from
 * which each page navigates onward.
 */
using System.Windows;
using System.Windows.Controls;

namespace PortableInstaller
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            MainFrame.Navigate(new InstallComponent(new Cp2102DriverInstaller()));
        }
    }
}
