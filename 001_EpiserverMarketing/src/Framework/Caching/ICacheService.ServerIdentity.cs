using System;
using System.Collections.Generic;

namespace Episerver.Marketing.Framework.Caching
{
    public partial interface ICacheService
    {
        /// <summary>
        /// Uniquely identifies the specific server we are running on.
        /// Used for notifications from other servers to prevent
        /// triggering the current server.
        /// </summary>
        string ServerIdentity { get; }
    }
}
