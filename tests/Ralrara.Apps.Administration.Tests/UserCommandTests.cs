using Xunit;

namespace Ralrara.Apps.Administration.Tests
{
    public class UserCommandTests
    {
        /// <summary>
        /// Directory path of a single user record; Get appends the address to it.
        /// </summary>
        private const string Users = "/admin/directory/v1/users/";

        /// <summary>
        /// Returns an undisposed StandIn with taro added; the caller disposes it with using.
        /// </summary>
        private static StandIn WithTaro()
        {
            var api = new StandIn();
            api.Do("add-user taro Yamada Taro secret");
            return api;
        }

        [Fact]
        public void AddUserCreatesTheUser()
        {
            using var api = WithTaro();
            // list-users prints the address, family name and given name, with the existing admin
            // first.
            Assert.Equal(new[] { "admin@example.com\tAdmin\tAdmin", "taro@example.com\tYamada\tTaro" }, api.Lines("list-users"));
            var json = api.Get(Users + "taro@example.com");
            Assert.Contains("\"isAdmin\":false", json);
            // The stored record must not carry the password back.
            Assert.DoesNotContain("password", json);
        }

        [Fact]
        public void AddUserTakesItsOptions()
        {
            using var api = new StandIn();
            // Words after the password are options: a hash name, temporary (lowercase is accepted)
            // to force a change at the next login, and ADMIN and SUSPENDED to set those flags.
            api.Do("add-user hanako Sato Hanako secret SHA-1 temporary ADMIN SUSPENDED");
            var json = api.Get(Users + "hanako@example.com");
            Assert.Contains("\"isAdmin\":true", json);
            Assert.Contains("\"suspended\":true", json);
            Assert.Contains("\"changePasswordAtNextLogin\":true", json);
        }

        [Fact]
        public void AddUserOfAnExistingAddressFailsWithTheServersMessage()
        {
            using var api = WithTaro();
            // Adding an address that already exists fails with exit 1, and the server's own
            // message is passed through unchanged.
            var result = api.Run("add-user", "taro", "Yamada", "Taro", "secret");
            Assert.Equal(1, result.Exit);
            Assert.Equal("Entity already exists.\n", result.Err);
        }

        [Fact]
        public void RequestWithoutTokenIsRefused()
        {
            using var api = new StandIn();
            // An empty access token is refused by the server, and its message is printed as it
            // stands.
            api.Settings["RALRARA_ACCESS_TOKEN"] = "";
            var result = api.Run("list-users");
            Assert.Equal(1, result.Exit);
            Assert.Equal("Login Required\n", result.Err);
        }

        [Fact]
        public void UpdateUserRenamesAndSetsFlags()
        {
            using var api = WithTaro();
            // ID= renames taro to taro2 within the domain, LNAME and FNAME replace the names, and
            // the flag words set admin, suspended and a forced password change.
            api.Do("update-user taro ID=taro2 LNAME=Tanaka FNAME=Taroh TEMPORARY ADMIN SUSPENDED");
            Assert.Equal("taro2@example.com\tTanaka\tTaroh", api.Lines("list-users")[1]);
            // list-admins also holds the existing admin on its first line, so taro2 is the second
            // line; taro2 is the only suspended user.
            Assert.Equal("taro2@example.com\tTanaka\tTaroh", api.Lines("list-admins")[1]);
            Assert.Equal("taro2@example.com\tTanaka\tTaroh", api.Lines("list-suspended-users")[0]);
            Assert.Contains("\"changePasswordAtNextLogin\":true", api.Get(Users + "taro2@example.com"));

            // NOADMIN and RESUME clear both flags, which leaves only the existing admin counted.
            api.Do("update-user taro2 NOADMIN RESUME");
            Assert.Equal(new[] { "1" }, api.Lines("count-admins"));
            Assert.Equal(new[] { "0" }, api.Lines("count-suspended-users"));
        }

        [Fact]
        public void DeleteUserRemovesTheUser()
        {
            using var api = WithTaro();
            api.Do("delete-user taro");
            Assert.Equal(new[] { "1" }, api.Lines("count-users"));
        }

        [Fact]
        public void ChangePasswordSendsTheUserBack()
        {
            using var api = WithTaro();
            // Changing the password must keep the rest of the record, so the family name is still
            // there afterwards.
            api.Do("change-password taro newpass MD5 TEMPORARY");
            var json = api.Get(Users + "taro@example.com");
            Assert.Contains("\"changePasswordAtNextLogin\":true", json);
            Assert.Contains("\"familyName\":\"Yamada\"", json);
        }

        [Fact]
        public void ListUsersReadsEveryPage()
        {
            // pageSize 2 spreads four users over two pages; the list comes back sorted by address,
            // as a, admin, b, c, whatever the order of adding.
            using var api = new StandIn(pageSize: 2);
            api.Do("add-user c C C x", "add-user a A A x", "add-user b B B x");
            Assert.Equal(new[] { "a@example.com\tA\tA", "admin@example.com\tAdmin\tAdmin", "b@example.com\tB\tB", "c@example.com\tC\tC" }, api.Lines("list-users"));
            Assert.Equal(new[] { "4" }, api.Lines("count-users"));
        }

        [Fact]
        public void AdminsAndSuspendedUsersAreListedAndCounted()
        {
            using var api = new StandIn();
            // ADMIN and SUSPENDED given at creation set the flags, so the counts are 2 admins and
            // 1 suspended user.
            api.Do("add-user boss Boss One x ADMIN", "add-user away Away One x SUSPENDED");
            Assert.Equal(new[] { "admin@example.com\tAdmin\tAdmin", "boss@example.com\tBoss\tOne" }, api.Lines("list-admins"));
            Assert.Equal(new[] { "2" }, api.Lines("count-admins"));
            Assert.Equal(new[] { "away@example.com\tAway\tOne" }, api.Lines("list-suspended-users"));
            Assert.Equal(new[] { "1" }, api.Lines("count-suspended-users"));
        }

        [Fact]
        public void UpdateProfileFillsTheProfileColumns()
        {
            using var api = WithTaro();
            // The profile line is the address, the given and family name joined, then
            // organization, department, title, the first of the comma-separated phones, and the
            // employee id; a user with no profile prints only the first two columns.
            api.Do("update-profile taro ORG=ACME DEPT=Dev TITLE=Manager PHONE=03-1,03-2 EID=E100");
            Assert.Equal("taro@example.com\tTaro Yamada\tACME\tDev\tManager\t03-1\tE100", api.Lines("list-profiles")[1]);
            Assert.Equal("admin@example.com\tAdmin Admin", api.Lines("list-profiles")[0]);
            Assert.Equal(new[] { "2" }, api.Lines("count-profiles"));
        }

        [Fact]
        public void UpdateProfileSetsTheOrganizationExternalIdAndKeepsTheOthers()
        {
            // The seed gives both users external ids of other types, and taro also gets one of
            // type organization.
            using var api = new StandIn(seed: "{\"users\": [{\"primaryEmail\": \"taro@example.com\", \"name\": {\"familyName\": \"Yamada\", \"givenName\": \"Taro\"}, "
                + "\"externalIds\": [{\"type\": \"account\", \"value\": \"ACC-9\"}, {\"type\": \"organization\", \"value\": \"E1\"}]}, "
                + "{\"primaryEmail\": \"hanako@example.com\", \"name\": {\"familyName\": \"Suzuki\", \"givenName\": \"Hanako\"}, \"externalIds\": [{\"type\": \"login_id\", \"value\": \"hsuzuki\"}]}]}");
            // EID replaces only the organization-type id: taro's E1 becomes E2 and hanako gains
            // E5, while the account and login_id ids stay.
            api.Do("update-profile taro EID=E2", "update-profile hanako EID=E5");
            var profiles = api.Lines("list-profiles");
            Assert.Contains("taro@example.com\tTaro Yamada\t\t\t\t\tE2", profiles);
            Assert.Contains("hanako@example.com\tHanako Suzuki\t\t\t\t\tE5", profiles);
            Assert.Contains("\"value\":\"ACC-9\"", api.Get(Users + "taro@example.com"));
            Assert.Contains("\"value\":\"hsuzuki\"", api.Get(Users + "hanako@example.com"));
        }

        [Fact]
        public void MoveUserAndTheUnitListings()
        {
            using var api = WithTaro();
            // add-ou Tokyo Sales creates Sales/Tokyo under Sales, and a unit path with or without
            // a leading slash names the same unit.
            api.Do("add-user hanako Sato Hanako x", "add-ou Sales", "add-ou Tokyo Sales", "move-user taro Sales/Tokyo", "move-user hanako /Sales");
            // The root unit prints as /, and lines are ordered by unit path.
            Assert.Equal(new[] { "/\tadmin@example.com", "Sales\thanako@example.com", "Sales/Tokyo\ttaro@example.com" }, api.Lines("list-ou-users"));
            Assert.Equal(new[] { "hanako@example.com" }, api.Lines("list-ou-users", "Sales"));
            Assert.Equal(new[] { "/\t1", "Sales\t1", "Sales/Tokyo\t1" }, api.Lines("count-ou-users"));
            Assert.Equal(new[] { "1" }, api.Lines("count-ou-users", "/Sales/Tokyo"));
        }

        [Fact]
        public void NicknamesAreAddedListedCountedAndDeleted()
        {
            using var api = WithTaro();
            api.Do("add-nickname taro yamachan", "add-nickname taro tarochan", "add-nickname admin boss");
            // Lines go by user address, and each user's nicknames appear in the order they were
            // added.
            Assert.Equal(new[] { "admin@example.com\tboss@example.com", "taro@example.com\tyamachan@example.com", "taro@example.com\ttarochan@example.com" }, api.Lines("list-nicknames"));
            Assert.Equal(new[] { "yamachan@example.com", "tarochan@example.com" }, api.Lines("list-nicknames", "taro"));
            Assert.Equal(new[] { "3" }, api.Lines("count-nicknames"));
            Assert.Equal(new[] { "2" }, api.Lines("count-nicknames", "taro"));

            // delete-nickname takes either a user and a nickname or the nickname alone.
            api.Do("delete-nickname taro yamachan", "delete-nickname boss");
            Assert.Equal(new[] { "taro@example.com\ttarochan@example.com" }, api.Lines("list-nicknames"));
        }
    }
}
