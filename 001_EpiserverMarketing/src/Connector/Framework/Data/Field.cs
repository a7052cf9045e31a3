namespace Episerver.Marketing.Connector.Framework.Data
{
    public class Field
    {
        /// <summary>
        /// Unique Id of the data souce
        /// </summary>
        public long Id { set; get; }

        /// <summary>
        /// Field Name of the data source field
        /// </summary>
        public string Name { set; get; }

        public string DisplayName { set; get; }

        public bool IsReadOnly { set; get; }
    }
}
