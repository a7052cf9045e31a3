namespace Episerver.Marketing.Connector.Marketo.Services.REST
{
    /// <summary>
    /// Search Criteria
    /// </summary>
    public class AssetLookupCriteria
    {
        /// <summary>
        /// ID or Name
        /// </summary>
        public CriteriaField CriteriaField { get; set; }

        /// <summary>
        /// ID or Name object
        /// </summary>
        public object Value { get; set; }
    }
}
