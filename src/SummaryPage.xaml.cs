using System.Windows;
using System.Windows.Controls;

namespace PortableInstaller
{
    /// <summary>
    /// Interaction logic for SummaryPage.xaml
    /// </summary>
    public partial class SummaryPage : Page
    {
        public SummaryPage()
        {
            InitializeComponent();
            // Initialize the DataContext with specific text for the application summary
            DataContext = new SummaryViewModel();
        }

        /// <summary>
        /// Event handler for the Finish button click.
        /// Exits the application once the process is completed.
        /// </summary>
        private void FinishButton_Click(object sender, RoutedEventArgs e)
        {
            // This ends the whole application, not just the page, because the summary is the last
            // step of the flow.
            Application.Current.Shutdown();
        }
    }
}
