using System;

namespace Episerver.Marketing.Connector.Marketo
{
    public static class Constants
    {
        /// <summary>
        /// Unique identifier of the Marketo connector (MarketoConnector.Id)
        /// </summary>
        public static readonly Guid MarketoConnectorId = new Guid("ad735fbd-a65e-45c3-b9fd-a0ee2fd8ad86");
    }
}
