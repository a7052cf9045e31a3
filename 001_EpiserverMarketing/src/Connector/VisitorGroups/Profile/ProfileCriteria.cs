using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Security.Principal;
using EPiServer.Personalization.VisitorGroups;
using Microsoft.AspNetCore.Http;
using EPiServer.Data.Dynamic;
using Episerver.Marketing.Connector.Framework;
using Microsoft.AspNetCore.Mvc.Rendering;
using EPiServer.Web.Mvc.VisitorGroups;
using EPiServer.ServiceLocation;
using Episerver.Marketing.Connector.VisitorGroups.Profile;
using EPiServer;
using EPiServer.Security;
using Episerver.Marketing.Connector.VisitorGroups.Internal;

namespace Episerver.Marketing.Connector.VisitorGroups.Profile
{
    /// <summary>
    /// Custom criterion for matching profile data based on a criteria.
    /// </summary>
    [VisitorGroupCriterion(Category = "Marketing Automation",
        DisplayName = "Marketing Automation",
        LanguagePath = "/episerver/marketing/connectors/visitorgroups/criteria/profile",
        ScriptShellModuleName = "Episerver.Marketing.Connector",
        ScriptUrl = "ClientResources/dist/ma.profile.js")]
    public class ProfileCriteria : CriterionBase<ProfileModel>, ICriterionAvailability
    {
        private readonly IVGRepository _vgRepo;

        /// <summary>
        /// Profile criteria constructor. 
        /// </summary>
        /// <param name="vgRepo">Visitor groups repository with marketing connector functionality.</param>
        public ProfileCriteria(IVGRepository vgRepo)
        {
            _vgRepo = vgRepo;
        }

        ///<inheritdoc/>
        public override bool IsMatch(IPrincipal principal, HttpContext httpContext)
        {

            return _vgRepo.MatchProfileCriteria(Model.ConnectorId, Model.DataSource, Model.Field, Model.Value, Model.Condition);
        }
        ///<inheritdoc/>
        public bool AvailableForCreation
        {
            get
            {
                var connectors = _vgRepo.GetConnectors();
                return connectors != null && connectors.Count > 0;
            }
        }
    }

    [EPiServerDataStore(AutomaticallyRemapStore = true)]
    public class ProfileModel : CriterionModelBase
    {
        /// <summary>
        /// Gets or sets the connector.
        /// </summary>
        /// <value> The connector. </value>
        [CriterionPropertyEditor(SelectionFactoryType = typeof(ConnectorsSelectionFactory))]
        [Required]
        public string ConnectorId { get; set; }

        /// <summary>
        /// Gets or sets the database.
        /// </summary>
        /// <value> The database. </value>
        [CriterionPropertyEditor()]
        [Required]
        public string DataSource { get; set; }

        /// <summary>
        /// Gets or sets the field.
        /// </summary>
        /// <value> The field. </value>
        [CriterionPropertyEditor()]
        [Required]
        public string Field { get; set; }

        /// <summary>
        /// Gets or sets the comparison condition for measuring the field's value against the value.
        /// </summary>
        /// <value> The comparison condition. </value>
        [CriterionPropertyEditor(SelectionFactoryType = typeof(EnumSelectionFactory))]
        [Required]
        public DatabaseCompareCondition Condition { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value> The value. </value>
        public string Value { get; set; }

        ///<inheritdoc/>
        public override ICriterionModel Copy()
        {
            return base.ShallowCopy();
        }
    }

    /// <summary>
    /// Selection factory that returns a list of marketing connectors for the criteria
    /// to draw from, allowing the admin to pick which marketing connector's info to 
    /// test the comparison agains. 
    /// </summary>
    public class ConnectorsSelectionFactory : ISelectionFactory
    {
        /// Injected visitor group repository.
        private readonly Injected<IVGRepository> _vgRepo;

        ///<inheritdoc/>
        IEnumerable<System.Web.Mvc.SelectListItem> ISelectionFactory.GetSelectListItems(Type propertyType)
        {
            var connectors = _vgRepo.Service.GetConnectors();

            if (connectors == null)
            {
                return new List<System.Web.Mvc.SelectListItem>();
            }

            return connectors.OrderBy(c => c.Name).Select(c => new System.Web.Mvc.SelectListItem { Text = c.Name, Value = _vgRepo.Service.GetConnectorIdenitifer(c) });
        }
    }
}
