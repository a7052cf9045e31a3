// Stand-in for the Marketo REST API (identity/oauth/token, /rest/v1 leads/lists/campaigns, /rest/asset/v1 email
// templates and folders), written for this project's tests and sites. Answers only the calls 005's RESTService and
// 002's IMarketoService make, in Marketo's JSON shapes: {requestId, success, result[], errors[{code,message}],
// warnings[], moreResult, nextPageToken}. Tokens: "Authorization: Bearer".
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MarketingServices
{
    public class MarketoRest
    {
        private readonly MarketoState _s;
        private readonly ServiceOptions _o;
        private readonly TokenStore _tokens;
        private static readonly string[] DefaultLeadFields = { "id", "email", "firstName", "lastName", "updatedAt", "createdAt" };
        private const int MaxBatch = 300;

        public MarketoRest(MarketoState state, ServiceOptions options, TokenStore tokens)
        {
            _s = state; _o = options; _tokens = tokens;
        }

        // ---------- identity ----------

        public Resp Token(Req req)
        {
            var p = req.Params;
            if (p["grant_type"] != "client_credentials")
                return Resp.Json(Err("invalid_request", "Missing or unsupported grant_type"), 400);
            if (p["client_id"] != _o.MarketoClientId)
                return Resp.Json(Err("unauthorized", "No client with requested id: " + p["client_id"]), 401);
            if (p["client_secret"] != _o.MarketoClientSecret)
                return Resp.Json(Err("unauthorized", "Bad client credentials"), 401);
            var token = _tokens.Issue("mkto-", _o.TokenSeconds);
            return Resp.Json(new JObject
            {
                ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = _o.TokenSeconds, ["scope"] = "api.user@example.com"
            }.ToString(Formatting.None));
        }

        private static string Err(string error, string description) =>
            new JObject { ["error"] = error, ["error_description"] = description }.ToString(Formatting.None);

        // ---------- dispatch ----------

        public Resp Handle(Req req, string path)
        {
            var auth = req.Headers["Authorization"];
            var token = auth != null && auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? auth.Substring(7).Trim() : null;
            // Only the token is checked before a call runs, so no call is ever refused for rate or
            // daily quota here. Marketo answers with error 606 or 607 once its limits are passed.
            switch (_tokens.Check(token))
            {
                case "missing": return Fail("600", "Access token not specified");
                case "invalid": return Fail("601", "Access token invalid");
                case "expired": return Fail("602", "Access token expired");
            }

            var m = req.EffectiveMethod;
            var p = req.Params;
            Match x;

            if (path == "/rest/v1/leads/describe.json") return Describe();
            if (path == "/rest/v1/leads.json")
            {
                if (m == "GET") return LeadsByFilter(p);
                if (m == "DELETE") return DeleteLeads(JsonIds(req, p));
                return Upsert(req);
            }
            if ((x = Regex.Match(path, @"^/rest/v1/lead/(\d+)\.json$")).Success) return LeadById(int.Parse(x.Groups[1].Value), p);
            if ((x = Regex.Match(path, @"^/rest/v1/leads/(\d+)/associate\.json$")).Success) return Associate(int.Parse(x.Groups[1].Value), p["cookie"]);
            if (path == "/rest/v1/lists.json") return Lists(p);
            if ((x = Regex.Match(path, @"^/rest/v1/lists/(\d+)\.json$")).Success) return ListById(int.Parse(x.Groups[1].Value));
            if ((x = Regex.Match(path, @"^/rest/v1/lists/(\d+)/leads/ismember\.json$")).Success) return IsMember(int.Parse(x.Groups[1].Value), JsonIds(req, p));
            if ((x = Regex.Match(path, @"^/rest/v1/lists?/(\d+)/leads\.json$")).Success)
            {
                var listId = int.Parse(x.Groups[1].Value);
                if (m == "GET") return LeadsOfList(listId, p);
                if (m == "DELETE") return RemoveFromList(listId, JsonIds(req, p));
                return AddToList(listId, JsonIds(req, p));
            }
            if (path == "/rest/v1/campaigns.json") return Campaigns(p);
            if ((x = Regex.Match(path, @"^/rest/v1/campaigns/(\d+)/trigger\.json$")).Success) return Trigger(int.Parse(x.Groups[1].Value), req);
            if ((x = Regex.Match(path, @"^/rest/v1/campaigns/(\d+)/schedule\.json$")).Success) return Schedule(int.Parse(x.Groups[1].Value), req);

            if (path == "/rest/asset/v1/emailTemplates.json")
                return m == "GET" ? Templates(p) : CreateTemplate(req);
            if (path == "/rest/asset/v1/emailTemplate/byName.json") return TemplateResult(_s.EmailTemplates.Where(t => t.Name == p["name"]));
            if ((x = Regex.Match(path, @"^/rest/asset/v1/emailTemplate/(\d+)\.json$")).Success)
                return m == "GET" ? TemplateResult(_s.EmailTemplates.Where(t => t.Id == int.Parse(x.Groups[1].Value)))
                                  : UpdateTemplate(int.Parse(x.Groups[1].Value), req);
            if ((x = Regex.Match(path, @"^/rest/asset/v1/emailTemplate/(\d+)/content\.json$")).Success)
                return m == "GET" ? TemplateContent(int.Parse(x.Groups[1].Value)) : UpdateTemplateContent(int.Parse(x.Groups[1].Value), req);
            if ((x = Regex.Match(path, @"^/rest/asset/v1/emailTemplate/(\d+)/delete\.json$")).Success) return DeleteTemplate(int.Parse(x.Groups[1].Value));
            if (path == "/rest/asset/v1/folders.json") return Folders(p);
            if (path == "/rest/asset/v1/folder/byName.json")
                return FolderResult(_s.Folders.Where(f => f.Name == p["name"] && (p["type"] == null || f.Type == p["type"])));
            if ((x = Regex.Match(path, @"^/rest/asset/v1/folder/(\d+)\.json$")).Success)
                return FolderResult(_s.Folders.Where(f => f.Id == int.Parse(x.Groups[1].Value) && (p["type"] == null || f.Type == p["type"])));

            return Resp.Json(Envelope(false, null, new JArray(Error("610", "Requested resource not found")), null), 404);
        }

        // ---------- envelope ----------

        private static string Envelope(bool success, JArray result, JArray errors, string nextPageToken, JArray warnings = null)
        {
            var o = new JObject { ["requestId"] = Guid.NewGuid().ToString("N").Substring(0, 5) + "#" + DateTime.UtcNow.Ticks.ToString("x"), ["success"] = success };
            if (success) o["result"] = result ?? new JArray();
            if (errors != null && errors.Count > 0) o["errors"] = errors;
            if (warnings != null && warnings.Count > 0) o["warnings"] = warnings;
            if (nextPageToken != null) { o["moreResult"] = true; o["nextPageToken"] = nextPageToken; }
            return o.ToString(Formatting.None);
        }

        private static JObject Error(string code, string message) => new JObject { ["code"] = code, ["message"] = message };
        private static Resp Ok(JArray result, string next = null) => Resp.Json(Envelope(true, result, null, next));
        private static Resp Fail(string code, string message) => Resp.Json(Envelope(false, null, new JArray(Error(code, message)), null));
        private static Resp NoAssets() => Resp.Json(Envelope(true, null, null, null, new JArray("No assets found for the given search criteria.")));
        private static string Iso(DateTime d) => d.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        private static JObject Reason(string code, string message) => new JObject { ["code"] = code, ["message"] = message };

        private static string PageToken(int offset) => Convert.ToBase64String(Encoding.ASCII.GetBytes("offset:" + offset));

        private static int PageOffset(string token)
        {
            if (string.IsNullOrEmpty(token)) return 0;
            try
            {
                var s = Encoding.ASCII.GetString(Convert.FromBase64String(token));
                return s.StartsWith("offset:") ? int.Parse(s.Substring(7)) : 0;
            }
            catch (FormatException) { return 0; }
        }

        private static Resp Page<T>(IEnumerable<T> items, NameValueCollection p, Func<T, JObject> map)
        {
            var all = items.ToList();
            var offset = PageOffset(p["nextPageToken"]);
            int batch;
            if (!int.TryParse(p["batchSize"], out batch) || batch <= 0 || batch > MaxBatch) batch = MaxBatch;
            var page = all.Skip(offset).Take(batch).Select(map);
            var next = offset + batch < all.Count ? PageToken(offset + batch) : null;
            return Ok(new JArray(page), next);
        }

        /// <summary>Lead ids from a JSON body {input:[{id}]} or from repeated id= parameters.</summary>
        private static List<string> JsonIds(Req req, NameValueCollection p)
        {
            var ids = new List<string>();
            if ((req.ContentType ?? "").StartsWith("application/json", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(req.Body))
            {
                var body = JObject.Parse(req.Body);
                if (body["input"] is JArray input)
                    ids.AddRange(input.Select(i => i is JObject o ? (string)o["id"] : (string)i));
            }
            foreach (var v in p.GetValues("id") ?? new string[0])
                ids.AddRange(v.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            return ids;
        }

        // ---------- leads ----------

        private Resp Describe()
        {
            return Ok(new JArray(_s.Fields.Select(f =>
            {
                var o = new JObject { ["id"] = f.Id, ["displayName"] = f.DisplayName, ["dataType"] = f.DataType };
                if (f.Length.HasValue) o["length"] = f.Length.Value;
                o["rest"] = new JObject { ["name"] = f.RestName, ["readOnly"] = f.ReadOnly };
                o["soap"] = new JObject { ["name"] = f.SoapName, ["readOnly"] = f.ReadOnly };
                return o;
            })));
        }

        private JObject LeadJson(MktLead lead, IList<string> fields)
        {
            var o = new JObject { ["id"] = lead.Id };
            foreach (var name in fields)
            {
                var f = _s.FindField(name);
                var key = f?.RestName ?? name;
                if (key == "id") continue;
                if (key == "createdAt") o[key] = Iso(lead.CreatedAt);
                else if (key == "updatedAt") o[key] = Iso(lead.UpdatedAt);
                else o[key] = lead.Get(key);
            }
            return o;
        }

        /// <summary>Requested field names, or an error naming the first unknown one.</summary>
        private List<string> Fields(NameValueCollection p, out Resp error)
        {
            error = null;
            var raw = p["fields"];
            if (string.IsNullOrWhiteSpace(raw)) return DefaultLeadFields.ToList();
            var list = raw.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
            var bad = list.FirstOrDefault(n => _s.FindField(n) == null);
            if (bad != null) error = Fail("1006", "Field '" + bad + "' not found");
            return list;
        }

        private Resp LeadsByFilter(NameValueCollection p)
        {
            var type = p["filterType"];
            var values = (p["filterValues"] ?? "").Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
            if (string.IsNullOrEmpty(type)) return Fail("1003", "filterType not specified");
            if (values.Count == 0) return Fail("1003", "filterValues not specified");
            if (values.Count > MaxBatch) return Fail("1003", "Too many filterValues");
            var fields = Fields(p, out var err);
            if (err != null) return err;

            IEnumerable<MktLead> found;
            if (type.Equals("cookie", StringComparison.OrdinalIgnoreCase) || type.Equals("cookies", StringComparison.OrdinalIgnoreCase))
                found = values.Select(v => _s.LeadByCookie(v)).Where(l => l != null).Distinct();
            else if (type.Equals("id", StringComparison.OrdinalIgnoreCase))
                found = _s.Leads.Where(l => values.Contains(l.Id.ToString()));
            else
            {
                var f = _s.FindField(type);
                if (f == null) return Fail("1003", "Invalid filterType '" + type + "'");
                found = _s.Leads.Where(l => values.Any(v => string.Equals(l.Get(f.RestName), v, StringComparison.OrdinalIgnoreCase)));
            }
            return Page(found.OrderBy(l => l.Id), p, l => LeadJson(l, fields));
        }

        private Resp LeadById(int id, NameValueCollection p)
        {
            var fields = Fields(p, out var err);
            if (err != null) return err;
            var lead = _s.LeadById(id);
            return Ok(lead == null ? new JArray() : new JArray(LeadJson(lead, fields)));
        }

        private Resp Upsert(Req req)
        {
            JObject body;
            try { body = JObject.Parse(req.Body ?? ""); }
            catch (JsonException) { return Fail("609", "Invalid JSON"); }
            var action = (string)body["action"] ?? "createOrUpdate";
            var lookup = (string)body["lookupField"] ?? "email";
            var input = body["input"] as JArray;
            if (input == null || input.Count == 0) return Fail("1003", "Input is empty");
            if (input.Count > MaxBatch) return Fail("1003", "Too many leads in input");
            if (!new[] { "createOrUpdate", "createOnly", "updateOnly", "createDuplicate" }.Contains(action))
                return Fail("1003", "Invalid action '" + action + "'");
            var lookupField = lookup.Equals("id", StringComparison.OrdinalIgnoreCase) ? null : _s.FindField(lookup);
            if (lookupField == null && !lookup.Equals("id", StringComparison.OrdinalIgnoreCase))
                return Fail("1003", "Invalid lookupField '" + lookup + "'");

            var result = new JArray();
            foreach (var item in input.OfType<JObject>())
            {
                var values = item.Properties().ToDictionary(pr => pr.Name, pr => pr.Value.Type == JTokenType.Null ? null : pr.Value.ToString(), StringComparer.OrdinalIgnoreCase);
                var unknown = values.Keys.FirstOrDefault(k => !k.Equals("id", StringComparison.OrdinalIgnoreCase) && _s.FindField(k) == null);
                if (unknown != null) { result.Add(Skipped(null, "1006", "Field '" + unknown + "' not found")); continue; }
                var readOnly = values.Keys.Select(k => _s.FindField(k)).FirstOrDefault(f => f != null && f.ReadOnly && f.RestName != "id");
                if (readOnly != null) { result.Add(Skipped(null, "1006", "Field '" + readOnly.RestName + "' is read only")); continue; }

                MktLead existing;
                string key;
                if (lookupField == null)
                {
                    values.TryGetValue("id", out key);
                    existing = int.TryParse(key, out var id) ? _s.LeadById(id) : null;
                    if (existing == null) { result.Add(Skipped(null, "1004", "Lead not found")); continue; }
                }
                else
                {
                    values.TryGetValue(lookupField.RestName, out key);
                    if (string.IsNullOrEmpty(key)) { result.Add(Skipped(null, "1003", "Value for lookup field '" + lookupField.RestName + "' not specified")); continue; }
                    existing = _s.Leads.FirstOrDefault(l => string.Equals(l.Get(lookupField.RestName), key, StringComparison.OrdinalIgnoreCase));
                }

                if (existing != null && action == "createOnly") { result.Add(Skipped(existing.Id, "1005", "Lead already exists")); continue; }
                if (existing == null && action == "updateOnly") { result.Add(Skipped(null, "1004", "Lead not found")); continue; }
                var isNew = existing == null || action == "createDuplicate";
                var lead = isNew ? _s.NewLead() : existing;
                foreach (var kv in values)
                {
                    if (kv.Key.Equals("id", StringComparison.OrdinalIgnoreCase)) continue;
                    _s.SetField(lead, _s.FindField(kv.Key), kv.Value, isNew);
                }
                lead.UpdatedAt = DateTime.UtcNow;
                result.Add(new JObject { ["id"] = lead.Id, ["status"] = isNew ? "created" : "updated" });
            }
            return Ok(result);
        }

        private static JObject Skipped(int? id, string code, string message)
        {
            var o = new JObject();
            if (id.HasValue) o["id"] = id.Value;
            o["status"] = "skipped";
            o["reasons"] = new JArray(Reason(code, message));
            return o;
        }

        private Resp DeleteLeads(List<string> ids)
        {
            if (ids.Count == 0) return Fail("1003", "Input is empty");
            var result = new JArray();
            foreach (var s in ids)
            {
                var lead = int.TryParse(s, out var id) ? _s.LeadById(id) : null;
                if (lead == null) { result.Add(new JObject { ["id"] = s, ["status"] = "skipped", ["reasons"] = new JArray(Reason("1004", "Lead not found")) }); continue; }
                _s.DeleteLead(lead);
                result.Add(new JObject { ["id"] = lead.Id, ["status"] = "deleted" });
            }
            return Ok(result);
        }

        private Resp Associate(int leadId, string cookie)
        {
            var lead = _s.LeadById(leadId);
            if (lead == null) return Fail("1004", "Lead '" + leadId + "' not found");
            if (string.IsNullOrWhiteSpace(cookie)) return Fail("1003", "Cookie not specified");
            var other = _s.LeadByCookie(cookie);
            var token = MarketoState.CookieToken(cookie);
            if (other != null && other != lead) other.Cookies.RemoveAll(c => c == cookie || (token != null && MarketoState.CookieToken(c) == token));
            if (!lead.Cookies.Contains(cookie)) lead.Cookies.Add(cookie);
            _s.AddActivity(lead.Id, "Visit Webpage", "Munchkin cookie associated", new Dictionary<string, string> { ["Cookie"] = cookie });
            return Ok(new JArray());
        }

        // ---------- lists ----------

        private JObject ListJson(MktList l)
        {
            var o = new JObject { ["id"] = l.Id, ["name"] = l.Name };
            if (l.Description != null) o["description"] = l.Description;
            if (l.ProgramName != null) o["programName"] = l.ProgramName;
            o["workspaceName"] = l.WorkspaceName;
            o["createdAt"] = Iso(l.CreatedAt);
            o["updatedAt"] = Iso(l.UpdatedAt);
            return o;
        }

        private Resp Lists(NameValueCollection p)
        {
            IEnumerable<MktList> lists = _s.Lists;
            var ids = Multi(p, "id");
            var names = Multi(p, "name");
            var programs = Multi(p, "programName");
            var workspaces = Multi(p, "workspaceName");
            if (ids.Count > 0) lists = lists.Where(l => ids.Contains(l.Id.ToString()));
            if (names.Count > 0) lists = lists.Where(l => names.Contains(l.Name));
            if (programs.Count > 0) lists = lists.Where(l => programs.Contains(l.ProgramName));
            if (workspaces.Count > 0) lists = lists.Where(l => workspaces.Contains(l.WorkspaceName));
            return Page(lists.OrderBy(l => l.Id), p, ListJson);
        }

        private static List<string> Multi(NameValueCollection p, string key) =>
            (p.GetValues(key) ?? new string[0]).SelectMany(v => v.Split(',')).Select(v => v.Trim()).Where(v => v.Length > 0).ToList();

        private Resp ListById(int id)
        {
            var l = _s.Lists.FirstOrDefault(x => x.Id == id);
            return Ok(l == null ? new JArray() : new JArray(ListJson(l)));
        }

        private Resp LeadsOfList(int listId, NameValueCollection p)
        {
            var list = _s.Lists.FirstOrDefault(x => x.Id == listId);
            if (list == null) return Fail("1013", "List '" + listId + "' not found");
            var fields = Fields(p, out var err);
            if (err != null) return err;
            return Page(_s.Leads.Where(l => list.LeadIds.Contains(l.Id)).OrderBy(l => l.Id), p, l => LeadJson(l, fields));
        }

        private Resp ListOp(int listId, List<string> ids, Func<MktList, MktLead, JObject> op)
        {
            var list = _s.Lists.FirstOrDefault(x => x.Id == listId);
            if (list == null) return Fail("1013", "List '" + listId + "' not found");
            if (ids.Count == 0) return Fail("1003", "Input is empty");
            if (ids.Count > MaxBatch) return Fail("1003", "Too many leads in input");
            var result = new JArray();
            foreach (var s in ids)
            {
                var lead = int.TryParse(s, out var id) ? _s.LeadById(id) : null;
                result.Add(lead == null
                    ? new JObject { ["id"] = int.TryParse(s, out var n) ? (JToken)n : s, ["status"] = "skipped", ["reasons"] = new JArray(Reason("1004", "Lead not found")) }
                    : op(list, lead));
            }
            return Ok(result);
        }

        private Resp AddToList(int listId, List<string> ids) =>
            ListOp(listId, ids, (list, lead) => { _s.AddToList(list, lead); return new JObject { ["id"] = lead.Id, ["status"] = "added" }; });

        private Resp RemoveFromList(int listId, List<string> ids) =>
            ListOp(listId, ids, (list, lead) => _s.RemoveFromList(list, lead)
                ? new JObject { ["id"] = lead.Id, ["status"] = "removed" }
                : new JObject { ["id"] = lead.Id, ["status"] = "skipped", ["reasons"] = new JArray(Reason("1015", "Lead not in list")) });

        private Resp IsMember(int listId, List<string> ids) =>
            ListOp(listId, ids, (list, lead) => new JObject { ["id"] = lead.Id, ["status"] = list.LeadIds.Contains(lead.Id) ? "memberof" : "notmemberof" });

        // ---------- campaigns ----------

        private JObject CampaignJson(MktCampaign c) => new JObject
        {
            ["id"] = c.Id, ["name"] = c.Name, ["description"] = c.Description, ["type"] = c.Type,
            ["programName"] = c.ProgramName, ["programId"] = c.ProgramId, ["workspaceName"] = c.WorkspaceName,
            ["createdAt"] = Iso(c.CreatedAt), ["updatedAt"] = Iso(c.UpdatedAt), ["active"] = c.Active
        };

        private Resp Campaigns(NameValueCollection p)
        {
            IEnumerable<MktCampaign> cs = _s.Campaigns;
            var ids = Multi(p, "id");
            var names = Multi(p, "name");
            var programs = Multi(p, "programName");
            var workspaces = Multi(p, "workspaceName");
            if (ids.Count > 0) cs = cs.Where(c => ids.Contains(c.Id.ToString()));
            if (names.Count > 0) cs = cs.Where(c => names.Contains(c.Name));
            if (programs.Count > 0) cs = cs.Where(c => programs.Contains(c.ProgramName));
            if (workspaces.Count > 0) cs = cs.Where(c => workspaces.Contains(c.WorkspaceName));
            return Page(cs.OrderBy(c => c.Id), p, CampaignJson);
        }

        private static Dictionary<string, string> Tokens(JToken tokens) =>
            (tokens as JArray)?.OfType<JObject>().ToDictionary(t => (string)t["name"], t => (string)t["value"]) ?? new Dictionary<string, string>();

        private Resp Trigger(int campaignId, Req req)
        {
            var c = _s.Campaigns.FirstOrDefault(x => x.Id == campaignId);
            if (c == null) return Fail("1013", "Campaign '" + campaignId + "' not found");
            if (c.Type != "trigger" || !c.Requestable) return Fail("1003", "Campaign '" + campaignId + "' is not a trigger campaign with a 'Campaign is Requested' trigger");
            if (!c.Active) return Fail("1003", "Campaign '" + campaignId + "' is not active");
            JObject input;
            try { input = JObject.Parse(req.Body ?? "")["input"] as JObject; }
            catch (JsonException) { return Fail("609", "Invalid JSON"); }
            var ids = (input?["leads"] as JArray)?.Select(l => (string)l["id"]).ToList() ?? new List<string>();
            if (ids.Count == 0) return Fail("1003", "No leads specified");
            if (ids.Count > 100) return Fail("1003", "Too many leads (max 100)");
            var leads = ids.Select(s => int.TryParse(s, out var id) ? _s.LeadById(id) : null).Where(l => l != null).ToList();
            if (leads.Count == 0) return Fail("1004", "Lead not found");
            var run = new MktCampaignRun { CampaignId = c.Id, RequestedAt = DateTime.UtcNow, How = "REST trigger", Tokens = Tokens(input?["tokens"]) };
            foreach (var lead in leads)
            {
                run.LeadIds.Add(lead.Id);
                _s.AddActivity(lead.Id, "Request Campaign", c.Name, new Dictionary<string, string> { ["Source"] = "Web Service API" }, c.Name);
            }
            _s.CampaignRuns.Add(run);
            return Ok(new JArray(new JObject { ["id"] = c.Id }));
        }

        private Resp Schedule(int campaignId, Req req)
        {
            var c = _s.Campaigns.FirstOrDefault(x => x.Id == campaignId);
            if (c == null) return Fail("1013", "Campaign '" + campaignId + "' not found");
            if (c.Type != "batch") return Fail("1003", "Trigger campaign '" + campaignId + "' can not be scheduled");
            JObject input;
            try { input = JObject.Parse(string.IsNullOrWhiteSpace(req.Body) ? "{}" : req.Body)["input"] as JObject; }
            catch (JsonException) { return Fail("609", "Invalid JSON"); }
            DateTime? runAt = null;
            var raw = input?["runAt"];
            if (raw != null && raw.Type != JTokenType.Null)
            {
                if (raw.Type != JTokenType.Date) return Fail("1003", "Invalid runAt");
                runAt = raw.Value<DateTime>();
            }
            _s.CampaignRuns.Add(new MktCampaignRun { CampaignId = c.Id, RequestedAt = DateTime.UtcNow, RunAt = runAt ?? DateTime.UtcNow.AddMinutes(5), How = "REST schedule", Tokens = Tokens(input?["tokens"]) });
            return Ok(new JArray(new JObject { ["id"] = c.Id }));
        }

        // ---------- email templates ----------

        private JObject TemplateJson(MktEmailTemplate t)
        {
            var folder = _s.Folders.FirstOrDefault(f => f.Id == t.FolderId);
            return new JObject
            {
                ["id"] = t.Id, ["name"] = t.Name, ["description"] = t.Description,
                ["createdAt"] = Iso(t.CreatedAt), ["updatedAt"] = Iso(t.UpdatedAt),
                ["url"] = "https://app-stub.marketo.com/#ET" + t.Id + "B2",
                ["folder"] = new JObject { ["type"] = t.FolderType, ["value"] = t.FolderId, ["folderName"] = folder?.Name },
                ["status"] = t.Status, ["workspace"] = t.Workspace, ["version"] = 2
            };
        }

        private Resp TemplateResult(IEnumerable<MktEmailTemplate> ts)
        {
            var list = ts.ToList();
            return list.Count == 0 ? NoAssets() : Ok(new JArray(list.Select(TemplateJson)));
        }

        private Resp Templates(NameValueCollection p)
        {
            int max;
            // Only maxReturn is read, so every call lists from the first template by id. Marketo's
            // offset and status parameters are ignored here, while Marketo pages and filters by
            // them.
            if (!int.TryParse(p["maxReturn"], out max) || max <= 0) max = 20;
            if (max > 200) return Fail("701", "maxReturn cannot exceed 200");
            return TemplateResult(_s.EmailTemplates.OrderBy(t => t.Id).Take(max));
        }

        /// <summary>Parses multipart/form-data: field name -> text value.</summary>
        private static Dictionary<string, string> Multipart(Req req)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var m = Regex.Match(req.ContentType ?? "", @"boundary=""?([^"";]+)""?");
            if (!m.Success) return result;
            var delimiter = "--" + m.Groups[1].Value;
            foreach (var part in req.Body.Split(new[] { delimiter }, StringSplitOptions.None))
            {
                var sep = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (sep < 0) continue;
                var headers = part.Substring(0, sep);
                var name = Regex.Match(headers, @"name=""([^""]*)""");
                if (!name.Success) continue;
                var value = part.Substring(sep + 4);
                if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                result[name.Groups[1].Value] = value;
            }
            return result;
        }

        private Resp CreateTemplate(Req req)
        {
            var f = Multipart(req);
            f.TryGetValue("name", out var name);
            f.TryGetValue("content", out var content);
            f.TryGetValue("folder", out var folderJson);
            f.TryGetValue("description", out var description);
            if (string.IsNullOrWhiteSpace(name)) return Fail("701", "name cannot be blank");
            if (string.IsNullOrWhiteSpace(content)) return Fail("701", "content cannot be blank");
            if (string.IsNullOrWhiteSpace(folderJson)) return Fail("701", "folder cannot be blank");
            JObject folder;
            try { folder = JObject.Parse(folderJson); }
            catch (JsonException) { return Fail("609", "Invalid folder JSON"); }
            var folderId = (int?)folder["id"] ?? 0;
            var folderType = (string)folder["type"] ?? "Folder";
            if (!_s.Folders.Any(x => x.Id == folderId)) return Fail("702", "Folder '" + folderId + "' not found");
            if (_s.EmailTemplates.Any(t => t.Name == name)) return Fail("709", "Email template name '" + name + "' is already in use");
            var tpl = new MktEmailTemplate
            {
                Id = ++_s.NextTemplateId, Name = name, Description = description, Content = content, Status = "draft",
                FolderId = folderId, FolderType = folderType, CreatedAt = DateTime.UtcNow, UpdatedAt = DateTime.UtcNow
            };
            _s.EmailTemplates.Add(tpl);
            return Ok(new JArray(TemplateJson(tpl)));
        }

        private Resp UpdateTemplate(int id, Req req)
        {
            var t = _s.EmailTemplates.FirstOrDefault(x => x.Id == id);
            if (t == null) return Fail("702", "Email template '" + id + "' not found");
            // Name and description are read only from a multipart body. A form-urlencoded body,
            // which Marketo takes for this call, has no boundary, so Multipart gives an empty map
            // and only updatedAt changes.
            var f = Multipart(req);
            if (f.TryGetValue("name", out var name) && !string.IsNullOrWhiteSpace(name))
            {
                if (_s.EmailTemplates.Any(x => x.Name == name && x.Id != id)) return Fail("709", "Email template name '" + name + "' is already in use");
                t.Name = name;
            }
            if (f.TryGetValue("description", out var description) && description != null) t.Description = description;
            t.UpdatedAt = DateTime.UtcNow;
            return Ok(new JArray(TemplateJson(t)));
        }

        private Resp TemplateContent(int id)
        {
            var t = _s.EmailTemplates.FirstOrDefault(x => x.Id == id);
            if (t == null) return NoAssets();
            return Ok(new JArray(new JObject { ["id"] = t.Id, ["content"] = t.Content, ["status"] = t.Status }));
        }

        private Resp UpdateTemplateContent(int id, Req req)
        {
            var t = _s.EmailTemplates.FirstOrDefault(x => x.Id == id);
            if (t == null) return Fail("702", "Email template '" + id + "' not found");
            var f = Multipart(req);
            if (!f.TryGetValue("content", out var content) || string.IsNullOrWhiteSpace(content)) return Fail("701", "content cannot be blank");
            t.Content = content;
            t.Status = "draft";
            t.UpdatedAt = DateTime.UtcNow;
            return Ok(new JArray(new JObject { ["id"] = t.Id }));
        }

        private Resp DeleteTemplate(int id)
        {
            var t = _s.EmailTemplates.FirstOrDefault(x => x.Id == id);
            if (t == null) return Fail("702", "Email template '" + id + "' not found");
            _s.EmailTemplates.Remove(t);
            return Ok(new JArray(new JObject { ["id"] = id }));
        }

        // ---------- folders ----------

        private string FolderPath(MktFolder f)
        {
            var names = new List<string>();
            for (var cur = f; cur != null; cur = cur.ParentId.HasValue ? _s.Folders.FirstOrDefault(x => x.Id == cur.ParentId.Value) : null)
                names.Insert(0, cur.Name);
            return "/" + string.Join("/", names);
        }

        private JObject FolderJson(MktFolder f)
        {
            // isArchive is always false and accessZoneId is always 1 here, while Marketo reports
            // each folder's own archive state and access zone.
            var o = new JObject
            {
                ["id"] = f.Id, ["name"] = f.Name, ["description"] = f.Description,
                ["createdAt"] = Iso(f.CreatedAt), ["updatedAt"] = Iso(f.UpdatedAt),
                ["url"] = "https://app-stub.marketo.com/#MF" + f.Id + "A1",
                ["folderId"] = new JObject { ["id"] = f.Id, ["type"] = f.Type },
                ["folderType"] = f.Type == "Program" ? "Program" : "Folder",
                ["parent"] = f.ParentId.HasValue ? new JObject { ["id"] = f.ParentId.Value, ["type"] = f.ParentType } : null,
                ["path"] = FolderPath(f), ["isArchive"] = false, ["isSystem"] = f.IsSystem, ["accessZoneId"] = 1, ["workspace"] = f.Workspace
            };
            return o;
        }

        private Resp FolderResult(IEnumerable<MktFolder> fs)
        {
            var list = fs.ToList();
            return list.Count == 0 ? NoAssets() : Ok(new JArray(list.Select(FolderJson)));
        }

        private Resp Folders(NameValueCollection p)
        {
            int max, depth;
            // Only maxReturn, maxDepth and root are read. Marketo's offset and workSpace
            // parameters for browsing folders are ignored here, so results always start from the
            // first folder found and span every workspace.
            if (!int.TryParse(p["maxReturn"], out max) || max <= 0) max = 20;
            if (max > 200) return Fail("701", "maxReturn cannot exceed 200");
            if (!int.TryParse(p["maxDepth"], out depth) || depth <= 0) depth = 2;
            var roots = new List<MktFolder>();
            if (!string.IsNullOrWhiteSpace(p["root"]))
            {
                JObject root;
                try { root = JObject.Parse(p["root"]); }
                catch (JsonException) { return Fail("701", "Invalid root"); }
                var id = (int?)root["id"] ?? 0;
                var type = (string)root["type"] ?? "Folder";
                var r = _s.Folders.FirstOrDefault(f => f.Id == id && f.Type == type);
                if (r == null) return Fail("702", type + " '" + id + "' not found");
                roots.Add(r);
            }
            else roots.AddRange(_s.Folders.Where(f => !f.ParentId.HasValue));

            var found = new List<MktFolder>();
            void Walk(MktFolder f, int level)
            {
                found.Add(f);
                if (level >= depth) return;
                foreach (var c in _s.Folders.Where(x => x.ParentId == f.Id && x.ParentType == f.Type).OrderBy(x => x.Id)) Walk(c, level + 1);
            }
            foreach (var r in roots) Walk(r, 0);
            return FolderResult(found.Take(max));
        }
    }
}
