using Google.GData.Apps;
using Google.GData.Client;
using Xunit;

namespace Ralrara.Apps.Administration.Tests
{
    public class EmailSettingsCommandTests
    {
        private static StandIn WithUsers()
        {
            var api = new StandIn();
            api.Do("add-user taro Yamada Taro x", "add-user hanako Sato Hanako x");
            return api;
        }

        /// <summary>
        /// Reads a setting back through the GData replacement, for the settings no command lists.
        /// </summary>
        private static AppsPropertyService Service()
        {
            var service = new AppsPropertyService("example.com", "test");
            // The factory gets an empty user agent, and the Bearer header is added by hand because
            // the service is given no credentials of its own.
            service.RequestFactory = new GDataRequestFactory(string.Empty);
            service.RequestFactory.CustomHeaders.Add("Authorization: Bearer test-token");
            return service;
        }

        [Fact]
        public void AddNeverspamFilterStoresTheFilter()
        {
            using var api = WithUsers();
            api.Do("email-settings add-neverspam-filter taro");
            // The first entry of taro's filter feed is the only filter the command made.
            var filter = (AppsExtendedEntry)Service().Query(new FeedQuery(api.Endpoint + "/a/feeds/emailsettings/2.0/example.com/taro/filter")).Entries[0];
            // The filter is stored with from set to -me and neverSpam set to true.
            Assert.Equal("-me", filter.getPropertyValueByName("from"));
            Assert.Equal("true", filter.getPropertyValueByName("neverSpam"));
        }

        [Fact]
        public void SendasAddressesAreAddedAndListed()
        {
            using var api = WithUsers();
            api.Do("email-settings add-sendas taro info DEFAULT", "email-settings add-sendas taro support CREATE", "email-settings add-sendas hanako hana@example.org");
            // For one user, each line gives the user's name, the address, and DEFAULT for the
            // default address. Without a user, each line starts with the owner's address, sorted
            // by owner. A bare name such as info gets the domain example.com.
            Assert.Equal(new[] { "Taro Yamada\tinfo@example.com\tDEFAULT", "Taro Yamada\tsupport@example.com" }, api.Lines("email-settings", "list-sendas", "taro"));
            Assert.Equal(new[] { "hanako@example.com\tHanako Sato\thana@example.org", "taro@example.com\tTaro Yamada\tinfo@example.com\tDEFAULT", "taro@example.com\tTaro Yamada\tsupport@example.com" },
                api.Lines("email-settings", "list-sendas"));
            // CREATE also made support a nickname of taro, which the nickname listing shows.
            Assert.Equal(new[] { "support@example.com" }, api.Lines("list-nicknames", "taro"));
        }

        [Fact]
        public void ImapIsEnabledListedAndDisabled()
        {
            using var api = WithUsers();
            api.Do("email-settings enable-imap taro", "email-settings enable-imap hanako", "email-settings disable-imap hanako");
            // Only users with IMAP enabled are listed, so hanako drops out after disable-imap, and
            // asking for her alone gives no lines.
            Assert.Equal(new[] { "taro@example.com" }, api.Lines("email-settings", "list-imap"));
            Assert.Equal(new[] { "taro@example.com" }, api.Lines("email-settings", "list-imap", "taro"));
            Assert.Empty(api.Lines("email-settings", "list-imap", "hanako"));
        }

        [Fact]
        public void PopIsEnabledListedAndDisabled()
        {
            using var api = WithUsers();
            api.Do("email-settings enable-pop taro ALL ARCHIVE", "email-settings enable-pop hanako", "email-settings enable-pop admin delete");
            // enable-pop without an action shows KEEP, and a lower-case action prints in upper
            // case; the admin account can be set like the two added users.
            Assert.Equal(new[] { "admin@example.com\tDELETE", "hanako@example.com\tKEEP", "taro@example.com\tARCHIVE" }, api.Lines("email-settings", "list-pop"));
            api.Do("email-settings disable-pop hanako");
            Assert.Empty(api.Lines("email-settings", "list-pop", "hanako"));
            // FORWARD is not an action enable-pop accepts, so it writes, in Japanese, that the
            // command syntax is wrong.
            Assert.Equal("コマンドの構文が間違っています。\n", api.Run("email-settings", "enable-pop", "taro", "FORWARD").Err);
        }

        [Fact]
        public void WebclipIsEnabledAndDisabled()
        {
            using var api = WithUsers();
            var uri = api.Endpoint + "/a/feeds/emailsettings/2.0/example.com/taro/webclip";
            api.Do("email-settings enable-webclip taro");
            // Service().Get reads the webclip entry's enable property straight after each command.
            Assert.Equal("true", ((AppsExtendedEntry)Service().Get(uri)).getPropertyValueByName("enable"));
            api.Do("email-settings disable-webclip taro");
            Assert.Equal("false", ((AppsExtendedEntry)Service().Get(uri)).getPropertyValueByName("enable"));
        }

        [Fact]
        public void ForwardingIsEnabledListedAndDisabled()
        {
            using var api = WithUsers();
            api.Do("email-settings enable-forward taro hanako MARK_READ", "email-settings enable-forward hanako taro@example.org");
            // Without an action, forwarding shows KEEP; a bare name is completed with the domain,
            // while a full address is kept as given.
            Assert.Equal(new[] { "hanako@example.com\ttaro@example.org\tKEEP", "taro@example.com\thanako@example.com\tMARK_READ" }, api.Lines("email-settings", "list-forward"));
            api.Do("email-settings disable-forward taro");
            Assert.Empty(api.Lines("email-settings", "list-forward", "taro"));
        }

        [Fact]
        public void DelegatesAreAddedListedAndDeleted()
        {
            using var api = WithUsers();
            api.Do("email-settings add-delegate taro hanako", "email-settings add-delegate hanako admin");
            Assert.Equal(new[] { "hanako@example.com\tadmin@example.com\taccepted", "taro@example.com\thanako@example.com\taccepted" }, api.Lines("email-settings", "list-delegates"));
            api.Do("email-settings delete-delegate taro hanako");
            Assert.Empty(api.Lines("email-settings", "list-delegates", "taro"));
            Assert.Equal("指定されたオブジェクトは存在しません: hanako@example.com\n", api.Run("email-settings", "delete-delegate", "taro", "hanako").Err);
        }

        [Fact]
        public void SettingOfAnUnknownUserFails()
        {
            using var api = WithUsers();
            var result = api.Run("email-settings", "enable-imap", "nobody");
            Assert.Equal(1, result.Exit);
            // An unknown user exits with 1, and the message names the user as typed, without the
            // domain.
            Assert.Equal("指定されたオブジェクトは存在しません: nobody\n", result.Err);
        }
    }
}
