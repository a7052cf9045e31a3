/*
 * Result shape of a provider's scoring model: an id, a name, a rank and a list of key/value score
 * components.
 */
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public class ScoringModelValues
    {
        public int Id
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string Rank
        {
            get;
            set;
        }

        public IList<ScoreComponentValue> ScoreComponents
        {
            get;
            set;
        }
    }

    /// <summary>
    /// ScoringCriterion selects a component by matching Key to a score type and parses Value as an
    /// integer.
    /// </summary>
    public class ScoreComponentValue
    {
        public string Key
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }
    }
}
