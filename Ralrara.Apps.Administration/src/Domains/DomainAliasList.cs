/*
 * One page of a domain-alias listing: the aliases array plus the token for the next page, if any.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Domains
{
    public class DomainAliasList : IPaginated<DomainAliasList>
    {
        [JsonProperty("domainAliases")]
        public List<DomainAlias> Items { get; set; }

        [JsonProperty("nextPageToken")]
        public string NextPageToken { get; set; }

        /// <summary>
        /// Replaces a missing aliases array with an empty list, so List can AddRange every page; it
        /// returns itself for chaining.
        /// </summary>
        public DomainAliasList Prepare()
        {
            if(Items == null)
            {
                Items = new List<DomainAlias>(0);
            }
            return this;
        }
    }
}
