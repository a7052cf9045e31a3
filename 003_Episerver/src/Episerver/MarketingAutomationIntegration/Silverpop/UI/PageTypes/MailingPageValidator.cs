/*
 * Blocks a Silverpop mailing page from being saved when it is checked out and a mailing template
 * on the connected Silverpop account has the same name, ignoring case, but a different mailing ID.
 * The validator looks up the account's templates through SilverpopHelper's connector. It returns
 * either no errors or a single error attached to the PageName property.
 */
using EPiServer.Framework.Localization;
using EPiServer.MarketingAutomationIntegration.Silverpop.Helpers;
using EPiServer.ServiceLocation;
using EPiServer.Validation;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.UI.PageTypes
{
    public class MailingPageValidator : IValidate<SilverpopMailingPageBase>
    {
        IEnumerable<ValidationError> IValidate<SilverpopMailingPageBase>.Validate(SilverpopMailingPageBase instance)
        {
            // Validate only when the page is checked out
            var emptyResult = new ValidationError[] { };
            // Any other status, such as checked in or published, returns before the remote
            // template lookup is made.
            if (instance.Status != EPiServer.Core.VersionStatus.CheckedOut)
            {
                return emptyResult;
            }

            // Find all the mailing templates that has the same name as the current page-type
            var mailingTemplate = SilverpopHelper.GetSilverpopConnector(instance)
                                            .GetMailingService()
                                            .GetMailingTemplates().FirstOrDefault(mt => 
                                            mt.Name.Equals(instance.Name, System.StringComparison.InvariantCultureIgnoreCase));

            // A template whose MailingId equals the page's MailingTemplateID is the page's own
            // template, so it is not a clash. For example, a template named "news" with ID 42
            // passes a page storing 42 but fails one storing 7.
            if (mailingTemplate == null || mailingTemplate.MailingId.Equals(instance.MailingTemplateID))
            {
                // do nothing since there is no point in having a validation error.
                return emptyResult;
            }

            var localizationService = ServiceLocator.Current.GetInstance<LocalizationService>();

            // Matching uses instance.Name, while the message text formats the localized string
            // with instance.PageName as its argument.
            return new ValidationError[]
            {
                new ValidationError { ErrorMessage = string.Format(localizationService.GetString("/contenttypes/silverpopmailingpage/namealreadyinuse"),
                                                    instance.PageName), PropertyName = "PageName", Severity = ValidationErrorSeverity.Error, ValidationType = ValidationErrorType.PropertyValidation }
            };
        }
    }
}
