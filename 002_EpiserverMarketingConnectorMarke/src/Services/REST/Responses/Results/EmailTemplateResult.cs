using System.Collections.Generic;

namespace Episerver.Marketing.Connector.Marketo.Services.REST.Responses.Results
{
    public class EmailTemplateResult
    {
        /// <summary>
        /// Email template object id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The name of the email template
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The content of the email template
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// The description of the email template
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The URL of the email template
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Which state the email template is in (editable, approved, etc)
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Inside which workspace name does this email template exist
        /// </summary>
        public string Workspace { get; set; }

        /// <summary>
        /// Date time in ISO8601 format
        /// </summary>
        public string CreatedAt { get; set; }

        /// <summary>
        /// Date time in ISO8601 format
        /// </summary>
        public string UpdatedAt { get; set; }

        /// <summary>
        /// The folder object which contains the reference ID and type of the email template parent folder that stored the email template   
        /// </summary>
        public Dictionary<string, object> Folder { get; set; }
    }
}
