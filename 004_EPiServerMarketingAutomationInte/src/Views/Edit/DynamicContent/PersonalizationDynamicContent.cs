/*
 * Dynamic content block that renders a text template, filling its %%Column%% placeholders from the
 * current visitor's marketing automation profile in the chosen database. Its settings live in a
 * PersonalizationContentValue, which State persists as Base64 of UTF-16 JSON and which
 * PersonalizationEdit edits. On mailing template pages Render writes the text unchanged; elsewhere
 * it substitutes profile values, and outside edit mode it removes any placeholders still left.
 */
namespace EPiServer.MarketingAutomationIntegration.Views.Edit.DynamicContent
{
	using System;
	using System.Data;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Web;
	using System.Web.Script.Serialization;

	using EPiServer.Core;
	using EPiServer.DynamicContent;
	using EPiServer.Editor;
	using EPiServer.Logging;
	using EPiServer.PlugIn;
	using EPiServer.ServiceLocation;
	using EPiServer.Web.Routing;

	[Serializable]
	public class PersonalizationContentValue
	{
		public string Database { get; set; }

		public string Text { get; set; }
	}

	[DynamicContentPlugIn(LanguagePath ="/episerver/edit/dynamiccontent/marketingautomationcontent", UrlFromModuleFolder = "Views/Edit/DynamicContent/PersonalizationEdit.ascx", Area = PlugInArea.InpageEditDynamicContentBundle)]
	public class PersonalizationDynamicContent : DynamicContentBase, IDynamicContentView
	{
		private static readonly ILogger _logger = LogManager.GetLogger();

		public PersonalizationDynamicContent()
		{
		}

		#region Implementation of IDynamicContentView

		public void Render(TextWriter writer)
		{
			var ctx = Core.WorkingContext.Current;
			if (ctx == null || ctx.ActiveProvider == null || HttpContext.Current == null)
				return;

			var pageRouteHelper = ServiceLocator.Current.GetInstance<IPageRouteHelper>();
			PageData currentPage = pageRouteHelper.Page;

			int databaseId = 0;
			var text = string.Empty;
			if (Value != null)
			{
				text = Value.Text;
				// A missing or non-numeric database leaves databaseId at 0, and that value is
				// passed to the profile lookup as it is.
				int.TryParse(Value.Database, out databaseId);
			}
			if (Value != null && !(currentPage is Core.IMailingTemplatePageType))
			{
				var profile = ctx.ActiveProvider.Services.ProfileService.GetCurrentProfileFromSource(databaseId);
				if (profile != null)
				{
					_logger.Debug("There are profile with ID: {0}", profile.Id);
					foreach (var column in profile.Columns)
					{
						// Each value is HTML-encoded; a null or blank value keeps its placeholder,
						// e.g. %%FirstName%% with "Ann" becomes Ann, but with "" it stays
						// %%FirstName%% until view-mode stripping.
						text = Regex.Replace(text, Regex.Escape("%%" + column.Key + "%%"), m => ((column.Value == null || string.IsNullOrWhiteSpace(column.Value.ToString())) ? ("%%" + column.Key + "%%") : HttpContext.Current.Server.HtmlEncode(column.Value.ToString())), RegexOptions.IgnoreCase); // placeholders match case-insensitively
					}
					text = Regex.Replace(text, "%%new line%%", "<br/>", RegexOptions.IgnoreCase);
				}

				//Do not show the place holder at view mode
				if (!PageEditing.PageIsInEditMode)
				{
					_logger.Debug("Don't show placeholder in view mode");
					// Non-greedy, so "%%a%% and %%b%%" yields two matches rather than one spanning
					// both.
					var placeHolders = Regex.Matches(text, @"\%\%(.+?)\%\%");

					foreach (var placeHolder in placeHolders)
					{
						text = text.Replace(placeHolder.ToString(), "");
					}
				}

				// Output that is only whitespace becomes empty.
				if (string.IsNullOrWhiteSpace(text))
				{
					text = string.Empty;
				}
			}
			writer.Write(text);
		}

		#endregion

		private PersonalizationContentValue _Value;
		public PersonalizationContentValue Value
		{
			get { return _Value; }
			set { _Value = value; }
		}

		public override string State
		{
			get
			{
				if (Value == null)
				{
					return null;
				}
				var serializer = new JavaScriptSerializer();
				// A null Value gives null state; the setter reverses this encoding and treats
				// empty input as no value.
				return Convert.ToBase64String(Encoding.Unicode.GetBytes(serializer.Serialize(this.Value)));
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					Value = null;
					return;
				}

				var serializer = new JavaScriptSerializer();
				try
				{
					Value = serializer.Deserialize<PersonalizationContentValue>(Encoding.Unicode.GetString(Convert.FromBase64String(value)));
				}
				catch (Exception ex)
				{
					// State that cannot be decoded is logged at debug level and treated as no
					// value, so Render then writes an empty string.
					_logger.Debug("Failed deserializing dynamic content state", ex);
					Value = null;
				}
			}
		}

		public override bool RenderAsBlockElement
		{
			get
			{
				// Renders inline within the surrounding text.
				return false;
			}
		}
	}
}
