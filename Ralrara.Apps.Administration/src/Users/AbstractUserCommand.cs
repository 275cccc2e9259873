/*
 * Base for user commands, wrapping the directory users endpoint. It provides paged listing of all
 * users or of one organizational unit, plus get, create, update, admin and delete calls whose
 * bodies are JSON from User.ToString.
 */
using System;
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Users
{
    public abstract class AbstractUserCommand : GoogleApiCommand {
        private const string BASE_URL = "https://www.googleapis.com/admin/directory/v1/users";

        override public string GetApiScope() {
            return "https://www.googleapis.com/auth/admin.directory.user";
        }

        protected List<User> List() {
            var items = new List<User>();
            // Users of my_customer are requested ordered by email, ascending; Prepare turns a page
            // without a users field into an empty list.
            foreach (var page in AllPage<UserList>("{0}?customer={1}&orderBy=email&sortOrder=ASCENDING", BASE_URL, "my_customer")) {
                items.AddRange(page.Prepare().Items);
            }
            return items;
        }

        protected List<User> List(string orgUnitPath) {
            return List(orgUnitPath, false);
        }

        protected List<User> List(string orgUnitPath, bool includeSubOrgUnits) {
            List<User> items = new List<User>();
            // Builds the filter orgUnitPath='path', with "=" written as %3D, the path
            // data-escaped, any remaining ' turned into %27 and %20 turned into +; "/Sales Team"
            // becomes orgUnitPath%3D'%2FSales+Team'.
            string query = "orgUnitPath%3D'" + Uri.EscapeDataString(orgUnitPath).Replace("'", "%27").Replace("%20", "+") + "'";
            foreach (var page in AllPage<UserList>("{0}?customer={1}&query={2}", BASE_URL, "my_customer", query)) {
                items.AddRange(page.Prepare().Items);
            }
            // The query can also return users in child units; unless includeSubOrgUnits is true,
            // only exact path matches are kept.
            items = items.FindAll(user => includeSubOrgUnits || user.OrgUnitPath == orgUnitPath);
            // Sorted by unit path, then by primary email within a unit.
            items.Sort((user1, user2) => user1.OrgUnitPath != user2.OrgUnitPath ? user1.OrgUnitPath.CompareTo(user2.OrgUnitPath) : user1.PrimaryEmail.CompareTo(user2.PrimaryEmail));
            return items;
        }

        protected User Get(string userKey) {
            return HttpGet<User>("{0}/{1}", BASE_URL, userKey);
        }

        protected void Insert(User user) {
            HttpPost(user.ToString(), BASE_URL);
        }

        protected void MakeAdmin(User user, bool isAdmin) {
            // Doubled braces are literal in string.Format, so the body is {"status":true} or
            // {"status":false}, posted to users/{primaryEmail}/makeAdmin.
            HttpPost(string.Format("{{\"status\":{0}}}", isAdmin.ToString().ToLower()), string.Format("{0}/{1}/makeAdmin", BASE_URL, user.PrimaryEmail));
        }

        protected User Update(User user, string userKey) {
            return HttpPut<User>(user.ToString(), "{0}/{1}", BASE_URL, userKey);
        }

        protected void Delete(string userKey) {
            HttpDelete("{0}/{1}", BASE_URL, userKey);
        }

        protected static string OrgUnitName(string orgUnitPath) {
            // Strips the leading slash except for the root: "/Sales" gives "Sales", and "/" stays
            // "/"; an empty string makes Substring throw.
            return orgUnitPath == "/" ? orgUnitPath : orgUnitPath.Substring(1);
        }
    }
}
