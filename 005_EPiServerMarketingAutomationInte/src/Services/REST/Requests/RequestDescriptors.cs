/*
 * Describes individual Marketo REST calls as small request objects, each fixing the relative URL,
 * and in some cases the HTTP verb and content type, from its constructor arguments. JSON-bodied
 * requests place their body on a dynamic Params object, as an input member plus optional action or
 * lookupField. Form requests instead add name/value pairs to Params. Paging is layered as a base
 * class that adds nextPageToken and batchSize before the derived constructor adds its own fields.
 * The template-writing requests implement a multipart interface that exposes name, content,
 * description, folder and a boundary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses.Results;
using Newtonsoft.Json;


namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Requests
{
    /// <summary>
    /// Builds a folder-browse query: the root folder dictionary is serialized to JSON as the root
    /// parameter, alongside maxReturn and maxDepth.
    /// </summary>
    public class GetFoldersRequest : RESTAPIJsonRequestBase
    {
        private int _folderId = 0;
        private Dictionary<string, object> _rootFolder;
        /// <summary>
        /// These defaults are used whenever the constructor receives zero or a negative value.
        /// </summary>
        private int _maxReturn = 20;
        private int _maxDepth = 2;

        public GetFoldersRequest(Dictionary<string, object> rootFolder, int maxReturn = 0, int maxDepth = 0)
        {
            // An empty dictionary leaves _rootFolder null, so the root parameter is then
            // serialized from null rather than from the caller's dictionary.
            if (rootFolder.Count > 0)
            {
                _rootFolder = rootFolder;
            }

            // Example: maxReturn 0 and maxDepth 5 give maxReturn=20&maxDepth=5 in the URL.
            if (maxReturn > 0)
            {
                _maxReturn = maxReturn;
            }
            if (maxDepth > 0)
            {
                _maxDepth = maxDepth;
            }
        }

        public override string RequestUrl => $"/rest/asset/v1/folders.json?root={JsonConvert.SerializeObject(_rootFolder)}&maxReturn={_maxReturn}&maxDepth={_maxDepth}";

        public override string Method => "GET";
    }
    public class GetEmailTemplatesRequest : RESTAPIJsonRequestBase
    {
        private int _maxReturn = 20;

        /// <summary>
        /// Only a positive maxReturn replaces the default of 20; the value is sent as the maxreturn
        /// query parameter.
        /// </summary>
        public GetEmailTemplatesRequest(int maxReturn)
        {
            if (maxReturn > 0)
            {
                _maxReturn = maxReturn;
            }
        }

        public override string RequestUrl => $"/rest/asset/v1/emailTemplates.json?maxreturn={_maxReturn}";
        public override string Method => "GET";

    }
    public class GetEmailTemplateContentByIdRequest : RESTAPIJsonRequestBase
    {
        private int _id;

        public GetEmailTemplateContentByIdRequest(int id)
        {
            _id = id;
        }

        public override string RequestUrl => $"/rest/asset/v1/emailTemplate/{_id}/content.json";
        public override string Method => "GET";
    }
    public class GetEmailTemplateByNameRequest : RESTAPIJsonRequestBase
    {
        private string _name;

        public GetEmailTemplateByNameRequest(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The name is percent-escaped, so "Welcome Mail" is sent as name=Welcome%20Mail.
        /// </summary>
        public override string RequestUrl => $"/rest/asset/v1/emailTemplate/byName.json?name={Uri.EscapeDataString(_name)}";
        public override string Method => "GET";
    }

    public class GetEmailTemplateByIdRequest : RESTAPIJsonRequestBase
    {
        private int _id;

        public GetEmailTemplateByIdRequest(int id)
        {
            _id = id;
        }

        public override string RequestUrl => $"/rest/asset/v1/emailTemplate/{_id}.json";
        public override string Method => "GET";
    }
    /// <summary>
    /// Replaces only the template's content: among the multipart members, only Content carries
    /// data, while Name and Description are empty and Folder is null.
    /// </summary>
    public class UpdateEmailTemplateContentByIdRequest : RESTAPIJsonRequestBase, IRESTAPIRequestMultipart
    {
        private int _id;
        private string _content = string.Empty;
        /// <summary>
        /// Formed from the lowercase hex of the current tick count after --mktoBoundary, fixed once
        /// per instance. ContentType and Boundary both read this field, so the header and the body
        /// separators agree.
        /// </summary>
        private string _boundary = $"--mktoBoundary{DateTime.Now.Ticks.ToString("x")}";

        public UpdateEmailTemplateContentByIdRequest(int id, string content)
        {
            // A non-positive id leaves _id at 0, which then appears in the URL as
            // emailTemplate/0/content.json.
            if (id > 0)
            {
                _id = id;
            }

            // Null, empty or whitespace-only content is not kept; Content then returns an empty
            // string.
            if (!string.IsNullOrWhiteSpace(content))
            {
                _content = content;
            }
        }

        public override string RequestUrl => $"/rest/asset/v1/emailTemplate/{_id}/content.json";
        public override string ContentType => "multipart/form-data; boundary=" + _boundary;
        public string Name => string.Empty;
        public string Content => _content;
        public string Description => string.Empty;
        public Dictionary<string, object> Folder => null;
        public string Boundary => _boundary;
    }
    /// <summary>
    /// Uses the form base with no parameters and no verb override; only the URL path identifies the
    /// template.
    /// </summary>
    public class DeleteEmailTemplateByIdRequest : RESTAPIFormRequestBase
    {
        private int _id;

        public DeleteEmailTemplateByIdRequest(int id)
        {
            if (id > 0)
            {
                _id = id;
            }
        }

        public override string RequestUrl => $"/rest/asset/v1/emailTemplate/{_id}/delete.json";
    }
    /// <summary>
    /// Updates metadata only. Content stays empty and Folder stays null, while Name and Description
    /// carry the new values, each empty when its argument was blank.
    /// </summary>
    public class UpdateEmailTemplateRequest : RESTAPIJsonRequestBase, IRESTAPIRequestMultipart
    {
        private int _id;
        private string _name = string.Empty;
        private string _description = string.Empty;
        private string _boundary = $"--mktoBoundary{DateTime.Now.Ticks.ToString("x")}";

        public UpdateEmailTemplateRequest(int id, string name = "", string description = "")
        {
            if (id > 0)
            {
                _id = id;
            }

            if (!string.IsNullOrWhiteSpace(name))
            {
                _name = name;
            }

            if (!string.IsNullOrWhiteSpace(description))
            {
                _description = description;
            }
        }

        public override string RequestUrl => $"/rest/asset/v1/emailTemplate/{_id}.json";
        public override string ContentType => "multipart/form-data; boundary=" + _boundary;
        public string Name => _name;
        public string Content => "";
        public string Description => _description;
        public Dictionary<string, object> Folder => null;
        public string Boundary => _boundary;
    }
    /// <summary>
    /// Creates a template from name, content, description and folder, all passed through the
    /// multipart members. It is the only multipart request in this file whose Folder can be
    /// non-null.
    /// </summary>
    public class CreateEmailTemplateRequest : RESTAPIJsonRequestBase, IRESTAPIRequestMultipart
    {
        private Dictionary<string, object> _folder;
        private string _name = string.Empty;
        private string _content = string.Empty;
        private string _description = string.Empty;
        private string _boundary = $"--mktoBoundary{DateTime.Now.Ticks.ToString("x")}";

        public CreateEmailTemplateRequest(string name, string content, Dictionary<string, object> folder, string description = "")
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                _name = name;
            }

            if (!string.IsNullOrWhiteSpace(content))
            {
                _content = content;
            }

            // An empty folder dictionary leaves _folder null, so Folder then reports null, as in
            // the update requests.
            if (folder.Count > 0)
            {
                _folder = folder;
            }

            if (!string.IsNullOrWhiteSpace(description))
            {
                _description = description;
            }
        }

        public override string RequestUrl => $"/rest/asset/v1/emailTemplates.json";
        public override string ContentType => "multipart/form-data; boundary=" + _boundary;
        public string Name => _name;
        public string Content => _content;
        public string Description => _description;
        public Dictionary<string, object> Folder => _folder;
        public string Boundary => _boundary;
    }

    public class GetFolderByNameRequest : RESTAPIJsonRequestBase
    {
        private string _foldername = string.Empty;

        /// <summary>
        /// A null or whitespace folder name is not kept, and the query is then built from an empty
        /// string.
        /// </summary>
        public GetFolderByNameRequest(string folderName)
        {
            if (!string.IsNullOrWhiteSpace(folderName))
            {
                _foldername = folderName;
            }
        }

        public override string RequestUrl => $"/rest/asset/v1/folder/byName.json?name={Uri.EscapeDataString(_foldername)}";
        public override string Method => "GET";
    }

    /// <summary>
    /// Reads the leads of one list page by page. The base constructor has already added
    /// nextPageToken and batchSize before _method and fields are added here.
    /// </summary>
    public class GetMultipleLeadsByListIdRequest : PaginationRequestBase
    {
        private int _listId;

        public GetMultipleLeadsByListIdRequest(int listId, IEnumerable<string> fields = null, string nextPageToken = null, int batchSize = 0) : base(nextPageToken, batchSize)
        {
            _listId = listId;

            // The form requests in this file mark a read by sending _method=GET as a form field
            // next to their other parameters.
            Params.Add("_method", "GET");
            // fields is enumerated once to count it and again to join it. For example,
            // ["email","firstName"] becomes fields=email,firstName, while a null or empty sequence
            // adds no fields entry.
            if (fields != null && fields.Count() > 0)
            {
                Params.Add("fields", string.Join(",", fields));
            }
        }

        public override string RequestUrl => $"/rest/v1/list/{_listId}/leads.json";
    }

    /// <summary>
    /// Adds the paging parameters shared by list-style form requests. Because base constructors run
    /// first, these entries come before any the derived class adds.
    /// </summary>
    public abstract class PaginationRequestBase : RESTAPIFormRequestBase
    {
        public PaginationRequestBase(string nextPageToken, int batchSize)
        {
            // A null, empty or whitespace token adds nothing, and a batchSize of 0 or less adds
            // nothing, so each parameter is present only when usable.
            if (!string.IsNullOrWhiteSpace(nextPageToken))
            {
                Params.Add("nextPageToken", nextPageToken);
            }

            if (batchSize > 0)
            {
                Params.Add("batchSize", batchSize.ToString());
            }
        }
    }

    /// <summary>
    /// Deletes leads by id. Each long becomes an object {id: "123"} holding the id as a string. The
    /// Select is deferred, so leadIds is read when input is enumerated, not in this constructor.
    /// </summary>
    public class RemoveLeadsRequest : RESTAPIJsonRequestBase
    {
        public RemoveLeadsRequest(IEnumerable<long> leadIds)
        {
            Params.input = leadIds.Select(id => new { id = id.ToString() });
        }

        public override string RequestUrl => $"/rest/v1/leads.json";
        /// <summary>
        /// DELETE is set explicitly here, whereas AddLeadsToListRequest leaves the verb to the base
        /// class.
        /// </summary>
        public override string Method => "DELETE";
    }

    /// <summary>
    /// Adds leads to list _listId, using the same {id: "..."} input shape as RemoveLeadsRequest.
    /// </summary>
    public class AddLeadsToListRequest : RESTAPIJsonRequestBase
    {
        private int _listId;

        public AddLeadsToListRequest(int listId, IEnumerable<long> leadIds)
        {
            _listId = listId;
            Params.input = leadIds.Select(id => new { id = id.ToString() });
        }

        public override string RequestUrl => $"/rest/v1/lists/{_listId}/leads.json";
    }

    public class CampaignRequest : RESTAPIJsonRequestBase
    {
        private int _campaignId;

        /// <summary>
        /// Triggers campaign _campaignId for the given leads. Input is an ExpandoObject, so the
        /// tokens member exists only when tokens were supplied.
        /// </summary>
        public CampaignRequest(int campaignId, IEnumerable<int> leadIds, List<KeyValuePair<string, string>> tokens = null)
        {
            _campaignId = campaignId;
            dynamic campaignRequest = new System.Dynamic.ExpandoObject();
            campaignRequest.leads = leadIds.Select(id => new { id = id.ToString() });

            if (tokens != null)
            {
                // Each pair becomes an object; for example, ("a", "1") becomes {name: "a", value:
                // "1"}.
                campaignRequest.tokens = tokens.Select(item => new { name = item.Key, value = item.Value });
            }
            Params.input = campaignRequest;
        }

        public override string RequestUrl => $"/rest/v1/campaigns/{_campaignId}/trigger.json";
    }

    public class CreateOrUpdateLeadRequest : RESTAPIJsonRequestBase
    {
        /// <summary>
        /// Upserts one lead. Action and lookupField are set on Params only when non-blank, and the
        /// attribute dictionary is wrapped in a one-element input array.
        /// </summary>
        public CreateOrUpdateLeadRequest(Dictionary<string, string> leadAttributes, string lookupField = "", string action = "")
        {
            if (!string.IsNullOrWhiteSpace(action))
            {
                Params.action = action;
            }

            if (!string.IsNullOrWhiteSpace(lookupField))
            {
                Params.lookupField = lookupField;
            }
            Params.input = new[] { leadAttributes };
        }

        public override string RequestUrl => $"/rest/v1/leads.json";
    }
    /// <summary>
    /// Requests the lead field descriptions, sending no parameters beyond the _method field.
    /// </summary>
    public class DescribeRequest : RESTAPIFormRequestBase
    {
        public DescribeRequest()
        {
            Params.Add("_method", "GET");
        }

        public override string RequestUrl => $"/rest/v1/leads/describe.json";
    }

    public class GetCampaignByIdRequest : RESTAPIFormRequestBase
    {
        public GetCampaignByIdRequest(IEnumerable<int> campaignIdCollection = null)
        {
            Params.Add("_method", "GET");

            // Adds one id entry per element, so ids 5 and 7 produce two id fields; a null
            // collection adds none.
            if (campaignIdCollection != null)
            {
                foreach (var id in campaignIdCollection)
                {
                    Params.Add("id", id.ToString());
                }
            }
        }

        public override string RequestUrl => $"/rest/v1/campaigns.json";
    }

    public class GetCampaignsRequest : PaginationRequestBase
    {
        /// <summary>
        /// Each non-null filter collection adds one entry per element under its own key (id, name,
        /// programName, workspaceName), after the paging fields from the base. Null collections add
        /// nothing.
        /// </summary>
        public GetCampaignsRequest(IEnumerable<int> campaignIdCollection = null, IEnumerable<string> campaignNameCollection = null, IEnumerable<string> programNameCollection = null, IEnumerable<string> workspaceNameCollection = null, string nextPageToken = null, int batchSize = 0) : base(nextPageToken, batchSize)
        {
            Params.Add("_method", "GET");

            if (campaignIdCollection != null)
            {
                foreach (var id in campaignIdCollection)
                {
                    Params.Add("id", id.ToString());
                }
            }

            if (campaignNameCollection != null)
            {
                foreach (var name in campaignNameCollection)
                {
                    Params.Add("name", name);
                }
            }

            if (programNameCollection != null)
            {
                foreach (var name in programNameCollection)
                {
                    Params.Add("programName", name);
                }
            }

            if (workspaceNameCollection != null)
            {
                foreach (var name in workspaceNameCollection)
                {
                    Params.Add("workspaceName", name);
                }
            }
        }

        public override string RequestUrl => $"/rest/v1/campaigns.json";
    }

    public class GetLeadByIdRequest : RESTAPIFormRequestBase
    {
        private long _leadId;

        /// <summary>
        /// Fetches a single lead, whose id goes into the URL path rather than into Params.
        /// </summary>
        public GetLeadByIdRequest(long leadId)
        {
            _leadId = leadId;
            Params.Add("_method", "GET");
        }

        public override string RequestUrl => $"/rest/v1/lead/{_leadId}.json";
    }

    public class GetMultipleLeadsByFilterTypeRequest : PaginationRequestBase
    {
        public GetMultipleLeadsByFilterTypeRequest(string filterType, IEnumerable<string> filterValues, IEnumerable<string> fields = null, string nextPageToken = null, int batchSize = 0) : base(nextPageToken, batchSize)
        {
            Params.Add("_method", "GET");
            Params.Add("filterType", filterType);
            // All filter values are joined into one comma-separated field, so ["10","11"] is sent
            // as filterValues=10,11.
            Params.Add("filterValues", string.Join(",", filterValues));

            if (fields != null && fields.Count() > 0)
            {
                Params.Add("fields", string.Join(",", fields));
            }
        }

        public override string RequestUrl => $"/rest/v1/leads.json";
    }

    public class GetListByIdRequest : RESTAPIFormRequestBase
    {
        private int _listId;

        /// <summary>
        /// Fetches one list, with its id placed in the URL path.
        /// </summary>
        public GetListByIdRequest(int listId)
        {
            _listId = listId;
            Params.Add("_method", "GET");
        }

        public override string RequestUrl => $"/rest/v1/lists/{_listId}.json";
    }
}
