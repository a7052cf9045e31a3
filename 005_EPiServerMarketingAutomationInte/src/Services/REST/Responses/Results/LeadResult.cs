/*
 * Holds one lead record: a numeric id, email, first and last names, status, DateTime timestamps,
 * and a list of Reason entries, the same Reason type used by list operation results.
 */
using System;
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses.Results
{
    public class LeadResult
    {
        public int Id { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime UpdatedAt { get; set; }
        public DateTime CreatedAt { get; set; }
        public string Status { get; set; }
        public List<Reason> Reasons { get; set; }
    }
}
