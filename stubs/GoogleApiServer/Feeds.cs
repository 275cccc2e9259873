// The stand-in's other areas: Groups Settings (Atom), Calendar ACL (JSON), and the GData feeds of
// email settings, calendar resources, shared contacts and Drive metadata.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace GoogleApiServer
{
    public partial class ApiServer
    {
        private readonly Dictionary<string, List<JsonObject>> fCalendarAcls = new Dictionary<string, List<JsonObject>>();
        private readonly List<Dictionary<string, string>> fResources = new List<Dictionary<string, string>>();
        private readonly List<KeyValuePair<string, XElement>> fContacts = new List<KeyValuePair<string, XElement>>();
        private readonly Dictionary<string, long[]> fDrive = new Dictionary<string, long[]>();

        /// <summary>
        /// PUT of an entry of apps:* elements stores each setting and answers all of them.
        /// </summary>
        private Reply GroupSettings(Request request, string email)
        {
            var group = fGroups.Find(candidate => Same(candidate.Email, email));
            if (group == null)
            {
                var errors = new XElement(Gd + "errors", new XElement(Gd + "error",
                    new XElement(Gd + "domain", "GData"), new XElement(Gd + "code", "notFound"),
                    new XElement(Gd + "internalReason", "Group not found: " + email)));
                return new Reply(404, "application/xml; charset=UTF-8", errors.ToString());
            }
            if (request.Method == "PUT")
            {
                foreach (var setting in XElement.Parse(request.Body).Elements().Where(element => element.Name.Namespace == Apps))
                {
                    group.Settings[setting.Name.LocalName] = setting.Value;
                }
            }
            return AtomReply(new XElement(Atom + "entry", new XAttribute(XNamespace.Xmlns + "apps", Apps),
                new XElement(Apps + "email", group.Email),
                group.Settings.Select(setting => new XElement(Apps + setting.Key, setting.Value))));
        }

        private Reply CalendarAcl(Request request, string calendarId, string ruleId)
        {
            if (!fCalendarAcls.TryGetValue(calendarId, out var rules))
            {
                fCalendarAcls[calendarId] = rules = new List<JsonObject>();
            }
            switch (request.Method)
            {
                case "GET" when ruleId == null:
                    return Json(new JsonObject { ["items"] = new JsonArray(rules.Select(rule => rule.DeepClone()).ToArray()) });
                case "POST" when ruleId == null:
                    var body = request.Json();
                    var type = (string)body["scope"]?["type"];
                    var rule = new JsonObject
                    {
                        ["id"] = type == "default" ? "default" : type + ":" + (string)body["scope"]?["value"],
                        ["role"] = body["role"]?.DeepClone(),
                        ["scope"] = body["scope"]?.DeepClone()
                    };
                    var index = rules.FindIndex(candidate => (string)candidate["id"] == (string)rule["id"]);
                    if (index < 0)
                    {
                        rules.Add(rule);
                    }
                    else
                    {
                        rules[index] = rule;
                    }
                    return Json(rule.DeepClone());
                case "DELETE" when ruleId != null:
                    if (rules.RemoveAll(candidate => (string)candidate["id"] == ruleId) == 0)
                    {
                        return JsonError(404, "Not Found");
                    }
                    return NoContent();
            }
            // Reading, replacing or patching a single rule by its id ends here as a 404 in this
            // stub, unlike the Calendar API, whose acl resource supports get, update and patch of
            // one rule.
            return JsonError(404, "Not Found");
        }

        /// <summary>
        /// .../emailsettings/2.0/{domain}/{user}/{setting}[/{item}] of one of the users.
        /// </summary>
        private Reply EmailSettings(Request request, string domain, string name, string setting, string item)
        {
            var user = FindUser(name + "@" + domain);
            if (user == null)
            {
                return AppsError(1301, name);
            }
            var method = request.Method;
            switch (setting)
            {
                case "imap":
                case "pop":
                case "webclip":
                case "forwarding":
                    if (!user.Settings.TryGetValue(setting, out var values))
                    {
                        user.Settings[setting] = values = new Dictionary<string, string> { ["enable"] = "false" };
                        if (setting == "pop" || setting == "forwarding")
                        {
                            values["action"] = "KEEP";
                        }
                    }
                    if (method == "PUT")
                    {
                        foreach (var property in Properties(request))
                        {
                            values[property.Key] = property.Value;
                        }
                    }
                    return AtomReply(PropertyEntry(values));
                case "sendas" when method == "POST":
                    var sendAs = Properties(request);
                    user.SendAs.RemoveAll(candidate => Same(candidate["address"], sendAs["address"]));
                    user.SendAs.Add(sendAs);
                    if (sendAs.TryGetValue("makeDefault", out var makeDefault) && makeDefault == "true")
                    {
                        user.DefaultSendAs = sendAs["address"];
                    }
                    return AtomReply(PropertyEntry(sendAs));
                case "sendas" when method == "GET":
                    return Feed(request, user.SendAs.Select(candidate => PropertyEntry(new Dictionary<string, string>
                    {
                        ["name"] = candidate.GetValueOrDefault("name"), ["address"] = candidate["address"],
                        ["isDefault"] = Same(candidate["address"], user.DefaultSendAs) ? "true" : "false"
                    })));
                case "filter" when method == "POST":
                    var filter = Properties(request);
                    user.Filters.Add(filter);
                    return AtomReply(PropertyEntry(filter));
                case "filter" when method == "GET":
                    return Feed(request, user.Filters.Select(PropertyEntry));
                case "delegation" when method == "POST":
                    var address = Properties(request).GetValueOrDefault("address");
                    if (FindUser(address) == null)
                    {
                        return AppsError(1301, address);
                    }
                    if (user.Delegates.Any(candidate => Same(candidate, address)))
                    {
                        return AppsError(1300, address);
                    }
                    user.Delegates.Add(address);
                    return AtomReply(DelegateEntry(address));
                case "delegation" when method == "GET":
                    // The delegation feed is answered whole, whatever the page size.
                    return Feed(request, user.Delegates.Select(DelegateEntry), paged: false);
                case "delegation" when method == "DELETE" && item != null:
                    if (user.Delegates.RemoveAll(candidate => Same(candidate, item)) == 0)
                    {
                        return AppsError(1301, item);
                    }
                    return new Reply(200, "text/plain", string.Empty);
            }
            return JsonError(404, "Not Found");
        }

        private static XElement DelegateEntry(string address)
        {
            return PropertyEntry(new Dictionary<string, string> { ["address"] = address, ["status"] = "accepted" });
        }

        /// <summary>
        /// The calendar resource feed; the stand-in makes each resource's email from its id.
        /// </summary>
        private Reply Resources(Request request, string domain, string resourceId)
        {
            var method = request.Method;
            if (resourceId == null && method == "GET")
            {
                return Feed(request, fResources.Select(PropertyEntry));
            }
            if (resourceId == null && method == "POST")
            {
                var created = Properties(request);
                var id = created.GetValueOrDefault("resourceId");
                if (string.IsNullOrEmpty(id) || fResources.Any(resource => resource["resourceId"] == id))
                {
                    return AppsError(1300, id);
                }
                created["resourceEmail"] = string.Format("{0}_{1}@resource.calendar.google.com", domain, id);
                fResources.Add(created);
                return AtomReply(PropertyEntry(created));
            }
            var found = fResources.Find(resource => resource["resourceId"] == resourceId);
            if (found == null)
            {
                return AppsError(1301, resourceId);
            }
            switch (method)
            {
                case "GET":
                    return AtomReply(PropertyEntry(found));
                case "PUT":
                    foreach (var property in Properties(request).Where(property => property.Key != "resourceId" && property.Key != "resourceEmail"))
                    {
                        found[property.Key] = property.Value;
                    }
                    return AtomReply(PropertyEntry(found));
                case "DELETE":
                    fResources.Remove(found);
                    return new Reply(200, "text/plain", string.Empty);
            }
            return JsonError(404, "Not Found");
        }

        /// <summary>
        /// The shared contacts feed: each contact keeps the gd: elements it was sent with, under an
        /// id, a title (the full name) and an edit link of the stand-in's own.
        /// </summary>
        private Reply Contacts(Request request, string id)
        {
            var method = request.Method;
            if (id == null && method == "GET")
            {
                return Feed(request, fContacts.Select(contact => ContactEntry(request, contact.Key, contact.Value)));
            }
            if (id == null && method == "POST")
            {
                var created = new KeyValuePair<string, XElement>(NewId(), ContactElements(request));
                fContacts.Add(created);
                return AtomReply(ContactEntry(request, created.Key, created.Value));
            }
            var index = fContacts.FindIndex(contact => contact.Key == id);
            if (index < 0)
            {
                return AppsError(1301, id);
            }
            switch (method)
            {
                case "PUT":
                    fContacts[index] = new KeyValuePair<string, XElement>(id, ContactElements(request));
                    return AtomReply(ContactEntry(request, id, fContacts[index].Value));
                case "DELETE":
                    fContacts.RemoveAt(index);
                    return new Reply(200, "text/plain", string.Empty);
            }
            return JsonError(404, "Not Found");
        }

        private static XElement ContactElements(Request request)
        {
            return new XElement("contact", XElement.Parse(request.Body).Elements().Where(element => element.Name.Namespace == Gd));
        }

        private static XElement ContactEntry(Request request, string id, XElement contact)
        {
            var uri = string.Format("{0}{1}/{2}", request.Base, request.RawPath.Substring(0, request.RawPath.IndexOf("/full") + "/full".Length), id);
            return new XElement(Atom + "entry", new XAttribute(XNamespace.Xmlns + "gd", Gd),
                new XElement(Atom + "id", uri),
                new XElement(Atom + "title", (string)contact.Element(Gd + "name")?.Element(Gd + "fullName") ?? string.Empty),
                new XElement(Atom + "link", new XAttribute("rel", "edit"), new XAttribute("href", uri)),
                contact.Elements());
        }

        /// <summary>
        /// A user's Drive metadata: the seed's "drive" record, else 15 GiB and nothing used.
        /// </summary>
        private Reply Metadata(string email)
        {
            var user = FindUser(email);
            if (user == null)
            {
                return AppsError(1301, email);
            }
            if (!fDrive.TryGetValue(Email(user).ToLower(), out var quota))
            {
                quota = new[] { 16106127360L, 0L };
            }
            return AtomReply(new XElement(Atom + "entry", new XAttribute(XNamespace.Xmlns + "gd", Gd),
                new XElement(Gd + "quotaBytesTotal", quota[0]), new XElement(Gd + "quotaBytesUsed", quota[1])));
        }
    }
}
