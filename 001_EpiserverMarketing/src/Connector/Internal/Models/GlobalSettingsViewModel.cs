using System;


namespace Episerver.Marketing.Connector.Internal.Models
{
    public class GlobalSettingsViewModel
    {     
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        ///The Id.
        /// </value>
        public Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the EnableFormAutoFill.
        /// </summary>
        /// <value>
        ///The EnableFormAutoFill.
        /// </value>
        public bool EnableFormAutoFill { get; set; }
        /// <summary>
        /// Gets or sets the FormSubmissionFailureMessage.
        /// </summary>
        /// <value>
        ///The FormSubmissionFailureMessage.
        /// </value>
        public string FormSubmissionFailureMessage { get; set; }

        /// <summary>
        /// Gets or sets the HideSubmissionError.
        /// </summary>
        /// <value>
        /// The HideSubmissionError.
        /// </value>
        public bool HideSubmissionError { get; set; } = true;

        /// <summary>
        /// Gets or sets when the setting was last updated.
        /// </summary>
        /// <value>
        ///The LastUpdated.
        /// </value>
        public DateTime LastUpdated { get; set; }
    }
}
