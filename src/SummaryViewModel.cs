namespace PortableInstaller
{
    /// <summary>
    /// The fixed text of the summary page.
    /// </summary>
    public class SummaryViewModel
    {
        /// <summary>
        /// These values never change, so no change notification is raised.
        /// </summary>
        public string Title => "Setup Complete";
        public string Message => "Setup of the Accufit is complete. Click Finish to close the installer.";
    }
}
