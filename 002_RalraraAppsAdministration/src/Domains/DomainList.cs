using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Domains
{
    /// <summary>
    /// One page of the domain listing; NextPageToken carries the paging state to the next request.
    /// </summary>
    public class DomainList : IPaginated<DomainList>
    {
        [JsonProperty("domains")]
        public List<Domain> Items { get; set; }

        [JsonProperty("nextPageToken")]
        public string NextPageToken { get; set; }

        /// <summary>
        /// Returns this page unchanged, so Items stays null when the page holds no "domains" key.
        /// </summary>
        public DomainList Prepare() => this;
    }
}
