/*
 * JSON model of one organization entry of a user; implementing IPrimary lets User pick the primary
 * entry through the Primary flag.
 */
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Users
{
    public class Organization : IPrimary {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("department")]
        public string Department { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("primary")]
        public bool Primary { get; set; }
    }
}
