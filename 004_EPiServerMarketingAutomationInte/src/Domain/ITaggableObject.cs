/*
 * Contract for objects that carry a settable list of string tags.
 */
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public interface ITaggableObject
    {
        IList<string> Tags { get; set; }
    }
}
