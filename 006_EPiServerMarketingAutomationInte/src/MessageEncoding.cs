namespace EPiServer.MarketingAutomationIntegration.Silverpop
{
    /// <summary>
    /// The message encodings of a mailing page, by their Engage encoding ids (see <see cref="Enums.MailingEncoding"/>)
    /// </summary>
    public enum MessageEncoding
    {
        UTF8 = (int)Enums.MailingEncoding.Unicode
    }
}
