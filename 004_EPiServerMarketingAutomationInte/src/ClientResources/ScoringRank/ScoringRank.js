// The Scoring Rank criterion's editor: the Model drop-down lists ScoringRankController.GetScoringModels,
// the Rank drop-down lists the ranks of the chosen model (GetScoringModels with its id).
(function () {
    var controllerUrl = "/EPiServer/EPiServer.MarketingAutomationIntegration/ScoringRank/GetScoringModels";

    return {
        createUI: function (namingContainer, container, settings) {
            this.prototype.createUI.apply(this, arguments);
            var model = dijit.byId(namingContainer + "Model");
            var rank = dijit.byId(namingContainer + "Rank");

            require(["dojo/request/xhr", "dojo/store/Memory"], function (xhr, Memory) {
                function fill(widget, modelId, value) {
                    var url = controllerUrl + (modelId ? "?scoringModelId=" + encodeURIComponent(modelId) : "");
                    xhr(url, { handleAs: "json", preventCache: true }).then(function (result) {
                        widget.set("searchAttr", "Key");
                        widget.set("store", new Memory({ idProperty: "Value", data: result ? result.Options : [] }));
                        widget.set("value", value || "");
                    });
                }

                fill(model, null, settings && settings.Model);
                if (settings && settings.Model) {
                    fill(rank, settings.Model, settings.Rank);
                }
                model.on("change", function (modelId) {
                    fill(rank, modelId);
                });
            });
        }
    };
})();
