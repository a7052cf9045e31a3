/*
 * Holds the connector version string that the Silverpop schema updater reports as its Version.
 */
namespace Episerver.Marketing.Connector.Silverpop
{
    public class ConfigurationProvider
    {
        public const string SilverpopVersion = "4.1.0";
    }
}
