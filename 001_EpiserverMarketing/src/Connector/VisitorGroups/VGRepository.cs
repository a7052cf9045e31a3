/*
 * Evaluates visitor-group profile criteria against the marketing connectors supplied by a
 * connector manager. A criterion names its connector with a "connectorId:instanceId" string, which
 * GetConnectorFromId splits and matches against the active connectors. GetDataSources lists that
 * connector's data sources, dropping submit-only ones and adding one entry per submission target.
 * MatchProfileCriteria finds the requested source, asks the manager for the current entity's
 * profile, and runs CompareData on one field or on every field. Failures inside GetConnectors,
 * GetDataSources, GetConnectorFields and MatchProfileCriteria are logged and turned into an empty
 * list, null or false instead of being thrown.
 */
namespace Episerver.Marketing.Connector.VisitorGroups
{
    using Episerver.Marketing.Connector.Framework;
    using Episerver.Marketing.Connector.Framework.Data;
    using Episerver.Marketing.Connector.Framework.Helpers;
    
    using Episerver.Marketing.Connector.VisitorGroups.Profile;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    internal class VGRepository : IVGRepository
    {
        private IMarketingConnectorManager mcManager;
        private ILoggingHelper _logger;
        /// <summary>
        /// The same separator both builds and splits connector identifiers, so a connector with Id
        /// 3 and InstanceId 7 becomes "3:7" and is found again from that string.
        /// </summary>
        private readonly char idSeparator = ':';

        [ExcludeFromCodeCoverage]
        public VGRepository()
        {
            this.mcManager = new MarketingConnectorManager();
            this._logger = new MarketingConnectorLoggingHelper();
        }

        /// <summary>
        /// Lets callers supply the manager and logger; the parameterless constructor creates its
        /// own.
        /// </summary>
        internal VGRepository(IMarketingConnectorManager theMcManager, ILoggingHelper logger)
        {
            this.mcManager = theMcManager;
            this._logger = logger;
        }

        public List<IMarketingConnector> GetConnectors()
        {
            List<IMarketingConnector> allconnectors;

            try
            {
                // A failing manager gives an empty list, so callers can enumerate the result
                // without a null check.
                allconnectors = mcManager.GetActiveConnectors();
            }
            catch (Exception e)
            {
                allconnectors = new List<IMarketingConnector>();
                _logger.Error("Failed to get active connectors.", e);
            }
            return allconnectors;
        }

        public bool MatchProfileCriteria(string ConnectorId, string DatabaseId, string Field, string Value, DatabaseCompareCondition CompareCondition)
        {
            bool match = false;
            try
            {
                // A ConnectorId without a separator throws here; the catch below logs it as a
                // warning and the method returns false.
                var connector = GetConnectorFromId(ConnectorId);
                if (connector != null)
                {
                    long dbId;
                    // A DatabaseId that does not parse as a long leaves match false without
                    // querying any data source.
                    if (long.TryParse(DatabaseId, out dbId))
                    {
                        ConnectorDataSource dataSource = GetDataSources(connector).FirstOrDefault(ds => ds.Id == dbId);
                        // The profile is null when no data source has the parsed Id or when the
                        // manager returns no current entity.
                        EntityProfile profile = dataSource != null ? this.mcManager.GetCurrentEntity(connector, dataSource) : null;
                        if (profile != null)
                        {

                            // With the wildcard, the criterion holds if any single field satisfies
                            // the condition.
                            if (Field.Equals("*"))
                            {
                                match = profile.Fields.Any(f => CompareData(new KeyValuePair<string, object>(f.Key, f.Value), CompareCondition, Value));
                            }
                            else
                            {
                                // An absent field yields the default pair with a null key and
                                // value, which CompareData treats as an empty string, so IsNull
                                // matches a missing field.
                                KeyValuePair<string, string> field = profile.Fields.FirstOrDefault(f => f.Key == Field);

                                match = CompareData(new KeyValuePair<string, object>(field.Key, field.Value), CompareCondition, Value);
                            }
                        }
                        else
                        {
                            // Without a profile, only the IsNull condition counts as a match.
                            match = CompareCondition.Equals(DatabaseCompareCondition.IsNull);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Warning("Failed to match profile criteria for vistor group", e);
            }

            return match;
        }

        public List<Field> GetConnectorFields(string connectorId, string databaseId)
        {
            // Stays null when the connector or data source is not found or a call fails; an empty
            // list means the source exists but has no fields.
            List<Field> fields = null;
            try
            {
                var connector = GetConnectorFromId(connectorId);
                if (connector != null)
                {
                    // Ids are compared as text here, so "007" does not find source 7, whereas
                    // MatchProfileCriteria parses the Id as a long and would.
                    ConnectorDataSource source = GetDataSources(connector).FirstOrDefault(ds => ds.Id.ToString() == databaseId);
                    if (source != null)
                    {
                        fields = mcManager.GetDataSourceFields(connector, source).ToList();
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("Failed to get connector fields for " + connectorId + " : " + databaseId, e);
            }

            return fields;

        }

        public IMarketingConnector GetConnectorFromId(string theIdSet)
        {
            // For "3:7", ids is ["3","7"]; input without a separator makes ids[1] throw, and
            // segments after the second are ignored.
            string[] ids = theIdSet.Split(idSeparator);
            string connectorId = ids[0];
            string connectorInstanceId = ids[1];
            // Each lookup calls GetConnectors again, so it re-queries the manager's active
            // connectors.
            return GetConnectors().FirstOrDefault(c => c.Id.ToString() == connectorId && c.InstanceId.ToString() == connectorInstanceId);
        }

        public string GetConnectorIdenitifer(IMarketingConnector connector)
        {
            // Converting the separator to a string keeps this a string concatenation rather than a
            // character sum should Id be numeric.
            return connector.Id + idSeparator.ToString() + connector.InstanceId;
        }

        public List<ConnectorDataSource> GetDataSources(IMarketingConnector theConnector)
        {
            List<ConnectorDataSource> allDataSources = new List<ConnectorDataSource>();
            try
            {
                // The list holds the non-submit-only sources first, then their submission targets
                // appended as extra sources.
                allDataSources = GetDataSourcesValidForVisitorGroups(theConnector);
                List<ConnectorDataSource> dataSourcesFromSubmissionTargets = GetSubmissionTargetsFromDataSources(allDataSources);
                allDataSources.AddRange(dataSourcesFromSubmissionTargets);
            }
            catch (Exception e)
            {
                // On any failure the partly built list is discarded and an empty one returned.
                allDataSources = new List<ConnectorDataSource>();
                _logger.Error("Failed to get datasources from connector " + theConnector.Name, e);
            }

            return allDataSources;
        }

        private List<ConnectorDataSource> GetDataSourcesValidForVisitorGroups(IMarketingConnector connector)
        {
            // The exact type is compared, so subclasses of SubmitOnlyDataSource are kept.
            return mcManager.GetDataSources(connector).Where(ds => ds.GetType() != typeof(SubmitOnlyDataSource)).ToList();
        }

        private List<ConnectorDataSource> GetSubmissionTargetsFromDataSources(List<ConnectorDataSource> datasources)
        {
            // Only Id and Name are copied into each target's data source, so other members keep
            // their defaults.
            return datasources.SelectMany(ds => ds.SubmissionTargets.Select(st => new ConnectorDataSource { Id = st.Id, Name = st.Name })).ToList();
        }

        private bool CompareData(KeyValuePair<string, object> column, DatabaseCompareCondition databaseCompareCondition, string Value)
        {
            // A null value becomes an empty string, so null and empty fields compare the same.
            string columnValue = column.Value != null ? column.Value.ToString() : "";

            switch (databaseCompareCondition)
            {
                case DatabaseCompareCondition.Equals:
                    // Text conditions ignore case under the current culture; Contains and
                    // DoesNotContain lower-case both sides instead.
                    return columnValue.Equals(Value, StringComparison.CurrentCultureIgnoreCase);
                case DatabaseCompareCondition.NotEqualTo:
                    return !columnValue.Equals(Value, StringComparison.CurrentCultureIgnoreCase);
                case DatabaseCompareCondition.BeginsWith:
                    return columnValue.StartsWith(Value, StringComparison.CurrentCultureIgnoreCase);
                case DatabaseCompareCondition.EndsWith:
                    return columnValue.EndsWith(Value, StringComparison.CurrentCultureIgnoreCase);
                case DatabaseCompareCondition.Contains:
                    return columnValue.ToLower().Contains(Value.ToLower());
                case DatabaseCompareCondition.DoesNotContain:
                    return !columnValue.ToLower().Contains(Value.ToLower());
                case DatabaseCompareCondition.IsNull:
                    // IsNull tests for empty while IsNotNull tests for whitespace, so a value of
                    // only spaces satisfies neither.
                    return string.IsNullOrEmpty(columnValue);
                case DatabaseCompareCondition.IsNotNull:
                    return !string.IsNullOrWhiteSpace(columnValue);
                case DatabaseCompareCondition.LessThan:
                    // Numbers are tried before dates, and both sides must parse the same way; "9"
                    // against "10" compares as 9 < 10, and mixed or unparseable values give false.
                    if (IsNumeric(column.Value) && IsNumeric(Value))
                    {
                        return Convert.ToDouble(columnValue, CultureInfo.InvariantCulture) < Convert.ToDouble(Value, CultureInfo.InvariantCulture);
                    }
                    else if (IsDateTime(column.Value) && IsDateTime(Value))
                    {
                        // Dates are parsed with the current culture and compared by day only, so
                        // two values on the same day are equal.
                        DateTime colDate = DateTime.Parse(columnValue);
                        DateTime valDate = DateTime.Parse(Value);

                        return colDate.Date < valDate.Date;
                    }
                    return false;
                case DatabaseCompareCondition.LessThanOrEqualTo:
                    if (IsNumeric(column.Value) && IsNumeric(Value))
                    {
                        return Convert.ToDouble(columnValue, CultureInfo.InvariantCulture) <= Convert.ToDouble(Value, CultureInfo.InvariantCulture);
                    }
                    else if (IsDateTime(column.Value) && IsDateTime(Value))
                    {
                        DateTime colDate = DateTime.Parse(columnValue);
                        DateTime valDate = DateTime.Parse(Value);

                        return colDate.Date <= valDate.Date;
                    }
                    return false;
                case DatabaseCompareCondition.GreaterThan:
                    if (IsNumeric(column.Value) && IsNumeric(Value))
                    {
                        return Convert.ToDouble(columnValue, CultureInfo.InvariantCulture) > Convert.ToDouble(Value, CultureInfo.InvariantCulture);
                    }
                    else if (IsDateTime(column.Value) && IsDateTime(Value))
                    {
                        DateTime colDate = DateTime.Parse(columnValue);
                        DateTime valDate = DateTime.Parse(Value);

                        return colDate.Date > valDate.Date;
                    }
                    return false;
                case DatabaseCompareCondition.GreaterThanOrEqualTo:
                    if (IsNumeric(column.Value) && IsNumeric(Value))
                    {
                        return Convert.ToDouble(columnValue, CultureInfo.InvariantCulture) >= Convert.ToDouble(Value, CultureInfo.InvariantCulture);
                    }
                    else if (IsDateTime(column.Value) && IsDateTime(Value))
                    {
                        DateTime colDate = DateTime.Parse(columnValue);
                        DateTime valDate = DateTime.Parse(Value);

                        return colDate.Date >= valDate.Date;
                    }
                    return false;
                default:
                    return false;
            }
        }

        private bool IsNumeric(object expression)
        {
            if (expression == null)
            {
                return false;
            }

            Double result;
            // Accepts any number style with invariant formatting, so "1,000.5" counts as numeric.
            return Double.TryParse(Convert.ToString(expression, CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, NumberFormatInfo.InvariantInfo, out result);
        }

        private bool IsDateTime(object expression)
        {
            if (expression == null)
            {
                return false;
            }

            DateTime result;
            // Parses with the current culture, matching the DateTime.Parse calls in CompareData.
            return DateTime.TryParse(Convert.ToString(expression, CultureInfo.InvariantCulture), out result);
        }

    }
}
