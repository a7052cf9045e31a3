using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.Framework.Data
{
    /// <summary>
    /// Base class for marketing automation connectors
    /// </summary>
    [ExcludeFromCodeCoverage(Justification = "This is a plain data object with no logic in the getters/setters.  No value in testing the data type assignments")]
    [Serializable]
    public class EntityProfile
    {
        /// <summary>
        /// Unique Id of the original entity
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Actions on the destination such as:
        ///   Update a contact or list of column/field data
        ///   Subscribe to a distribution list
        /// </summary>
        public Dictionary<string, string> Fields { get; set; }
    }
}
