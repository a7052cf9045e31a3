using System;
using EPiServer.Data.Dynamic;
using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.Framework.Data
{
    /// <summary>
    /// Settings available in the connector manager.
    /// </summary>
    [ExcludeFromCodeCoverage(Justification = "No value to test")]
    [EPiServerDataStore(AutomaticallyCreateStore = true, AutomaticallyRemapStore = true)]
    public class GlobalSettings : IDynamicData
    {
        public EPiServer.Data.Identity Id { get; set; }

        /// <summary>
        ///  Gets or sets a value indicating whether form auto fill should be enabled in cookie restoration
        /// </summary>
        public bool EnableFormAutoFill { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether submission errors should be hidden to the end user
        /// </summary>
        public bool HideSubmissionError { get; set; } = true;

        /// <summary>
        /// Gets or sets a custom entity submission failure message
        /// </summary>
        public string FormSubmissionFailureMessage { get; set; }

        /// <summary>
        /// Gets or sets DateTime of the last time the login change key was updated
        /// </summary>
        public DateTime LastUpdated { get; set; }
    }
}
