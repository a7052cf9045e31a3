/*
 * Create, read, update and delete operations for email templates, found by integer ID or by name.
 * Template content has its own ID-based read and write methods, while UpdateTemplate takes only an
 * optional name and description, both of which default to empty strings.
 */
using System.Collections.Generic;
using EPiServer.MarketingAutomationIntegration.Domain;

namespace EPiServer.MarketingAutomationIntegration.Services
{
    public interface IEmailTemplateService
    {
        int CreateTemplate(string name, string content, int folderId, string description = "");

        bool UpdateTemplate(int id, string name = "", string description = "");

        EmailTemplate GetTemplateById(int id);

        EmailTemplate GetTemplateByName(string name);

        string GetTemplateContentById(int id);

        bool UpdateTemplateContentById(int id, string content);

        bool DeleteTemplate(int id);

        IEnumerable<EmailTemplate> GetTemplates(int maxReturn = 0);
    }
}
