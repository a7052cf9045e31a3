/*
 * Names column data types with explicit, gapped integer codes, so (int)ColumnType.MultiSelect
 * gives 20, not 13.
 */
namespace EPiServer.MarketingAutomationIntegration.Silverpop.Enums
{
	public enum ColumnType
	{
		Text = 0,
		YesNo = 1,
		Numeric = 2,
		Date = 3,
		Time = 4,
		Country = 5,
		SelectOne = 6,
		Segmenting = 8,
		SMSOptIn = 13,
		SMSOptedOutDate = 14,
		SMSPhoneNumber = 15,
		PhoneNumber = 16,
		Timestamp = 17,
		MultiSelect = 20
	}
}
