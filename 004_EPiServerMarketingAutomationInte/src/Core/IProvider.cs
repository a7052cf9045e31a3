using EPiServer.Data;
using System.Collections.Generic;
using System.Xml.Serialization;
using EPiServer.ServiceLocation;
using EPiServer.XForms.Util;

namespace EPiServer.MarketingAutomationIntegration.Core
{
    public interface IProvider
    {
        string Name { get; }
        IProviderServices Services { get; }
        bool IsReady();
        IProviderSettings Settings { get; }
        string GetDashboardUrl();
        string GetSettingsControlPath();
        string GetWebTrackingCode();

        void ProcessXFormData(object sender, XFormDataEventArgs e);

        void Init(ServiceConfigurationContext serviceConfigurationContext);
        string SynchronizeMailingTemplates();

        /// <summary>
        /// See https://marketingautomation.services.exacttarget.com/hub/stubs/Soap_doc_WSProxy/WSProxy__create.html for define of attributes.
        /// </summary>
        /// <param name="profileAttributes"></param>
        /// <param name="objectType"></param>
        /// <param name="listId"></param>
        /// <returns></returns>
        object SaveObject(Dictionary<string, string> profileAttributes, string objectType, int listId = 1, string formName = "");

        /// <summary>
        /// Explicit call to update tracking cookie (refreshes visitor context in Marketing Automation user db)
        /// Typically needs to be done after every SaveObject call to synchronize a contact
        /// </summary>
        /// <param name="cookieValue"></param>
        /// <param name="objectType"></param>
        void UpsertTrackingCookie(string cookieValue, string objectType = "");
    }

    public interface IProviderRepository
    {
        string GetTrackingCookie(int objectId);
        string GetTrackingCookie(string objectType);
        string GetTrackingCookie();
        void UpsertTrackingCookie(string cookie, object value);
        IProviderSettings GetProviderSettings();
        void DeleteProviderSettings(Identity Id);
    }

    public interface IProviderServices
    {
        Services.IListService ListService { get; }
        Services.IProfileService ProfileService { get; }
        Services.IProgramService ProgramService { get; }
        Services.IScoringService ScoringService { get; }
        Services.IAuthenticationService AuthenticationService { get; }
    }
}
