using System;

namespace Episerver.Marketing.Common.Exceptions
{
    /// <summary>
    /// Thrown by a connector when the requested entity does not exist in the data source.
    /// </summary>
    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
