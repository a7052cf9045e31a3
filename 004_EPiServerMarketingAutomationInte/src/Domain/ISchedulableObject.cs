/*
 * Start, last-contact and end times, each nullable, so any of them may be unset.
 */
using System;

namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public interface ISchedulableObject
    {
        DateTime? Start { get; set; }
        DateTime? LastContact { get; set; }
        DateTime? End { get; set; }
    }
}
