namespace Episerver.Marketing.Connector.Silverpop.Domain
{
    /// <summary>
    /// A list is a mailing list in silverpop, which can either be a database or query type.
    /// </summary>
    public interface IDataList
    {
        /// <summary>
        /// Get or set the list's id in silverpop
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Get or set the list's name in silverpop
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Get or set the list's parent's name in silverpop.
        /// </summary>
        string ParentName { get; set; }
    }
}
