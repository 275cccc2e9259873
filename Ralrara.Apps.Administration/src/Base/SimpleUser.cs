/*
 * Minimal user record read from directory JSON: primary email and nested name.
 */
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Base
{
    public class SimpleUser
    {
        [JsonProperty("primaryEmail")]
        public string PrimaryEmail { get; set; }

        [JsonProperty("name")]
        public Name Name { get; set; }
    }
}
