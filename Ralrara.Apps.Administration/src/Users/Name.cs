/*
 * JSON model of a user's name parts (given, family and full name), as nested in User.
 */
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Users
{
    public class Name {
        [JsonProperty("givenName")]
        public string GivenName { get; set; }

        [JsonProperty("familyName")]
        public string FamilyName { get; set; }

        [JsonProperty("fullName")]
        public string FullName { get; set; }
    }
}
