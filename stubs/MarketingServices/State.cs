// Stand-in for the outside marketing services (Marketo REST + SOAP mktows 2_13, Silverpop/IBM/Acoustic Engage
// OAuth + XML API), written for this project's tests and sites. This file holds their in-memory state, seeded
// from seed.json at start; every answer of the stand-in is computed from it and from what earlier calls changed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace MarketingServices
{
    // ---------------- Marketo ----------------

    public class MktField
    {
        public int Id { get; set; }
        public string DisplayName { get; set; }
        public string DataType { get; set; }
        public int? Length { get; set; }
        public string RestName { get; set; }
        public string SoapName { get; set; }
        public bool ReadOnly { get; set; }
        public bool Custom { get; set; }
    }

    public class MktLead
    {
        public int Id { get; set; }
        /// <summary>Field values keyed by REST name (case-insensitive).</summary>
        public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public List<string> Cookies { get; set; } = new List<string>();
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }

        public string Get(string restName) => Fields.TryGetValue(restName, out var v) ? v : null;
        public string Email => Get("email");
    }

    public class MktList
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ProgramName { get; set; }
        public string WorkspaceName { get; set; } = "Default";
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public HashSet<int> LeadIds { get; set; } = new HashSet<int>();
    }

    public class MktProgram
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public string Channel { get; set; }
        public string Status { get; set; }
        public string Workspace { get; set; } = "Default";
        public int FolderId { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
    }

    public class MktCampaign
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>"trigger" or "batch".</summary>
        public string Type { get; set; }
        public string ProgramName { get; set; }
        public int ProgramId { get; set; }
        public string WorkspaceName { get; set; } = "Default";
        public bool Active { get; set; } = true;
        /// <summary>Has a "Campaign is Requested" trigger with source Web Service API (MKTOWS).</summary>
        public bool Requestable { get; set; }
        /// <summary>Has a "Campaign is Requested" trigger with source Sales Insight (SALES).</summary>
        public bool SalesRequestable { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
    }

    public class MktCampaignRun
    {
        public int CampaignId { get; set; }
        public List<int> LeadIds { get; set; } = new List<int>();
        public Dictionary<string, string> Tokens { get; set; } = new Dictionary<string, string>();
        public DateTime RequestedAt { get; set; }
        public DateTime? RunAt { get; set; }
        public string How { get; set; }
    }

    public class MktFolder
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>"Folder" or "Program".</summary>
        public string Type { get; set; } = "Folder";
        public int? ParentId { get; set; }
        public string ParentType { get; set; } = "Folder";
        public string Workspace { get; set; } = "Default";
        public bool IsSystem { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
    }

    public class MktEmailTemplate
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Content { get; set; }
        public string Status { get; set; } = "draft";
        public int FolderId { get; set; }
        public string FolderType { get; set; } = "Folder";
        public string Workspace { get; set; } = "Default";
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
    }

    public class MktActivity
    {
        public long Id { get; set; }
        public int LeadId { get; set; }
        public DateTime At { get; set; }
        /// <summary>Display name, e.g. "Visit Webpage", "Add to List", "Change Data Value".</summary>
        public string Type { get; set; }
        public string AssetName { get; set; }
        public string Campaign { get; set; }
        public Dictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();
    }

    public class MktTag
    {
        public string Type { get; set; }
        public List<string> Values { get; set; } = new List<string>();
    }

    public class MktProgressionStatus
    {
        public string Name { get; set; }
        public int Step { get; set; }
        public bool IsSuccess { get; set; }
    }

    public class MktChannel
    {
        public string Name { get; set; }
        public string ApplicableProgramType { get; set; }
        public List<MktProgressionStatus> ProgressionStatuses { get; set; } = new List<MktProgressionStatus>();
    }

    public class MarketoState
    {
        public List<MktField> Fields { get; set; } = new List<MktField>();
        public List<MktLead> Leads { get; set; } = new List<MktLead>();
        public List<MktList> Lists { get; set; } = new List<MktList>();
        public List<MktProgram> Programs { get; set; } = new List<MktProgram>();
        public List<MktCampaign> Campaigns { get; set; } = new List<MktCampaign>();
        public List<MktFolder> Folders { get; set; } = new List<MktFolder>();
        public List<MktEmailTemplate> EmailTemplates { get; set; } = new List<MktEmailTemplate>();
        public List<MktActivity> Activities { get; set; } = new List<MktActivity>();
        public List<MktTag> Tags { get; set; } = new List<MktTag>();
        public List<MktChannel> Channels { get; set; } = new List<MktChannel>();
        [JsonIgnore] public List<MktCampaignRun> CampaignRuns { get; } = new List<MktCampaignRun>();

        [JsonIgnore] public int NextLeadId;
        [JsonIgnore] public int NextTemplateId;
        [JsonIgnore] public long NextActivityId;

        public MktField FindField(string name) =>
            name == null ? null : Fields.FirstOrDefault(f => string.Equals(f.RestName, name, StringComparison.OrdinalIgnoreCase))
                                 ?? Fields.FirstOrDefault(f => string.Equals(f.SoapName, name, StringComparison.OrdinalIgnoreCase));

        public MktLead LeadById(int id) => Leads.FirstOrDefault(l => l.Id == id);

        public IEnumerable<MktLead> LeadsByEmail(string email) =>
            Leads.Where(l => string.Equals(l.Email, email, StringComparison.OrdinalIgnoreCase));

        /// <summary>Munchkin cookie "id:XXX-XXX-XXX&amp;token:_mch-..." matches exactly or by its token part.</summary>
        public MktLead LeadByCookie(string cookie)
        {
            if (string.IsNullOrWhiteSpace(cookie)) return null;
            var token = CookieToken(cookie);
            return Leads.FirstOrDefault(l => l.Cookies.Any(c => c == cookie || (token != null && CookieToken(c) == token)));
        }

        public static string CookieToken(string cookie)
        {
            if (cookie == null) return null;
            var decoded = Uri.UnescapeDataString(cookie);
            var i = decoded.IndexOf("token:", StringComparison.OrdinalIgnoreCase);
            if (i < 0) return decoded.StartsWith("_mch-") ? decoded : null;
            var t = decoded.Substring(i + 6);
            var amp = t.IndexOf('&');
            return amp >= 0 ? t.Substring(0, amp) : t;
        }

        public void AddActivity(int leadId, string type, string asset, Dictionary<string, string> attrs = null, string campaign = null)
        {
            Activities.Add(new MktActivity
            {
                Id = ++NextActivityId, LeadId = leadId, At = DateTime.UtcNow, Type = type, AssetName = asset,
                Campaign = campaign, Attributes = attrs ?? new Dictionary<string, string>()
            });
        }

        /// <summary>Sets one field value; records a "Change Data Value" activity when it changes.</summary>
        public void SetField(MktLead lead, MktField field, string value, bool isNew)
        {
            var old = lead.Get(field.RestName);
            if (old == value) return;
            lead.Fields[field.RestName] = value;
            if (!isNew)
                AddActivity(lead.Id, "Change Data Value", field.DisplayName, new Dictionary<string, string>
                {
                    ["Attribute Name"] = field.DisplayName, ["Old Value"] = old ?? "", ["New Value"] = value ?? ""
                });
        }

        public MktLead NewLead()
        {
            var lead = new MktLead { Id = ++NextLeadId, CreatedAt = DateTime.UtcNow, UpdatedAt = DateTime.UtcNow };
            Leads.Add(lead);
            AddActivity(lead.Id, "New Lead", "Web service API");
            return lead;
        }

        public void DeleteLead(MktLead lead)
        {
            Leads.Remove(lead);
            foreach (var l in Lists) l.LeadIds.Remove(lead.Id);
        }

        public bool AddToList(MktList list, MktLead lead)
        {
            if (!list.LeadIds.Add(lead.Id)) return false;
            list.UpdatedAt = DateTime.UtcNow;
            AddActivity(lead.Id, "Add to List", list.Name, new Dictionary<string, string> { ["List ID"] = list.Id.ToString() });
            return true;
        }

        public bool RemoveFromList(MktList list, MktLead lead)
        {
            if (!list.LeadIds.Remove(lead.Id)) return false;
            list.UpdatedAt = DateTime.UtcNow;
            AddActivity(lead.Id, "Remove from List", list.Name, new Dictionary<string, string> { ["List ID"] = list.Id.ToString() });
            return true;
        }

        internal void AfterLoad()
        {
            NextLeadId = Leads.Count == 0 ? 0 : Leads.Max(l => l.Id);
            NextTemplateId = EmailTemplates.Count == 0 ? 1000 : EmailTemplates.Max(t => t.Id);
            NextActivityId = Activities.Count == 0 ? 0 : Activities.Max(a => a.Id);
            foreach (var l in Leads)
            {
                l.Fields = new Dictionary<string, string>(l.Fields, StringComparer.OrdinalIgnoreCase);
                if (l.UpdatedAt == default(DateTime)) l.UpdatedAt = l.CreatedAt;
            }
        }
    }

    // ---------------- Silverpop ----------------

    public class SpColumn
    {
        public string Name { get; set; }
        /// <summary>Engage column type code (0 text, 1 yes/no, 2 numeric, 3 date, 5 country, 6 select one, 9 system/email, ...).</summary>
        public int Type { get; set; }
        public string Default { get; set; }
        public List<string> SelectionValues { get; set; } = new List<string>();
    }

    public class SpDatabase
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Visibility { get; set; } = 1;
        public string ParentName { get; set; } = "Databases";
        public int ParentFolderId { get; set; }
        public List<SpColumn> Columns { get; set; } = new List<SpColumn>();
        public List<string> KeyColumns { get; set; } = new List<string> { "EMAIL" };
        public DateTime LastModified { get; set; }
    }

    public class SpContactList
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int DatabaseId { get; set; }
        public int Visibility { get; set; } = 1;
        public HashSet<long> Members { get; set; } = new HashSet<long>();
        public DateTime LastModified { get; set; }
    }

    public class SpRecipient
    {
        public long Id { get; set; }
        public int DatabaseId { get; set; }
        public string Email { get; set; }
        public Dictionary<string, string> Columns { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public int CreatedFrom { get; set; } = 1;
        public DateTime Created { get; set; }
        public DateTime LastModified { get; set; }
        public DateTime? OptedIn { get; set; }
        public DateTime? OptedOut { get; set; }
        public List<string> VisitorKeys { get; set; } = new List<string>();
    }

    public class SpProgramContact
    {
        public long RecipientId { get; set; }
        public DateTime Entered { get; set; }
        public DateTime? Exited { get; set; }
    }

    public class SpProgram
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ListId { get; set; }
        public string Notes { get; set; }
        public string State { get; set; } = "ACTIVE";
        public string TimeZone { get; set; } = "UTC";
        public DateTime Created { get; set; }
        public DateTime LastModified { get; set; }
        public DateTime Start { get; set; }
        public DateTime? End { get; set; }
        public List<SpProgramContact> Contacts { get; set; } = new List<SpProgramContact>();
    }

    public class SpScoreComponent
    {
        public string Key { get; set; }
        public string Description { get; set; }
        public List<string> Values { get; set; } = new List<string>();
    }

    public class SpScoringModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Created { get; set; }
        public DateTime LastModified { get; set; }
        public List<SpScoreComponent> Components { get; set; } = new List<SpScoreComponent>();
    }

    public class SpContactScore
    {
        public long RecipientId { get; set; }
        public int ModelId { get; set; }
        public Dictionary<string, string> Scores { get; set; } = new Dictionary<string, string>();
    }

    public class SpMailing
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Subject { get; set; }
        public string FromName { get; set; }
        public string FromAddress { get; set; }
        public string ReplyTo { get; set; }
        public int Visibility { get; set; } = 1;
        public string UserId { get; set; }
        public long ListId { get; set; }
        public int Encoding { get; set; }
        public int TrackingLevel { get; set; } = 4;
        public string FolderPath { get; set; }
        public bool IsCrmTemplate { get; set; }
        public string HtmlBody { get; set; }
        public string AolBody { get; set; }
        public string TextBody { get; set; }
        public List<KeyValuePair<string, string>> ClickThroughs { get; set; } = new List<KeyValuePair<string, string>>();
        public DateTime LastModified { get; set; }
    }

    public class SpSentMailing
    {
        public long RecipientId { get; set; }
        public long MailingId { get; set; }
        public DateTime Sent { get; set; }
        public int Opens { get; set; }
        public int Clicks { get; set; }
        public int Clickstreams { get; set; }
        public int Conversions { get; set; }
        public int Forwards { get; set; }
        public int Bounces { get; set; }
        public int OptOuts { get; set; }
    }

    public class SilverpopState
    {
        public string OrganizationId { get; set; } = "stub-org";
        public string UserId { get; set; } = "api.user@example.com";
        public List<SpDatabase> Databases { get; set; } = new List<SpDatabase>();
        public List<SpContactList> ContactLists { get; set; } = new List<SpContactList>();
        public List<SpRecipient> Recipients { get; set; } = new List<SpRecipient>();
        public List<SpProgram> Programs { get; set; } = new List<SpProgram>();
        public List<SpScoringModel> ScoringModels { get; set; } = new List<SpScoringModel>();
        public List<SpContactScore> ContactScores { get; set; } = new List<SpContactScore>();
        public List<SpMailing> MailingTemplates { get; set; } = new List<SpMailing>();
        public List<SpSentMailing> SentMailings { get; set; } = new List<SpSentMailing>();

        [JsonIgnore] public long NextRecipientId;
        [JsonIgnore] public long NextMailingId;

        public SpDatabase Database(int id) => Databases.FirstOrDefault(d => d.Id == id);
        public SpContactList ContactList(int id) => ContactLists.FirstOrDefault(c => c.Id == id);

        internal void AfterLoad()
        {
            NextRecipientId = Recipients.Count == 0 ? 100000000 : Recipients.Max(r => r.Id);
            NextMailingId = MailingTemplates.Count == 0 ? 9000 : MailingTemplates.Max(m => m.Id);
            foreach (var r in Recipients)
                r.Columns = new Dictionary<string, string>(r.Columns, StringComparer.OrdinalIgnoreCase);
        }
    }

    public class ServiceState
    {
        public MarketoState Marketo { get; set; } = new MarketoState();
        public SilverpopState Silverpop { get; set; } = new SilverpopState();

        /// <summary>
        /// The state is read once from the seed file and then lives only in memory. Nothing is
        /// written back, so every change made through the API is lost when the host stops, unlike
        /// the real services, which keep their data.
        /// </summary>
        public static ServiceState Load(string seedFile)
        {
            var state = JsonConvert.DeserializeObject<ServiceState>(File.ReadAllText(seedFile),
                new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc }) ?? new ServiceState();
            state.Marketo = state.Marketo ?? new MarketoState();
            state.Silverpop = state.Silverpop ?? new SilverpopState();
            state.Marketo.AfterLoad();
            state.Silverpop.AfterLoad();
            return state;
        }
    }
}
