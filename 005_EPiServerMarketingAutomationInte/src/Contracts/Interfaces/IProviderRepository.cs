/*
 * Declares what a provider repository must offer: reading and upserting a tracking cookie, and
 * retrieving provider settings.
 */
using EPiServer.MarketingAutomationIntegration.Core;
using System;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Contracts.Interfaces
{
    public interface IProviderRepository
    {
        string GetTrackingCookie();
        void UpsertTrackingCookie(String cookie, Object value);
        IProviderSettings GetProviderSettings();
    }
}
