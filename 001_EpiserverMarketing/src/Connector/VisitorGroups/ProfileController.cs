/*
 * Admin-only endpoints that return select-list data for the connector's visitor-group settings.
 * One lists a connector's data sources and the other lists a data source's fields. Both rely on
 * IVGRepository and return null when the repository yields nothing.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.VisitorGroups.Internal;
using EPiServer.Shell.Web.Mvc;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Episerver.Marketing.Connector.VisitorGroups
{
    [Authorize(Policy = "episerver:cmsadmin")]
    [ExcludeFromCodeCoverage]
    public class ProfileController : Controller
    {
        private readonly IVGRepository _vgRepo;

        public ProfileController(IVGRepository vgRepo)
        {
            _vgRepo = vgRepo;
        }

        /// <summary>
        /// Returns a list of the databases that the user has specified in Global Settings.
        /// </summary>
        /// <returns>The list of databases.</returns>
        [HttpGet]
        public JsonDataResult GetDatabaseRecords([FromQuery] string connectorId)
        {
            JsonDataResult result = null;
            // An unknown connector id leaves the result null.
            var connector = _vgRepo.GetConnectorFromId(connectorId);
            if (connector != null)
            {
                var databases = _vgRepo.GetDataSources(connector);
                if (databases != null)
                {
                    // Items are sorted by name. The text shows name and id while the value is the
                    // id alone, so a source named Leads with id 7 becomes "Leads (7)" with value
                    // "7".
                    result = new JsonDataResult(databases.OrderBy(d => d.Name)
                        .Select(d => new SelectListItem($"{d.Name} ({d.Id.ToString()})", d.Id.ToString())));
                }
            }

            return result;
        }
        

        /// <summary>
        /// Returns a list of the columns (fields) that the user has specified in global settings.
        /// </summary>
        /// <returns>The list of columns.</returns>
        [HttpGet]
        public JsonDataResult GetDatabaseColumnRecords([FromQuery] string connectorId, [FromQuery] string databaseId)
        {
            JsonDataResult result = null;
            var fields = _vgRepo.GetConnectorFields(connectorId, databaseId);
            if (fields != null)
            {
                var columnData = new List<SelectListItem>();

                foreach (Field field in fields)
                {
                    // Fields are deduplicated by Name, and the first occurrence decides the
                    // display text. A blank DisplayName falls back to Name.
                    if (!columnData.Any(x => x.Value.Equals(field.Name)))
                    {
                        columnData.Add(
                            new SelectListItem(
                                string.IsNullOrWhiteSpace(field.DisplayName) ? field.Name : field.DisplayName,
                                field.Name));
                    }
                }

                // Sorting happens before the insert, so the "Any" entry with value "*" always
                // stays first.
                columnData = columnData.OrderBy(pair => pair.Text).ToList();
                columnData.Insert(0, new SelectListItem("Any", "*"));
                result = new JsonDataResult(columnData);
            }

            return result;
        }
    }
}
