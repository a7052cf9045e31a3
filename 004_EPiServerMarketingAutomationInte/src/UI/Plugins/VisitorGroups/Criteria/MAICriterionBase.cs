using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.Personalization.VisitorGroups;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria
{
    /// <summary>
    /// A base class with utility methods for criteria that use Marketing Automation visitor group model.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class MAICriterionBase<T> : CriterionBase<T>, ICriterionAvailability where T : class, ICriterionModel, new()
    {
        /// <summary>
        /// Gets the active provider.
        /// </summary>
        /// <value>
        /// The active provider.
        /// </value>
        protected virtual IProvider ActiveProvider
        {
            get
            {
                if (WorkingContext.Current == null)
                {
                    return null;
                }

                return WorkingContext.Current.ActiveProvider;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available for the creation of the criteria.
        /// </summary>
        public virtual bool AvailableForCreation
        {
            get
            {
                return ActiveProvider != null;
            }
        }
    }
}
