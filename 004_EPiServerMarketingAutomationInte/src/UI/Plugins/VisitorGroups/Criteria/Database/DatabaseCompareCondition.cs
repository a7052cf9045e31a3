/*
 * Twelve comparison operators for database criteria, covering equality, text matching, ordering
 * and null checks.
 */
namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Database
{
    public enum DatabaseCompareCondition
    {
        Equals, 
        NotEqualTo, 
        BeginsWith,
        EndsWith,
        Contains,
        DoesNotContain,
        GreaterThan,
        LessThan,
        GreaterThanOrEqualTo,
        LessThanOrEqualTo,
        IsNull,
        IsNotNull
    }
}
