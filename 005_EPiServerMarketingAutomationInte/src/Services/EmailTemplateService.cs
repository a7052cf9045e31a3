/*
 * Wraps the REST calls that create, read, update and delete email templates, and turns their
 * result lists into return values for IEmailTemplateService callers. Most public methods first
 * check their arguments, logging and throwing a plain Exception on bad input. Each then calls the
 * matching RESTService method inherited from ServiceBase. Single-item methods read only the first
 * returned record, while GetTemplates maps every record. Any exception raised inside the REST call
 * is logged with the method name and rethrown unchanged, and records become domain EmailTemplate
 * objects through ConvertToEmailTemplate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.ServiceLocation;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses.Results;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services
{
    /// <summary>
    /// Registers this class with the EPiServer service locator as the IEmailTemplateService
    /// implementation, so callers resolve it through the interface.
    /// </summary>
    [ServiceConfiguration(typeof(IEmailTemplateService))]
    public class EmailTemplateService : ServiceBase, IEmailTemplateService
    {
        #region logger
        /// <summary>
        /// Static and shared by all instances; every error path writes here before throwing.
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetLogger();
        #endregion

        #region Email Template

        /// <summary>
        /// The CreateTemplate
        /// </summary>
        /// <param name="name">The name<see cref="string"/></param>
        /// <param name="description">The description<see cref="string"/></param>
        /// <param name="content">The content<see cref="string"/></param>
        /// <param name="folderId">The folderId<see cref="int"/></param>
        /// <returns><see cref="int"/></returns>
        public int CreateTemplate(string name, string content, int folderId, string description = "")
        {
            var errorMsg = string.Empty;
            var templateId = 0;

            // These checks run before the try block, so their exceptions are logged once here and
            // never reach the catch below.
            if (string.IsNullOrWhiteSpace(name))
            {
                errorMsg = $"Name is required.";
                _logger.Error(errorMsg);
                throw new Exception(errorMsg);
            }

            if (string.IsNullOrWhiteSpace(content))
            {
                errorMsg = $"content is required.";
                _logger.Error(errorMsg);
                throw new Exception(errorMsg);
            }

            if (folderId <= 0)
            {
                errorMsg = $"Valid folderId is required.";
                _logger.Error(errorMsg);
                throw new Exception(errorMsg);
            }

            // The target folder is sent as an id/type pair. For folderId 42 the REST call receives
            // {id: 42, type: "Folder"}.
            var folderType = new Dictionary<string, object>();
            folderType.Add("id", folderId);
            folderType.Add("type", "Folder");

            try
            {
                var result = RESTService.CreateEmailTemplate(name, content, folderType, description);
                // Only the first returned record is read. A null or empty result leaves templateId
                // at 0, and the caller gets 0 rather than an exception.
                if (result != null && result.Count() > 0)
                {
                    templateId = result.FirstOrDefault().Id;
                }
            }
            catch (Exception ex)
            {
                _logger.Error("CreateTemplate() failed due to the following reasons: {0}", ex.Message);
                // A bare throw keeps the original stack trace after the message has been logged.
                throw;
            }

            return templateId;
        }

        /// <summary>
        /// Update an Email Template name or description in Marketo 
        /// </summary>
        /// <param name="id">The template Id</param>
        /// <param name="name">Template name</param>
        /// <param name="description">Template Description</param>
        /// <returns>True if succeeded or False if failed</returns>
        public bool UpdateTemplate(int id, string name = "", string description = "")
        {
            // No argument checks here: an id of 0, or an empty name and description, goes straight
            // to the REST call.
            try
            {
                var result = RESTService.UpdateEmailTemplate(id, name, description);
                // Success means the first returned record carries a positive Id. A null or empty
                // result, or an Id of 0, yields false.
                if (result != null && result.Count() > 0 && result.FirstOrDefault().Id > 0)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                _logger.Error("UpdateTemplate() for Id {0} failed due to the following reasons: {1}", id, ex.Message);
                throw;
            }

            return false;
        }

        /// <summary>
        /// The DeleteTemplate
        /// </summary>
        /// <param name="id">The id<see cref="int"/></param>
        /// <returns>True if the template is deleted and False if not</returns>
        public bool DeleteTemplate(int id)
        {
            if (id <= 0)
            {
                var errorMsg = $"Valid Id is required.";
                _logger.Error(errorMsg);
                throw new Exception(errorMsg);
            }

            try
            {
                var result = RESTService.DeleteEmailTemplateContentById(id);
                if (result != null && result.Count() > 0)
                {
                    var emailTemplate = result.FirstOrDefault();
                    // The delete counts only when the echoed Id equals the requested one. A
                    // response carrying a different positive Id still returns false.
                    if (emailTemplate.Id > 0 && emailTemplate.Id == id)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error("DeleteTemplate() for Id {0} failed due to the following reasons: {1}", id, ex.Message);
                throw;
            }

            return false;
        }

        /// <summary>
        /// The GetTemplateById
        /// </summary>
        /// <param name="id">The id<see cref="int"/></param>
        /// <returns>The <see cref="EmailTemplate"/></returns>
        public EmailTemplate GetTemplateById(int id)
        {
            if (id <= 0)
            {
                var errorMsg = $"The id value provided is invalid.";
                _logger.Error(errorMsg);
                throw new Exception(errorMsg);
            }

            try
            {
                var result = RESTService.GetEmailTemplateById(id);
                if (result != null && result.Count() > 0)
                {
                    var r = result.FirstOrDefault();
                    // An Id of 0 or less in the first record is treated as not found, the same as
                    // an empty result, and the method falls through to return null.
                    if (r.Id > 0)
                    {
                        return ConvertToEmailTemplate(r);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error("GetTemplateById() for Id {0} failed due to the following reasons: {1}", id, ex.Message);
                throw;
            }

            return null;
        }

        /// <summary>
        /// The GetTemplateByName
        /// </summary>
        /// <param name="name">The name<see cref="string"/></param>
        /// <returns>The <see cref="EmailTemplate"/></returns>
        public EmailTemplate GetTemplateByName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                var errorMsg = $"name cannot be empty";
                _logger.Error(errorMsg);
                throw new Exception(errorMsg);
            }

            try
            {
                // Only the first match is used if several templates come back for this name.
                var result = RESTService.GetEmailTemplateByName(name);
                if (result != null && result.Count() > 0)
                {
                    var r = result.FirstOrDefault();
                    if (r.Id > 0)
                    {
                        return ConvertToEmailTemplate(r);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error("GetTemplateByName() for Template Name \"{0}\" failed due to the following reasons: {1}", name, ex.Message);
                throw;
            }

            return null;
        }

        /// <summary>
        /// The GetTemplateContentById
        /// </summary>
        /// <param name="id">The id<see cref="int"/></param>
        /// <returns>The <see cref="string"/></returns>
        public string GetTemplateContentById(int id)
        {
            if (id <= 0)
            {
                var errorMsg = $"The id value provided is invalid.";
                _logger.Error(errorMsg);
                throw new Exception(errorMsg);
            }

            try
            {
                var result = RESTService.GetEmailTemplateContentById(id);
                if (result != null && result.Count() > 0)
                {
                    var r = result.FirstOrDefault();
                    if (r.Id > 0)
                    {
                        return r.Content;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error("GetTemplateContentById() for Id {0} failed due to the following reasons: {1}", id, ex.Message);
                throw;
            }

            // Not found returns string.Empty rather than null, so a caller cannot tell a missing
            // template from one whose content is empty.
            return string.Empty;
        }

        /// <summary>
        /// The GetTemplates
        /// </summary>
        /// <param name="maxReturn">The maxReturn<see cref="int"/></param>
        /// <returns><see cref="IEnumerable{EmailTemplate}"/></returns>
        public IEnumerable<EmailTemplate> GetTemplates(int maxReturn = 0)
        {
            var templates = new List<EmailTemplate>();

            try
            {
                // maxReturn is passed through unchanged, including its default of 0.
                var result = RESTService.GetEmailTemplates(maxReturn);
                if (result != null && result.Count() > 0)
                {
                    foreach (var item in result)
                    {
                        // Null entries are skipped rather than mapped, so the returned list can be
                        // shorter than the REST result.
                        if (item != null)
                        {
                            templates.Add(ConvertToEmailTemplate(item));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error("GetTemplates() failed due to the following reasons: {0}", ex.Message);
                throw;
            }

            // Never null; the list is empty when the REST call returns nothing.
            return templates;
        }

        /// <summary>
        /// The UpdateTemplateContentById
        /// </summary>
        /// <param name="id">The id<see cref="int"/></param>
        /// <param name="content">The content<see cref="string"/></param>
        /// <returns>True if succeeded or False if failed</returns>
        public bool UpdateTemplateContentById(int id, string content)
        {
            // As in UpdateTemplate, id and content are not validated before the call.
            try
            {
                var result = RESTService.UpdateEmailTemplateContentById(id, content);
                if (result != null && result.Count() > 0 && result.FirstOrDefault().Id > 0)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                _logger.Error("UpdateTemplateContentById() for Id {0} failed due to the following reasons: {1}", id, ex.Message);
                throw;
            }

            return false;
        }

        /// <summary>
        /// The ConvertToEmailTemplate
        /// </summary>
        /// <param name="emailTemplateResult">The emailTemplateResult<see cref="EmailTemplateResult"/></param>
        /// <returns><see cref="EmailTemplate"/></returns>
        private EmailTemplate ConvertToEmailTemplate(EmailTemplateResult emailTemplateResult)
        {
            // Fields are copied one to one. Only Description is normalised, with null becoming an
            // empty string.
            return new EmailTemplate
            {
                Id = emailTemplateResult.Id,
                Name = emailTemplateResult.Name,
                Description = (emailTemplateResult.Description == null) ? "" : emailTemplateResult.Description,
                Folder = emailTemplateResult.Folder,
                Url = emailTemplateResult.Url,
                CreatedAt = emailTemplateResult.CreatedAt,
                UpdatedAt = emailTemplateResult.UpdatedAt,
                Status = emailTemplateResult.Status
            };
        }

        #endregion Email Template
    }
}
