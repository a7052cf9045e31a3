// The Database criterion's editor: the Database drop-down lists DatabaseController.GetDatabaseRecords,
// the Column drop-down lists GetDatabaseColumnRecords of the chosen database.
(function () {
    var controllerUrl = "/EPiServer/EPiServer.MarketingAutomationIntegration/Database/";

    return {
        createUI: function (namingContainer, container, settings) {
            this.prototype.createUI.apply(this, arguments);
            var database = dijit.byId(namingContainer + "Database");
            var column = dijit.byId(namingContainer + "Column");

            require(["dojo/request/xhr", "dojo/store/Memory"], function (xhr, Memory) {
                function fill(widget, url, value) {
                    xhr(url, { handleAs: "json", preventCache: true }).then(function (result) {
                        widget.set("searchAttr", "Key");
                        widget.set("store", new Memory({ idProperty: "Value", data: result ? result.Options : [] }));
                        widget.set("value", value || "");
                    });
                }
                function columnsUrl(databaseId) {
                    return controllerUrl + "GetDatabaseColumnRecords?databaseId=" + encodeURIComponent(databaseId);
                }

                fill(database, controllerUrl + "GetDatabaseRecords", settings && settings.Database);
                if (settings && settings.Database) {
                    fill(column, columnsUrl(settings.Database), settings.Column);
                }
                database.on("change", function (databaseId) {
                    fill(column, columnsUrl(databaseId));
                });
            });
        }
    };
})();
