// The stand-in's Directory API (admin/directory/v1): users and their aliases, groups and their
// members, the customer, its domains and domain aliases, and organizational units.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GoogleApiServer
{
    public partial class ApiServer
    {
        private const string CustomerId = "C00000001";
        private static readonly string[] sWritableUserFields =
        {
            "primaryEmail", "name", "suspended", "changePasswordAtNextLogin", "orgUnitPath", "organizations", "phones", "externalIds", "password", "hashFunction"
        };

        private readonly List<UserRecord> fUsers = new List<UserRecord>();
        private readonly List<GroupRecord> fGroups = new List<GroupRecord>();
        private readonly List<DomainRecord> fDomains = new List<DomainRecord>();
        private readonly List<DomainRecord> fDomainAliases = new List<DomainRecord>();
        private readonly List<string> fOrgUnits = new List<string>();
        private string fPrimaryDomain;

        private Reply Directory(Request request, string[] path)
        {
            var method = request.Method;
            if (path.Length >= 1 && path[0] == "users")
            {
                return Users(request, path);
            }
            if (path.Length >= 1 && path[0] == "groups")
            {
                return Groups(request, path);
            }
            // Only the my_customer alias is recognized in the path, so a request naming the
            // customer by its id falls through to 404, whereas Google accepts either my_customer
            // or the customer's id.
            if (path.Length == 2 && path[0] == "customers" && path[1] == "my_customer")
            {
                if (method == "PATCH")
                {
                    var domain = (string)request.Json()["customerDomain"];
                    if (domain == null || domain == fPrimaryDomain || FindDomain(domain) == null)
                    {
                        return JsonError(400, "Invalid Input: customerDomain");
                    }
                    fPrimaryDomain = domain;
                }
                return Json(new JsonObject { ["id"] = CustomerId, ["customerDomain"] = fPrimaryDomain });
            }
            if (path.Length >= 3 && path[0] == "customer" && path[1] == "my_customer")
            {
                var name = path.Length > 3 ? string.Join("/", path.Skip(3)) : null;
                switch (path[2])
                {
                    case "domains": return Domains(request, name);
                    case "domainaliases": return DomainAliases(request, name);
                    case "orgunits": return OrgUnits(request, name);
                }
            }
            return JsonError(404, "Not Found");
        }

        private Reply Users(Request request, string[] path)
        {
            var method = request.Method;
            // This list neither reads nor requires the customer or domain parameter, whereas
            // Google rejects users.list unless one of them is given. Of the query parameter, only
            // an orgUnitPath='...' clause is honoured; any other query is ignored, so every user
            // is returned.
            if (path.Length == 1 && method == "GET")
            {
                IEnumerable<UserRecord> users = fUsers;
                var query = Regex.Match(request.Query["query"] ?? string.Empty, "orgUnitPath='(.*)'");
                if (query.Success)
                {
                    var unit = query.Groups[1].Value;
                    users = users.Where(user => InUnit(OrgUnitPath(user), unit));
                }
                return Page(request, "users", users.OrderBy(user => Email(user), StringComparer.OrdinalIgnoreCase).Select(UserJson));
            }
            // Only primaryEmail is required here, so a user can be created without a name or
            // password, whereas Google's users.insert also requires name.givenName,
            // name.familyName and password.
            if (path.Length == 1 && method == "POST")
            {
                var body = request.Json();
                var email = (string)body["primaryEmail"];
                if (string.IsNullOrEmpty(email))
                {
                    return JsonError(400, "Invalid Input: primaryEmail");
                }
                if (AddressTaken(email))
                {
                    return JsonError(409, "Entity already exists.");
                }
                return Json(UserJson(CreateUser(body)));
            }
            var user = FindUser(path.Length > 1 ? path[1] : null);
            if (user == null)
            {
                return JsonError(404, "Resource Not Found: userKey");
            }
            if (path.Length == 2)
            {
                switch (method)
                {
                    case "GET":
                        return Json(UserJson(user));
                    case "PUT":
                        var body = request.Json();
                        var email = (string)body["primaryEmail"];
                        if (email != null && FindUser(email) != user && AddressTaken(email))
                        {
                            return JsonError(409, "Entity already exists.");
                        }
                        SetUserFields(user, body);
                        return Json(UserJson(user));
                    case "DELETE":
                        fUsers.Remove(user);
                        return NoContent();
                }
            }
            if (path.Length == 3 && path[2] == "makeAdmin" && method == "POST")
            {
                user.IsAdmin = (bool)request.Json()["status"];
                return NoContent();
            }
            if (path.Length >= 3 && path[2] == "aliases")
            {
                if (path.Length == 3 && method == "GET")
                {
                    var list = new JsonObject();
                    if (user.Aliases.Count > 0)
                    {
                        list["aliases"] = new JsonArray(user.Aliases.Select(alias => (JsonNode)AliasJson(user, alias)).ToArray());
                    }
                    return Json(list);
                }
                if (path.Length == 3 && method == "POST")
                {
                    var alias = (string)request.Json()["alias"];
                    if (string.IsNullOrEmpty(alias))
                    {
                        return JsonError(400, "Invalid Input: alias");
                    }
                    if (AddressTaken(alias))
                    {
                        return JsonError(409, "Entity already exists.");
                    }
                    user.Aliases.Add(alias);
                    return Json(AliasJson(user, alias));
                }
                if (path.Length == 4 && method == "DELETE")
                {
                    if (user.Aliases.RemoveAll(alias => Same(alias, path[3])) == 0)
                    {
                        return JsonError(404, "Resource Not Found: alias");
                    }
                    return NoContent();
                }
            }
            return JsonError(404, "Not Found");
        }

        private UserRecord CreateUser(JsonObject body)
        {
            var user = new UserRecord { Id = NewId(), Data = new JsonObject() };
            SetUserFields(user, body);
            fUsers.Add(user);
            return user;
        }

        /// <summary>
        /// Sets the writable fields that the body carries; isAdmin is never taken from it.
        /// </summary>
        private static void SetUserFields(UserRecord user, JsonObject body)
        {
            foreach (var field in sWritableUserFields)
            {
                if (body[field] != null)
                {
                    user.Data[field] = body[field].DeepClone();
                }
            }
        }

        /// <summary>
        /// The user as the API shows it: never its password or hash function.
        /// </summary>
        private JsonNode UserJson(UserRecord user)
        {
            var json = (JsonObject)user.Data.DeepClone();
            json.Remove("password");
            json.Remove("hashFunction");
            var name = json["name"] as JsonObject ?? new JsonObject();
            name["fullName"] = string.Format("{0} {1}", (string)name["givenName"], (string)name["familyName"]);
            json["name"] = name;
            json["id"] = user.Id;
            json["isAdmin"] = user.IsAdmin;
            json["suspended"] = (bool?)json["suspended"] ?? false;
            json["changePasswordAtNextLogin"] = (bool?)json["changePasswordAtNextLogin"] ?? false;
            json["orgUnitPath"] = OrgUnitPath(user);
            json["customerId"] = CustomerId;
            return json;
        }

        private static JsonObject AliasJson(UserRecord user, string alias)
        {
            return new JsonObject { ["alias"] = alias, ["primaryEmail"] = Email(user) };
        }

        private static string Email(UserRecord user)
        {
            return (string)user.Data["primaryEmail"];
        }

        private static string OrgUnitPath(UserRecord user)
        {
            return (string)user.Data["orgUnitPath"] ?? "/";
        }

        /// <summary>
        /// The unit itself and its sub-units.
        /// </summary>
        private static bool InUnit(string path, string unit)
        {
            return unit == "/" || path == unit || path.StartsWith(unit + "/");
        }

        /// <summary>
        /// A user by primary address, alias or id.
        /// </summary>
        private UserRecord FindUser(string key)
        {
            return fUsers.Find(user => Same(Email(user), key) || user.Id == key || user.Aliases.Any(alias => Same(alias, key)));
        }

        private GroupRecord FindGroup(string key)
        {
            return fGroups.Find(group => Same(group.Email, key) || group.Id == key);
        }

        private bool AddressTaken(string address)
        {
            return FindUser(address) != null || FindGroup(address) != null;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private Reply Groups(Request request, string[] path)
        {
            var method = request.Method;
            if (path.Length == 1 && method == "GET")
            {
                // Groups are listed without reading or requiring a customer, domain or userKey
                // parameter, whereas Google requires one of them for groups.list and, given
                // userKey, lists only that member's groups.
                return Page(request, "groups", fGroups.OrderBy(group => group.Email, StringComparer.OrdinalIgnoreCase).Select(GroupJson));
            }
            if (path.Length == 1 && method == "POST")
            {
                var body = request.Json();
                var email = (string)body["email"];
                if (string.IsNullOrEmpty(email))
                {
                    return JsonError(400, "Invalid Input: email");
                }
                if (AddressTaken(email))
                {
                    return JsonError(409, "Entity already exists.");
                }
                var created = new GroupRecord { Id = NewId(), Email = email, Name = (string)body["name"] ?? email, Description = (string)body["description"] ?? string.Empty };
                fGroups.Add(created);
                return Json(GroupJson(created));
            }
            var group = FindGroup(path.Length > 1 ? path[1] : null);
            if (group == null)
            {
                return JsonError(404, "Resource Not Found: groupKey");
            }
            if (path.Length == 2)
            {
                switch (method)
                {
                    case "GET":
                        return Json(GroupJson(group));
                    case "PATCH":
                        var body = request.Json();
                        var email = (string)body["email"];
                        if (email != null && FindGroup(email) != group && AddressTaken(email))
                        {
                            return JsonError(409, "Entity already exists.");
                        }
                        group.Email = email ?? group.Email;
                        group.Name = (string)body["name"] ?? group.Name;
                        group.Description = (string)body["description"] ?? group.Description;
                        return Json(GroupJson(group));
                    case "DELETE":
                        fGroups.Remove(group);
                        return NoContent();
                }
            }
            if (path.Length >= 3 && path[2] == "members")
            {
                return Members(request, group, path.Length > 3 ? path[3] : null);
            }
            return JsonError(404, "Not Found");
        }

        private Reply Members(Request request, GroupRecord group, string memberKey)
        {
            var method = request.Method;
            if (memberKey == null && method == "GET")
            {
                return Page(request, "members", group.Members.Select(MemberJson));
            }
            if (memberKey == null && method == "POST")
            {
                var body = request.Json();
                var member = NewMember((string)body["email"], (string)body["id"]);
                if (member == null)
                {
                    return JsonError(400, "Missing required field: memberKey");
                }
                if (group.Members.Any(candidate => candidate.Id == member.Id || (member.Email != null && Same(candidate.Email, member.Email))))
                {
                    return JsonError(409, "Member already exists.");
                }
                member.Role = (string)body["role"] ?? "MEMBER";
                group.Members.Add(member);
                return Json(MemberJson(member));
            }
            var found = group.Members.Find(candidate => candidate.Id == memberKey || Same(candidate.Email, memberKey));
            if (found == null)
            {
                return JsonError(404, "Resource Not Found: memberKey");
            }
            switch (method)
            {
                case "PUT":
                    found.Role = (string)request.Json()["role"] ?? found.Role;
                    return Json(MemberJson(found));
                case "DELETE":
                    group.Members.Remove(found);
                    return NoContent();
            }
            return JsonError(404, "Not Found");
        }

        /// <summary>
        /// The customer's id makes a CUSTOMER member, a group's address a GROUP, any other address
        /// a USER.
        /// </summary>
        private MemberRecord NewMember(string email, string id)
        {
            if (id == CustomerId)
            {
                return new MemberRecord { Id = CustomerId, Type = "CUSTOMER" };
            }
            if (string.IsNullOrEmpty(email))
            {
                return null;
            }
            var group = FindGroup(email);
            if (group != null)
            {
                return new MemberRecord { Id = group.Id, Email = group.Email, Type = "GROUP" };
            }
            var user = FindUser(email);
            return new MemberRecord { Id = user?.Id ?? NewId(), Email = user != null ? Email(user) : email, Type = "USER" };
        }

        private static JsonNode GroupJson(GroupRecord group)
        {
            return new JsonObject
            {
                ["id"] = group.Id, ["email"] = group.Email, ["name"] = group.Name, ["description"] = group.Description,
                ["directMembersCount"] = group.Members.Count.ToString()
            };
        }

        private static JsonNode MemberJson(MemberRecord member)
        {
            var json = new JsonObject { ["id"] = member.Id, ["role"] = member.Role, ["type"] = member.Type };
            if (member.Email != null)
            {
                json["email"] = member.Email;
            }
            return json;
        }

        private DomainRecord FindDomain(string name)
        {
            return fDomains.Find(domain => Same(domain.Name, name));
        }

        private Reply Domains(Request request, string name)
        {
            switch (request.Method)
            {
                case "GET" when name == null:
                    return Page(request, "domains", fDomains.Select(domain => (JsonNode)new JsonObject
                    {
                        ["domainName"] = domain.Name, ["isPrimary"] = Same(domain.Name, fPrimaryDomain), ["verified"] = domain.Verified,
                        ["creationTime"] = domain.CreationTime.ToString()
                    }));
                case "POST" when name == null:
                    var domainName = (string)request.Json()["domainName"];
                    if (string.IsNullOrEmpty(domainName))
                    {
                        return JsonError(400, "Invalid Input: domainName");
                    }
                    if (FindDomain(domainName) != null)
                    {
                        return JsonError(409, "Entity already exists.");
                    }
                    fDomains.Add(new DomainRecord { Name = domainName, CreationTime = Now() });
                    return Json(new JsonObject { ["domainName"] = domainName, ["isPrimary"] = false, ["verified"] = false });
                case "DELETE" when name != null:
                    var found = FindDomain(name);
                    if (found == null)
                    {
                        return JsonError(404, "Resource Not Found: domainName");
                    }
                    if (Same(name, fPrimaryDomain))
                    {
                        return JsonError(400, "Cannot delete primary domain");
                    }
                    fDomains.Remove(found);
                    return NoContent();
            }
            return JsonError(404, "Not Found");
        }

        private Reply DomainAliases(Request request, string name)
        {
            switch (request.Method)
            {
                case "GET" when name == null:
                    return Page(request, "domainAliases", fDomainAliases.Select(alias => (JsonNode)new JsonObject
                    {
                        ["domainAliasName"] = alias.Name, ["parentDomainName"] = alias.Parent, ["verified"] = alias.Verified,
                        ["creationTime"] = alias.CreationTime.ToString()
                    }));
                case "POST" when name == null:
                    var body = request.Json();
                    var aliasName = (string)body["domainAliasName"];
                    var parent = FindDomain((string)body["parentDomainName"]);
                    if (string.IsNullOrEmpty(aliasName) || parent == null)
                    {
                        return JsonError(400, "Invalid Input: parentDomainName");
                    }
                    if (fDomainAliases.Any(alias => Same(alias.Name, aliasName)) || FindDomain(aliasName) != null)
                    {
                        return JsonError(409, "Entity already exists.");
                    }
                    fDomainAliases.Add(new DomainRecord { Name = aliasName, Parent = parent.Name, CreationTime = Now() });
                    return Json(new JsonObject { ["domainAliasName"] = aliasName, ["parentDomainName"] = parent.Name, ["verified"] = false });
                case "DELETE" when name != null:
                    if (fDomainAliases.RemoveAll(alias => Same(alias.Name, name)) == 0)
                    {
                        return JsonError(404, "Resource Not Found: domainAliasName");
                    }
                    return NoContent();
            }
            return JsonError(404, "Not Found");
        }

        private Reply OrgUnits(Request request, string name)
        {
            switch (request.Method)
            {
                case "GET" when name == null:
                    return Page(request, "organizationUnits", fOrgUnits.Select(OrgUnitJson));
                case "POST" when name == null:
                    var body = request.Json();
                    var unitName = (string)body["name"];
                    var parent = (string)body["parentOrgUnitPath"] ?? "/";
                    if (string.IsNullOrEmpty(unitName))
                    {
                        return JsonError(400, "Invalid Input: name");
                    }
                    if (parent != "/" && !fOrgUnits.Contains(parent))
                    {
                        return JsonError(404, "Invalid Parent Orgunit");
                    }
                    var path = (parent == "/" ? string.Empty : parent) + "/" + unitName;
                    if (fOrgUnits.Contains(path))
                    {
                        return JsonError(409, "Invalid Ou Id");
                    }
                    fOrgUnits.Add(path);
                    return Json(OrgUnitJson(path));
                // Deleting removes the unit even when users or sub-units still sit under it, and
                // they keep the removed path, whereas Google refuses to delete an organizational
                // unit that still has users or child units.
                case "DELETE" when name != null:
                    if (!fOrgUnits.Remove("/" + name))
                    {
                        return JsonError(404, "Org unit not found");
                    }
                    return NoContent();
            }
            return JsonError(404, "Not Found");
        }

        private static JsonNode OrgUnitJson(string path)
        {
            var slash = path.LastIndexOf('/');
            return new JsonObject
            {
                ["name"] = path.Substring(slash + 1), ["orgUnitPath"] = path, ["parentOrgUnitPath"] = slash == 0 ? "/" : path.Substring(0, slash)
            };
        }

        private class UserRecord
        {
            public string Id;
            public JsonObject Data;
            public bool IsAdmin;
            public readonly List<string> Aliases = new List<string>();
            public readonly Dictionary<string, Dictionary<string, string>> Settings = new Dictionary<string, Dictionary<string, string>>();
            public readonly List<Dictionary<string, string>> SendAs = new List<Dictionary<string, string>>();
            public readonly List<Dictionary<string, string>> Filters = new List<Dictionary<string, string>>();
            public readonly List<string> Delegates = new List<string>();
            public string DefaultSendAs;
        }

        private class GroupRecord
        {
            public string Id;
            public string Email;
            public string Name;
            public string Description;
            public readonly List<MemberRecord> Members = new List<MemberRecord>();
            public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();
        }

        private class MemberRecord
        {
            public string Id;
            public string Email;
            public string Role;
            public string Type;
        }

        private class DomainRecord
        {
            public string Name;
            public string Parent;
            public bool Verified;
            public long CreationTime;
        }
    }
}
