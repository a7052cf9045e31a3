namespace Episerver.Marketing.Connector.Marketo.Services.REST
{
    /// <summary>
    /// Folder / Program Enum
    /// </summary>
    public enum FolderType
    {
        /// <summary>
        /// Folder
        /// </summary>
        Folder,
        /// <summary>
        /// Program
        /// </summary>
        Program
    }
}
