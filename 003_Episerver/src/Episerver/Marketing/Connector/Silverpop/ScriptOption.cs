namespace Episerver.Marketing.Connector.Silverpop
{
    /// <summary>
    /// The web tracking script options for a connector instance.
    /// </summary>
    public enum ScriptOption
    {
        NoScripts = 0,
        DefaultScripts = 1,
        CustomScripts = 2
    }
}
