/*
 * Lists the comparisons a profile field match can use: equality, text matching, ordering and null
 * checks.
 */
namespace Episerver.Marketing.Connector.VisitorGroups.Profile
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
