using System.Collections.Generic;
using EPiServer.MarketingAutomationIntegration.Domain;

namespace EPiServer.MarketingAutomationIntegration.Services 
{
    public interface IScoringService
    {
        /// <summary>
        /// Retrieves all scoring models.
        /// </summary>
        /// <returns>Scoring model list</returns>
        IEnumerable<ScoringModel> GetAllScoringModels();

        /// <summary>
        /// Retrieves all scoring types.
        /// </summary>
        /// <returns>Automation Score Types</returns>
        IEnumerable<KeyValuePair<string, string>> GetAllScoringTypes();

        IEnumerable<ScoringModelValues> GetScoringForProfile(Profile profile, int modelId);

        /// <summary>
        /// Get the rank based on score range
        /// </summary>
        /// <param name="scoringModelId"></param>
        /// <returns></returns>
        IEnumerable<KeyValuePair<string, string>> GetScoringRank(string scoringModelId);
    }
}
