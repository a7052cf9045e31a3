using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.Helpers;
using Episerver.Marketing.Connector.Internal;
using Episerver.Marketing.Connector.Silverpop.APIs;
using Episerver.Marketing.Connector.Silverpop.Enums;
using Episerver.Marketing.Connector.Silverpop.Services;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Episerver.Marketing.Connector.Silverpop
{
    /// <summary>
    /// The Silverpop (Engage) marketing connector: its databases and contact lists are the data sources,
    /// their columns the fields, and its recipients the entities.
    /// </summary>
    [ConnectorDefinition(FormUrl = "SilverpopConnector/GetConnectorForm")]
    public class SilverpopConnector : IMarketingConnector
    {
        private readonly ConnectorCredentials _credentials;
        private readonly ICacheHelper _cacheHelper;
        private SilverpopService _silverpopService;

        /// <summary>
        /// A connector instance whose credentials are stored under its <see cref="InstanceId"/>.
        /// </summary>
        public SilverpopConnector()
        {
        }

        /// <summary>
        /// A connector working with the given credentials.
        /// </summary>
        /// <param name="credentials">The credentials to call Engage with.</param>
        /// <param name="cacheHelper">The cache of the access tokens.</param>
        public SilverpopConnector(ConnectorCredentials credentials, ICacheHelper cacheHelper)
        {
            _credentials = credentials;
            _cacheHelper = cacheHelper;
        }

        /// <inheritdoc />
        public Guid Id => Constants.SilverpopConnectorId;

        /// <inheritdoc />
        public Guid InstanceId { get; set; }

        /// <inheritdoc />
        public string Name { get; set; } = "Silverpop";

        private SilverpopService SilverpopService => _silverpopService ?? (_silverpopService =
            ActivatorUtilities.CreateInstance<SilverpopService>(ServiceLocator.Current, _cacheHelper ?? ServiceLocator.Current.GetInstance<ICacheHelper>()));

        private ConnectorCredentials Credentials => _credentials ?? SilverpopService.GetCredentials(InstanceId)
            ?? throw new ConfigurationInvalidException("No credentials are stored for the Silverpop connector " + Name);

        /// <inheritdoc />
        public IEnumerable<ConnectorDataSource> GetDataSources() =>
            SilverpopService.GetLists(Credentials, ListType.Database).Concat(SilverpopService.GetLists(Credentials, ListType.ContactList))
                .Select(list => new ConnectorDataSource { Id = list.Id, Name = list.Name, SubmissionTargets = Enumerable.Empty<SubmissionTarget>() }).ToList();

        /// <inheritdoc />
        public IEnumerable<Field> GetDataSourceFields(long id) =>
            SilverpopService.GetColumns(Credentials, id).Select((column, index) => new Field { Id = index, Name = column.Name, DisplayName = column.Name }).ToList();

        /// <inheritdoc />
        public string CreateEntity(ConnectorDataSource dataSource, Dictionary<string, string> entityFields) =>
            SilverpopService.SaveObject(Credentials, dataSource.Id, 0, entityFields, null);

        /// <summary>
        /// Adds the recipient to the contact list the submission target is.
        /// </summary>
        public string CreateEntity(SubmissionTarget submissionTarget, Dictionary<string, string> entityFields) =>
            SilverpopService.SaveObject(Credentials, submissionTarget.Id, 0, entityFields, null);

        /// <inheritdoc />
        public string UpdateEntity(string entityId, ConnectorDataSource dataSource, Dictionary<string, string> entityFields) =>
            SilverpopService.SaveObject(Credentials, dataSource.Id, long.Parse(entityId), entityFields, null);

        /// <inheritdoc />
        public string UpdateEntity(string entityId, SubmissionTarget submissionTarget, Dictionary<string, string> entityFields) =>
            SilverpopService.SaveObject(Credentials, submissionTarget.Id, long.Parse(entityId), entityFields, null);

        /// <inheritdoc />
        public EntityProfile GetEntity(ConnectorDataSource dataSource, string entityId)
        {
            try
            {
                return new EntityProfile { Id = entityId, Fields = SilverpopService.GetObjectAttributes(Credentials, dataSource.Id, entityId) };
            }
            catch (SilverpopException e) when (e.ErrorCode == APIError.Recipient_is_not_a_member_of_the_list)
            {
                throw new EntityNotFoundException("Recipient " + entityId + " is not in list " + dataSource.Id, e);
            }
        }

        /// <summary>
        /// Tests the credentials: true when Engage grants an access token for them.
        /// </summary>
        public bool TestCredentials(ConnectorCredentials credentials) => SilverpopService.Authenticate(credentials) != null;

        /// <summary>
        /// Gets the web tracking script of the connector's pod.
        /// </summary>
        public string GetDefaultWebTrackingCode() => SilverpopService.GetDefaultWebTrackingCode(Credentials);

        /// <summary>
        /// Gets the mailing service of the connector instance.
        /// </summary>
        public IMailingService GetMailingService() => new MailingService(SilverpopService, Credentials);
    }
}
