using System.Collections.Generic;
using System.Linq;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Services
{
    /// <summary>
    /// The Engage scoring models and the recipients' scores; a model's rank is the value of its first score component
    /// </summary>
    public class ScoringService : ServiceBase, IScoringService
    {
        public ScoringService() : base(null) { }

        public IEnumerable<ScoringModel> GetAllScoringModels()
        {
            return GetScoringModels().Select(model => new ScoringModel { Id = model.ID, Name = model.NAME }).ToList();
        }

        /// <summary>
        /// Gets the score component types of all models, by key, with their descriptions
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetAllScoringTypes()
        {
            return GetScoringModels().SelectMany(model => model.ScoreComponents ?? new List<GetScoringModelsResponse.EngageModel.EngageScoreComponent>())
                .GroupBy(component => component.KEY).Select(components => new KeyValuePair<string, string>(components.Key, components.First().DESCRIPTION)).ToList();
        }

        /// <summary>
        /// Gets the recipient's scores in the model, or none without a recipient
        /// </summary>
        public IEnumerable<ScoringModelValues> GetScoringForProfile(Profile profile, int modelId)
        {
            if (profile == null)
            {
                return Enumerable.Empty<ScoringModelValues>();
            }
            var response = CallAPIMethod<GetContactScoresResponse>(new GetContactScoresRequest { RecipientId = profile.Id, ModelId = modelId });
            return (response.Models ?? new List<GetContactScoresResponse.EngageModel>()).Select(model => new ScoringModelValues
            {
                Id = model.ID,
                Name = model.NAME,
                ScoreComponents = (model.ScoreComponents ?? new List<GetContactScoresResponse.EngageModel.EngageScoreComponent>())
                    .Select(component => new ScoreComponentValue { Key = component.KEY, Value = component.VALUE }).ToList(),
                Rank = model.ScoreComponents == null ? null : model.ScoreComponents.Select(component => component.VALUE).FirstOrDefault()
            }).ToList();
        }

        /// <summary>
        /// Gets the ranks of a model: the values of its first score component, or none without a model
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetScoringRank(string scoringModelId)
        {
            var model = GetScoringModels().FirstOrDefault(m => m.ID.ToString() == scoringModelId);
            var component = model == null || model.ScoreComponents == null ? null : model.ScoreComponents.FirstOrDefault();
            return component == null ? Enumerable.Empty<KeyValuePair<string, string>>() : component.Values.Select(value => new KeyValuePair<string, string>(value, value)).ToList();
        }

        private IEnumerable<GetScoringModelsResponse.EngageModel> GetScoringModels()
        {
            return CallAPIMethod<GetScoringModelsResponse>(new GetScoringModelsRequest()).Models ?? new List<GetScoringModelsResponse.EngageModel>();
        }
    }
}
