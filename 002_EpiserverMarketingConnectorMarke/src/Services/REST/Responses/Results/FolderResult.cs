namespace Episerver.Marketing.Connector.Marketo.Services.REST.Responses.Results
{
    public class FolderResult
    {
        /// <summary>
        /// When using folder results, this reveals the folder id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// name of the program
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// description
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// url
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// Prop containing folder id
        /// </summary>
        public FolderProp FolderId { get; set; }
        /// <summary>
        /// Folder or Program as type
        /// </summary>
        public string FolderType { get; set; }
        /// <summary>
        /// Parent folder contains id and type
        /// </summary>
        public FolderProp Parent { get; set; }
        /// <summary>
        /// The path to the item
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// The marketo workspace containing this folder
        /// </summary>
        public string Workspace { get; set; }
        /// <summary>
        /// Created ISO8601 timestamp
        /// </summary>
        public string CreatedAt { get; set; }
        /// <summary>
        /// Updated ISO8601 format timestamp
        /// </summary>
        public string UpdatedAt { get; set; }
    }

    /// <summary>
    /// Nesting Object
    /// </summary>
    public class FolderProp
    {
        public int id { get; set; }
        public string type { get; set; }
    }
}
