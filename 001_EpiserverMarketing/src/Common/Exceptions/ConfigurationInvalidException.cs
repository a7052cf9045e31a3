using System;

namespace Episerver.Marketing.Common.Exceptions
{
    /// <summary>
    /// Thrown by a connector when the service refuses its configured credentials.
    /// </summary>
    public class ConfigurationInvalidException : Exception
    {
        public ConfigurationInvalidException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
