/*
 * JSON shape of a domain alias and its parent domain. It is read from alias listings and
 * serialized through ToString as the body when an alias is added.
 */
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Domains
{
    public class DomainAlias
    {
        public DomainAlias()
        {
        }

        /// <summary>
        /// The parameters take the parent first and the alias second, the reverse of the property
        /// order below.
        /// </summary>
        public DomainAlias(string domainName, string domainAliasName)
        {
            DomainAliasName = domainAliasName;
            ParentDomainName = domainName;
        }

        [JsonProperty("domainAliasName")]
        public string DomainAliasName { get; set; }

        [JsonProperty("parentDomainName")]
        public string ParentDomainName { get; set; }

        [JsonProperty("verified")]
        public bool Verified { get; set; }

        [JsonProperty("creationTime")]
        public long CreationTime { get; set; }

        public override string ToString() => JsonConvert.SerializeObject(this);
    }
}
