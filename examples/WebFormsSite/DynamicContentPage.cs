// The CMS's dynamic content dialog for the page of /cms/page: loads the dynamic content's editor control from its module
// folder (DynamicContentPlugIn.UrlFromModuleFolder) and, on Save, keeps the settings the editor prepares.
using System;
using System.Linq;
using System.Reflection;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.DynamicContent;
using EPiServer.PlugIn;
using EPiServer.Security;
using EPiServer.Shell;

namespace WebFormsSite
{
    public class DynamicContentPage : System.Web.UI.Page
    {
        protected PlaceHolder editor;
        protected Button save;
        protected HtmlGenericControl saved;
        private DynamicContentEditControl _control;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (!PrincipalInfo.HasAdminAccess)
                throw new EPiServer.Core.AccessDeniedException();
            // First throws when no type in Global.Engine.Types carries [DynamicContentPlugIn];
            // with several, only the first found gets this dialog.
            var type = Global.Engine.Types.First(t => t.IsDefined(typeof(DynamicContentPlugInAttribute), false));
            var content = (DynamicContentBase)Activator.CreateInstance(type);
            // the dialog hands the editor the saved settings on each request, its posts included
            content.State = CmsHandler.DynamicContentState;
            _control = (DynamicContentEditControl)LoadControl(Paths.ToResource(type, type.GetCustomAttribute<DynamicContentPlugInAttribute>().UrlFromModuleFolder));
            _control.DynamicContent = content;
            editor.Controls.Add(_control);
            save.Click += (sender, args) =>
            {
                // The editor writes its controls' values into the content before Validate runs,
                // and the state is kept only when the page is valid.
                _control.PrepareForSave();
                Validate();
                if (!IsValid)
                    return;
                CmsHandler.DynamicContentState = content.State;
                saved.Visible = true;
            };
        }
    }
}
