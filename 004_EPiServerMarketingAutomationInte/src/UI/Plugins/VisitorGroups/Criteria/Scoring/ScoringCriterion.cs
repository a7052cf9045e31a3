/*
 * Visitor group criterion that matches when the current visitor's score from the active provider
 * compares to a configured number under a chosen condition. IsMatch reads the model id and score
 * type from the model and fetches the current profile. It then gets that profile's scoring for the
 * model, takes the component whose key equals the score type and parses it as an integer. Any
 * missing piece or exception yields false instead of an error. AvailableForCreation probes the
 * scoring service to hide the criterion when the provider lacks scoring.
 */
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.Personalization.VisitorGroups;
using System;
using System.Linq;
using System.Security.Principal;
using System.Web;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Scoring
{
    /// <summary>
    /// Criterion for scoring
    /// </summary>
    [VisitorGroupCriterion(LanguagePath = "/episerver/mai/visitorgroups/criteria/scoring")]
    public class ScoringCriterion : MAICriterionBase<ScoringModel>
    {
        private static readonly ILogger _logger = LogManager.GetLogger();

        public override bool IsMatch(IPrincipal principal, HttpContextBase httpContext)
        {
            var isMatch = false;
            try
            {
                // ActiveProvider comes from the base class; without it or without a model nothing
                // is evaluated and the result is false.
                if (Model != null && ActiveProvider != null)
                {
                    //Get selected scoring model id
                    var vgSelectedModelID = string.IsNullOrWhiteSpace(Model.Model) ? 0 : int.Parse(Model.Model);
                    //Get selected score type
                    var vgSelectedScoreType = Model.ScoreModelType;

                    // An empty Model gives 0 and counts as no selection. Non-numeric text makes
                    // int.Parse throw, and the catch below logs it.
                    if (vgSelectedModelID > 0)
                    {
                        var contact = ActiveProvider.Services.ProfileService.GetCurrentProfile();
                        if (contact != null)
                        {
                            //Get scoring for contact
                            var scoringModels = ActiveProvider.Services.ScoringService.GetScoringForProfile(contact, vgSelectedModelID);
                            // The service may return several models, so the requested id is
                            // matched again here.
                            var scoring = scoringModels.FirstOrDefault(s => s.Id == vgSelectedModelID);
                            if (scoring != null && scoring.ScoreComponents != null)
                            {
                                //Get Scorecomponent values for the score type
                                var scorecomponent = scoring.ScoreComponents.FirstOrDefault(sc => sc.Key.Equals(vgSelectedScoreType.ToString(), StringComparison.OrdinalIgnoreCase));
                                // Keys are compared to the score type ignoring case, so a
                                // component keyed "total" matches a score type of "Total".
                                if (scorecomponent != null)
                                {
                                    int score;
                                    // A value that is not an integer leaves isMatch false and is
                                    // not logged.
                                    if (int.TryParse(scorecomponent.Value, out score))
                                    {
                                        // Example: a score of 40 against a Score of 50 matches
                                        // Less and LessOrEqual, and fails Equal, More and
                                        // MoreOrEqual.
                                        switch (Model.Condition)
                                        {
                                            case CompareCondition.Equal:
                                                isMatch = score == Model.Score;
                                                break;
                                            case CompareCondition.Less:
                                                isMatch = score < Model.Score;
                                                break;
                                            case CompareCondition.LessOrEqual:
                                                isMatch = score <= Model.Score;
                                                break;
                                            case CompareCondition.More:
                                                isMatch = score > Model.Score;
                                                break;
                                            case CompareCondition.MoreOrEqual:
                                                isMatch = score >= Model.Score;
                                                break;
                                            // Any other CompareCondition value never matches.
                                            default:
                                                isMatch = false;
                                                break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                _logger.Debug("The scoring model {0} is null or its score components are null.", vgSelectedModelID);
                            }
                        }
                        else
                        {
                            _logger.Debug("There are no profiles found.");
                        }
                    }
                    else
                    {
                        // Reached when the parsed model id is zero or negative.
                        _logger.Debug("The score model type {0} not found.", vgSelectedModelID);
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse errors and provider failures stop here and do not propagate out of
                // IsMatch, so the criterion just does not match.
                _logger.Error("Error while determining criteria match - ", ex);
            }
            return isMatch;
        }

        public override bool AvailableForCreation
        {
            get
            {
                try
                {
                    // Probe call with a null profile and int.MinValue; only the type of any
                    // exception matters, and the result is ignored.
                    ActiveProvider.Services.ScoringService.GetScoringForProfile(null, int.MinValue);
                }
                catch (Exception ex) when (ex is NotImplementedException || ex is NotSupportedException)
                {
                    // If scoring is not implemented by provider then don't show the criteria.
                    return false;
                }
                catch (Exception)
                {
                }
                // Any other exception, including one from a null ActiveProvider, is swallowed, and
                // the base class decides.
                return base.AvailableForCreation;
            }
        }


    }
}
