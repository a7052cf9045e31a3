namespace Episerver.Marketing.Connector.Marketo.Services.REST
{
    /// <summary>
    /// Enum details
    ///     createOrUpdate    Create the lead if they don’t exist, or update them if they do. (default)
    ///     createOnly        Only creates new leads. Leaves existing leads as they were.
    ///     updateOnly        Only updates existing leads. Leads that don’t already exist are skipped and a reason of item not found on the Lead is returned
    ///     createDuplicate   If the Lead already exists, create a new Lead with the same values (only applicable where the value of lookupFieldis email)
    /// </summary>
    public enum LeadAction
    {
        createOrUpdate,
        createOnly,
        updateOnly,
        createDuplicate
    }
}
