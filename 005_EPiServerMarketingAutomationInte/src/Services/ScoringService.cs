using EPiServer.Framework.Localization;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services
{
    /// <summary>
    /// Scoring service
    /// </summary>
    [ServiceConfiguration(typeof (IScoringService))]
    public class ScoringService : ServiceBase, IScoringService
    {
        /// <summary>
        /// Scoring model name
        /// </summary>
        private readonly string ScoringModelName = LocalizationService.Current.GetString("/episerver/marketo/visitorgroups/criteria/scoring/scoringmodelname");
        /// <summary>
        /// Total score key
        /// </summary>
        private const string TotalScoreKey = "TotalScore";
        /// <summary>
        /// Scoring model id
        /// </summary>
        private const int ScoringModelId = 10000;

        /// <summary>
        /// Returns the single scoring model, whose value is available at profile level.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ScoringModel> GetAllScoringModels()
        {
            return new List<ScoringModel>() { new ScoringModel() { Name = this.ScoringModelName, Id = ScoringModelId } };
        }

        /// <summary>
        /// The notion of score component in Marketo profile level is Lead Score field. Marketo doesn't have the notion of scoring extended columns.
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="modelId"></param>
        /// <returns>scoresList</returns>
        public IEnumerable<ScoringModelValues> GetScoringForProfile(Profile profile, int modelId)
        {
            if (profile == null || profile.Columns == null)
            {
                return Enumerable.Empty<ScoringModelValues>();
            }

            object totalScore;
            if (!profile.Columns.TryGetValue("LeadScore", out totalScore))
            {
                return Enumerable.Empty<ScoringModelValues>();
            }

            var scoreComponents = new List<ScoreComponentValue>() 
            {
                new ScoreComponentValue()
                {
                    Key = TotalScoreKey,
                    Value = totalScore.ToString()
                }
            };

            return new List<ScoringModelValues>()
            {
                new ScoringModelValues()
                {
                    Name = ScoringModelName,
                    Id = ScoringModelId,
                    ScoreComponents = scoreComponents
                }

            };
        }

        /// <summary>
        /// Gets the possible score types.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<KeyValuePair<string, string>> GetAllScoringTypes()
        {
            return new List<KeyValuePair<string, string>>() { new KeyValuePair<string, string>(TotalScoreKey, LocalizationService.Current.GetString("/episerver/marketo/visitorgroups/criteria/scoring/scoretype/totalscore")) };
        }

        /// <summary>
        /// Gets the score ranking
        /// </summary>
        /// <param name="scoringModelId"></param>
        /// <returns></returns>
        public IEnumerable<KeyValuePair<string, string>> GetScoringRank(string scoringModelId)
        {
            throw new NotSupportedException();
        }
    }
}
