using System;
using System.Collections.Generic;
using System.Linq;
using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Internal;
using Episerver.Marketing.Connector.Marketo.Services;
using Episerver.Marketing.Connector.Marketo.Services.REST;
using Episerver.Marketing.Connector.Marketo.Services.REST.Responses.Results;

namespace Episerver.Marketing.Connector.Marketo
{
    /// <summary>
    /// The Marketo connector: Marketo lists are its data sources, the lead fields are their fields, and form
    /// submissions create or update leads (added to the list) through the Marketo REST API.
    /// </summary>
    [ConnectorDefinition(FormUrl = "MarketoConnector/GetConnectorForm")]
    public class MarketoConnector : IMarketingConnector
    {
        private readonly IMarketoService _marketoService;
        private readonly IMarketingConnectorManager _marketingConnectorManager;

        public MarketoConnector(IMarketoService marketoService, IMarketingConnectorManager marketingConnectorManager)
        {
            _marketoService = marketoService;
            _marketingConnectorManager = marketingConnectorManager;
        }

        /// <inheritdoc />
        public Guid Id => Constants.MarketoConnectorId;

        /// <inheritdoc />
        public Guid InstanceId { get; set; }

        /// <inheritdoc />
        public string Name { get; set; } = "Marketo";

        /// <summary>
        /// The Marketo lists, of the workspaces named in the credentials (all when none are named)
        /// </summary>
        public IEnumerable<ConnectorDataSource> GetDataSources()
        {
            var workspaceNames = GetCredentials().GetStringValue("WorkspaceNames")
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(w => w.Trim()).Where(w => w.Length > 0).ToList();
            var lists = new List<ListResult>();
            string nextPageToken = null;
            IEnumerable<ListResult> page;
            do
            {
                page = _marketoService.GetLists(InstanceId, ref nextPageToken, workspaceNames: workspaceNames).ToList();
                lists.AddRange(page);
            } while (!string.IsNullOrEmpty(nextPageToken) && page.Any());

            return lists.Select(l => new ConnectorDataSource { Id = l.Id, Name = l.Name, SubmissionTargets = Enumerable.Empty<SubmissionTarget>() }).ToList();
        }

        /// <summary>
        /// The lead fields (the same for every list)
        /// </summary>
        public IEnumerable<Field> GetDataSourceFields(long id)
        {
            return _marketoService.Describe(InstanceId)
                .Select(d => new Field { Id = d.Id, Name = d.Rest?.Name ?? d.DisplayName, DisplayName = d.DisplayName, IsReadOnly = d.Rest?.ReadOnly ?? false })
                .ToList();
        }

        /// <summary>
        /// Creates a lead (matched by email when UpdateEntity is set, else always a new one) and adds it to the list
        /// </summary>
        public string CreateEntity(ConnectorDataSource dataSource, Dictionary<string, string> entityFields)
        {
            var action = GetCredentials().GetBoolValue("UpdateEntity") ? LeadAction.createOrUpdate : LeadAction.createDuplicate;
            return SaveLead(dataSource.Id, entityFields, "email", action);
        }

        /// <inheritdoc />
        public string CreateEntity(SubmissionTarget submissionTarget, Dictionary<string, string> entityFields)
        {
            return CreateEntity(new ConnectorDataSource { Id = submissionTarget.ConnectorDataSourceId }, entityFields);
        }

        /// <summary>
        /// Updates the lead when UpdateEntity is set, else creates a new one
        /// </summary>
        public string UpdateEntity(string entityId, ConnectorDataSource dataSource, Dictionary<string, string> entityFields)
        {
            if (!GetCredentials().GetBoolValue("UpdateEntity"))
                return CreateEntity(dataSource, entityFields);

            var lead = new Dictionary<string, string>(entityFields) { ["id"] = entityId };
            return SaveLead(dataSource.Id, lead, "id", LeadAction.updateOnly);
        }

        /// <inheritdoc />
        public string UpdateEntity(string entityId, SubmissionTarget submissionTarget, Dictionary<string, string> entityFields)
        {
            return UpdateEntity(entityId, new ConnectorDataSource { Id = submissionTarget.ConnectorDataSourceId }, entityFields);
        }

        /// <summary>
        /// The lead with all the lead fields
        /// </summary>
        public EntityProfile GetEntity(ConnectorDataSource dataSource, string entityId)
        {
            var fields = _marketingConnectorManager.GetDataSourceFields(this, dataSource).Select(f => f.Name);
            var lead = _marketoService.GetLeadById(InstanceId, long.Parse(entityId), fields).FirstOrDefault()
                ?? throw new EntityNotFoundException("Marketo has no lead " + entityId);
            return new EntityProfile { Id = entityId, Fields = lead.Fields };
        }

        private string SaveLead(long listId, Dictionary<string, string> lead, string lookupField, LeadAction action)
        {
            var result = _marketoService.CreateOrUpdateLead(InstanceId, lead, lookupField, action).Single();
            if (result.Status == "skipped")
                throw new InvalidOperationException("Marketo skipped the lead: " + string.Join(" ", result.Reasons?.Select(r => r.Message) ?? Enumerable.Empty<string>()));

            _marketoService.AddLeadsToList(InstanceId, listId, new[] { result.Id });
            return result.Id.ToString();
        }

        private ConnectorCredentials GetCredentials()
        {
            return _marketingConnectorManager.GetConnectorCredentials(Id.ToString(), InstanceId.ToString());
        }
    }
}
