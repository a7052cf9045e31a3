namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
    /// <summary>
    /// Specifies engage validation types.
    /// </summary>
    public enum EngageValidationType
    {
        NUMBER,

        EMAIL
    }
}
