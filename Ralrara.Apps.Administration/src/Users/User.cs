/*
 * JSON model of a directory user, used to parse responses and, through ToString, as the request
 * body for creating and updating users. Nullable list fields are dropped from the JSON when null.
 * The primary helpers and the organization external id are computed from those lists and are never
 * serialized. SetEmployeeId edits the list in place, so the change is carried by the next
 * serialization.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Users
{
    public class User {
        [JsonProperty("primaryEmail")]
        public string PrimaryEmail { get; set; }

        [JsonProperty("name")]
        public Name Name { get; set; }

        /// <summary>
        /// Boolean fields are always written, as false when unset, since they cannot be null.
        /// </summary>
        [JsonProperty("isAdmin")]
        public bool IsAdmin { get; set; }

        [JsonProperty("suspended")]
        public bool Suspended { get; set; }

        /// <summary>
        /// Written as null when unset, like the other string fields without
        /// NullValueHandling.Ignore.
        /// </summary>
        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("changePasswordAtNextLogin")]
        public bool ChangePasswordAtNextLogin { get; set; }

        [JsonProperty("hashFunction")]
        public string HashFunction { get; set; }

        /// <summary>
        /// Left out of the JSON when null, so an update built without a path does not send one.
        /// </summary>
        [JsonProperty("orgUnitPath", NullValueHandling = NullValueHandling.Ignore)]
        public string OrgUnitPath { get; set; }

        [JsonProperty("organizations", NullValueHandling = NullValueHandling.Ignore)]
        public List<Organization> Organizations { get; set; }

        [JsonProperty("phones", NullValueHandling = NullValueHandling.Ignore)]
        public List<Phone> Phones { get; set; }

        [JsonProperty("externalIds", NullValueHandling = NullValueHandling.Ignore)]
        public List<ExternalId> ExternalIds { get; set; }

        [JsonIgnore]
        public Organization PrimaryOrganization
        {
            get { return FindPrimary(Organizations); }
        }

        [JsonIgnore]
        public Phone PrimaryPhone
        {
            get { return FindPrimary(Phones); }
        }

        /// <summary>
        /// Returns default(T), which is null for these classes, when the list is null or empty.
        /// Otherwise it returns the first entry marked primary, or else the first entry: phones [A,
        /// B primary] give B, and [A, B] with neither marked give A.
        /// </summary>
        private static T FindPrimary<T>(List<T> items) where T : IPrimary
        {
            if (items == null || items.Count == 0)
            {
                return default(T);
            }
            var primary = items.Find(candidate => candidate.Primary);
            return primary != null ? primary : items[0];
        }

        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
        
        [JsonIgnore]
        public ExternalId OrganizationExternalId
        {
            // The first external id whose type is exactly "organization", or null when the list is
            // null or has no such entry.
            get { return ExternalIds == null ? null : ExternalIds.Find(e => e.Type == "organization"); }
        }

        /// <summary>
        /// Sets the value of the "organization" external ID, the one OrganizationExternalId reads,
        /// and adds a new organization entry when there is none. Other entries are left as they are.
        /// </summary>
        public void SetEmployeeId(string employeeId)
        {
            // Creating the list first lets the lookup below see an empty list and gives the Add a
            // target.
            if (ExternalIds == null) {
                ExternalIds = new List<ExternalId>();
            }
            var organization = OrganizationExternalId;
            if (organization != null)
            {
                // Find returns the list's own object, so setting Value here changes the entry that
                // gets serialized; with several "organization" entries, only the first one
                // changes.
                organization.Value = employeeId;
            }
            else
            {
                ExternalIds.Add(new ExternalId {Value = employeeId, Type = "organization"});
            }
        }
    }
}
