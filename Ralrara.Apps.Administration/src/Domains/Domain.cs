/*
 * JSON shape of a directory domain entry. It is used to read domain listings and, through
 * ToString, as the request body when a domain is added.
 */
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Domains
{
    public class Domain
    {
        public Domain()
        {
        }

        public Domain(string name)
        {
            DomainName = name;
        }

        [JsonProperty("domainName")]
        public string DomainName { get; set; }

        /// <summary>
        /// This property and the two after it are not nullable, so a new Domain always sends false,
        /// false and 0 for them.
        /// </summary>
        [JsonProperty("isPrimary")]
        public bool Primary { get; set; }

        [JsonProperty("verified")]
        public bool Verified { get; set; }

        [JsonProperty("creationTime")]
        public long CreationTime { get; set; }

        public override string ToString() => JsonConvert.SerializeObject(this);
    }
}
