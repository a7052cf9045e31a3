namespace EPiServer.MarketingAutomationIntegration.Silverpop.Properties
{
    /// <summary>
    /// The add-on's application settings (Properties/Settings.settings); the site's configuration can set them
    /// </summary>
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Whether a fault Engage answers is thrown as a SilverpopException, rather than returned in the response
        /// </summary>
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public bool DEBUG_THROW_EXCEPTION_ON_ENGAGE_FAULT
        {
            get { return (bool)this["DEBUG_THROW_EXCEPTION_ON_ENGAGE_FAULT"]; }
        }
    }
}
