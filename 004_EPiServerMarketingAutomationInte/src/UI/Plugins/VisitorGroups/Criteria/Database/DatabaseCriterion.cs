/*
 * Decides whether the current visitor belongs to a visitor group by reading their profile from the
 * active marketing automation provider and testing one column, or any column, against the model's
 * value. IsMatch loads the profile through GetActiveProfile, which caches it per request in
 * HttpContext.Items under a key built from the provider name and list id. CompareData then applies
 * the chosen condition, trying a numeric comparison before a date comparison for ordering
 * conditions. AvailableForCreation uses a probe call that lets NotImplementedException escape
 * GetActiveProfile, so providers without profile support hide the criterion. Errors during
 * matching are logged and give false.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Web;
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.Personalization.VisitorGroups;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Database
{
    /// <summary>
    /// Criterion to compare Database Value for visitor groups.
    /// </summary>
    [VisitorGroupCriterionAttribute(
        LanguagePath = "/episerver/mai/visitorgroups/criteria/database",
        ScriptUrl = "ClientResources/Database/Database.js")]
    public class DatabaseCriterion : MAICriterionBase<DatabaseModel>
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger();
        /// <summary>
        /// Determines whether the visitor group criterion matches the principal and the http context.
        /// </summary>
        /// <param name="principal">The current principal.</param>
        /// <param name="httpContext">The current http context.</param>
        /// <returns></returns>
        public override bool IsMatch(IPrincipal principal, HttpContextBase httpContext)
        {
            // Stays false unless a branch sets it; any exception caught below also leaves it
            // false.
            var databaseCriterionResult = false;

            try
            {
                if (this.Model != null)
                {
                    int listId = 0;
                    // A non-numeric Database value fails TryParse and leaves listId at 0, so list
                    // 0 is queried.
                    int.TryParse(this.Model.Database, out listId);

                    // Without a provider no profile is fetched, so control goes to the branch that
                    // only matches IsNull.
                    var currentProfile = this.ActiveProvider != null ? this.GetActiveProfile(listId) : null;

                    if (currentProfile != null)
                    {
                        if (this.Model.Column.Equals("*"))
                        {
                            // "*" matches when at least one column passes; a profile with no
                            // columns gives false.
                            databaseCriterionResult = currentProfile.Columns.Any(f => this.CompareData(f, this.Model.Condition));
                        }
                        else
                        {
                            // Keys are matched ignoring case; if none matches, the default pair
                            // has a null key, which CompareData treats as missing.
                            var column = currentProfile.Columns.FirstOrDefault(f => f.Key.Equals(this.Model.Column, StringComparison.InvariantCultureIgnoreCase));
                            databaseCriterionResult = this.CompareData(column, this.Model.Condition);
                        }
                    }
                    else
                    {
                        // No profile means every column counts as missing, so only IsNull can
                        // match.
                        databaseCriterionResult = this.Model.Condition.Equals(DatabaseCompareCondition.IsNull);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error while determining criteria match - ", ex);
            }

            return databaseCriterionResult;
        }

        /// <summary>
        /// Compares the specified column value with model value. based on match type.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="databaseCompareCondition">The database compare condition.</param>
        /// <returns></returns>
        private bool CompareData(System.Collections.Generic.KeyValuePair<string, object> column, DatabaseCompareCondition databaseCompareCondition)
        {
            // A missing key or null value counts as null for every condition, so only IsNull
            // returns true here.
            if (string.IsNullOrEmpty(column.Key) || column.Value == null)
            {
                return databaseCompareCondition == DatabaseCompareCondition.IsNull;
            }

            switch (databaseCompareCondition)
            {
                case DatabaseCompareCondition.Equals:
                    // Compares the value's string form, ignoring case under the current culture,
                    // so "ABC" equals "abc".
                    return column.Value.ToString().Equals(this.Model.Value, StringComparison.CurrentCultureIgnoreCase);

                case DatabaseCompareCondition.NotEqualTo:
                    return !column.Value.ToString().Equals(this.Model.Value, StringComparison.CurrentCultureIgnoreCase);

                case DatabaseCompareCondition.BeginsWith:
                    return column.Value.ToString().StartsWith(this.Model.Value, StringComparison.CurrentCultureIgnoreCase);

                case DatabaseCompareCondition.EndsWith:
                    return column.Value.ToString().EndsWith(this.Model.Value, StringComparison.CurrentCultureIgnoreCase);

                case DatabaseCompareCondition.Contains:
                    // Both sides are lowercased with the current culture before the substring
                    // test, which makes it case-insensitive.
                    return column.Value.ToString().ToLower().Contains(this.Model.Value.ToLower());

                case DatabaseCompareCondition.DoesNotContain:
                    return !column.Value.ToString().ToLower().Contains(this.Model.Value.ToLower());

                case DatabaseCompareCondition.IsNull:
                    // Also true for a value whose string form is empty, so "" counts as null.
                    return string.IsNullOrEmpty(column.Value.ToString());

                case DatabaseCompareCondition.IsNotNull:
                    return !string.IsNullOrEmpty(column.Value.ToString());

                case DatabaseCompareCondition.LessThan:
                    {
                        // Numbers are tried first and parsed with the invariant culture: column
                        // "10" against model "9.5" gives 10 < 9.5, which is false.
                        if (IsNumeric(column.Value) && IsNumeric(this.Model.Value))
                        {
                            return Convert.ToDouble(column.Value.ToString(), CultureInfo.InvariantCulture) < Convert.ToDouble(this.Model.Value, CultureInfo.InvariantCulture);
                        }

                        // Dates are compared by their date part only, so two times on the same day
                        // are never less than each other.
                        if (IsDateTime(column.Value) && IsDateTime(this.Model.Value))
                        {
                            var dateTime1 = DateTime.Parse(column.Value.ToString());
                            var dateTime2 = DateTime.Parse(this.Model.Value);
                            return dateTime1.Date < dateTime2.Date;
                        }

                        // Falls through when the two sides are not both numeric or both dates,
                        // e.g. "abc" against "5", giving false.
                        return false;
                    }

                case DatabaseCompareCondition.LessThanOrEqualTo:
                    {
                        if (IsNumeric(column.Value) && IsNumeric(this.Model.Value))
                        {
                            return Convert.ToDouble(column.Value.ToString(), CultureInfo.InvariantCulture) <= Convert.ToDouble(this.Model.Value, CultureInfo.InvariantCulture);
                        }
                        else if (IsDateTime(column.Value) && IsDateTime(this.Model.Value))
                        {
                            var dateTime1 = DateTime.Parse(column.Value.ToString());
                            var dateTime2 = DateTime.Parse(this.Model.Value);
                            return dateTime1.Date <= dateTime2.Date;
                        }

                        return false;
                    }

                case DatabaseCompareCondition.GreaterThan:
                    {
                        if (IsNumeric(column.Value) && IsNumeric(this.Model.Value))
                        {
                            return Convert.ToDouble(column.Value.ToString(), CultureInfo.InvariantCulture) > Convert.ToDouble(this.Model.Value, CultureInfo.InvariantCulture);
                        }
                        else if (IsDateTime(column.Value) && IsDateTime(this.Model.Value))
                        {
                            var dateTime1 = DateTime.Parse(column.Value.ToString());
                            var dateTime2 = DateTime.Parse(this.Model.Value);
                            return dateTime1.Date > dateTime2.Date;
                        }

                        return false;
                    }

                case DatabaseCompareCondition.GreaterThanOrEqualTo:
                    {
                        if (IsNumeric(column.Value) && IsNumeric(this.Model.Value))
                        {
                            return Convert.ToDouble(column.Value.ToString(), CultureInfo.InvariantCulture) >= Convert.ToDouble(this.Model.Value, CultureInfo.InvariantCulture);
                        }
                        else if (IsDateTime(column.Value) && IsDateTime(this.Model.Value))
                        {
                            var dateTime1 = DateTime.Parse(column.Value.ToString());
                            var dateTime2 = DateTime.Parse(this.Model.Value);
                            return dateTime1.Date >= dateTime2.Date;
                        }

                        return false;
                    }

                default:
                    // Any condition not handled above never matches.
                    return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available for the creation of the criteria.
        /// </summary>
        public override bool AvailableForCreation
        {
            get
            {
                try
                {
                    if (this.ActiveProvider != null)
                    {
                        // int.MinValue is only a probe; the result is discarded and only whether
                        // NotImplementedException escapes matters. Other failures are absorbed
                        // inside GetActiveProfile, which returns null.
                        this.GetActiveProfile(int.MinValue);
                    }
                }
                catch (NotImplementedException)
                {
                    // not implemented in the provider so the criterion is not available
                    return false;
                }
                catch (Exception)
                {
                    // an error occurred so this should be available and the error should be handled in the match
                }

                // With no probe failure, availability reduces to the base rule that a provider is
                // present.
                return base.AvailableForCreation;
            }
        }

        /// <summary>
        /// Gets the active profile.
        /// </summary>
        /// <returns></returns>
        private Profile GetActiveProfile(int listId)
        {
            try
            {
                Logger.Information("GetActiveProfile Started.");

                // Uses the static HttpContext.Current, not the context passed to IsMatch, for the
                // per-request cache.
                var httpContext = HttpContext.Current;
                
                // Provider name and list id are both in the key, so provider "X" with list 5 and
                // list 6 cache separately.
                var key = $"forms_MAI_Integration_CurrentProfile_{this.ActiveProvider.Name}_{listId}";
                
                var activeProfile = httpContext.Items[key] as Profile;
                // A null result is not cached, so a visitor without a profile is looked up again
                // on each call in the same request.
                if (activeProfile == null)
                {
                    activeProfile = this.ActiveProvider.Services.ProfileService.GetCurrentProfileFromSource(listId);
                    if (activeProfile != null)
                    {
                        httpContext.Items[key] = activeProfile;
                    }
                }

                return activeProfile;
            }
            catch (Exception ex) when (!(ex is NotImplementedException))
            {
                // Errors other than NotImplementedException are logged and turned into null;
                // NotImplementedException propagates so AvailableForCreation can detect it.
                Logger.Error("There is an error when trying to get active profile. - ", ex);
                return null;
            }
            finally
            {
                Logger.Information("GetActiveProfile Ended.");
            }
        }

        /// <summary>
        /// Returns a value indicating whether given expression is numeric data type.
        /// </summary>
        /// <param name="expression">Any object</param>
        /// <returns>Returns true when expression is numeric.</returns>
        private static bool IsNumeric(object expression)
        {
            if (expression == null)
            {
                return false;
            }

            double number;

            // The value is formatted with the invariant culture and parsed with NumberStyles.Any,
            // which accepts signs, thousands separators and exponents.
            return double.TryParse(System.Convert.ToString(expression, System.Globalization.CultureInfo.InvariantCulture),
                                   System.Globalization.NumberStyles.Any,
                                   System.Globalization.NumberFormatInfo.InvariantInfo,
                                   out number);
        }

        private static bool IsDateTime(object expression)
        {
            if (expression == null)
            {
                return false;
            }

            DateTime dateTime;

            // The invariant string form is parsed with the current culture's date rules, the same
            // rules DateTime.Parse later uses.
            return DateTime.TryParse(Convert.ToString(expression, System.Globalization.CultureInfo.InvariantCulture), out dateTime);
        }
    }
}
