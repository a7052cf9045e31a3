/*
 * Names list kinds with explicit codes; gaps mean values like 3 or 4 match no member.
 */
namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
	public enum ListType
	{
		Database = 0,
		Query = 1,
		DatabaseContactListQuery = 2,
		TestList = 5,
		SeedList = 6,
		SuppressionList = 13,
		RelationalTable = 15,
		ContactList = 18
	}
}
