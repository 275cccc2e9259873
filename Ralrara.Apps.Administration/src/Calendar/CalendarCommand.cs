/*
 * Implements calendar sharing-permission commands against the Google Calendar v3 ACL endpoint, all
 * using the calendar scope from the shared base class. Each command checks its argument count in
 * Execute, passes the calendar id through ResolveEmail and then makes one HTTP call. The list and
 * count commands GET the rules and deserialize them into CalendarAclList. The add command
 * serializes a CalendarAcl and POSTs it, and the delete command builds the rule id into the URL
 * and sends DELETE. CalendarAcl and CalendarAclScope carry the JSON shape, and their JsonIgnore
 * display properties turn API role names back into the short keywords the add command accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Calendar {
    /// <summary>
    /// Gives every calendar command the same OAuth scope, so the derived classes differ only in
    /// their help text, usage and Execute.
    /// </summary>
    public abstract class CalendarCommand : GoogleApiCommand {
        public override string GetApiScope() {
            return "https://www.googleapis.com/auth/calendar";
        }
    }

    public class ListCalendarAclCommand : CalendarCommand {
        public override string GetHelpMessage() {
            return "カレンダーに設定されている共有権限の一覧を表示します。";
        }

        public override string GetUsage() {
            return "<calendar-id>";
        }

        /// <summary>
        /// Fails with a syntax error only when no calendar id is given; any extra arguments are
        /// ignored.
        /// </summary>
        protected override bool Execute(string[] args, IAdministrationContext context) {
            if (args.Length == 0) {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            string json = HttpGet("https://www.googleapis.com/calendar/v3/calendars/{0}/acl", ResolveEmail(args[0]));
            CalendarAclList aclList = JsonConvert.DeserializeObject<CalendarAclList>(json);
            // The raw response is echoed as debug output only after it has been deserialized.
            context.DebugLine("{0}", json);

            // Writes one tab-separated line per rule: scope type, scope value and short role
            // keyword.
            foreach(CalendarAcl acl in aclList.Items) {
                WriteAcl(acl, context);
            }

            return true;
        }

        /// <summary>
        /// Example: a rule with role "writer" and a user scope whose value is X prints
        /// "user\tX\twrite". A null value writes nothing between the tabs, so every line still has
        /// three columns.
        /// </summary>
        private static void WriteAcl(CalendarAcl acl, IAdministrationContext context) {
            context.Write(acl.Scope.Type);
            context.Write("\t");

            string value = acl.Scope.DisplayValue;
            if (value != null) {
                context.Write(value);
            }
            context.Write("\t");

            context.Write(acl.DisplayRole);
            context.WriteLine();
        }
    }

    public class CountCalendarAclCommand : CalendarCommand {
        public override string GetHelpMessage() {
            return "カレンダーに設定されている共有権限数を表示します。";
        }

        public override string GetUsage() {
            return "<calendar-id>";
        }

        protected override bool Execute(string[] args, IAdministrationContext context) {
            if (args.Length == 0) {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            string json = HttpGet("https://www.googleapis.com/calendar/v3/calendars/{0}/acl", ResolveEmail(args[0]));
            CalendarAclList aclList = JsonConvert.DeserializeObject<CalendarAclList>(json);
            // Prints the number of entries in the single response's items list.
            context.WriteLine(aclList.Items.Count);

            return true;
        }
    }

    public class AddCalendarAclCommand : CalendarCommand {
        public override string GetHelpMessage() {
            return "カレンダーの共有権限を追加します。";
        }

        public override string GetUsage() {
            return "<calendar-id> (<guest-id> | DOMAIN | DEFAULT) [FREEBUSY | READ | WRITE | FULL]";
        }

        protected override bool Execute(string[] args, IAdministrationContext context) {
            if (args.Length < 2) {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            // The role starts as reader, so a rule added without a third argument grants read
            // access.
            CalendarAcl newAcl = new CalendarAcl(CalendarAclRole.READER, FindAclScope(args[1], context));
            if (args.Length > 2) {
                // Lowercased so that "WRITE" and "write" both match in FindRole.
                newAcl.Role = FindRole(args[2].ToLower());
            }

            string requestJson = JsonConvert.SerializeObject(newAcl);
            context.DebugLine("Request: {0}", requestJson);

            // The response is only logged; the method returns true whatever the response contains.
            string responseJson = HttpPost(requestJson, "https://www.googleapis.com/calendar/v3/calendars/{0}/acl", ResolveEmail(args[0]));

            context.DebugLine("Response: {0}", responseJson);

            return true;
        }

        /// <summary>
        /// Maps a command-line keyword to an API role name. Any unrecognized keyword falls back to
        /// reader, the same result as omitting the argument.
        /// </summary>
        private string FindRole(string roleValue) {
            switch (roleValue) {
                case ("freebusy"):
                    return CalendarAclRole.FREE_BUSY_READER;
                case ("read"):
                    return CalendarAclRole.READER;
                case ("write"):
                    return CalendarAclRole.WRITER;
                case ("full"):
                    return CalendarAclRole.OWNER;
                default:
                    return CalendarAclRole.READER;
            }
        }

        /// <summary>
        /// Starts as a user scope holding the resolved id, then matches the two keywords
        /// case-insensitively. "DOMAIN" becomes a domain scope whose value is context.Domain, and
        /// "default" becomes a default scope with a null value.
        /// </summary>
        private CalendarAclScope FindAclScope(string scopeValue, IAdministrationContext context) {
            CalendarAclScope aclScope = new CalendarAclScope(CalendarAclScope.TYPE_USER, ResolveEmail(scopeValue));
            if (scopeValue.ToLower() == CalendarAclScope.TYPE_DOMAIN) {
                aclScope.Type = CalendarAclScope.TYPE_DOMAIN;
                aclScope.Value = context.Domain;
            } else if (scopeValue.ToLower() == CalendarAclScope.TYPE_DEFAULT) {
                aclScope.Type = CalendarAclScope.TYPE_DEFAULT;
                aclScope.Value = null;
            }
            return aclScope;
        }
    }

    public class DeleteCalendarAclCommand : CalendarCommand {
        public override string GetHelpMessage() {
            return "カレンダーの共有権限を削除します。";
        }

        public override string GetUsage() {
            return "<calendar-id> (<guest-id> | DOMAIN | DEFAULT)";
        }

        protected override bool Execute(string[] args, IAdministrationContext context) {
            if (args.Length < 2) {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            // The rule id in the URL is the scope type and value joined by a colon, while the
            // default rule has neither colon nor value. For example, "cal DOMAIN" deletes
            // .../acl/domain:<context.Domain>, "cal default" deletes .../acl/default and any other
            // id deletes .../acl/user:<resolved id>.
            string type = CalendarAclScope.TYPE_USER + ":";
            string value = args[1];
            if (value.ToLower() == CalendarAclScope.TYPE_DOMAIN) {
                type = CalendarAclScope.TYPE_DOMAIN + ":";
                value = context.Domain;
            } else if (value.ToLower() == CalendarAclScope.TYPE_DEFAULT) {
                type = CalendarAclScope.TYPE_DEFAULT;
                value = string.Empty;
            } else {
                value = ResolveEmail(value);
            }

            HttpDelete("https://www.googleapis.com/calendar/v3/calendars/{0}/acl/{1}{2}", ResolveEmail(args[0]), type, value);

            return true;
        }
    }

    /// <summary>
    /// Role names as they appear in the request and response JSON; FindRole and DisplayRole
    /// translate between these names and the command-line keywords.
    /// </summary>
    public static class CalendarAclRole {
        public static string NONE = "none";      // アクセス権限なし。
        public static string FREE_BUSY_READER = "freeBusyReader"; // ビジー状態のみアクセス可能。
        public static string READER = "reader";  // 表示のみ可能。
        public static string WRITER = "writer";  // 表示/編集が可能。
        public static string OWNER = "owner";    // 表示/編集/管理が可能。
    }

    /// <summary>
    /// Holds the JSON "scope" object of a rule, which pairs a scope type with its value, such as a
    /// user id or a domain name.
    /// </summary>
    public class CalendarAclScope {
        public const string TYPE_USER = "user";
        public const string TYPE_DOMAIN = "domain";
        public const string TYPE_DEFAULT = "default";

        public CalendarAclScope(string type, string value) {
            Type = type;
            Value = value;
        }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        /// <summary>
        /// Excluded from the JSON; the list output shows an empty value for the default scope,
        /// whatever Value holds.
        /// </summary>
        [JsonIgnore]
        public string DisplayValue {
            get {
                if (Type != TYPE_DEFAULT) {
                    return Value;
                } else {
                    return string.Empty;
                }
            }
        }
    }

    public class CalendarAcl {
        public CalendarAcl(string role, CalendarAclScope scope) {
            Role = role;
            Scope = scope;
        }

        [JsonProperty("role")]
        public string Role { get; set; }

        [JsonProperty("scope")]
        public CalendarAclScope Scope { get; set; }

        /// <summary>
        /// The inverse of FindRole, so listed roles can be passed back to the add command. "none"
        /// and any unknown role give an empty string, which keeps the column in place.
        /// </summary>
        [JsonIgnore]
        public string DisplayRole {
            get {
                switch (Role) {
                    case ("owner"):
                        return "full";
                    case ("writer"):
                        return "write";
                    case ("reader"):
                        return "read";
                    case ("freeBusyReader"):
                        return "freebusy";
                    default:
                        return string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Binds only the items array of the ACL response; the deserializer skips the response's other
    /// fields.
    /// </summary>
    public class CalendarAclList {
        public List<CalendarAcl> Items { get; set; }
    }
}
