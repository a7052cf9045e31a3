/*
 * Handlers with the standard sender and EventArgs signature for the init and pre-render stages of
 * form selection and editing pages.
 */
using System;

namespace EPiServer.MarketingAutomationIntegration.UI.Forms
{
    public interface IFormMarketingAutomationInterception
    {
        void OnXFormSelectPagePreRender(object sender, EventArgs e);

        void OnXFormSelectPageInit(object sender, EventArgs e);

        void OnXFormEditPreRender(object sender, EventArgs e);
    }
}
