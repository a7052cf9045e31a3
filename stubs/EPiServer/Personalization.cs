// Stand-in for Episerver CMS: visitor groups and personalization (EPiServer.Personalization*, EPiServer.Web.Mvc.VisitorGroups).
// CriterionBase offers both IsMatch shapes (CMS 12: HttpContext, CMS 11: HttpContextBase); a criterion overrides its own.
// ISelectionFactory keeps the CMS 11 shape (System.Web.Mvc.SelectListItem), which most callers use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using EPiServer.Data;
using EPiServer.Data.Dynamic;

namespace EPiServer.Personalization
{
    public interface IAggregatedPersonalizationEvaluator
    {
        bool Personalize();
    }

    /// <summary>Personalization is always on: the stand-in has no consent or do-not-track rules.</summary>
    public class AggregatedPersonalizationEvaluator : IAggregatedPersonalizationEvaluator
    {
        public bool Personalize() => true;
    }
}

namespace EPiServer.Personalization.VisitorGroups
{
    [AttributeUsage(AttributeTargets.Class)]
    public class VisitorGroupCriterionAttribute : Attribute
    {
        public string Category { get; set; }
        public string DisplayName { get; set; }
        public string LanguagePath { get; set; }
        public string ScriptShellModuleName { get; set; }
        public string ScriptUrl { get; set; }
    }

    public interface ICriterionModel
    {
        ICriterionModel Copy();
    }

    public abstract class CriterionModelBase : ICriterionModel, IDynamicData
    {
        public Identity Id { get; set; }

        public abstract ICriterionModel Copy();

        protected ICriterionModel ShallowCopy() => (ICriterionModel)MemberwiseClone();
    }

    public interface ICriterion
    {
        void Initialize(ICriterionModel model);
    }

    public abstract class CriterionBase<TModel> : ICriterion where TModel : class, ICriterionModel, new()
    {
        public TModel Model { get; set; }

        public virtual void Initialize(ICriterionModel model) => Model = (TModel)model;

        /// <summary>
        /// Both IsMatch shapes give false unless a criterion overrides one, so a criterion that
        /// overrides neither never matches. In the CMS, IsMatch is abstract, so each criterion must
        /// implement it.
        /// </summary>
        public virtual bool IsMatch(IPrincipal principal, Microsoft.AspNetCore.Http.HttpContext httpContext) => false;

        public virtual bool IsMatch(IPrincipal principal, System.Web.HttpContextBase httpContext) => false;
    }

    public interface ICriterionAvailability
    {
        bool AvailableForCreation { get; }
    }

    public interface ISelectionFactory
    {
        IEnumerable<System.Web.Mvc.SelectListItem> GetSelectListItems(Type propertyType);
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CriterionPropertyEditorAttribute : Attribute
    {
        public Type SelectionFactoryType { get; set; }
    }
}

namespace EPiServer.Web.Mvc.VisitorGroups
{
    using EPiServer.Personalization.VisitorGroups;

    /// <summary>Lists the values of an enum property.</summary>
    public class EnumSelectionFactory : ISelectionFactory
    {
        public IEnumerable<System.Web.Mvc.SelectListItem> GetSelectListItems(Type propertyType) =>
            Enum.GetNames(propertyType).Select(n => new System.Web.Mvc.SelectListItem { Text = n, Value = n });
    }
}
