/*
 * One lead record returned by lead reads and writes. Status and Reasons report the outcome for
 * that lead, and Fields holds other attributes keyed by string.
 */
using System;
using System.Collections.Generic;

namespace Episerver.Marketing.Connector.Marketo.Services.REST.Responses.Results
{
  public class LeadResult
  {
    public long Id { get; set; }
    public string Email { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public DateTime UpdatedAt { get; set; }
    public DateTime CreatedAt { get; set; }
    public string Status { get; set; }
    public System.Collections.Generic.List<Reason> Reasons { get; set; }
    public System.Collections.Generic.Dictionary<string, string> Fields { get; set; }
  }
}
