/*
 * One page of a domain listing: the domains array plus the token for the next page, if any.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Domains
{
    public class DomainList : IPaginated<DomainList>
    {
        [JsonProperty("domains")]
        public List<Domain> Items { get; set; }

        [JsonProperty("nextPageToken")]
        public string NextPageToken { get; set; }

        /// <summary>
        /// Replaces a missing domains array with an empty list, so List can AddRange every page; it
        /// returns itself.
        /// </summary>
        public DomainList Prepare()
        {
            if(Items == null)
            {
                Items = new List<Domain>(0);
            }
            return this;
        }
    }
}
