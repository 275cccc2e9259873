/*
 * Exercises the domain, domain alias, primary domain and organizational unit commands against a
 * StandIn, plus small checks on the DomainList and Customer types.
 */
using Newtonsoft.Json;
using Ralrara.Apps.Administration.Customers;
using Ralrara.Apps.Administration.Domains;
using Xunit;

namespace Ralrara.Apps.Administration.Tests
{
    public class DomainCommandTests
    {
        [Fact]
        public void DomainsAreAddedListedCountedAndDeleted()
        {
            using var api = new StandIn();
            api.Do("add-domain example.net", "add-domain tmp.example");
            api.Do("delete-domain tmp.example");
            Assert.Equal(new[] { "example.com", "example.net" }, api.Lines("list-domains"));
            // With -full each line adds the verification state and the primary mark; the added
            // domain has neither, so both columns are empty.
            Assert.Equal(new[] { "example.com\tVerified\tPrimary", "example.net\t\t" }, api.Lines("list-domains", "-full"));
            Assert.Equal(new[] { "2" }, api.Lines("count-domains"));
            // Deleting the primary domain exits with 1.
            Assert.Equal(1, api.Run("delete-domain", "example.com").Exit);
            // Prepare on a list read from an empty JSON object gives an empty Items collection,
            // not null, which Assert.Empty would reject.
            Assert.Empty(JsonConvert.DeserializeObject<DomainList>("{}").Prepare().Items);
        }

        [Fact]
        public void DomainAliasesAreAddedListedCountedAndDeleted()
        {
            using var api = new StandIn();
            // With one argument the alias goes to the primary domain example.com; with two, the
            // first argument names the domain it belongs to.
            api.Do("add-domain example.net", "add-domain-alias example.jp", "add-domain-alias example.net alias.net", "add-domain-alias tmp.jp");
            api.Do("delete-domain-alias tmp.jp");
            Assert.Equal(new[] { "example.com\texample.jp", "example.net\talias.net" }, api.Lines("list-domain-aliases"));
            Assert.Equal(new[] { "example.com\texample.jp", "example.net\talias.net" }, api.Lines("list-domain-aliases", "-full"));
            Assert.Equal(new[] { "2" }, api.Lines("count-domain-aliases"));
        }

        [Fact]
        public void UpdatePrimaryDomainSwapsThePrimary()
        {
            using var api = new StandIn();
            api.Do("add-domain example.net", "update-primary-domain example.net");
            // The primary mark moves to example.net, while example.com keeps its verified state.
            Assert.Equal(new[] { "example.com\tVerified\t", "example.net\t\tPrimary" }, api.Lines("list-domains", "-full"));
            Assert.Equal("{\"customerDomain\":\"example.net\"}", new Customer("example.net").ToString());
        }

        [Fact]
        public void UpdatePrimaryDomainToAnUnknownDomainFails()
        {
            using var api = new StandIn();
            Assert.Equal(1, api.Run("update-primary-domain", "example.org").Exit);
            Assert.Equal(new[] { "example.com\tVerified\tPrimary" }, api.Lines("list-domains", "-full"));
        }

        [Fact]
        public void OrganizationalUnitsAreAddedListedCountedAndDeleted()
        {
            using var api = new StandIn();
            api.Do("add-ou Sales", "add-ou Tokyo Sales", "add-ou Osaka Sales");
            api.Do("delete-ou Sales/Osaka");
            // "add-ou Tokyo Sales" creates Tokyo under Sales, and units print as paths joined by a
            // slash.
            Assert.Equal(new[] { "Sales", "Sales/Tokyo" }, api.Lines("list-ou"));
            Assert.Equal(new[] { "2" }, api.Lines("count-ou"));
            // A parent unit that does not exist makes the add exit with 1.
            Assert.Equal(1, api.Run("add-ou", "Kyoto", "Nowhere").Exit);
        }
    }
}
