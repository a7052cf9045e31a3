// The Marketing Automation criterion's editor: the DataSource drop-down lists ProfileController.GetDatabaseRecords of the
// chosen connector, the Field drop-down lists GetDatabaseColumnRecords of the chosen data source.
(function () {
    var controllerUrl = "/EPiServer/Episerver.Marketing.Connector/Profile/";

    return {
        createUI: function (namingContainer, container, settings) {
            this.prototype.createUI.apply(this, arguments);
            var connector = dijit.byId(namingContainer + "ConnectorId");
            var dataSource = dijit.byId(namingContainer + "DataSource");
            var field = dijit.byId(namingContainer + "Field");
            settings = settings || {};

            require(["dojo/request/xhr", "dojo/store/Memory"], function (xhr, Memory) {
                function fill(widget, url, value) {
                    xhr(url, { handleAs: "json", preventCache: true }).then(function (result) {
                        widget.set("searchAttr", "text");
                        widget.set("store", new Memory({ idProperty: "value", data: result || [] }));
                        widget.set("value", value || "");
                    });
                }
                function fillDataSources(connectorId) {
                    fill(dataSource, controllerUrl + "GetDatabaseRecords?connectorId=" + encodeURIComponent(connectorId),
                        connectorId === settings.ConnectorId ? settings.DataSource : "");
                }
                function fillFields(databaseId) {
                    fill(field, controllerUrl + "GetDatabaseColumnRecords?connectorId=" + encodeURIComponent(connector.get("value") || settings.ConnectorId) +
                        "&databaseId=" + encodeURIComponent(databaseId), databaseId === settings.DataSource ? settings.Field : "");
                }

                if (settings.ConnectorId) {
                    fillDataSources(settings.ConnectorId);
                    if (settings.DataSource) {
                        fillFields(settings.DataSource);
                    }
                }
                connector.on("change", fillDataSources);
                dataSource.on("change", fillFields);
            });
        }
    };
})();
