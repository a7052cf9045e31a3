/*
 * Names three script choices; DefaultScripts is 0, so default(ScriptOption) is DefaultScripts.
 */
namespace EPiServer.MarketingAutomationIntegration.Silverpop.Implementation
{
	public enum ScriptOption
	{
		DefaultScripts,
		NoScripts,
		CustomScripts
	}
}
