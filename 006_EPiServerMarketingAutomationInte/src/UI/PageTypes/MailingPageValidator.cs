/*
 * Rejects publishing a mailing page whose name matches, ignoring case, a mailing template from the
 * mailing service that carries a different mailing ID. Versions that are not being published skip
 * the check. Otherwise the templates are fetched, and a conflict yields a single localized error
 * on the page name field.
 */
using System.Collections.Generic;
using System.Linq;

using EPiServer.Framework.Localization;
using EPiServer.MarketingAutomationIntegration.Silverpop.Domain.Mailings;
using EPiServer.MarketingAutomationIntegration.Silverpop.Services;
using EPiServer.ServiceLocation;
using EPiServer.Validation;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes
{
    public class MailingPageValidator : IValidate<SilverpopMailingPageBase>
    {
        IEnumerable<ValidationError> IValidate<SilverpopMailingPageBase>.Validate(SilverpopMailingPageBase instance)
        {
            // This empty array is returned from every path that finds no error.
            var errors = new ValidationError[0];
            if (instance.Status != EPiServer.Core.VersionStatus.Published)
            {
                return errors; // we dont care when the page is not published, validationerrors are allowed to be saved in other states  
            }

            var mailingService = ServiceLocator.Current.GetInstance<MailingService>();
            var mailingTemplates = mailingService.GetMailingTemplates();
            // Only the first template whose name matches is checked, and it is compared against
            // instance.Name, not PageName.
            var mailingTemplate = mailingTemplates.FirstOrDefault(mt => mt.Name.Equals(instance.Name, System.StringComparison.InvariantCultureIgnoreCase));
            // There is no conflict when no template matches, or when the match is this page's own
            // template because the IDs are equal.
            if (mailingTemplate == null || mailingTemplate.MailingId.Equals(instance.MailingTemplateID))
            {
                return errors;
            }

            var localizationService = ServiceLocator.Current.GetInstance<LocalizationService>();
            return new[]
                       {
                            new ValidationError
                                {
                                    // The localized string serves as a format pattern, with the
                                    // page name as its only argument.
                                    ErrorMessage = string.Format(localizationService.GetString("/contenttypes/silverpopmailingpage/namealreadyinuse"), instance.PageName),
                                    PropertyName = "PageName",
                                    Severity = ValidationErrorSeverity.Error,
                                    ValidationType = ValidationErrorType.AttributeMatched
                                }
                       };
        }
    }
}
