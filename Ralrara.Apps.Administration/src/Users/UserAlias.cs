/*
 * JSON model of one alias and the user it belongs to; ToString produces the body that
 * AbstractUserAliasCommand.Insert posts.
 */
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Users
{
    public class UserAlias {
        [JsonProperty("primaryEmail")]
        public string PrimaryEmail { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
