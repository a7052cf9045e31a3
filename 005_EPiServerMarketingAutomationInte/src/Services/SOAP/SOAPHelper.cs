/*
 * Builds WCF client settings for the Marketo SOAP service from a configuration file given by path.
 * ResolveBinding finds a named binding in the file's serviceModel bindings and creates a
 * configured Binding instance. ResolveEndPoint finds the client endpoint whose binding
 * configuration has that name and, when the active provider carries Marketo settings, points it at
 * the configured SOAP endpoint URL. Each call reopens the file, and both methods return null when
 * nothing matches.
 */
using EPiServer.Core;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Marketo.Implementation;
using EPiServer.ServiceLocation;
using System;
using System.Linq;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.SOAP
{
    /// <summary>
    /// The SoapHelper to call the external services
    /// </summary>
    public static class SOAPHelper
    {
        
        private static readonly ILogger _logger = LogManager.GetLogger();
        #region public methods
        /// <summary>
        /// Gets the configured binding.
        /// </summary>
        /// <returns></returns>
        public static Binding ResolveBinding(string configFilePath, string bindingName)
        {
            var bindingsSection = GetBindingsSection(configFilePath);

            // Picks the first binding section, one collection per binding type, that holds a
            // binding with this name; names compare ignoring case.
            var bindingCollection = bindingsSection.BindingCollections.Where(f => f.ConfiguredBindings.Any(c => c.Name.Equals(bindingName, StringComparison.InvariantCultureIgnoreCase)))
                                          .FirstOrDefault(); ;

            if (bindingCollection != null)
            {
                var bindingConfigElement = bindingCollection.ConfiguredBindings.FirstOrDefault(c => c.Name.Equals(bindingName, StringComparison.InvariantCultureIgnoreCase));
                if (bindingConfigElement != null)
                {
                    // Creates the section's binding type through its parameterless constructor,
                    // then copies the named element's settings onto it.
                    var answer = (Binding)Activator.CreateInstance(bindingCollection.BindingType);
                    answer.Name = bindingConfigElement.Name;

                    bindingConfigElement.ApplyConfiguration(answer);

                    return answer;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves the end point.
        /// </summary>
        /// <param name="configFilePath"></param>
        /// <param name="bindingName"></param>
        /// <returns></returns>
        public static ChannelEndpointElement ResolveEndPoint(string configFilePath, string bindingName)
        {
            // Needs a registered WorkingContext; its active provider supplies the address
            // override.
            var workingContext = ServiceLocator.Current.GetInstance<WorkingContext>();

            var endPoints = GetEndPointsSection(configFilePath);

            if (endPoints == null || endPoints.Count == 0)
            {
                return null;
            }

            try
            {
                for (var i = 0; i < endPoints.Count; i++)
                {
                    var endPoint = endPoints[i];

                    // Matches on the endpoint's bindingConfiguration attribute, not on the
                    // endpoint's own name; the first match is returned.
                    if (endPoint != null && endPoint.BindingConfiguration.Equals(bindingName, StringComparison.OrdinalIgnoreCase))
                    {
                        var settings = workingContext.ActiveProvider.Settings as MarketoSettings;

                        if (settings != null)
                        {
                            // Replaces the address read from the file; if the settings are of
                            // another type, the file's address stays. A URL that Uri cannot parse
                            // throws, is logged by the catch below, and the method returns null.
                            endPoint.Address = new Uri(settings.SOAPEndpointUrl);
                        }

                        return endPoint;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to resolve endpoint Marketo via SOAP", ex);
            }

            return null;
        }
        #endregion

        #region private methods

        private static BindingsSection GetBindingsSection(string configFilePath)
        {
            var group = ServiceModelSectionGroup.GetSectionGroup(GetConfiguration(configFilePath));

            return group.Bindings;
        }

        private static ChannelEndpointElementCollection GetEndPointsSection(string configFilePath)
        {
            var group = ServiceModelSectionGroup.GetSectionGroup(GetConfiguration(configFilePath));

            return group.Client.Endpoints;
        }

        private static System.Configuration.Configuration GetConfiguration(string configFilePath)
        {
            // Loads the file at the given path as if it were the application's configuration,
            // without user-level overrides.
            return System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(
                new System.Configuration.ExeConfigurationFileMap { ExeConfigFilename = configFilePath },
                System.Configuration.ConfigurationUserLevel.None);
        }

        #endregion
    }
}
