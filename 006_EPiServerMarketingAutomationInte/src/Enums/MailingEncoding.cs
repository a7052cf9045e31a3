/*
 * Names mailing encodings with implicit values, 0 for WesternEuropean through 7 for JapaneseJis,
 * so reordering changes them.
 */
namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
	public enum MailingEncoding
	{
		WesternEuropean,
		ChineseSimplified,
		ChineseTraditional,
		JapaneseEuc,
		JapaneseShiftJis,
		Korean,
		Unicode,
		JapaneseJis
	}
}
