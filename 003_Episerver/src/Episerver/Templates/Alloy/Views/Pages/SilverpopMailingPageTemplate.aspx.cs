/*
 * Web Forms template that renders SilverpopMailingPage content through the .aspx file registered
 * in its descriptor.
 */
using EPiServer.Framework.DataAnnotations;
using EPiServer.ServiceLocation;
using EPiServer.Templates.Alloy.Models.Pages;
using System.Web.UI;

namespace EPiServer.Templates.Alloy.Views.Pages
{
    [TemplateDescriptor(Path = @"~/Views/Pages/SilverpopMailingPageTemplate.aspx")]
    public class SilverpopMailingPageTemplate : TemplatePage<SilverpopMailingPage>
    {
    }
}
