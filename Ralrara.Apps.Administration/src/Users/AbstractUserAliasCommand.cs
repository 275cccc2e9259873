/*
 * Base for user alias commands, working against the directory users aliases endpoint. It lists
 * aliases for one user or across all users, adds an alias under its primary address, and deletes
 * an alias.
 */
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Users
{
    public abstract class AbstractUserAliasCommand : GoogleApiCommand {
        private const string BASE_URL = "https://www.googleapis.com/admin/directory/v1/users/{0}/aliases";
        private const string BASE_USER_URL = "https://www.googleapis.com/admin/directory/v1/users";

        /// <summary>
        /// Two scopes separated by a space: alias management plus read-only user access, which is
        /// needed because List() first enumerates users.
        /// </summary>
        public override string GetApiScope()
        {
            return "https://www.googleapis.com/auth/admin.directory.user.alias https://www.googleapis.com/auth/admin.directory.user.readonly";
        }

        protected List<UserAlias> List()
        {
            List<UserAlias> items = new List<UserAlias>();
            // Makes one alias request per user after reading all user pages, so the combined list
            // is grouped by user in ascending email order.
            ListUsers().ForEach(user =>
                {
                    items.AddRange(List(user.PrimaryEmail));
                }
            );
            return items;
        }

        protected List<UserAlias> List(string userKey) {
            // The response goes through UserAliasList.Parse, which guarantees a non-null list.
            return UserAliasList.Parse(HttpGet(BASE_URL, userKey)).Items;
        }

        protected void Insert(UserAlias alias) {
            // The alias is posted to the URL of its own PrimaryEmail, so that property must be
            // set.
            HttpPost(alias.ToString(), BASE_URL, alias.PrimaryEmail);
        }

        protected void Delete(string userKey, string alias) {
            HttpDelete("https://www.googleapis.com/admin/directory/v1/users/{0}/aliases/{1}", userKey, alias);
        }

        private List<User> ListUsers() {
            List<User> items = new List<User>();
            // Uses the same paged, email-sorted query as AbstractUserCommand.List; Prepare makes
            // each page's Items non-null before they are appended.
            foreach (var page in AllPage<UserList>("{0}?customer={1}&orderBy=email&sortOrder=ASCENDING", BASE_USER_URL, "my_customer")) {
                items.AddRange(page.Prepare().Items);
            }
            return items;
        }
    }
}
