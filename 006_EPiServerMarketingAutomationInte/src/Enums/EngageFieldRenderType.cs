namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
    /// <summary>
    /// Specifies engage render types.
    /// </summary>
    public enum EngageFieldRenderType
    {
        TEXTBOX,

        RADIO_BUTTONS,

        DROPDOWN,

        CHECKBOXES
    }
}
