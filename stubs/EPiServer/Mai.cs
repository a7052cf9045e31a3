// Stand-in for Episerver CMS 11 and its XForms add-on: the APIs that part 004 (Marketing Automation Integration core) calls.
// XForms keeps its form folders in the Dynamic Data Store; posting to a form raises XForm.AfterSubmitPostedData; the classic
// XForms select page raises XFormSelectPage.PageSetup when it is built. Dynamic content, the old BaseLibrary scheduled jobs,
// the visitor-group Dojo widgets, the object serializer and the WebForms controls the add-on finds on CMS pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using EPiServer.Data;
using EPiServer.Data.Dynamic;
using EPiServer.Framework.Localization;
using EPiServer.UI.WebControls;
using EPiServer.Web.WebControls;
using EPiServer.XForms;
using EPiServer.XForms.Util;
using Newtonsoft.Json;

namespace EPiServer.XForms
{
    /// <summary>The data posted to a form: the values as &lt;instance&gt;&lt;Field&gt;value&lt;/Field&gt;&lt;/instance&gt;.</summary>
    public class XFormData
    {
        public string CustomUrl { get; set; }
        public XmlDocument Data { get; set; }
    }

    /// <summary>A form. Posting values to it raises AfterSubmitPostedData, as the XForms control does after a post.</summary>
    public class XForm
    {
        public string FormName { get; set; }

        /// <summary>The URL the form's data is sent to (MAI keeps the form's marketing list here).</summary>
        public string CustomUrl { get; set; }

        public static event EventHandler<XFormDataEventArgs> AfterSubmitPostedData;

        public XFormData SubmitPostedData(IEnumerable<KeyValuePair<string, string>> values)
        {
            var formData = new XFormData { CustomUrl = CustomUrl, Data = new XmlDocument() };
            var instance = formData.Data.AppendChild(formData.Data.CreateElement("instance"));
            foreach (var value in values)
                instance.AppendChild(formData.Data.CreateElement(value.Key)).InnerText = value.Value ?? string.Empty;
            AfterSubmitPostedData?.Invoke(this, new XFormDataEventArgs(formData));
            return formData;
        }
    }

    /// <summary>A folder of forms, kept in the Dynamic Data Store.</summary>
    [EPiServerDataStore(AutomaticallyCreateStore = true, StoreName = "XFormFolders")]
    public class XFormFolder : IDynamicData
    {
        public Identity Id { get; set; }
        public string Name { get; set; }

        private static DynamicDataStore Store => DynamicDataStoreFactory.Instance.GetStore(typeof(XFormFolder));

        public static IList<XFormFolder> GetFolders() => Store.LoadAll<XFormFolder>().OrderBy(f => f.Name).ToList();

        public static XFormFolder Create(string name)
        {
            var folder = new XFormFolder { Name = name };
            Store.Save(folder);
            return folder;
        }
    }
}

namespace EPiServer.XForms.Util
{
    public class XFormDataEventArgs : EventArgs
    {
        public XFormDataEventArgs(XFormData formData) { FormData = formData; }

        public XFormData FormData { get; }
    }
}

namespace EPiServer.XForms.WebControls
{
    /// <summary>A validator that always fails with its message; code adds it to a page to show an error.</summary>
    public class StaticValidator : IValidator
    {
        public StaticValidator(string errorMessage) { ErrorMessage = errorMessage; }

        public string ErrorMessage { get; set; }
        public bool IsValid { get; set; }

        public void Validate() { }
    }
}

namespace EPiServer.UI.WebControls
{
    public class ToolButton : Button { }
}

namespace EPiServer.Web.WebControls
{
    /// <summary>Writes the text of a language key (a text that is no key is written as it is).</summary>
    public class Translate : Control
    {
        public string Text { get; set; }

        protected override void Render(HtmlTextWriter writer) =>
            writer.Write(Text != null && Text.StartsWith("/") ? LocalizationService.Current.GetString(Text) : Text);
    }

    public static class ControlExtensions
    {
        public static T FindControl<T>(this Control control, string id) where T : Control => control.FindControl(id) as T;
    }
}

namespace EPiServer.UI.Edit
{
    /// <summary>The form picker of the XForms select page: the form folders, and the buttons that rename and delete one.</summary>
    public class XFormSelect : UserControl
    {
        public XFormSelect()
        {
            Controls.Add(new Translate { ID = "Translate1", Text = "/edit/xformselect/formfolders" });
            Controls.Add(new ListBox { ID = "FormFolders" });
            Controls.Add(new ToolButton { ID = "RenameFolderButton", Text = "Rename" });
            Controls.Add(new ToolButton { ID = "DeleteFolderButton", Text = "Delete" });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!Page.IsPostBack)
                this.FindControl<ListBox>("FormFolders").Items.AddRange(XFormFolder.GetFolders().Select(f => new ListItem(f.Name, "/" + f.Name)).ToArray());
        }
    }

    /// <summary>The classic edit page where an editor picks a form. Raises PageSetup when built, so add-ons can hook its events.</summary>
    public class XFormSelectPage : Page
    {
        public static event EventHandler PageSetup;

        public XFormSelectPage()
        {
            Controls.Add(new XFormSelect { ID = "XFormSelect" });
            PageSetup?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace EPiServer.DynamicContent
{
    public interface IDynamicContentView
    {
        void Render(TextWriter writer);
    }

    /// <summary>Content an editor puts into a text; its settings are kept as one State string.</summary>
    public abstract class DynamicContentBase
    {
        public virtual string State { get; set; }

        public virtual bool RenderAsBlockElement => true;
    }

    /// <summary>The editor control of a dynamic content.</summary>
    public class DynamicContentEditControl : UserControl
    {
        public DynamicContentBase DynamicContent { get; set; }

        public virtual void PrepareForSave() { }

        protected string Translate(string key) => LocalizationService.Current.GetString(key);
    }
}

namespace EPiServer.PlugIn
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DynamicContentPlugInAttribute : Attribute
    {
        public string LanguagePath { get; set; }
        public string UrlFromModuleFolder { get; set; }
        public PlugInArea Area { get; set; }
    }
}

namespace EPiServer.Editor
{
    public static class PageEditing
    {
        /// <summary>Whether the request shows the page in the on-page edit view (query parameter epieditmode=true).</summary>
        public static bool PageIsInEditMode =>
            string.Equals(HttpContext.Current?.Request.QueryString["epieditmode"], "true", StringComparison.OrdinalIgnoreCase);
    }
}

namespace EPiServer.BaseLibrary.Scheduling
{
    /// <summary>The scheduled job base of the old scheduler; ScheduledJobExecutor runs its Execute like any job's.</summary>
    public abstract class JobBase
    {
        public abstract string Execute();
    }
}

namespace EPiServer.Personalization.VisitorGroups
{
    /// <summary>The Dojo widget that edits a criterion model property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DojoWidgetAttribute : Attribute
    {
        public string WidgetType { get; set; }
        public string AdditionalOptions { get; set; }
        public Type SelectionFactoryType { get; set; }
    }
}

namespace EPiServer.Framework.Serialization
{
    public interface IObjectSerializer
    {
        void Serialize(TextWriter textWriter, object value);
        T Deserialize<T>(TextReader textReader);
    }

    public interface IObjectSerializerFactory
    {
        IObjectSerializer GetSerializer(string mediaType);
    }

    /// <summary>Serializers by media type; JSON (Newtonsoft.Json) is the one the CMS has.</summary>
    public class ObjectSerializerFactory : IObjectSerializerFactory
    {
        public IObjectSerializer GetSerializer(string mediaType) => mediaType == "application/json"
            ? new JsonObjectSerializer()
            : throw new NotSupportedException("No serializer for " + mediaType);

        private class JsonObjectSerializer : IObjectSerializer
        {
            private readonly JsonSerializer _serializer = JsonSerializer.CreateDefault();

            public void Serialize(TextWriter textWriter, object value) => _serializer.Serialize(textWriter, value);

            public T Deserialize<T>(TextReader textReader) => (T)_serializer.Deserialize(textReader, typeof(T));
        }
    }
}

namespace EPiServer.Web.Routing
{
    public interface IPageRouteHelper
    {
        EPiServer.Core.PageData Page { get; }
    }

    /// <summary>The page of the current request: the content whose id the query string "id" names (as TemplatePage renders it).</summary>
    public class PageRouteHelper : IPageRouteHelper
    {
        private readonly IContentLoader _contentLoader;

        public PageRouteHelper(IContentLoader contentLoader) { _contentLoader = contentLoader; }

        public EPiServer.Core.PageData Page => int.TryParse(HttpContext.Current?.Request.QueryString["id"], out var id)
            ? _contentLoader.Get<EPiServer.Core.PageData>(new EPiServer.Core.ContentReference(id))
            : null;
    }
}
