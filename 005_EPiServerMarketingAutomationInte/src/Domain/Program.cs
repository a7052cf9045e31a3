/*
 * Plain data holder for a program, with its id, name, notes, state and the id of its linked list,
 * exposed through IProgram.
 */
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Domain;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Domain
{
    public class Program : IProgram
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Notes { get; set; }

        public ProgramState State { get; set; }

        public int ListId { get; set; }
    }
}
