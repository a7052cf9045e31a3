// Stand-in for Episerver CMS: the data layer (EPiServer.Data, EPiServer.Data.Dynamic, EPiServer.Data.SchemaUpdates).
// The Dynamic Data Store keeps each item as JSON in the site's database (MariaDB stands in for SQL Server here).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using EPiServer.ServiceLocation;
using MySqlConnector;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace EPiServer.Data
{
    public class Identity
    {
        public Identity(Guid externalId) { ExternalId = externalId; }

        public Guid ExternalId { get; }

        public static Identity NewIdentity() => new Identity(Guid.NewGuid());

        public static Identity NewIdentity(Guid externalId) => new Identity(externalId);

        public static implicit operator Identity(Guid externalId) => new Identity(externalId);

        public override string ToString() => ExternalId.ToString();
    }

    public class ConnectionStringOptions
    {
        public string Name { get; set; }
        public string ConnectionString { get; set; }

        public static explicit operator ConnectionStringOptions(string connectionString) =>
            new ConnectionStringOptions { Name = "EPiServerDB", ConnectionString = connectionString };
    }

    public interface IDatabaseExecutor
    {
        T Execute<T>(Func<T> action);
        object GetScalar(string sql);
        object GetScalar(string sql, CommandType commandType, params DbParameter[] parameters);
        int ExecuteNonQuery(string sql, params DbParameter[] parameters);
        DbParameter CreateParameter(string name, object value);
    }

    /// <summary>Runs commands against the site database named by the EPiServerDB connection string.</summary>
    public class DatabaseExecutor : IDatabaseExecutor
    {
        private readonly ConnectionStringOptions _connection;

        public DatabaseExecutor(ConnectionStringOptions connection) { _connection = connection; }

        /// <summary>
        /// The action is only invoked here. Nothing opens or shares a connection around it, and a
        /// failure is not retried. The CMS's own executor instead runs the action inside a database
        /// connection scope and retries it on transient database errors.
        /// </summary>
        public T Execute<T>(Func<T> action) => action();

        public object GetScalar(string sql) => GetScalar(sql, CommandType.Text);

        /// <summary>
        /// This stub ignores commandType. The command keeps MySqlConnector's default
        /// CommandType.Text, so a stored procedure name is sent as literal SQL. An executor that
        /// honours the argument would set the command's type.
        /// </summary>
        public object GetScalar(string sql, CommandType commandType, params DbParameter[] parameters) =>
            Run(sql, parameters, command => command.ExecuteScalar());

        public int ExecuteNonQuery(string sql, params DbParameter[] parameters) =>
            Run(sql, parameters, command => command.ExecuteNonQuery());

        public DbParameter CreateParameter(string name, object value) => new MySqlParameter(name, value ?? DBNull.Value);

        public List<object[]> Query(string sql, params DbParameter[] parameters) => Run(sql, parameters, command =>
        {
            var rows = new List<object[]>();
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            return rows;
        });

        private T Run<T>(string sql, DbParameter[] parameters, Func<MySqlCommand, T> run)
        {
            using (var connection = new MySqlConnection(_connection.ConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                foreach (var parameter in parameters ?? new DbParameter[0])
                    command.Parameters.Add(parameter);
                return run(command);
            }
        }
    }
}

namespace EPiServer.Data.SchemaUpdates
{
    public class SchemaStatus
    {
        public ConnectionStringOptions ConnectionStringOption { get; set; }
        public Version ApplicationRequiredVersion { get; set; }
        public Version DatabaseVersion { get; set; }
    }

    public interface ISchemaUpdater
    {
        SchemaStatus GetStatus(IEnumerable<ConnectionStringOptions> connectionStringOptions);
        void Update(ConnectionStringOptions connectionStringOptions);
    }

    /// <summary>Runs the SQL scripts held in a zip file embedded in an add-on's assembly.</summary>
    public class ScriptExecutor
    {
        public virtual void ExecuteEmbeddedZippedScripts(string connectionString, Assembly assembly, string resourceName)
        {
            var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                ?? throw new FileNotFoundException("No embedded resource " + resourceName + " in " + assembly.GetName().Name);
            using (var stream = assembly.GetManifestResourceStream(name))
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Read))
            using (var connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                foreach (var entry in zip.Entries.Where(e => e.Name.EndsWith(".sql", StringComparison.OrdinalIgnoreCase)).OrderBy(e => e.FullName))
                {
                    string script;
                    using (var reader = new StreamReader(entry.Open()))
                        script = reader.ReadToEnd();
                    foreach (var batch in System.Text.RegularExpressions.Regex.Split(script, @"^\s*GO\s*$", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase).Where(b => b.Trim().Length > 0))
                        using (var command = new MySqlCommand(batch, connection))
                            command.ExecuteNonQuery();
                }
            }
        }
    }

    /// <summary>What the CMS does at start: runs each registered schema updater whose database is behind.</summary>
    public static class SchemaUpdaterRunner
    {
        public static IList<SchemaStatus> Run(IEnumerable<ISchemaUpdater> updaters, ConnectionStringOptions connection)
        {
            var results = new List<SchemaStatus>();
            foreach (var updater in updaters)
            {
                var status = updater.GetStatus(new[] { connection });
                if (status != null && status.DatabaseVersion < status.ApplicationRequiredVersion)
                {
                    updater.Update(connection);
                    status = updater.GetStatus(new[] { connection });
                }
                results.Add(status);
            }
            return results;
        }
    }
}

namespace EPiServer.Data.Dynamic
{
    public interface IDynamicData
    {
        Identity Id { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class EPiServerDataStoreAttribute : Attribute
    {
        public bool AutomaticallyCreateStore { get; set; }
        /// <summary>
        /// Nothing in this stub reads this flag. Items are kept as whole JSON documents, so there
        /// is no per-property store definition to update. The CMS, when the flag is set, remaps a
        /// store's definition to match a changed item type.
        /// </summary>
        public bool AutomaticallyRemapStore { get; set; }
        public string StoreName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class EPiServerDataMemberAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class EPiServerIgnoreDataMemberAttribute : Attribute { }

    public abstract class DynamicDataStoreFactory
    {
        public static DynamicDataStoreFactory Instance => ServiceLocator.Current.GetInstance<DynamicDataStoreFactory>();

        public abstract DynamicDataStore GetStore(string storeName);

        public virtual DynamicDataStore GetStore(Type type) => GetStore(StoreNameOf(type));

        public abstract DynamicDataStore CreateStore(string storeName, Type type);

        public virtual DynamicDataStore CreateStore(Type type) => CreateStore(StoreNameOf(type), type);

        public static string StoreNameOf(Type type) =>
            (type.GetCustomAttributes(typeof(EPiServerDataStoreAttribute), true).FirstOrDefault() as EPiServerDataStoreAttribute)?.StoreName
            ?? type.FullName;
    }

    public abstract class DynamicDataStore
    {
        protected DynamicDataStore(string name) { Name = name; }

        public string Name { get; }

        public abstract IEnumerable<T> LoadAll<T>();

        public virtual IEnumerable<T> Find<T>(IDictionary<string, object> parameters) =>
            LoadAll<T>().Where(o => parameters.All(p => Equals(typeof(T).GetProperty(p.Key)?.GetValue(o), p.Value)));

        /// <summary>Saves the item under its own identity, or a new one.</summary>
        public Identity Save(object value) =>
            Save(value, (value as IDynamicData)?.Id ?? Identity.NewIdentity());

        public abstract Identity Save(object value, Identity id);

        public abstract void Delete(Identity id);

        public virtual void Delete(object value) => Delete(((IDynamicData)value).Id);
    }
}

namespace EPiServer.Data.Dynamic.Internal
{
    /// <summary>Keeps each store as rows of JSON in the table tblDynamicDataStore of the site database.</summary>
    public class EPiServerDynamicDataStoreFactory : DynamicDataStoreFactory
    {
        private readonly DatabaseExecutor _database;
        private bool _tableReady;

        public EPiServerDynamicDataStoreFactory(ConnectionStringOptions connection) { _database = new DatabaseExecutor(connection); }

        internal DatabaseExecutor Database
        {
            get
            {
                if (!_tableReady)
                {
                    _database.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS tblDynamicDataStore (StoreName VARCHAR(255) NOT NULL, Id CHAR(36) NOT NULL, " +
                        "ItemType VARCHAR(1024) NOT NULL, Data LONGTEXT NOT NULL, Created DATETIME(6) NOT NULL, PRIMARY KEY (StoreName, Id))");
                    _database.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS tblDynamicDataStoreName (StoreName VARCHAR(255) NOT NULL PRIMARY KEY, ItemType VARCHAR(1024) NOT NULL)");
                    _tableReady = true;
                }
                return _database;
            }
        }

        public override DynamicDataStore GetStore(string storeName)
        {
            var found = Database.GetScalar("SELECT COUNT(*) FROM tblDynamicDataStoreName WHERE StoreName = @name", CommandType.Text,
                _database.CreateParameter("name", storeName));
            return Convert.ToInt32(found) > 0 ? new JsonDynamicDataStore(this, storeName) : null;
        }

        public override DynamicDataStore GetStore(Type type)
        {
            var store = base.GetStore(type);
            var attribute = type.GetCustomAttributes(typeof(EPiServerDataStoreAttribute), true).FirstOrDefault() as EPiServerDataStoreAttribute;
            return store ?? (attribute != null && attribute.AutomaticallyCreateStore ? CreateStore(type) : null);
        }

        public override DynamicDataStore CreateStore(string storeName, Type type)
        {
            Database.ExecuteNonQuery("INSERT IGNORE INTO tblDynamicDataStoreName (StoreName, ItemType) VALUES (@name, @type)",
                _database.CreateParameter("name", storeName), _database.CreateParameter("type", type.AssemblyQualifiedName));
            return new JsonDynamicDataStore(this, storeName);
        }
    }

    internal class JsonDynamicDataStore : DynamicDataStore
    {
        private class IgnoreIdentityResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization) =>
                base.CreateProperties(type, memberSerialization)
                    .Where(p => p.PropertyType != typeof(Identity) && !p.AttributeProvider.GetAttributes(typeof(EPiServerIgnoreDataMemberAttribute), true).Any())
                    .ToList();
        }

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new IgnoreIdentityResolver(),
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        private readonly EPiServerDynamicDataStoreFactory _factory;

        public JsonDynamicDataStore(EPiServerDynamicDataStoreFactory factory, string name) : base(name) { _factory = factory; }

        public override IEnumerable<T> LoadAll<T>()
        {
            var rows = _factory.Database.Query("SELECT Id, ItemType, Data FROM tblDynamicDataStore WHERE StoreName = @name ORDER BY Created",
                _factory.Database.CreateParameter("name", Name));
            var items = new List<T>();
            foreach (var row in rows)
            {
                var type = typeof(T);
                if (type == typeof(object) || type.IsInterface || type.IsAbstract)
                    type = Type.GetType((string)row[1], false) ?? type;
                var item = JsonConvert.DeserializeObject((string)row[2], type, Settings);
                if (item is IDynamicData data)
                    data.Id = Identity.NewIdentity(Guid.Parse(row[0].ToString()));
                if (item is T typed)
                    items.Add(typed);
            }
            return items;
        }

        public override Identity Save(object value, Identity id)
        {
            if (value is IDynamicData data)
                data.Id = id;
            _factory.Database.ExecuteNonQuery("INSERT INTO tblDynamicDataStore (StoreName, Id, ItemType, Data, Created) VALUES (@name, @id, @type, @data, @created) " +
                "ON DUPLICATE KEY UPDATE ItemType = VALUES(ItemType), Data = VALUES(Data)",
                _factory.Database.CreateParameter("name", Name), _factory.Database.CreateParameter("id", id.ExternalId.ToString()),
                _factory.Database.CreateParameter("type", value.GetType().AssemblyQualifiedName),
                _factory.Database.CreateParameter("data", JsonConvert.SerializeObject(value, Settings)),
                _factory.Database.CreateParameter("created", DateTime.UtcNow));
            return new Identity(id.ExternalId);
        }

        public override void Delete(Identity id) =>
            _factory.Database.ExecuteNonQuery("DELETE FROM tblDynamicDataStore WHERE StoreName = @name AND Id = @id",
                _factory.Database.CreateParameter("name", Name), _factory.Database.CreateParameter("id", id.ExternalId.ToString()));
    }
}
