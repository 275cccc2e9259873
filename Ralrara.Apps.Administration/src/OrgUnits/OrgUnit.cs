/*
 * JSON model of an organizational unit, used both to parse list pages and, through ToString, as
 * the request body for creating a unit.
 */
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.OrgUnits
{
    public class OrgUnit {
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Left out of the serialized JSON when null; name and parent path are written even when
        /// null.
        /// </summary>
        [JsonProperty("orgUnitPath", NullValueHandling = NullValueHandling.Ignore)]
        public string OrgUnitPath { get; set; }

        [JsonProperty("parentOrgUnitPath")]
        public string ParentOrgUnitPath { get; set; }

        public override string ToString() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
