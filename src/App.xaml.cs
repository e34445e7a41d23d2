/*
 * Catches any exception that reaches the WPF dispatcher unhandled, shows its message in an error
 * box, marks it handled, then shuts the application down.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace PortableInstaller;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
    private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        MessageBox.Show("An unexpected error occurred:\n" + e.Exception.Message, "Application Crash", MessageBoxButton.OK, MessageBoxImage.Error);
        e.Handled = true; 
        Current.Shutdown();
    }
}
