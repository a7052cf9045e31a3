using System;
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Domain;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Domain
{
    /// <summary>
    /// An Engage automation program
    /// </summary>
    public class Program : IProgram
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Notes { get; set; }

        public ProgramState State { get; set; }

        public int ListId { get; set; }
    }

    /// <summary>
    /// A contact's participation in an Engage program
    /// </summary>
    public class InProgram : IInProgram
    {
        public int ProgramId { get; set; }

        public DateTime EnteredDate { get; set; }

        public DateTime? ExitedDate { get; set; }
    }
}
