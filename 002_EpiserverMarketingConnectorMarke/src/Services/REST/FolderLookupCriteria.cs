namespace Episerver.Marketing.Connector.Marketo.Services.REST
{
    /// <summary>
    /// Folder Look-up Criteria
    /// </summary>
    public class FolderLookupCriteria : AssetLookupCriteria
    {
        /// <summary>
        /// Folder or Program Enum
        /// </summary>
        public FolderType FolderType;
    }    
}
