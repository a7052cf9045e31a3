namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests
{
    /// <summary>
    /// The base of the SaveMailing requests: the message bodies of the mailing
    /// </summary>
    abstract public class SaveMailingRequestBase : RequestBase
    {
        public XMLResultModel.Mailing.MessageBodies MessageBodies { get; set; }
    }
}
