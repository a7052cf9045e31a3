/*
 * Data holders for folder and email template records. FolderId and Parent use the small FolderProp
 * id/type pair, while the timestamps in both classes stay as strings rather than DateTime.
 */
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses.Results
{
    public class FolderResult
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
        public FolderProp FolderId { get; set; }
        public string FolderType { get; set; }
        public FolderProp Parent { get; set; }
        public string Path { get; set; }
        public string Workspace { get; set; }
        public string CreatedAt { get; set; }
        public string UpdatedAt { get; set; }
    }

    /// <summary>
    /// Unlike the Pascal-case names elsewhere, these are lower-case: a numeric id plus a type
    /// string that together identify the folder being referenced.
    /// </summary>
    public class FolderProp
    {
        public int id { get; set; }
        public string type { get; set; }
    }
    public class EmailTemplateResult
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Content { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
        public string Status { get; set; }
        public string Workspace { get; set; }
        public string CreatedAt { get; set; }
        public string UpdatedAt { get; set; }
        /// <summary>
        /// Folder here is a loose string-to-object map rather than a FolderProp, so callers must
        /// look up keys and cast the values themselves.
        /// </summary>
        public Dictionary<string, object> Folder { get; set; }
    }
}
