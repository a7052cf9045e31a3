/*
 * Per-lead outcome of a list operation, with Reasons explaining its Status.
 */
using System.Collections.Generic;

namespace Episerver.Marketing.Connector.Marketo.Services.REST.Responses.Results
{

  public class ListOperationResult
  {
    public string Id { get; set; }
    public string Status { get; set; }
    public List<Reason> Reasons { get; set; }
  }
}
