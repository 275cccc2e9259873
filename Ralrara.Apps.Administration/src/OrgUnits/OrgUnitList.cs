/*
 * One page of an org unit listing, mapping the organizationUnits array and the next page token.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.OrgUnits
{
    public class OrgUnitList : IPaginated<OrgUnitList> {
        /// <summary>
        /// Replaces a missing item list with an empty one and returns this, so callers can read
        /// page.Prepare().Items without a null check.
        /// </summary>
        public OrgUnitList Prepare() {
            if (Items == null) {
                Items = new List<OrgUnit>(0);
            }
            return this;
        }

        [JsonProperty("organizationUnits")]
        public List<OrgUnit> Items { get; set; }

        [JsonProperty("nextPageToken")]
        public string NextPageToken { get; set; }
    }
}
