/*
 * One page of a user listing, mapping the users array and nextPageToken.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Users
{
    public class UserList : IPaginated<UserList> {
        /// <summary>
        /// Replaces a missing users array with an empty list and returns the page, letting callers
        /// chain page.Prepare().Items.
        /// </summary>
        public UserList Prepare() {
            if (Items == null) {
                Items = new List<User>(0);
            }
            return this;
        }

        [JsonProperty("users")]
        public List<User> Items { get; set; }

        [JsonProperty("nextPageToken")]
        public string NextPageToken { get; set; }
    }
}
