using System;
using System.Linq;
using System.Security.Principal;
using System.Web;

using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.Personalization.VisitorGroups;

namespace EPiServer.MarketingAutomationIntegration.UI.Plugins.VisitorGroups.Criteria.Program
{
    /// <summary>
    /// Program criterion for visitor groups.
    /// </summary>
    [VisitorGroupCriterion(LanguagePath = "/episerver/mai/visitorgroups/criteria/program")]
    public class ProgramCriterion : MAICriterionBase<ProgramModel>
    {
        /// <summary>
        /// Determines whether the visitor group criterion matches the principal and the http context.
        /// </summary>
        /// <param name="principal">The current principal.</param>
        /// <param name="httpContext">The current http context.</param>
        /// <returns></returns>
        public override bool IsMatch(IPrincipal principal, HttpContextBase httpContext)
        {
            var success = false;
            int programId = 0;

            if (this.ActiveProvider == null)
            {
                return success;
            }
            
            int.TryParse(Model.Program, out programId);
            if (programId > 0)
            {
                var program = this.ActiveProvider.Services.ProgramService.GetProgramsByStatus(ProgramStatus.Active).Where(p => p.Id == programId).FirstOrDefault();
                if (program == null)
                {
                    return success;
                }

                Profile currentProfile = this.ActiveProvider.Services.ProfileService.GetCurrentProfileFromSource(program.ListId);
                if (currentProfile != null)
                {
                    try
                    {
                        if (this.ActiveProvider.Services.ProgramService.GetProgramsByProfileAndStatus(currentProfile, ProgramStatus.Active).Any(i => i.ProgramId == program.Id))
                        {
                            success = true;
                        }
                    }
                    catch (Exception ex) when (ex is NotImplementedException || ex is NotSupportedException)
                    {
                        //GetProgramsByProfileAndStatus is an optional service, not all providers will implement it.
                        return success;
                    }
                }
            }

            return success;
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
                    this.ActiveProvider.Services.ProgramService.GetProgramsByProfileAndStatus(null, ProgramStatus.Active);
                }
                catch (Exception ex) when (ex is NotImplementedException || ex is NotSupportedException)
                {
                    // not implimented in the provider so the criterion is not available
                    return false;
                }
                catch (Exception)
                {
                    // an error occurred so this should be available and the error should be handled in the match
                }

                return base.AvailableForCreation;
            }
        }
    }
}
