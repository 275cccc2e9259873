/*
 * JSON model of one entry in a user's externalIds list: its value, type and custom type.
 */
using System;
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Users
{
    public class ExternalId {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("customType")]
        public string CustomType { get; set; }
    }
}
