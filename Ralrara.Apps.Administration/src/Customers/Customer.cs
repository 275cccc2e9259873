/*
 * JSON shape of a customer record, which serializes itself through ToString for use as a request
 * body.
 */
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Customers
{
    /// <summary>
    /// It has no members, so it serializes as an empty object and any address fields in a response
    /// are dropped.
    /// </summary>
    public class PostalAddress
    {
    }

    public class Customer
    {
        public Customer()
        {
        }

        public Customer(string domainName)
        {
            CustomerDomain = domainName;
        }

        /// <summary>
        /// Fields marked NullValueHandling.Ignore are left out when unset, so new Customer(domain)
        /// serializes with only customerDomain.
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        /// <summary>
        /// This field lacks the null-ignore setting, so a Customer built without a domain still
        /// sends customerDomain as null.
        /// </summary>
        [JsonProperty("customerDomain")]
        public string CustomerDomain { get; set; }

        [JsonProperty("alternateEmail", NullValueHandling = NullValueHandling.Ignore)]
        public string AlternateEmail { get; set; }

        [JsonProperty("postalAddress", NullValueHandling = NullValueHandling.Ignore)]
        public PostalAddress PostalAddress { get; set; }

        [JsonProperty("language", NullValueHandling = NullValueHandling.Ignore)]
        public string Language { get; set; }

        [JsonProperty("customerCreationTime", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomerCreationTime { get; set; }

        public override string ToString() => JsonConvert.SerializeObject(this);
    }
}
