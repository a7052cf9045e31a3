using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;

namespace Episerver.Marketing.Connector.Internal.Models
{
    public class ConnectorsViewModel
    {
        /// <summary>
        /// Gets or sets the Connectors.
        /// </summary>
        /// <value>
        /// List of Connectors
        /// </value>
        public List<ActiveConnectorModel> ActiveConnectors { get; set; }

        /// <summary>
        /// Gets or sets the list of installed Connectors.
        /// </summary>
        /// <value>
        /// List of SelectListItems.
        /// </value>
        public List<SelectListItem> Connectors { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string SelectedType { get; set; }
    }
}
