/*
 * JSON model of a user's phone entry; its Primary flag is what User.PrimaryPhone uses to choose
 * among several phones.
 */
using System;
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Users
{
    public class Phone : IPrimary {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("primary")]
        public bool Primary { get; set; }
    }
}
