namespace Episerver.Marketing.Connector.Framework.Data
{
    /// <summary>
    /// Definition of the data source which sends data only
    /// </summary>
    public class SubmitOnlyDataSource : ConnectorDataSource
    {

    }
}
