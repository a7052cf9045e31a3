namespace Episerver.Marketing.Connector.Marketo.Services.REST
{
    /// <summary>
    /// Enum - Criteria Fields
    /// </summary>
    public enum CriteriaField
    {
        /// <summary>
        /// ID
        /// </summary>
        Id,
        /// <summary>
        /// Name
        /// </summary>
        Name
    }
}
