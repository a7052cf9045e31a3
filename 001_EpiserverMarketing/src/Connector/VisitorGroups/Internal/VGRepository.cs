/*
 * Resolves marketing connectors and their data sources for visitor-group criteria, and checks a
 * stored profile criterion against the current visitor's entity. MatchProfileCriteria looks up the
 * connector with GetConnectorFromId, which in turn calls GetConnectors. It then takes the data
 * source from GetDataSources, fetches the current entity from the manager and tests its fields
 * with CompareData. GetConnectors, MatchProfileCriteria, GetConnectorFields and GetDataSources
 * catch exceptions, log them and return a fallback (an empty list, false or null).
 * GetConnectorIdenitifer and GetConnectorFromId share the idSeparator format, so the two must stay
 * in step.
 */
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.Helpers;
using Episerver.Marketing.Connector.VisitorGroups.Profile;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;

namespace Episerver.Marketing.Connector.VisitorGroups.Internal
{
    ///<inheritdoc/>
    internal class VGRepository : IVGRepository
    {
        /// <summary> Marketing connector manager.</summary>
        private readonly IMarketingConnectorManager _mcManager;
        /// <summary> Logging helper. </summary>
        private readonly ILoggingHelper _logger;
        /// <summary> Connector identifier separator.</summary>
        private readonly char idSeparator = ':';

        /// <summary>
        /// Visitor group repository constructor.
        /// </summary>
        /// <param name="mcManager">The marketing connector manager.</param>
        /// <param name="logger">The logging helper.</param>
        public VGRepository(IMarketingConnectorManager mcManager, ILoggingHelper logger)
        {
            _mcManager = mcManager;
            _logger = logger;
        }

        ///<inheritdoc/>
        public List<IMarketingConnector> GetConnectors()
        {
            List<IMarketingConnector> connectors;
            try
            {
                connectors = _mcManager.GetActiveConnectors();
            }
            catch(Exception ex)
            {
                // An empty list on failure means ProfileCriteria.AvailableForCreation reports no
                // connectors instead of throwing.
                connectors = new List<IMarketingConnector>();
                _logger.Error("Failed to get active connectors.", ex);
            }
            return connectors;
        }

        ///<inheritdoc/>
        public bool MatchProfileCriteria(string ConnectorId, string DatabaseId, string Field, string Value, DatabaseCompareCondition CompareCondition)
        {
            // False is the result when the connector, database id, data source or entity can't be
            // found, and also when any step throws, since the catch below only logs a warning.
            bool matched = false;
            try
            {
                var connector = GetConnectorFromId(ConnectorId);
                if(connector != null)
                {
                    long dbId;
                    // The database id must parse as a long, and a non-numeric id gives no match.
                    // GetConnectorFields instead compares Id.ToString() with the raw string.
                    if (long.TryParse(DatabaseId, out dbId))
                    {
                        // The searched list includes submission targets, so a criterion may point
                        // at a target id as well as at a data source.
                        var db = GetDataSources(connector).FirstOrDefault(ds => ds.Id == dbId);
                        var entity = db != null ? _mcManager.GetCurrentEntity(connector, db) : null;

                        if (entity != null)
                        {
                            // With "*" the criterion holds if any single field passes. For
                            // example, NotEqualTo with "*" is true as soon as one field differs
                            // from Value.
                            if (Field.Equals("*"))  // all fields, match any
                            {
                                matched = entity.Fields.Any(f => CompareData(new KeyValuePair<string, object>(f.Key, f.Value), CompareCondition, Value));
                            }
                            else // just one field, get first match
                            {
                                // Only the first field whose key equals Field (compared with ==)
                                // is tested.
                                var field = entity.Fields.FirstOrDefault(f => f.Key == Field);
                                matched = CompareData(new KeyValuePair<string, object>(field.Key, field.Value), CompareCondition, Value);
                            }
                        }
                        else
                        {
                            // A visitor with no entity matches only the IsNull condition, so "is
                            // null" criteria hold for visitors the connector has no record for.
                            matched = CompareCondition.Equals(DatabaseCompareCondition.IsNull);
                        }
                    }
                }
                
            }
            catch(Exception ex)
            {
                _logger.Warning("Failed to match profile criteria for vistor group", ex);
            }
           
            return matched;
        }

        ///<inheritdoc/>
        public List<Field> GetConnectorFields(string connectorId, string databaseId)
        {
            // Fields stays null, not empty, when the connector or data source isn't found or a
            // call throws, so callers must handle null.
            List<Field> fields = null;
            try
            {
                var connector = GetConnectorFromId(connectorId);
                if (connector != null)
                {
                    var ds = GetDataSources(connector).FirstOrDefault(ds => ds.Id.ToString() == databaseId);
                    if (ds != null)
                    {
                        fields = _mcManager.GetDataSourceFields(connector, ds).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Failed to get connector fields for " + connectorId + " : " + databaseId, ex);
            }

            return fields;
        }

        ///<inheritdoc/>
        public IMarketingConnector GetConnectorFromId(string identifier)
        {
            // Expects the "connectorId:instanceId" form built by GetConnectorIdenitifer. For
            // example, "abc:1" gives connectorId "abc" and instance "1", and both are matched as
            // strings against the connector's ToString values.
            var ids = identifier.Split(idSeparator);
            string connectorId = ids[0];
            string connectorInstanceId = ids[1];
            // Each lookup fetches the active connectors again through GetConnectors rather than
            // keeping a cached list.
            return GetConnectors().FirstOrDefault(c => c.Id.ToString() == connectorId && c.InstanceId.ToString() == connectorInstanceId);
        }

        ///<inheritdoc/>
        public string GetConnectorIdenitifer(IMarketingConnector connector)
        {
            // Builds the value that ConnectorsSelectionFactory stores as each option's Value,
            // which ProfileModel.ConnectorId later carries back into GetConnectorFromId.
            return $"{connector.Id}{idSeparator}{connector.InstanceId}";
        }

        ///<inheritdoc/>
        public List<ConnectorDataSource> GetDataSources(IMarketingConnector connector)
        {
            // If either step throws, the list is reset to empty at the catch, so callers never
            // receive a partly built list.
            List<ConnectorDataSource> dsList = new List<ConnectorDataSource>();

            try
            {
                // Gettings datasources 
                dsList = GetDataSourcesValidForVisitorGroups(connector);

                // Getting targets 
                var targetList = GetSubmissionTargetsFromDataSources(dsList);

                // Combine to single list
                dsList.AddRange(targetList);
            }
            catch (Exception ex)
            {
                dsList = new List<ConnectorDataSource>();
                _logger.Error("Failed to get datasources from connector " + connector.Name, ex);
            }

            return dsList;
        }

        private List<ConnectorDataSource> GetDataSourcesValidForVisitorGroups(IMarketingConnector connector)
        {
            // The filter uses an exact type check, so only instances of SubmitOnlyDataSource
            // itself are dropped.
            return _mcManager.GetDataSources(connector).Where(ds => ds.GetType() != typeof(SubmitOnlyDataSource)).ToList();
        }

        private List<ConnectorDataSource> GetSubmissionTargetsFromDataSources(List<ConnectorDataSource> datasources)
        {
            // Each submission target becomes a new ConnectorDataSource carrying only its Id and
            // Name. Only targets of the filtered sources are added, one level deep.
            return datasources.SelectMany<ConnectorDataSource, ConnectorDataSource>(ds => ds.SubmissionTargets.Select(st => new ConnectorDataSource() { Id = st.Id, Name = st.Name })).ToList();
        }

        private bool CompareData(KeyValuePair<string, object> column, DatabaseCompareCondition databaseCompareCondition, string Value)
        {
            // A null value becomes "", so IsNull matches both null and empty. IsNotNull uses
            // IsNullOrWhiteSpace, so a value of spaces matches neither IsNull nor IsNotNull.
            string val = column.Value != null ? column.Value.ToString() : "";
            switch (databaseCompareCondition)
            {
                case DatabaseCompareCondition.Equals:
                    // Text conditions ignore case under the current culture, and Contains and
                    // DoesNotContain lowercase both sides with the current culture.
                    return val.Equals(Value, StringComparison.CurrentCultureIgnoreCase);
                case DatabaseCompareCondition.NotEqualTo:
                    return !val.Equals(Value, StringComparison.CurrentCultureIgnoreCase);
                case DatabaseCompareCondition.BeginsWith:
                    return val.StartsWith(Value, StringComparison.CurrentCultureIgnoreCase);
                case DatabaseCompareCondition.EndsWith:
                    return val.EndsWith(Value, StringComparison.CurrentCultureIgnoreCase);
                case DatabaseCompareCondition.Contains:
                    return val.ToLower().Contains(Value.ToLower());
                case DatabaseCompareCondition.DoesNotContain:
                    return !val.ToLower().Contains(Value.ToLower());
                case DatabaseCompareCondition.IsNull:
                    return string.IsNullOrEmpty(val);
                case DatabaseCompareCondition.IsNotNull:
                    return !string.IsNullOrWhiteSpace(val);
                case DatabaseCompareCondition.LessThan:
                    // Ordering conditions try a numeric comparison first, then a date comparison,
                    // and otherwise return false. For example, "10" against "9" compares as
                    // numbers (10 < 9 is false), not as text.
                    if (IsNumeric(column.Value) && IsNumeric(Value))
                    {
                        return Convert.ToDouble(val, System.Globalization.CultureInfo.InvariantCulture) < Convert.ToDouble(Value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (IsDateTime(column.Value) && IsDateTime(Value))
                    {
                        DateTime parsedValue = DateTime.Parse(val);
                        DateTime parsedCriteria = DateTime.Parse(Value);
                        // Only the date part is compared, so two times on the same day count as
                        // equal here.
                        return parsedValue.Date < parsedCriteria.Date;
                    }
                    else
                    {
                        return false;
                    }
                case DatabaseCompareCondition.LessThanOrEqualTo:
                    if (IsNumeric(column.Value) && IsNumeric(Value))
                    {
                        return Convert.ToDouble(val, System.Globalization.CultureInfo.InvariantCulture) <= Convert.ToDouble(Value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (IsDateTime(column.Value) && IsDateTime(Value))
                    {
                        DateTime parsedValue = DateTime.Parse(val);
                        DateTime parsedCriteria = DateTime.Parse(Value);
                        return parsedValue.Date <= parsedCriteria.Date;
                    }
                    else
                    {
                        return false;
                    }
                case DatabaseCompareCondition.GreaterThan:
                    if (IsNumeric(column.Value) && IsNumeric(Value))
                    {
                        return Convert.ToDouble(val, System.Globalization.CultureInfo.InvariantCulture) > Convert.ToDouble(Value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (IsDateTime(column.Value) && IsDateTime(Value))
                    {
                        DateTime parsedValue = DateTime.Parse(val);
                        DateTime parsedCriteria = DateTime.Parse(Value);
                        return parsedValue.Date > parsedCriteria.Date;
                    }
                    else
                    {
                        return false;
                    }
                case DatabaseCompareCondition.GreaterThanOrEqualTo:
                    if (IsNumeric(column.Value) && IsNumeric(Value))
                    {
                        return Convert.ToDouble(val, System.Globalization.CultureInfo.InvariantCulture) >= Convert.ToDouble(Value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (IsDateTime(column.Value) && IsDateTime(Value))
                    {
                        DateTime parsedValue = DateTime.Parse(val);
                        DateTime parsedCriteria = DateTime.Parse(Value);
                        return parsedValue.Date >= parsedCriteria.Date;
                    }
                    else
                    {
                        return false;
                    }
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

            // The value is converted to text with the invariant culture and parsed with
            // NumberStyles.Any, which also allows signs, thousands separators, currency symbols
            // and parentheses.
            return double.TryParse(Convert.ToString(expression, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out _);
        }

        private bool IsDateTime(object expression)
        {
            if (expression == null)
            {
                return false;
            }

            // The text is converted with the invariant culture, but TryParse without a provider
            // reads it under the current culture.
            return DateTime.TryParse(Convert.ToString(expression, System.Globalization.CultureInfo.InvariantCulture), out _);
        }
    }
}
