using System;

namespace Episerver.Marketing.Connector.Silverpop
{
    /// <summary>
    /// Constants of the Silverpop connector.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The unique identifier of the Silverpop connector (<see cref="SilverpopConnector.Id"/>).
        /// </summary>
        public static readonly Guid SilverpopConnectorId = new Guid("bb6e2ff2-ba56-442b-9bc2-5077ef8c273b");
    }
}
