using System;
using System.Collections.Generic;
using System.Linq;
using Episerver.Marketing.Common.Exceptions;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using EPiServer.ServiceLocation;

namespace Episerver.Marketing.Tests
{
    /// <summary>
    /// A connector of the tests' own, keeping its entities in memory, used until a real connector is in the build.
    /// Its credentials are refused unless the field "Password" is "secret".
    /// </summary>
    public class TestConnector : IMarketingConnector
    {
        public static readonly Guid ConnectorId = new Guid("7f1c1b5e-2a47-4c1e-9d0a-3c6f6a1f0b11");
        public static readonly Dictionary<string, Dictionary<string, string>> Entities = new Dictionary<string, Dictionary<string, string>>();
        public static int DataSourceCalls;

        public Guid Id => ConnectorId;
        public Guid InstanceId { get; set; }
        public string Name { get; set; } = "Test connector";

        public IEnumerable<ConnectorDataSource> GetDataSources()
        {
            DataSourceCalls++;
            return new[]
            {
                new ConnectorDataSource { Id = 1, Name = "Contacts", SubmissionTargets = new[] { new SubmissionTarget { Id = 11, ConnectorDataSourceId = 1, Name = "Newsletter" } } },
                new ConnectorDataSource { Id = 2, Name = "Leads", SubmissionTargets = new SubmissionTarget[0] }
            };
        }

        public IEnumerable<Field> GetDataSourceFields(long dataSourceId)
        {
            var credentials = ServiceLocator.Current.GetInstance<IMarketingConnectorManager>().GetConnectorCredentials(Id.ToString(), InstanceId.ToString());
            if (credentials?.CredentialFields["Password"]?.ToString() != "secret")
                throw new ConfigurationInvalidException("refused");
            return new[] { "Email", "FirstName", "Age" }.Select((n, i) => new Field { Id = i, Name = n, DisplayName = n + " (" + dataSourceId + ")" });
        }

        public string CreateEntity(ConnectorDataSource dataSource, Dictionary<string, string> data) => Store(Guid.NewGuid().ToString(), data);
        public string CreateEntity(SubmissionTarget target, Dictionary<string, string> data) => Store(Guid.NewGuid().ToString(), data);
        public string UpdateEntity(string id, ConnectorDataSource dataSource, Dictionary<string, string> data) => Store(id, data);
        public string UpdateEntity(string id, SubmissionTarget target, Dictionary<string, string> data) => Store(id, data);

        public EntityProfile GetEntity(ConnectorDataSource dataSource, string entityId)
        {
            if (!Entities.TryGetValue(entityId, out var fields))
                throw new EntityNotFoundException(entityId);
            return new EntityProfile { Id = entityId, Fields = new Dictionary<string, string>(fields) };
        }

        private static string Store(string id, Dictionary<string, string> data)
        {
            if (!Entities.TryGetValue(id, out var fields))
                Entities[id] = fields = new Dictionary<string, string>();
            foreach (var pair in data)
                fields[pair.Key] = pair.Value;
            return id;
        }
    }
}
