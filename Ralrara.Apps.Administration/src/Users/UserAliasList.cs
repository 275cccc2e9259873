/*
 * Response of an alias listing, mapping the aliases array and the next page token.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Users
{
    public class UserAliasList {
        public static UserAliasList Parse(string json)
        {
            UserAliasList result = JsonConvert.DeserializeObject<UserAliasList>(json);
            // A response with no aliases field yields an empty list rather than null, so callers
            // can iterate it or pass it to AddRange directly.
            if (result.Items == null) {
                result.Items = new List<UserAlias>(0);
            }
            return result;
        }

        [JsonProperty("aliases")]
        public List<UserAlias> Items { get; set; }

        [JsonProperty("nextPageToken")]
        public string NextPageToken { get; set; }
    }
}
