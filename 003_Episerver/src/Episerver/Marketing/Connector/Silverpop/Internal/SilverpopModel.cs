using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Silverpop.Services.Apis;

namespace Episerver.Marketing.Connector.Silverpop.Internal
{
    public class SilverpopModel : BaseConnectorModel
    {
        /// <summary>
        /// Gets or sets client refresh token.
        /// </summary>
        public string RefreshToken { get; set; }

        /// <summary>
        /// Gets or sets Engage Pod number.
        /// </summary>
        public string EngagePodNumber { get; set; }

        /// <summary>
        /// Gets or sets if should search all lists 
        /// </summary>
        public bool IncludeAllLists { get; set; }

        /// <summary>
        /// Gets or sets value for the selected list to check members against
        /// </summary>
        public string DatabaseFolderId { get; set; }

        /// <summary>
        /// Gets or sets value for custom selected web tracking script
        /// </summary>
        public string SelectedScriptOption { get; set; }

        /// <summary>
        /// Gets or sets the default tracking script.
        /// </summary>
        public string DefaultTrackingScript { get; set; }

        /// <summary>
        /// Gets or sets value for custom web tracking script
        /// </summary>
        public string CustomTrackingScript { get; set; }

        /// <summary>
        /// Gets or sets value for ClientId 
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Gets or sets value for ClientSecret 
        /// </summary>
        public string ClientSecret { get; set; }
    }
}
