namespace EPiServer.MarketingAutomationIntegration
{
    public static class Constants
    {
        public const string FormFolderNamePrefix = "MA DB:";
        public const string FormMAListPrefix = "http://www.episerver.com?MAList=";

        public const string MAIPageTypeTabs = "Connect for Marketing Automation";

        public const string GlobalSettingsStoreName = "Marketing_Automation_Global_Settings";

        #region CacheKeys

        // forms_[Provider Type]_[DataFetched]_[ID]
        public const string CacheKeyDatabasesPrefix = "forms_MAI_Integration_Databases_{0}"; // arg: provider type;
        public const string CacheKeyContactListsPrefix = "forms_MAI_Integration_ContactLists_{0}"; // arg: provider type;
        /// <summary>
        /// Fill with string.Format. Provider "X" and database 5 give
        /// "forms_MAI_Integration_DataColumns_X_5".
        /// </summary>
        public const string CacheKeyDataColumnsPrefix = "forms_MAI_Integration_DataColumns_{0}_{1}"; // arg: provider type, database id
        public const string CacheKeyFormMappingDatasourcesPrefix = "forms_MAI_Mapping_Datasources_{0}"; // arg: provider type
        public const string CacheKeyFormMappingColumnsPrefix = "forms_MAI_Mapping_Columns_{0}_{1}";  // arg: provider type and database id

        #endregion

        #region Request storage variables

        /// <summary>
        /// Also a format string, with the same arguments as the column keys.
        /// </summary>
        public const string RequestVariableCurrentProfilePrefix = "forms_MAI_Integration_CurrentProfile_{0}_{1}"; // arg: provider type and database id, no dashboard

        #endregion
    }
}
