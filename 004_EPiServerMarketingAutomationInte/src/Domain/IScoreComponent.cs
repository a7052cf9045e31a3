/*
 * A scoring component made of a key, several string values and a description.
 */
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public interface IScoreComponent
    {
        string Key { get; set; }
        IList<string> Values { get; set; }
        string Description { get; set; }
    }
}
