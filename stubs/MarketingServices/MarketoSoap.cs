// Stand-in for the Marketo SOAP API (mktows 2_13, namespace http://www.marketo.com/mktows/), written for this
// project's tests and sites. SOAP 1.1 document/literal as the svcutil-generated client (005 MktowsPortClient with
// XmlSerializer message contracts) sends and reads it: header <ns1:AuthenticationHeader> {mktowsUserId,
// requestSignature, requestTimestamp}; body <ns1:paramsXxx> answered by <ns1:successXxx>, child elements
// unqualified and in WSDL order. A call is accepted only when mktowsUserId is the configured user id, the timestamp
// is within 15 minutes and requestSignature = hex HMAC-SHA1(encryptionKey, requestTimestamp + mktowsUserId)
// (compared case-insensitively; 005 SOAPService sends it upper case). Otherwise: SOAP Fault 20014.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace MarketingServices
{
    public class MarketoSoap
    {
        private static readonly XNamespace Env = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Mkt = "http://www.marketo.com/mktows/";
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";

        private readonly MarketoState _s;
        private readonly ServiceOptions _o;

        public MarketoSoap(MarketoState state, ServiceOptions options)
        {
            _s = state; _o = options;
        }

        /// <summary>Marketo service error, answered as a SOAP Fault.</summary>
        private class MktFault : Exception
        {
            public readonly int Code;
            public MktFault(int code, string message) : base(message) { Code = code; }
        }

        public Resp Handle(Req req)
        {
            if (req.Method.ToUpperInvariant() == "GET")
                return Resp.Text("Marketo SOAP stand-in (mktows 2_13): POST SOAP 1.1 envelopes here.", 200);
            XElement header, param;
            try
            {
                var doc = XDocument.Parse(req.Body);
                var envelope = doc.Root;
                header = C(C(envelope, "Header"), "AuthenticationHeader");
                param = C(envelope, "Body")?.Elements().FirstOrDefault();
            }
            catch (XmlException ex)
            {
                return Fault(20012, "Request not understood: " + ex.Message, "SOAP-ENV:Client");
            }
            if (param == null || !param.Name.LocalName.StartsWith("params"))
                return Fault(20012, "Request not understood", "SOAP-ENV:Client");

            // Mono's WCF (XmlSerializer message contracts) writes the body member without its namespace and reads the
            // answer only when it is unqualified too; .NET writes and expects ns1. Answer in the style the caller used.
            var unqualified = param.Name.NamespaceName == "";
            try
            {
                Authenticate(header);
                var op = param.Name.LocalName.Substring("params".Length);
                XElement[] content;
                switch (op)
                {
                    case "GetLead": content = GetLead(param); break;
                    case "GetMultipleLeads": content = GetMultipleLeads(param); break;
                    case "SyncLead": content = SyncLead(param); break;
                    case "SyncMultipleLeads": content = SyncMultipleLeads(param); break;
                    case "GetLeadActivity": content = GetLeadActivity(param); break;
                    case "GetLeadChanges": content = GetLeadChanges(param); break;
                    case "ListOperation": content = ListOperation(param); break;
                    case "DescribeMObject": content = DescribeMObject(param); break;
                    case "GetMObjects": content = GetMObjects(param); break;
                    case "GetCampaignsForSource": content = GetCampaignsForSource(param); break;
                    case "RequestCampaign": content = RequestCampaign(param); break;
                    case "ScheduleCampaign": content = ScheduleCampaign(param); break;
                    case "MergeLeads": content = MergeLeads(param); break;
                    case "GetChannels": content = GetChannels(param); break;
                    case "GetTags": content = GetTags(param); break;
                    // Operations of the mktows API that are not in this switch, such as
                    // importToList, getCustomObjects or syncCustomObjects, get fault 20012 from
                    // this stub, while the Marketo service carries them out.
                    default: throw new MktFault(20012, "Request not understood: operation " + op + " is not answered by this stand-in");
                }
                var success = new XElement(unqualified ? XName.Get("success" + op) : Mkt + ("success" + op), content);
                return Resp.Xml(Envelope(success).ToString(SaveOptions.DisableFormatting));
            }
            catch (MktFault f)
            {
                return Fault(f.Code, f.Message, "SOAP-ENV:Client", !unqualified);
            }
        }

        // ---------- envelope, fault, auth ----------

        private static XElement Envelope(XElement body) =>
            new XElement(Env + "Envelope",
                new XAttribute(XNamespace.Xmlns + "SOAP-ENV", Env),
                new XAttribute(XNamespace.Xmlns + "ns1", Mkt),
                new XAttribute(XNamespace.Xmlns + "xsi", Xsi),
                new XElement(Env + "Body", body));

        /// <summary>
        /// Marketo's fault: faultstring "CODE - message" and a serviceException detail. The detail is left out for
        /// callers using Mono's WCF, which can read no detail but its own ExceptionDetail (it would throw a
        /// SerializationException instead of the FaultException the parts catch).
        /// </summary>
        private static Resp Fault(int code, string message, string faultCode, bool withDetail = true)
        {
            var fault = new XElement(Env + "Fault",
                new XElement("faultcode", faultCode),
                new XElement("faultstring", code + " - " + message),
                !withDetail ? null : new XElement("detail",
                    new XElement(Mkt + "serviceException",
                        new XElement("name", "mktServiceException"),
                        new XElement("message", message + " (" + code + ")"),
                        new XElement("code", code))));
            return Resp.Xml(Envelope(fault).ToString(SaveOptions.DisableFormatting), 500);
        }

        private void Authenticate(XElement header)
        {
            if (header == null) throw new MktFault(20014, "Authentication failed");
            var user = V(header, "mktowsUserId");
            var signature = V(header, "requestSignature");
            var timestamp = V(header, "requestTimestamp");
            if (user != _o.SoapUserId || string.IsNullOrEmpty(signature) || string.IsNullOrEmpty(timestamp))
                throw new MktFault(20014, "Authentication failed");
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(_o.SoapEncryptionKey ?? "")))
            {
                var expected = BitConverter.ToString(hmac.ComputeHash(Encoding.ASCII.GetBytes(timestamp + user))).Replace("-", "");
                if (!string.Equals(expected, signature, StringComparison.OrdinalIgnoreCase))
                    throw new MktFault(20014, "Authentication failed");
            }
            if (!DateTimeOffset.TryParse(timestamp, CultureInfo.InvariantCulture, DateTimeStyles.None, out var at))
                throw new MktFault(20014, "Authentication failed");
            if (Math.Abs((DateTimeOffset.UtcNow - at).TotalMinutes) > 15)
                throw new MktFault(20016, "Request expired");
        }

        // ---------- XML helpers ----------

        private static XElement C(XElement e, string name) => e?.Elements().FirstOrDefault(x => x.Name.LocalName == name);

        private static string V(XElement e, string name)
        {
            var c = C(e, name);
            if (c == null || (string)c.Attribute(Xsi + "nil") == "true") return null;
            return c.Value;
        }

        private static IEnumerable<XElement> Items(XElement e, string name) => C(e, name)?.Elements() ?? Enumerable.Empty<XElement>();

        private static int? Int(XElement e, string name) => int.TryParse(V(e, name), out var i) ? i : (int?)null;

        private static bool? Bool(XElement e, string name)
        {
            var v = V(e, name);
            return v == null ? (bool?)null : v == "true" || v == "1";
        }

        private static DateTime? Date(XElement e, string name)
        {
            var v = V(e, name);
            if (string.IsNullOrEmpty(v)) return null;
            return DateTimeOffset.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var d) ? d.UtcDateTime : (DateTime?)null;
        }

        private static string Xd(DateTime d) => d.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        private static string Xb(bool b) => b ? "true" : "false";
        private static XElement E(string name, object value) => value == null ? null : new XElement(name, value);
        private static XElement Nil(string name) => new XElement(name, new XAttribute(Xsi + "nil", "true"));

        private static string PositionToken(int offset) => "offset:" + offset;
        private static int PositionOffset(string token) =>
            token != null && token.StartsWith("offset:") && int.TryParse(token.Substring(7), out var o) ? o : 0;

        // ---------- leads ----------

        private IEnumerable<MktField> AttributeFields =>
            _s.Fields.Where(f => !new[] { "id", "email" }.Contains(f.RestName, StringComparer.OrdinalIgnoreCase));

        private XElement LeadRecord(MktLead l, ICollection<string> include = null)
        {
            var attrs = AttributeFields
                .Where(f => include == null || include.Count == 0 || include.Contains(f.SoapName, StringComparer.OrdinalIgnoreCase))
                .Select(f => new { f, v = f.RestName.Equals("createdAt", StringComparison.OrdinalIgnoreCase) ? Xd(l.CreatedAt)
                                      : f.RestName.Equals("updatedAt", StringComparison.OrdinalIgnoreCase) ? Xd(l.UpdatedAt) : l.Get(f.RestName) })
                .Where(x => !string.IsNullOrEmpty(x.v))
                .Select(x => new XElement("attribute", new XElement("attrName", x.f.SoapName), new XElement("attrType", x.f.DataType), new XElement("attrValue", x.v)));
            return new XElement("leadRecord",
                new XElement("Id", l.Id),
                l.Email == null ? Nil("Email") : new XElement("Email", l.Email),
                Nil("ForeignSysPersonId"),
                Nil("ForeignSysType"),
                new XElement("leadAttributeList", attrs));
        }

        private IEnumerable<MktLead> FindLeads(string keyType, string keyValue)
        {
            if (string.IsNullOrEmpty(keyValue)) throw new MktFault(20109, "Invalid parameter value: keyValue is empty");
            switch ((keyType ?? "").ToUpperInvariant())
            {
                case "IDNUM":
                    return int.TryParse(keyValue, out var id) ? _s.Leads.Where(l => l.Id == id) : Enumerable.Empty<MktLead>();
                case "COOKIE":
                    var byCookie = _s.LeadByCookie(keyValue);
                    return byCookie == null ? Enumerable.Empty<MktLead>() : new[] { byCookie };
                case "EMAIL":
                    return _s.LeadsByEmail(keyValue);
                case "LEADOWNEREMAIL":
                    return _s.Leads.Where(l => string.Equals(l.Get("leadOwnerEmail"), keyValue, StringComparison.OrdinalIgnoreCase));
                default:
                    throw new MktFault(20109, "Invalid parameter value: keyType " + keyType + " is not supported");
            }
        }

        private XElement[] GetLead(XElement p)
        {
            var key = C(p, "leadKey");
            var leads = FindLeads(V(key, "keyType"), V(key, "keyValue")).ToList();
            if (leads.Count == 0) throw new MktFault(20103, "Lead not found");
            return new[]
            {
                new XElement("result",
                    new XElement("count", leads.Count),
                    new XElement("leadRecordList", leads.Select(l => LeadRecord(l))))
            };
        }

        private XElement[] GetMultipleLeads(XElement p)
        {
            var selector = C(p, "leadSelector");
            var keyType = V(selector, "keyType");
            var values = Items(selector, "keyValues").Select(x => x.Value).ToList();
            if (values.Count > 100) throw new MktFault(20109, "Invalid parameter value: too many keyValues (max 100)");
            var leads = values.SelectMany(v => FindLeads(keyType, v)).Distinct();
            var include = Items(p, "includeAttributes").Select(x => x.Value).ToList();
            var all = leads.OrderBy(l => l.Id).ToList();
            var offset = PositionOffset(V(p, "streamPosition"));
            var batch = Int(p, "batchSize") ?? 1000;
            if (batch <= 0 || batch > 1000) batch = 1000;
            var page = all.Skip(offset).Take(batch).ToList();
            var remaining = Math.Max(0, all.Count - offset - page.Count);
            return new[]
            {
                new XElement("result",
                    new XElement("returnCount", page.Count),
                    new XElement("remainingCount", remaining),
                    new XElement("newStreamPosition", PositionToken(offset + page.Count)),
                    new XElement("leadRecordList", page.Select(l => LeadRecord(l, include))))
            };
        }

        /// <summary>Creates or updates one lead from a LeadRecord element; returns (lead, status) or throws.</summary>
        private KeyValuePair<MktLead, string> Sync(XElement record, string cookie, bool dedup)
        {
            var id = Int(record, "Id");
            var email = V(record, "Email");
            var attrs = Items(record, "leadAttributeList")
                .Select(a => new { name = V(a, "attrName"), value = V(a, "attrValue") })
                .Where(a => !string.IsNullOrEmpty(a.name)).ToList();
            foreach (var a in attrs)
            {
                var f = _s.FindField(a.name);
                if (f == null) throw new MktFault(20105, "Unknown lead attribute '" + a.name + "'");
                if (f.ReadOnly) throw new MktFault(20105, "Lead attribute '" + a.name + "' is read only");
            }
            if (email == null) email = attrs.FirstOrDefault(a => a.name.Equals("Email", StringComparison.OrdinalIgnoreCase))?.value;

            MktLead lead = null;
            if (id.HasValue)
            {
                lead = _s.LeadById(id.Value);
                if (lead == null) throw new MktFault(20103, "Lead not found");
            }
            if (lead == null && dedup && !string.IsNullOrEmpty(cookie)) lead = _s.LeadByCookie(cookie);
            if (lead == null && dedup && !string.IsNullOrEmpty(email)) lead = _s.LeadsByEmail(email).OrderBy(l => l.Id).FirstOrDefault();
            if (lead == null && string.IsNullOrEmpty(email) && string.IsNullOrEmpty(cookie))
                throw new MktFault(20109, "Invalid parameter value: lead record needs Id, Email or a cookie");

            var isNew = lead == null;
            if (isNew) lead = _s.NewLead();
            if (!string.IsNullOrEmpty(email)) _s.SetField(lead, _s.FindField("email"), email, isNew);
            foreach (var a in attrs)
            {
                var f = _s.FindField(a.name);
                if (f.RestName.Equals("email", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(email)) continue;
                _s.SetField(lead, f, a.value, isNew);
            }
            if (!string.IsNullOrEmpty(cookie))
            {
                var other = _s.LeadByCookie(cookie);
                if (other != null && other != lead) other.Cookies.Remove(cookie);
                if (!lead.Cookies.Contains(cookie)) lead.Cookies.Add(cookie);
            }
            lead.UpdatedAt = DateTime.UtcNow;
            return new KeyValuePair<MktLead, string>(lead, isNew ? "CREATED" : "UPDATED");
        }

        private XElement[] SyncLead(XElement p)
        {
            var record = C(p, "leadRecord");
            if (record == null) throw new MktFault(20109, "Invalid parameter value: leadRecord is required");
            var returnLead = Bool(p, "returnLead") ?? false;
            var r = Sync(record, V(p, "marketoCookie"), true);
            return new[]
            {
                new XElement("result",
                    new XElement("leadId", r.Key.Id),
                    new XElement("syncStatus",
                        new XElement("leadId", r.Key.Id),
                        new XElement("status", r.Value),
                        Nil("error")),
                    returnLead ? LeadRecord(r.Key) : Nil("leadRecord"))
            };
        }

        private XElement[] SyncMultipleLeads(XElement p)
        {
            var dedup = Bool(p, "dedupEnabled") ?? true;
            var records = Items(p, "leadRecordList").ToList();
            if (records.Count == 0) throw new MktFault(20109, "Invalid parameter value: leadRecordList is empty");
            if (records.Count > 300) throw new MktFault(20109, "Invalid parameter value: too many leads (max 300)");
            var statuses = new List<XElement>();
            foreach (var record in records)
            {
                try
                {
                    var r = Sync(record, null, dedup);
                    statuses.Add(new XElement("syncStatus", new XElement("leadId", r.Key.Id), new XElement("status", r.Value), Nil("error")));
                }
                catch (MktFault f)
                {
                    statuses.Add(new XElement("syncStatus", new XElement("leadId", Int(record, "Id") ?? 0), new XElement("status", "FAILED"),
                        new XElement("error", f.Code + " - " + f.Message)));
                }
            }
            return new[] { new XElement("result", new XElement("syncStatusList", statuses)) };
        }

        // ---------- activities ----------

        private static string Compact(string s) => (s ?? "").Replace(" ", "").ToLowerInvariant();

        /// <summary>An activity as getLeadActivity and getLeadChanges answer it, with what each adds.</summary>
        private static XElement ActivityRecord(string name, MktActivity a, params object[] more) =>
            new XElement(name,
                new XElement("id", a.Id),
                new XElement("activityDateTime", Xd(a.At)),
                new XElement("activityType", a.Type),
                a.AssetName == null ? Nil("mktgAssetName") : new XElement("mktgAssetName", a.AssetName),
                new XElement("activityAttributes", a.Attributes.Select(kv =>
                    new XElement("attribute", new XElement("attrName", kv.Key), new XElement("attrType", "string"), new XElement("attrValue", kv.Value)))),
                a.Campaign == null ? Nil("campaign") : new XElement("campaign", a.Campaign),
                more);

        private static XElement StreamPosition(int offset) => new XElement("newStartPosition", new XElement("offset", PositionToken(offset)));

        private XElement[] GetLeadActivity(XElement p)
        {
            var key = C(p, "leadKey");
            var lead = FindLeads(V(key, "keyType"), V(key, "keyValue")).FirstOrDefault();
            if (lead == null) throw new MktFault(20103, "Lead not found");
            // Only includeTypes is read here, so an excludeTypes list in the activityFilter has no
            // effect in this stub, whereas Marketo leaves out the activity types it names.
            var include = Items(C(p, "activityFilter"), "includeTypes").Select(x => Compact(x.Value)).ToList();
            var acts = _s.Activities.Where(a => a.LeadId == lead.Id && (include.Count == 0 || include.Contains(Compact(a.Type))))
                .OrderByDescending(a => a.At).ThenByDescending(a => a.Id).ToList();
            var offset = PositionOffset(V(C(p, "startPosition"), "offset"));
            var batch = Int(p, "batchSize") ?? 100;
            if (batch <= 0 || batch > 100) batch = 100;
            var page = acts.Skip(offset).Take(batch).ToList();
            var name = (lead.Get("firstName") + " " + lead.Get("lastName")).Trim();
            return new[]
            {
                new XElement("leadActivityList",
                    new XElement("returnCount", page.Count),
                    new XElement("remainingCount", Math.Max(0, acts.Count - offset - page.Count)),
                    StreamPosition(offset + page.Count),
                    new XElement("activityRecordList", page.Select(a =>
                        ActivityRecord("activityRecord", a,
                            new XElement("personName", name),
                            new XElement("mktPersonId", lead.Id.ToString()),
                            Nil("foreignSysId"),
                            lead.Get("company") == null ? Nil("orgName") : new XElement("orgName", lead.Get("company")),
                            Nil("foreignSysOrgId")))))
            };
        }

        private XElement[] GetLeadChanges(XElement p)
        {
            var start = C(p, "startPosition");
            if (start == null) throw new MktFault(20109, "Invalid parameter value: startPosition is required");
            var oldest = Date(start, "activityCreatedAt");
            var offset = PositionOffset(V(start, "offset"));
            IEnumerable<MktActivity> acts = _s.Activities;
            var names = Items(p, "activityNameFilter").Select(x => Compact(x.Value)).ToList();
            if (names.Count > 0) acts = acts.Where(a => names.Contains(Compact(a.Type)));
            if (oldest.HasValue) acts = acts.Where(a => a.At >= oldest);
            var all = acts.OrderBy(a => a.At).ThenBy(a => a.Id).ToList();
            var batch = Int(p, "batchSize") ?? 300;
            if (batch <= 0 || batch > 300) batch = 300;
            var page = all.Skip(offset).Take(batch).ToList();
            return new[]
            {
                new XElement("result",
                    new XElement("returnCount", page.Count),
                    new XElement("remainingCount", Math.Max(0, all.Count - offset - page.Count)),
                    StreamPosition(offset + page.Count),
                    new XElement("leadChangeRecordList", page.Select(a =>
                        ActivityRecord("leadChangeRecord", a, new XElement("mktPersonId", a.LeadId.ToString())))))
            };
        }

        // ---------- lists ----------

        private XElement[] ListOperation(XElement p)
        {
            var op = V(p, "listOperation");
            var listKey = C(p, "listKey");
            var keyType = V(listKey, "keyType");
            var keyValue = V(listKey, "keyValue");
            if (keyType != "MKTOLISTNAME") throw new MktFault(20109, "Invalid parameter value: list keyType " + keyType + " is not supported");
            var list = _s.Lists.FirstOrDefault(l => l.Name == keyValue);
            if (list == null) throw new MktFault(20108, "List '" + keyValue + "' not found");
            var strict = Bool(p, "strict") ?? false;
            var members = Items(p, "listMemberList").ToList();
            if (members.Count > 100) throw new MktFault(20109, "Invalid parameter value: too many leads (max 100)");

            var resolved = members.Select(m => new { key = m, lead = FindLeads(V(m, "keyType"), V(m, "keyValue")).FirstOrDefault() }).ToList();
            var statuses = new List<XElement>();
            var success = true;
            if (op == "ISMEMBEROFLIST")
            {
                foreach (var r in resolved)
                    statuses.Add(LeadStatus(r.key, r.lead != null && list.LeadIds.Contains(r.lead.Id)));
            }
            else if (op == "ADDTOLIST" || op == "REMOVEFROMLIST")
            {
                var missing = resolved.Where(r => r.lead == null).ToList();
                if (strict && missing.Count > 0)
                    throw new MktFault(20103, "Lead not found: " + string.Join(", ", missing.Select(m => V(m.key, "keyValue"))));
                foreach (var r in resolved)
                {
                    var ok = r.lead != null && (op == "ADDTOLIST" ? (_s.AddToList(list, r.lead) || true) : _s.RemoveFromList(list, r.lead));
                    if (!ok) { success = false; statuses.Add(LeadStatus(r.key, false)); }
                }
            }
            else throw new MktFault(20109, "Invalid parameter value: listOperation " + op);
            return new[]
            {
                new XElement("result",
                    new XElement("success", Xb(success)),
                    statuses.Count == 0 ? Nil("statusList") : new XElement("statusList", statuses))
            };
        }

        private static XElement LeadStatus(XElement key, bool status) =>
            new XElement("leadStatus",
                new XElement("leadKey", new XElement("keyType", V(key, "keyType")), new XElement("keyValue", V(key, "keyValue"))),
                new XElement("status", Xb(status)));

        // ---------- mobjects ----------

        private XElement[] DescribeMObject(XElement p)
        {
            var name = V(p, "objectName");
            XElement metadata;
            var now = Xd(DateTime.UtcNow);
            if (string.Equals(name, "LeadRecord", StringComparison.OrdinalIgnoreCase))
            {
                metadata = new XElement("metadata",
                    new XElement("name", "LeadRecord"),
                    Nil("description"),
                    new XElement("isCustom", "false"),
                    new XElement("isVirtual", "false"),
                    new XElement("fieldList", _s.Fields.Select(f =>
                        new XElement("field",
                            new XElement("name", f.SoapName),
                            Nil("description"),
                            new XElement("displayName", f.DisplayName),
                            new XElement("sourceObject", "Lead"),
                            new XElement("dataType", f.DataType),
                            f.Length.HasValue ? new XElement("size", f.Length.Value) : Nil("size"),
                            new XElement("isReadonly", Xb(f.ReadOnly)),
                            new XElement("isUpdateBlocked", "false"),
                            new XElement("isName", "false"),
                            new XElement("isPrimaryKey", Xb(f.RestName == "id")),
                            new XElement("isCustom", Xb(f.Custom)),
                            new XElement("isDynamic", "false"),
                            Nil("dynamicFieldRef"),
                            new XElement("updatedAt", now)))),
                    new XElement("updatedAt", now));
            }
            else throw new MktFault(20109, "Invalid parameter value: MObject '" + name + "' not found");
            return new[] { new XElement("result", metadata) };
        }

        private static Dictionary<string, string> ProgramValues(MktProgram pr) => new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["Id"] = pr.Id.ToString(), ["Name"] = pr.Name, ["Description"] = pr.Description, ["Type"] = pr.Type,
            ["Channel"] = pr.Channel, ["Status"] = pr.Status, ["Workspace"] = pr.Workspace, ["FolderId"] = pr.FolderId.ToString(),
            ["CreatedAt"] = Xd(pr.CreatedAt), ["UpdatedAt"] = Xd(pr.UpdatedAt)
        };

        private XElement[] GetMObjects(XElement p)
        {
            var type = V(p, "type");
            // This stub serves only the Program type and reads only streamPosition, so
            // mObjCriteriaList filters are ignored and every program comes back in id order, 100
            // per page; Marketo's getMObjects also serves Opportunity and OpportunityPersonRole
            // and applies the criteria.
            if (!string.Equals(type, "Program", StringComparison.OrdinalIgnoreCase))
                throw new MktFault(20109, "Invalid parameter value: MObject type '" + type + "' is not supported");
            var all = _s.Programs.OrderBy(pr => pr.Id).ToList();
            var offset = PositionOffset(V(p, "streamPosition"));
            const int batch = 100;
            var page = all.Skip(offset).Take(batch).ToList();
            var hasMore = offset + page.Count < all.Count;
            return new[]
            {
                new XElement("result",
                    new XElement("returnCount", page.Count),
                    new XElement("hasMore", Xb(hasMore)),
                    new XElement("newStreamPosition", hasMore ? PositionToken(offset + page.Count) : ""),
                    new XElement("mObjectList", page.Select(pr =>
                        new XElement("mObject",
                            new XElement("type", "Program"),
                            new XElement("id", pr.Id),
                            Nil("externalKey"),
                            new XElement("createdAt", Xd(pr.CreatedAt)),
                            new XElement("updatedAt", Xd(pr.UpdatedAt)),
                            new XElement("attribList", ProgramValues(pr).Where(kv => kv.Value != null)
                                .Select(kv => new XElement("attrib", new XElement("name", kv.Key), new XElement("value", kv.Value)))),
                            Nil("typeAttribList"),
                            Nil("associationList")))))
            };
        }

        // ---------- campaigns ----------

        private XElement[] GetCampaignsForSource(XElement p)
        {
            var source = V(p, "source");
            IEnumerable<MktCampaign> cs;
            if (source == "MKTOWS") cs = _s.Campaigns.Where(c => c.Requestable && c.Active);
            else if (source == "SALES") cs = _s.Campaigns.Where(c => c.SalesRequestable && c.Active);
            else throw new MktFault(20109, "Invalid parameter value: source " + source);
            var name = V(p, "name");
            var exact = Bool(p, "exactName") ?? false;
            if (!string.IsNullOrEmpty(name))
                cs = exact ? cs.Where(c => c.Name == name) : cs.Where(c => c.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
            var list = cs.OrderBy(c => c.Id).ToList();
            return new[]
            {
                new XElement("result",
                    new XElement("returnCount", list.Count),
                    new XElement("campaignRecordList", list.Select(c =>
                        new XElement("campaignRecord",
                            new XElement("id", c.Id),
                            new XElement("name", c.Name),
                            c.Description == null ? Nil("description") : new XElement("description", c.Description)))))
            };
        }

        private MktCampaign CampaignByNames(string programName, string campaignName)
        {
            var c = _s.Campaigns.FirstOrDefault(x => x.Name == campaignName && x.ProgramName == programName);
            if (c == null) throw new MktFault(20109, "Invalid parameter value: campaign '" + campaignName + "' not found in program '" + programName + "'");
            return c;
        }

        private static Dictionary<string, string> Attribs(XElement list) =>
            (list?.Elements() ?? Enumerable.Empty<XElement>()).Where(a => V(a, "name") != null).ToDictionary(a => V(a, "name"), a => V(a, "value"));

        private XElement[] RequestCampaign(XElement p)
        {
            var source = V(p, "source");
            var campaignId = Int(p, "campaignId");
            MktCampaign c;
            if (campaignId.HasValue && campaignId.Value > 0)
            {
                c = _s.Campaigns.FirstOrDefault(x => x.Id == campaignId.Value);
                if (c == null) throw new MktFault(20109, "Invalid parameter value: campaign " + campaignId + " not found");
            }
            else c = CampaignByNames(V(p, "programName"), V(p, "campaignName"));
            if (!c.Active || !(source == "SALES" ? c.SalesRequestable : c.Requestable))
                throw new MktFault(20106, "Error in campaign request: campaign '" + c.Name + "' cannot be requested from source " + source);
            var keys = Items(p, "leadList").ToList();
            if (keys.Count == 0) throw new MktFault(20109, "Invalid parameter value: leadList is empty");
            if (keys.Count > 100) throw new MktFault(20109, "Invalid parameter value: too many leads (max 100)");
            var leads = new List<MktLead>();
            foreach (var k in keys)
            {
                var lead = FindLeads(V(k, "keyType"), V(k, "keyValue")).FirstOrDefault();
                if (lead == null) throw new MktFault(20103, "Lead not found: " + V(k, "keyValue"));
                leads.Add(lead);
            }
            var run = new MktCampaignRun { CampaignId = c.Id, RequestedAt = DateTime.UtcNow, How = "SOAP requestCampaign", Tokens = Attribs(C(p, "programTokenList")) };
            foreach (var lead in leads.Distinct())
            {
                run.LeadIds.Add(lead.Id);
                _s.AddActivity(lead.Id, "Request Campaign", c.Name, new Dictionary<string, string> { ["Source"] = source == "SALES" ? "Sales Insight" : "Web Service API" }, c.Name);
            }
            // The request is only recorded as a run plus a Request Campaign activity per lead; no
            // flow steps of the campaign are carried out on the leads, unlike Marketo, which runs
            // the campaign for them.
            _s.CampaignRuns.Add(run);
            return new[] { new XElement("result", new XElement("success", "true")) };
        }

        private XElement[] ScheduleCampaign(XElement p)
        {
            var c = CampaignByNames(V(p, "programName"), V(p, "campaignName"));
            if (c.Type != "batch") throw new MktFault(20106, "Error in campaign request: trigger campaign '" + c.Name + "' cannot be scheduled");
            var runAt = Date(p, "campaignRunAt") ?? DateTime.UtcNow.AddMinutes(5);
            // The schedule is only stored in CampaignRuns; nothing runs the batch campaign when
            // runAt is reached, unlike Marketo, which runs it at that time.
            _s.CampaignRuns.Add(new MktCampaignRun { CampaignId = c.Id, RequestedAt = DateTime.UtcNow, RunAt = runAt, How = "SOAP scheduleCampaign", Tokens = Attribs(C(p, "programTokenList")) });
            return new[] { new XElement("result", new XElement("success", "true")) };
        }

        // ---------- merge, channels, tags ----------

        private MktLead LeadFromKeyAttributes(IEnumerable<XElement> attributes)
        {
            foreach (var a in attributes)
            {
                var name = V(a, "attrName");
                var value = V(a, "attrValue");
                var keyType = string.Equals(name, "Id", StringComparison.OrdinalIgnoreCase) ? "IDNUM" : (name ?? "").ToUpperInvariant();
                var lead = FindLeads(keyType, value).FirstOrDefault();
                if (lead != null) return lead;
            }
            return null;
        }

        private XElement[] MergeLeads(XElement p)
        {
            var winner = LeadFromKeyAttributes(Items(p, "winningLeadKeyList"));
            if (winner == null) throw new MktFault(20103, "Lead not found: winning lead");
            var losers = new List<MktLead>();
            foreach (var keyList in Items(p, "losingLeadKeyLists"))
            {
                var loser = LeadFromKeyAttributes(keyList.Elements());
                if (loser == null) throw new MktFault(20103, "Lead not found: losing lead");
                if (loser.Id == winner.Id) throw new MktFault(20109, "Invalid parameter value: a lead cannot be merged into itself");
                losers.Add(loser);
            }
            if (losers.Count == 0) throw new MktFault(20109, "Invalid parameter value: losingLeadKeyLists is empty");
            foreach (var loser in losers)
            {
                foreach (var kv in loser.Fields)
                    if (string.IsNullOrEmpty(winner.Get(kv.Key))) winner.Fields[kv.Key] = kv.Value;
                foreach (var c in loser.Cookies) if (!winner.Cookies.Contains(c)) winner.Cookies.Add(c);
                foreach (var l in _s.Lists.Where(l => l.LeadIds.Contains(loser.Id))) l.LeadIds.Add(winner.Id);
                foreach (var a in _s.Activities.Where(a => a.LeadId == loser.Id)) a.LeadId = winner.Id;
                _s.DeleteLead(loser);
                _s.AddActivity(winner.Id, "Merge Leads", "Lead " + loser.Id);
            }
            winner.UpdatedAt = DateTime.UtcNow;
            return new[]
            {
                new XElement("result",
                    new XElement("mergeStatus",
                        new XElement("winningLeadId", winner.Id),
                        new XElement("losingLeadIdList", losers.Select(l => new XElement("integerItem", l.Id))),
                        new XElement("mergedInSales", "false"),
                        new XElement("status", "MERGED")))
            };
        }

        private XElement[] GetChannels(XElement p)
        {
            var tag = C(p, "tag");
            IEnumerable<MktChannel> chans = _s.Channels;
            if (tag != null)
            {
                var values = Items(tag, "values").Select(v => v.Value).ToList();
                if (values.Count > 0) chans = chans.Where(c => values.Contains(c.Name) || values.Contains(c.ApplicableProgramType));
            }
            var list = chans.ToList();
            return new[]
            {
                new XElement("result",
                    new XElement("returnCount", list.Count),
                    new XElement("channelList", list.Select(c =>
                        new XElement("channel",
                            new XElement("name", c.Name),
                            new XElement("applicableProgramType", c.ApplicableProgramType),
                            new XElement("progressionStatuses", c.ProgressionStatuses.Select(s =>
                                new XElement("progressionStatus",
                                    new XElement("name", s.Name),
                                    new XElement("step", s.Step),
                                    new XElement("isSuccess", Xb(s.IsSuccess)))))))))
            };
        }

        private XElement[] GetTags(XElement p)
        {
            var wanted = Items(p, "tagList").Select(t => V(t, "type")).Where(t => !string.IsNullOrEmpty(t)).ToList();
            var tags = _s.Tags.Where(t => wanted.Count == 0 || wanted.Contains(t.Type, StringComparer.OrdinalIgnoreCase)).ToList();
            return new[]
            {
                new XElement("result",
                    new XElement("returnCount", tags.Count),
                    new XElement("tagList", tags.Select(t =>
                        new XElement("tag",
                            new XElement("type", t.Type),
                            new XElement("values", t.Values.Select(v => new XElement("stringItem", v)))))))
            };
        }
    }
}
