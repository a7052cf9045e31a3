/*
 * Contact record from the marketing automation provider: a numeric id, an email and extra column
 * values keyed by string.
 */
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public class Profile
    {
        public long Id
        {
            get;
            set;
        }

        public string Email
        {
            get;
            set;
        }

        public Dictionary<string, object> Columns
        {
            get;
            set;
        }
    }
}
