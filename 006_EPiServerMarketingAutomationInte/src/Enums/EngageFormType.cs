namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
    /// <summary>
    /// Specifies engage form types.
    /// </summary>
    public enum EngageFormType
    {
        NORMAL,

        PREPOPULATED,

        PROGRESSIVE
    }
}
