/*
 * Holds a user's full name, read from the JSON "fullName" field.
 */
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Base
{
    public class Name
    {
        [JsonProperty("fullName")]
        public string FullName { get; set; }
    }
}
