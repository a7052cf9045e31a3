/*
 * Lists Marketo programs by active or inactive status through the SOAP service; creating programs,
 * listing all programs and looking up programs by profile throw NotSupportedException.
 * GetProgramsByStatus fetches the Program objects, reads each one's Status and Name attributes
 * ignoring case, and maps each kept object to a Program holding its id and name.
 */
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Marketo.Domain;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services
{
    [ServiceConfiguration(typeof (IProgramService))]
    public class ProgramService : ServiceBase, IProgramService
    {
        #region public methods
        public void CreateProgram(IProgram newProgram)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<IProgram> GetAllPrograms()
        {
            throw new NotSupportedException();
        }

        public IEnumerable<IProgram> GetProgramsByStatus(ProgramStatus status)
        {
            var programs = new List<IProgram>();

            // A null response or null result gives an empty list rather than null.
            var rtn = SOAPService.GetMObjects("Program", 0, false, null, null, null);
            if (rtn != null && rtn.result != null)
            {
                foreach (var p in rtn.result.mObjectList)
                {
                    var statusAttr = p.attribList.Where(f => f.name.Equals("Status", StringComparison.InvariantCultureIgnoreCase))
                                                 .FirstOrDefault();
                    // A program is kept only when its status being "off" agrees with a request for
                    // Inactive. Asking for Inactive keeps Status "Off"; asking for any other
                    // status keeps everything else, so Status "Off" with Active is skipped. A
                    // program with no Status attribute is always kept.
                    if (statusAttr != null && string.Equals(statusAttr.value, "off", StringComparison.InvariantCultureIgnoreCase) != (status == ProgramStatus.Inactive))
                    {
                        continue;
                    }

                    var program = new EPiServer.MarketingAutomationIntegration.Marketo.Domain.Program();

                    program.Id = p.id;

                    var nameAttr = p.attribList.Where(f => f.name.Equals("Name", StringComparison.InvariantCultureIgnoreCase))
                                               .FirstOrDefault();
                    if (nameAttr != null)
                    {
                        program.Name = nameAttr.value;
                    }

                    programs.Add(program);
                }
            }

            return programs;
        }

        public IEnumerable<IInProgram> GetProgramsByProfileAndStatus(Profile profile, ProgramStatus status)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
