// Stand-in for Silverpop (IBM / Acoustic Engage): the OAuth token endpoint (refresh-token grant) and the XML API,
// written for this project's tests and sites. Served under any path prefix: a path ending in /oauth/token or /XMLAPI
// is Silverpop, so a pod URL pattern like http://127.0.0.1:PORT/pod{0} works.
//   POST .../oauth/token  grant_type=refresh_token&client_id&client_secret&refresh_token
//        -> {access_token, token_type, refresh_token, expires_in}; wrong credentials -> 401 {error, error_description}
//   POST .../XMLAPI       <Envelope><Body><Method>...</Method></Body></Envelope>,
//        token as "Authorization: Bearer" (003) or an "access_token" header (006)
//        -> <Envelope><Body><RESULT><SUCCESS>TRUE</SUCCESS>...</RESULT></Body></Envelope>, or SUCCESS false + <Fault>.
// An unknown or expired token gets errorid 145 "Session has expired or is invalid" (006 ServiceBase retries once).
// Answers the methods 003's and 006's services send (see the switch in XmlApi).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace MarketingServices
{
    public class Silverpop
    {
        private readonly SilverpopState _s;
        private readonly ServiceOptions _o;
        private readonly TokenStore _tokens;

        public Silverpop(SilverpopState state, ServiceOptions options, TokenStore tokens)
        {
            _s = state; _o = options; _tokens = tokens;
        }

        private class SpFault : Exception
        {
            public readonly int Id;
            public SpFault(int id, string message) : base(message) { Id = id; }
        }

        // ---------- OAuth ----------

        public Resp Token(Req req)
        {
            var p = req.Params;
            if (p["grant_type"] != "refresh_token")
                return Resp.Json(Err("unsupported_grant_type", "Only grant_type=refresh_token is supported"), 400);
            if (p["client_id"] != _o.SilverpopClientId || p["client_secret"] != _o.SilverpopClientSecret)
                return Resp.Json(Err("invalid_client", "Bad client credentials"), 401);
            if (p["refresh_token"] != _o.SilverpopRefreshToken)
                return Resp.Json(Err("invalid_grant", "Invalid refresh token"), 401);
            var token = _tokens.Issue("sp-", _o.TokenSeconds);
            return Resp.Json(new JObject
            {
                ["access_token"] = token, ["token_type"] = "bearer", ["refresh_token"] = _o.SilverpopRefreshToken, ["expires_in"] = _o.TokenSeconds
            }.ToString(Newtonsoft.Json.Formatting.None));
        }

        private static string Err(string error, string description) =>
            new JObject { ["error"] = error, ["error_description"] = description }.ToString(Newtonsoft.Json.Formatting.None);

        // ---------- XML API ----------

        public Resp XmlApi(Req req)
        {
            XElement method;
            try
            {
                method = XDocument.Parse(req.Body).Root?.Elements().FirstOrDefault(e => e.Name.LocalName == "Body")?.Elements().FirstOrDefault();
            }
            catch (XmlException)
            {
                return Fault(51, "Invalid XML Request", null);
            }
            if (method == null) return Fault(50, "Server Error: no XML passed in the request", null);
            var name = method.Name.LocalName;

            var token = req.Headers["access_token"];
            var auth = req.Headers["Authorization"];
            if (auth != null && auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) token = auth.Substring(7).Trim();
            if (_tokens.Check(token) != "ok") return Fault(145, "Session has expired or is invalid", name);

            try
            {
                List<object> content;
                switch (name)
                {
                    case "GetLists": content = GetLists(method); break;
                    case "GetListMetaData": content = GetListMetaData(method); break;
                    case "AddRecipient": content = AddRecipient(method); break;
                    case "UpdateRecipient": content = UpdateRecipient(method); break;
                    case "SelectRecipientData": content = SelectRecipientData(method); break;
                    case "OptOutRecipient": content = OptOutRecipient(method); break;
                    case "RemoveRecipient": content = RemoveRecipient(method); break;
                    case "AddContactToContactList": content = AddContactToContactList(method); break;
                    case "GetPrograms": content = GetPrograms(method); break;
                    case "GetProgramsByContact": content = GetProgramsByContact(method); break;
                    case "GetScoringModels": content = GetScoringModels(); break;
                    case "GetContactScores": content = GetContactScores(method); break;
                    case "GetMailingTemplates": content = GetMailingTemplates(method); break;
                    case "PreviewMailing": content = PreviewMailing(method); break;
                    case "SaveMailing": content = SaveMailing(method); break;
                    case "ListRecipientMailings": content = ListRecipientMailings(method); break;
                    // Any method name not in this switch gets fault 50 in this stub, while the
                    // real XML API answers many more methods than the ones listed here.
                    default: throw new SpFault(50, "Server Error: method " + name + " is not answered by this stand-in");
                }
                var result = new XElement("RESULT", new XElement("SUCCESS", "TRUE"), content);
                return Resp.Xml(new XElement("Envelope", new XElement("Body", result)).ToString(SaveOptions.DisableFormatting));
            }
            catch (SpFault f)
            {
                return Fault(f.Id, f.Message, name);
            }
        }

        private static Resp Fault(int id, string text, string method)
        {
            var env = new XElement("Envelope", new XElement("Body",
                new XElement("RESULT", new XElement("SUCCESS", "false")),
                new XElement("Fault",
                    new XElement("Request"),
                    new XElement("FaultCode"),
                    new XElement("FaultString", new XCData(text)),
                    new XElement("detail",
                        new XElement("error",
                            new XElement("errorid", id),
                            new XElement("module"),
                            new XElement("class", "SP.API"),
                            new XElement("method", method ?? ""))))));
            return Resp.Xml(env.ToString(SaveOptions.DisableFormatting));
        }

        // ---------- helpers ----------

        private static XElement C(XElement e, string name) =>
            e?.Elements().FirstOrDefault(x => string.Equals(x.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));

        private static string V(XElement e, string name) => C(e, name)?.Value?.Trim();

        private static long L(XElement e, string name) => long.TryParse(V(e, name), out var v) ? v : 0;
        private static int I(XElement e, string name) => int.TryParse(V(e, name), out var v) ? v : 0;

        private static bool B(XElement e, string name)
        {
            var v = V(e, name);
            return v != null && (v.Equals("true", StringComparison.OrdinalIgnoreCase) || v == "1" || v.Equals("yes", StringComparison.OrdinalIgnoreCase));
        }

        private static string Sd(DateTime d) => d.ToString("MM/dd/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
        private static string Sd(DateTime? d) => d.HasValue ? Sd(d.Value) : "";

        /// <summary>COLUMN / SYNC_FIELD elements: NAME+VALUE children, or name attribute + text.</summary>
        private static List<KeyValuePair<string, string>> Pairs(IEnumerable<XElement> columns)
        {
            var list = new List<KeyValuePair<string, string>>();
            foreach (var c in columns)
            {
                var name = V(c, "NAME") ?? (string)c.Attribute("name");
                if (string.IsNullOrEmpty(name)) throw new SpFault(316, "Invalid XML in request: COLUMN Element found without a NAME.");
                var value = C(c, "VALUE") != null ? C(c, "VALUE").Value : (c.HasElements ? null : c.Value);
                list.Add(new KeyValuePair<string, string>(name, value));
            }
            return list;
        }

        private static List<KeyValuePair<string, string>> Columns(XElement m) =>
            Pairs(m.Elements().Where(e => e.Name.LocalName == "COLUMN"));

        private static bool IsEmailName(string n) => string.Equals(n, "EMAIL", StringComparison.OrdinalIgnoreCase);

        private SpDatabase DatabaseOf(int listId, out SpContactList contactList)
        {
            contactList = _s.ContactList(listId);
            if (contactList != null) return _s.Database(contactList.DatabaseId);
            var db = _s.Database(listId);
            if (db == null)
            {
                if (listId == 0) throw new SpFault(100, "Parameter LIST_ID was not provided in API call.");
                throw new SpFault(106, "List ID is not valid.");
            }
            return db;
        }

        private IEnumerable<SpRecipient> InDb(SpDatabase db) => _s.Recipients.Where(r => r.DatabaseId == db.Id);

        /// <summary>Finds a recipient of a database by the keys a request carries.</summary>
        private SpRecipient Find(SpDatabase db, XElement m, IList<KeyValuePair<string, string>> cols, bool useVisitorKey = true)
        {
            var id = L(m, "RECIPIENT_ID");
            if (id > 0) return InDb(db).FirstOrDefault(r => r.Id == id);
            var email = V(m, "EMAIL") ?? cols.FirstOrDefault(kv => IsEmailName(kv.Key)).Value;
            if (!string.IsNullOrEmpty(email))
            {
                var byEmail = InDb(db).FirstOrDefault(r => string.Equals(r.Email, email, StringComparison.OrdinalIgnoreCase));
                if (byEmail != null || !useVisitorKey) return byEmail;
            }
            var visitor = V(m, "VISITOR_KEY");
            if (useVisitorKey && !string.IsNullOrEmpty(visitor)) return InDb(db).FirstOrDefault(r => r.VisitorKeys.Contains(visitor));
            return null;
        }

        private SpRecipient Contact(XElement m)
        {
            var id = L(m, "CONTACT_ID");
            return _s.Recipients.FirstOrDefault(r => r.Id == id);
        }

        /// <summary>Writes column values the database knows (EMAIL goes to the email); unknown columns are ignored.</summary>
        private void Apply(SpDatabase db, SpRecipient r, IEnumerable<KeyValuePair<string, string>> cols)
        {
            foreach (var kv in cols)
            {
                if (IsEmailName(kv.Key)) { if (!string.IsNullOrEmpty(kv.Value)) r.Email = kv.Value; continue; }
                var col = db.Columns.FirstOrDefault(c => string.Equals(c.Name, kv.Key, StringComparison.OrdinalIgnoreCase));
                if (col != null) r.Columns[col.Name] = kv.Value;
            }
            r.LastModified = DateTime.UtcNow;
            db.LastModified = DateTime.UtcNow;
        }

        private List<object> Org(params object[] more)
        {
            var l = new List<object>(more);
            l.Add(new XElement("ORGANIZATION_ID", _s.OrganizationId));
            return l;
        }

        // ---------- lists ----------

        private XElement ListElement(int id, string name, int type, int size, int optOuts, DateTime modified, int visibility, string parentName, int parentFolderId)
        {
            // NUM_UNDELIVERABLE is always 0 in this stub, whereas the real GetLists reports how
            // many of the list's recipients are undeliverable.
            return new XElement("LIST",
                new XElement("ID", id), new XElement("NAME", name), new XElement("TYPE", type), new XElement("SIZE", size),
                new XElement("NUM_OPT_OUTS", optOuts), new XElement("NUM_UNDELIVERABLE", 0), new XElement("LAST_MODIFIED", Sd(modified)),
                new XElement("VISIBILITY", visibility), new XElement("PARENT_NAME", parentName), new XElement("USER_ID", _s.UserId),
                new XElement("PARENT_FOLDER_ID", parentFolderId), new XElement("IS_FOLDER", "false"),
                new XElement("FLAGGED_FOR_BACKUP", "false"), new XElement("SUPPRESSION_LIST_ID", 0));
        }

        private XElement DbElement(SpDatabase d) =>
            ListElement(d.Id, d.Name, 0, InDb(d).Count(), InDb(d).Count(r => r.OptedOut.HasValue), d.LastModified, d.Visibility, d.ParentName, d.ParentFolderId);

        private XElement ContactListElement(SpContactList c)
        {
            var db = _s.Database(c.DatabaseId);
            var el = ListElement(c.Id, c.Name, 18, c.Members.Count, _s.Recipients.Count(r => c.Members.Contains(r.Id) && r.OptedOut.HasValue),
                c.LastModified, c.Visibility, db?.Name, db?.ParentFolderId ?? 0);
            el.Add(new XElement("PARENT_DATABASE_ID", c.DatabaseId));
            return el;
        }

        private List<object> GetLists(XElement m)
        {
            if (C(m, "VISIBILITY") == null) throw new SpFault(100, "Parameter VISIBILITY was not provided in API call.");
            if (C(m, "LIST_TYPE") == null) throw new SpFault(100, "Parameter LIST_TYPE was not provided in API call.");
            var visibility = I(m, "VISIBILITY");
            var type = I(m, "LIST_TYPE");
            if (visibility != 0 && visibility != 1) throw new SpFault(104, "Visibility is not valid.");
            var result = new List<object>();
            if (type == 0 || type == 2)
                result.AddRange(_s.Databases.Where(d => d.Visibility == visibility).OrderBy(d => d.Id).Select(DbElement));
            if (type == 18 || type == 2)
                result.AddRange(_s.ContactLists.Where(c => c.Visibility == visibility).OrderBy(c => c.Id).Select(ContactListElement));
            if (!new[] { 0, 1, 2, 5, 6, 13, 15, 18 }.Contains(type)) throw new SpFault(105, "List type is not valid.");
            return result;
        }

        private static XElement ColumnMeta(SpColumn c) =>
            new XElement("COLUMN",
                new XElement("NAME", c.Name), new XElement("TYPE", c.Type), new XElement("DEFAULT_VALUE", c.Default ?? ""),
                c.SelectionValues.Count == 0 ? null : new XElement("SELECTION_VALUES", c.SelectionValues.Select(v => new XElement("VALUE", v))));

        private List<object> GetListMetaData(XElement m)
        {
            var db = DatabaseOf(I(m, "LIST_ID"), out var cl);
            var size = cl != null ? cl.Members.Count : InDb(db).Count();
            return Org(
                new XElement("ID", cl?.Id ?? db.Id), new XElement("NAME", cl?.Name ?? db.Name), new XElement("TYPE", cl != null ? 18 : 0),
                new XElement("SIZE", size), new XElement("NUM_OPT_OUTS", InDb(db).Count(r => r.OptedOut.HasValue)), new XElement("NUM_UNDELIVERABLE", 0),
                new XElement("LAST_MODIFIED", Sd(cl?.LastModified ?? db.LastModified)), new XElement("VISIBILITY", cl?.Visibility ?? db.Visibility),
                new XElement("PARENT_NAME", cl != null ? db.Name : db.ParentName), new XElement("USER_ID", _s.UserId),
                new XElement("PARENT_FOLDER_ID", db.ParentFolderId), new XElement("IS_FOLDER", "false"),
                new XElement("FLAGGED_FOR_BACKUP", "false"), new XElement("SUPPRESSION_LIST_ID", 0),
                cl != null ? new XElement("PARENT_DATABASE_ID", db.Id) : null,
                new XElement("COLUMNS", db.Columns.Select(ColumnMeta)),
                new XElement("KEY_COLUMNS", db.KeyColumns.Select(k => new XElement("COLUMN", new XElement("NAME", k)))));
        }

        // ---------- recipients ----------

        private List<object> AddRecipient(XElement m)
        {
            var db = DatabaseOf(I(m, "LIST_ID"), out var cl);
            var cols = Columns(m);
            var email = cols.FirstOrDefault(kv => IsEmailName(kv.Key)).Value;
            var existing = Find(db, m, cols, false);
            var createdFrom = I(m, "CREATED_FROM");
            if (existing != null)
            {
                if (!B(m, "UPDATE_IF_FOUND")) throw new SpFault(122, "Unable to add recipient. Recipient already exists.");
                Apply(db, existing, cols);
                if (createdFrom == 2 && existing.OptedOut.HasValue) { existing.OptedOut = null; existing.OptedIn = DateTime.UtcNow; }
            }
            else
            {
                if (db.KeyColumns.Any(IsEmailName) && string.IsNullOrEmpty(email)) throw new SpFault(121, "Unable to add recipient. No EMAIL provided.");
                if (!string.IsNullOrEmpty(email) && !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) throw new SpFault(1017, "Email Address is Invalid");
                existing = new SpRecipient
                {
                    Id = ++_s.NextRecipientId, DatabaseId = db.Id, CreatedFrom = createdFrom,
                    Created = DateTime.UtcNow, OptedIn = DateTime.UtcNow
                };
                foreach (var c in db.Columns.Where(c => !string.IsNullOrEmpty(c.Default))) existing.Columns[c.Name] = c.Default;
                Apply(db, existing, cols);
                _s.Recipients.Add(existing);
            }
            var visitor = V(m, "VISITOR_KEY");
            if (!string.IsNullOrEmpty(visitor) && !existing.VisitorKeys.Contains(visitor)) existing.VisitorKeys.Add(visitor);
            if (cl != null) { cl.Members.Add(existing.Id); cl.LastModified = DateTime.UtcNow; }
            return Org(new XElement("RecipientId", existing.Id));
        }

        private List<object> UpdateRecipient(XElement m)
        {
            var db = DatabaseOf(I(m, "LIST_ID"), out _);
            var cols = Columns(m);
            var r = Find(db, m, cols);
            if (r == null) throw new SpFault(123, "Unable to update recipient / recipient does not exist.");
            Apply(db, r, cols);
            return Org(new XElement("RecipientId", r.Id));
        }

        private List<object> SelectRecipientData(XElement m)
        {
            var db = DatabaseOf(I(m, "LIST_ID"), out var cl);
            var r = Find(db, m, Columns(m));
            if (r == null || (cl != null && !cl.Members.Contains(r.Id))) throw new SpFault(128, "Recipient is not a member of the list.");
            return Org(
                new XElement("EMAIL", r.Email), new XElement("Email", r.Email), new XElement("RecipientId", r.Id),
                new XElement("EmailType", 0), new XElement("LastModified", Sd(r.LastModified)), new XElement("CreatedFrom", r.CreatedFrom),
                new XElement("OptedIn", Sd(r.OptedIn)), new XElement("OptedOut", Sd(r.OptedOut)),
                new XElement("COLUMNS", db.Columns.Where(c => !IsEmailName(c.Name)).Select(c =>
                    new XElement("COLUMN", new XElement("NAME", c.Name), new XElement("VALUE", r.Columns.TryGetValue(c.Name, out var v) ? v : "")))));
        }

        private List<object> OptOutRecipient(XElement m)
        {
            var db = DatabaseOf(I(m, "LIST_ID"), out var cl);
            var r = Find(db, m, Columns(m));
            if (r == null) throw new SpFault(128, "Recipient is not a member of the list.");
            if (cl != null)
            {
                if (!cl.Members.Remove(r.Id)) throw new SpFault(128, "Recipient is not a member of the list.");
                cl.LastModified = DateTime.UtcNow;
            }
            else
            {
                r.OptedOut = DateTime.UtcNow;
                r.LastModified = DateTime.UtcNow;
            }
            return new List<object>();
        }

        private List<object> RemoveRecipient(XElement m)
        {
            var db = DatabaseOf(I(m, "LIST_ID"), out var cl);
            var r = Find(db, m, Columns(m));
            if (r == null) throw new SpFault(128, "Recipient is not a member of the list.");
            if (cl != null)
            {
                if (!cl.Members.Remove(r.Id)) throw new SpFault(128, "Recipient is not a member of the list.");
                cl.LastModified = DateTime.UtcNow;
                return new List<object>();
            }
            _s.Recipients.Remove(r);
            foreach (var c in _s.ContactLists) c.Members.Remove(r.Id);
            foreach (var p in _s.Programs) p.Contacts.RemoveAll(x => x.RecipientId == r.Id);
            db.LastModified = DateTime.UtcNow;
            return new List<object>();
        }

        private List<object> AddContactToContactList(XElement m)
        {
            var cl = _s.ContactList(I(m, "CONTACT_LIST_ID"));
            if (cl == null) throw new SpFault(106, "List ID is not valid.");
            var db = _s.Database(cl.DatabaseId);
            var contactId = L(m, "CONTACT_ID");
            var r = contactId > 0 ? InDb(db).FirstOrDefault(x => x.Id == contactId) : Find(db, m, Columns(m), false);
            if (r == null) throw new SpFault(1008, "Recipient Not Found in List");
            if (!cl.Members.Add(r.Id)) throw new SpFault(1018, "Error Adding Contact; Contact Already Exists in Contact List");
            cl.LastModified = DateTime.UtcNow;
            return new List<object>();
        }

        // ---------- programs and scoring ----------

        private static bool StateWanted(XElement m, string state)
        {
            var active = B(m, "INCLUDE_ACTIVE");
            var inactive = B(m, "INCLUDE_INACTIVE");
            if (!active && !inactive) return true;
            return state == "ACTIVE" ? active : inactive;
        }

        private List<object> GetPrograms(XElement m)
        {
            return new List<object>
            {
                new XElement("PROGRAMS", _s.Programs.Where(p => StateWanted(m, p.State)).OrderBy(p => p.Id).Select(p => new XElement("PROGRAM",
                    new XElement("ID", p.Id), new XElement("NAME", p.Name), new XElement("LIST_ID", p.ListId),
                    new XElement("NOTES", p.Notes ?? ""), new XElement("STATE", p.State), new XElement("TIME_ZONE", p.TimeZone),
                    new XElement("LAST_MODIFIED", Sd(p.LastModified)), new XElement("START_DATE", Sd(p.Start)),
                    new XElement("END_DATE", Sd(p.End)), new XElement("LAST_CONTACT_DATE", Sd(p.Contacts.Count == 0 ? (DateTime?)null : p.Contacts.Max(c => c.Entered))))))
            };
        }

        private List<object> GetProgramsByContact(XElement m)
        {
            var r = Contact(m);
            if (r == null) throw new SpFault(1001, "Recipient Id Not Found in List");
            var rows = _s.Programs.Where(p => StateWanted(m, p.State))
                .SelectMany(p => p.Contacts.Where(c => c.RecipientId == r.Id).Select(c => new { p, c }))
                .OrderBy(x => x.p.Id);
            return new List<object>
            {
                new XElement("PROGRAMS", rows.Select(x => new XElement("PROGRAM",
                    new XElement("ID", x.p.Id), new XElement("STATE", x.p.State),
                    new XElement("CONTACT_IN_PROGRAM", x.c.Exited.HasValue ? "false" : "true"),
                    new XElement("ENTERED_DATE", Sd(x.c.Entered)), new XElement("EXITED_DATE", Sd(x.c.Exited)))))
            };
        }

        private List<object> GetScoringModels()
        {
            return new List<object>
            {
                new XElement("MODELS", _s.ScoringModels.OrderBy(x => x.Id).Select(sm => new XElement("MODEL",
                    new XElement("ID", sm.Id), new XElement("NAME", sm.Name), new XElement("DESCRIPTION", sm.Description ?? ""),
                    new XElement("CREATED", Sd(sm.Created)), new XElement("LAST_MODIFIED", Sd(sm.LastModified)),
                    new XElement("SCORE_COMPONENT_TYPES", sm.Components.Select(c => new XElement("SCORE_COMPONENT_TYPE",
                        new XElement("KEY", c.Key), new XElement("DESCRIPTION", c.Description ?? ""),
                        new XElement("VALUES", c.Values.Select(v => new XElement("VALUE", v)))))))))
            };
        }

        private List<object> GetContactScores(XElement m)
        {
            var r = Contact(m);
            if (r == null) throw new SpFault(1001, "Recipient Id Not Found in List");
            var modelId = I(m, "MODEL_ID");
            if (modelId != 0 && !_s.ScoringModels.Any(x => x.Id == modelId)) throw new SpFault(100, "Scoring model " + modelId + " does not exist.");
            var scores = _s.ContactScores.Where(cs => cs.RecipientId == r.Id && (modelId == 0 || cs.ModelId == modelId));
            return new List<object>
            {
                new XElement("MODELS", scores.OrderBy(cs => cs.ModelId).Select(cs => new XElement("MODEL",
                    new XElement("ID", cs.ModelId), new XElement("NAME", _s.ScoringModels.FirstOrDefault(x => x.Id == cs.ModelId)?.Name ?? ""),
                    new XElement("SCORE_COMPONENTS", cs.Scores.Select(kv => new XElement("SCORE_COMPONENT", new XElement("KEY", kv.Key), new XElement("VALUE", kv.Value)))))))
            };
        }

        // ---------- mailings ----------

        private List<object> GetMailingTemplates(XElement m)
        {
            if (C(m, "VISIBILITY") == null) throw new SpFault(100, "Parameter VISIBILITY was not provided in API call.");
            var visibility = I(m, "VISIBILITY");
            return _s.MailingTemplates.Where(t => t.Visibility == visibility).OrderBy(t => t.Id).Select(t => (object)new XElement("MAILING_TEMPLATE",
                new XElement("MAILING_ID", t.Id), new XElement("MAILING_NAME", t.Name), new XElement("SUBJECT", t.Subject ?? ""),
                new XElement("LAST_MODIFIED", Sd(t.LastModified)), new XElement("VISIBILITY", t.Visibility == 1 ? "Shared" : "Private"),
                new XElement("USER_ID", t.UserId ?? _s.UserId), new XElement("FLAGGED_FOR_BACKUP", "false"))).ToList();
        }

        private List<object> PreviewMailing(XElement m)
        {
            var id = L(m, "MailingId");
            var t = _s.MailingTemplates.FirstOrDefault(x => x.Id == id);
            if (t == null) throw new SpFault(126, "Mailing does not exist.");
            var email = V(m, "RecipientEmail");
            SpRecipient r = null;
            if (!string.IsNullOrEmpty(email))
            {
                r = _s.Recipients.FirstOrDefault(x => (t.ListId == 0 || x.DatabaseId == t.ListId) && string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase))
                    ?? _s.Recipients.FirstOrDefault(x => string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase));
                if (r == null) throw new SpFault(128, "Recipient is not a member of the list.");
            }
            string Personalize(string body) => body == null ? "" : Regex.Replace(body, "%%([^%]+)%%", mm =>
            {
                var col = mm.Groups[1].Value;
                if (r == null) return mm.Value;
                if (IsEmailName(col)) return r.Email;
                return r.Columns.TryGetValue(col, out var v) ? v : "";
            });
            var html = Personalize(t.HtmlBody);
            // SPAMScore here only counts case-insensitive matches of five fixed words in the
            // personalized HTML body plus the subject; the real PreviewMailing does not score
            // mailings by such a word count.
            var spam = Regex.Matches(html + " " + t.Subject, @"\b(free|winner|cash|urgent|!!!)\b", RegexOptions.IgnoreCase).Count;
            return new List<object>
            {
                new XElement("HTMLBody", new XCData(html)), new XElement("AOLBody", new XCData(Personalize(t.AolBody))),
                new XElement("TextBody", new XCData(Personalize(t.TextBody))), new XElement("SPAMScore", spam.ToString("0.0", CultureInfo.InvariantCulture))
            };
        }

        private List<object> SaveMailing(XElement m)
        {
            var header = C(m, "Header");
            if (header == null) throw new SpFault(100, "Parameter Header was not provided in API call.");
            var name = V(header, "MailingName");
            if (string.IsNullOrEmpty(name)) throw new SpFault(100, "Parameter MailingName was not provided in API call.");
            var mailingId = L(header, "MailingID");
            SpMailing t;
            if (mailingId > 0)
            {
                t = _s.MailingTemplates.FirstOrDefault(x => x.Id == mailingId);
                if (t == null) throw new SpFault(107, "Mailing ID is not valid.");
                if (_s.MailingTemplates.Any(x => x.Id != mailingId && x.Name == name)) throw new SpFault(182, "A Mailing with the provided name already exists.");
            }
            else
            {
                if (_s.MailingTemplates.Any(x => x.Name == name)) throw new SpFault(182, "A Mailing with the provided name already exists.");
                t = new SpMailing { Id = ++_s.NextMailingId, UserId = _s.UserId };
                _s.MailingTemplates.Add(t);
            }
            var visibility = I(header, "Visibility");
            if (visibility != 0 && visibility != 1) throw new SpFault(104, "Visibility is not valid.");
            var tracking = C(header, "TrackingLevel") == null ? 4 : I(header, "TrackingLevel");
            if (tracking < 1 || tracking > 4) throw new SpFault(108, "Tracking Level is not valid.");
            var listId = L(header, "ListID");
            if (listId != 0 && _s.Database((int)listId) == null && _s.ContactList((int)listId) == null) throw new SpFault(106, "List ID is not valid.");
            t.Name = name;
            t.Subject = V(header, "Subject");
            t.FromName = V(header, "FromName");
            t.FromAddress = V(header, "FromAddress");
            t.ReplyTo = V(header, "ReplyTo");
            t.Visibility = visibility;
            t.TrackingLevel = tracking;
            t.Encoding = I(header, "Encoding");
            t.ListId = listId;
            t.FolderPath = V(header, "FolderPath");
            t.IsCrmTemplate = B(header, "IsCrmTemplate");
            var bodies = C(m, "MessageBodies");
            t.HtmlBody = C(bodies, "HTMLBody")?.Value;
            t.AolBody = C(bodies, "AOLBody")?.Value;
            t.TextBody = C(bodies, "TextBody")?.Value;
            t.ClickThroughs = (C(m, "ClickThroughs")?.Elements() ?? Enumerable.Empty<XElement>())
                .Select(c => new KeyValuePair<string, string>(V(c, "ClickThroughName"), V(c, "ClickThroughURL"))).ToList();
            t.LastModified = DateTime.UtcNow;
            return new List<object> { new XElement("MailingID", t.Id) };
        }

        private List<object> ListRecipientMailings(XElement m)
        {
            var db = DatabaseOf(I(m, "LIST_ID"), out _);
            var id = L(m, "RECIPIENT_ID");
            var r = InDb(db).FirstOrDefault(x => x.Id == id);
            if (r == null) throw new SpFault(128, "Recipient is not a member of the list.");
            // TotalAttachments and TotalMediaPlays are always 0 in this stub, unlike the real
            // ListRecipientMailings, which reports the recipient's tracked activity for those
            // counters as well.
            return _s.SentMailings.Where(x => x.RecipientId == r.Id).OrderBy(x => x.Sent).Select(x => (object)new XElement("Mailing",
                new XElement("MailingName", _s.MailingTemplates.FirstOrDefault(t => t.Id == x.MailingId)?.Name ?? ""),
                new XElement("MailingId", x.MailingId), new XElement("SentTS", Sd(x.Sent)),
                new XElement("TotalOpens", x.Opens), new XElement("TotalClickstreams", x.Clickstreams), new XElement("TotalClicks", x.Clicks),
                new XElement("TotalConversions", x.Conversions), new XElement("TotalAttachments", 0), new XElement("TotalForwards", x.Forwards),
                new XElement("TotalMediaPlays", 0), new XElement("TotalBounces", x.Bounces), new XElement("TotalOptOuts", x.OptOuts))).ToList();
        }
    }
}
