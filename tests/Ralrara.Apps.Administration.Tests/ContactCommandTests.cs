/*
 * Checks the shared contact commands through a StandIn, then calls the ContactUtils helpers
 * directly on phone, email and organization collections. Listings print the address, name,
 * organization, title and phone, separated by tabs.
 */
using System.IO;
using Google.GData.Extensions;
using Ralrara.Apps.Administration.Util;
using Xunit;

namespace Ralrara.Apps.Administration.Tests
{
    public class ContactCommandTests
    {
        [Fact]
        public void AddContactWithOptionsIsListed()
        {
            using var api = new StandIn();
            api.Do("add-contact sato@example.org Sato ORG=ACME TITLE=Manager PHONE=03-1234-5678,090-1 EMAIL=ichiro@example.net");
            // Of the two numbers given to PHONE only the first shows, and the EMAIL option adds no
            // column to the listing.
            Assert.Equal(new[] { "sato@example.org\tSato\tACME\tManager\t03-1234-5678" }, api.Lines("list-contacts"));
        }

        [Fact]
        public void AddContactWithoutOptionsLeavesTheColumnsEmpty()
        {
            using var api = new StandIn();
            api.Run("add-contact", "sato@example.org", "Sato Ichiro");
            // The name is passed as one argument, so its space stays inside the name; with no
            // options the organization and title columns are empty and no phone follows.
            Assert.Equal(new[] { "sato@example.org\tSato Ichiro\t\t" }, api.Lines("list-contacts"));
        }

        [Fact]
        public void AddContactOfASharedAddressFails()
        {
            using var api = new StandIn();
            api.Do("add-contact sato@example.org Sato");
            var result = api.Run("add-contact", "sato@example.org", "Again");
            Assert.Equal(1, result.Exit);
            // The address is already held, so the second add exits with 1 and writes, in Japanese,
            // that the object already exists.
            Assert.Equal("指定されたオブジェクトはすでに存在します。\n", result.Err);
        }

        [Fact]
        public void UpdateContactReplacesTheFields()
        {
            using var api = new StandIn();
            api.Do("add-contact sato@example.org Sato PHONE=1", "update-contact sato@example.org NAME=Ichiro ORG=ACME TITLE=Boss PHONE=2,3 EMAIL=x@example.net");
            // The update overwrites every field, and the listing again shows only the first of the
            // new numbers, 2.
            Assert.Equal(new[] { "sato@example.org\tIchiro\tACME\tBoss\t2" }, api.Lines("list-contacts"));
        }

        [Fact]
        public void DeleteContactRemovesItAndFailsForAnUnknownAddress()
        {
            using var api = new StandIn();
            api.Do("add-contact sato@example.org Sato", "delete-contact sato@example.org");
            Assert.Equal(new[] { "0" }, api.Lines("count-contacts"));
            var result = api.Run("delete-contact", "sato@example.org");
            Assert.Equal(1, result.Exit);
            Assert.Equal("指定されたオブジェクトは存在しません。\n", result.Err);
        }

        [Fact]
        public void ListingAndCountReadEveryPage()
        {
            // With a page size of 2 the three contacts can't come back in one page, and they still
            // list by address (a, b, c), not in the order they were added (c, a, b).
            using var api = new StandIn(pageSize: 2);
            api.Do("add-contact c@example.org C", "add-contact a@example.org A", "add-contact b@example.org B");
            Assert.Equal(new[] { "a@example.org\tA\t\t", "b@example.org\tB\t\t", "c@example.org\tC\t\t" }, api.Lines("list-contacts"));
            Assert.Equal(new[] { "3" }, api.Lines("count-contacts"));
        }

        [Fact]
        public void ContactUtilsRules()
        {
            var context = new ConsoleContext(new System.Collections.Generic.Dictionary<string, string>(), TextWriter.Null, TextWriter.Null);

            var phones = new ExtensionCollection<PhoneNumber> { new PhoneNumber("old") { Primary = true } };
            // The new numbers replace the old one, with the first becoming primary; the call
            // returns true after a change and false when both the collection and the new list are
            // empty.
            Assert.True(ContactUtils.UpdatePhonenumbers(phones, new[] { "1", "2" }, context));
            Assert.Equal(new[] { "1", "2" }, phones.ConvertAll(phone => phone.Value));
            Assert.Equal(new[] { true, false }, phones.ConvertAll(phone => phone.Primary));
            Assert.False(ContactUtils.UpdatePhonenumbers(new ExtensionCollection<PhoneNumber>(), new string[0], context));

            var emails = new ExtensionCollection<EMail> { new EMail("main@example.org") { Primary = true }, new EMail("old@example.org") };
            Assert.True(ContactUtils.UpdateEmails(emails, new[] { "new@example.org" }, context));
            // The primary address stays, the other old address gives way to the new one, and the
            // new address gets the "other" rel.
            Assert.Equal(new[] { "main@example.org", "new@example.org" }, emails.ConvertAll(email => email.Address));
            Assert.Equal("http://schemas.google.com/g/2005#other", emails[1].Rel);

            var orgs = new ExtensionCollection<Organization>();
            // An empty collection gets a new primary organization added and returned, and a second
            // call returns that same one instead of adding another.
            var created = ContactUtils.FindFirstOrganization(orgs);
            Assert.Same(created, Assert.Single(orgs));
            Assert.True(created.Primary);
            Assert.Same(created, ContactUtils.FindFirstOrganization(orgs));
        }
    }
}
