/*
 * One page of a user listing: the users array plus the token for the next page, if any.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Base
{
    public class SimpleUserList : IPaginated<SimpleUserList>
    {
        [JsonProperty("users")]
        public List<SimpleUser> Items { get; set; }

        [JsonProperty("nextPageToken")]
        public string NextPageToken { get; set; }

        /// <summary>
        /// Replaces a missing users array with an empty list, so callers can AddRange each page
        /// without null checks; it returns itself for chaining.
        /// </summary>
        public SimpleUserList Prepare()
        {
            if(Items == null)
            {
                Items = new List<SimpleUser>(0);
            }
            return this;
        }
    }
}
