/*
 * Five ordering comparisons for scoring criteria, from Less to More.
 */
namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Scoring
{
    public enum CompareCondition
    {
        Less,
        LessOrEqual,
        Equal,
        MoreOrEqual,
        More
    }
}
