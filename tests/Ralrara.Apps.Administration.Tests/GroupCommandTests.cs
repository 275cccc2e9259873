/*
 * Runs the group commands end to end. Each test builds a StandIn with two users and the group
 * sales through WithSales, then drives Program commands with Run, Lines or Do. Output lines are
 * tab-separated, and short names become addresses in example.com. State that no command prints,
 * such as a description or the stored group settings, is read straight from the server with Get.
 * Debug mode is switched on through Settings when a test must see the requests the program sends.
 */
using Xunit;

namespace Ralrara.Apps.Administration.Tests
{
    public class GroupCommandTests
    {
        /// <summary>
        /// Returns an undisposed StandIn holding users taro and hanako and the group sales named
        /// "Sales Team"; each caller owns it and disposes it with using.
        /// </summary>
        private static StandIn WithSales()
        {
            var api = new StandIn();
            api.Do("add-user taro Yamada Taro x", "add-user hanako Sato Hanako x");
            // Run takes the display name as a single argument, because Do splits at spaces and
            // would cut "Sales Team" in two.
            api.Run("add-group", "sales", "Sales Team");
            return api;
        }

        [Fact]
        public void AddGroupTakesTheNameOrTheLocalPart()
        {
            using var api = WithSales();
            // With no name argument the group's name is its local part, so dev lists as "dev"; dev
            // comes before sales although it was added later, so list-groups orders by address.
            api.Do("add-group dev");
            Assert.Equal(new[] { "dev@example.com\tdev", "sales@example.com\tSales Team" }, api.Lines("list-groups"));
            Assert.Equal(new[] { "2" }, api.Lines("count-groups"));
        }

        [Fact]
        public void DeleteGroupRemovesIt()
        {
            using var api = WithSales();
            api.Do("delete-group sales");
            Assert.Equal(new[] { "0" }, api.Lines("count-groups"));
        }

        [Fact]
        public void UpdateGroupChangesNameAndAddress()
        {
            using var api = WithSales();
            api.Do("update-group sales NAME=Sellers EMAIL=sellers");
            Assert.Equal(new[] { "sellers@example.com\tSellers" }, api.Lines("list-groups"));
        }

        [Fact]
        public void UpdateGroupDescStoresTheDescription()
        {
            using var api = WithSales();
            // The description is stored on the directory record and read back as JSON, since no
            // list command prints it.
            api.Run("update-group-desc", "sales", "The sales team");
            Assert.Contains("\"description\":\"The sales team\"", api.Get("/admin/directory/v1/groups/sales@example.com"));
        }

        [Fact]
        public void MembersAndOwnersAreAddedListedAndCounted()
        {
            using var api = WithSales();
            // No role adds a member, while OWNER or lowercase owner adds an owner; * is kept as it
            // is rather than expanded to an address, and MANAGER is taken as a role.
            api.Do("add-group dev", "add-group-member sales taro", "add-group-member sales hanako OWNER", "add-group-member sales * MANAGER", "add-group-member dev taro owner");
            // Per group, members print in the order they were added, and owners and managers count
            // as members, which gives 3 for sales.
            Assert.Equal(new[] { "taro@example.com", "hanako@example.com", "*" }, api.Lines("list-group-members", "sales"));
            // Without a group argument, each line pairs a group with a member, with groups ordered
            // by address and members in order of addition.
            Assert.Equal(new[] { "dev@example.com\ttaro@example.com", "sales@example.com\ttaro@example.com", "sales@example.com\thanako@example.com", "sales@example.com\t*" }, api.Lines("list-group-members"));
            // Only the OWNER role lists as an owner, so the MANAGER entry * is left out.
            Assert.Equal(new[] { "hanako@example.com" }, api.Lines("list-group-owners", "sales"));
            Assert.Equal(new[] { "dev@example.com\ttaro@example.com", "sales@example.com\thanako@example.com" }, api.Lines("list-group-owners"));
            Assert.Equal(new[] { "3" }, api.Lines("count-group-members", "sales"));
            Assert.Equal(new[] { "dev@example.com\t1", "sales@example.com\t3" }, api.Lines("count-group-members"));
            Assert.Equal(new[] { "1" }, api.Lines("count-group-owners", "sales"));
            Assert.Equal(new[] { "dev@example.com\t1", "sales@example.com\t1" }, api.Lines("count-group-owners"));
        }

        [Fact]
        public void AddGroupMemberUpdatesOnlyAChangedRole()
        {
            using var api = WithSales();
            api.Do("add-group-member sales taro");
            // With RALRARA_DEBUG set the program writes its requests to the error stream, which
            // lets the next lines see whether a PUT was sent.
            api.Settings["RALRARA_DEBUG"] = "1";
            // Adding taro again with the role taro already has sends no update request.
            Assert.DoesNotContain("PUT ", api.Run("add-group-member", "sales", "taro", "MEMBER").Err);
            // A different role sends a PUT to the member's own record, and the owner list then
            // shows taro.
            Assert.Contains("PUT https://www.googleapis.com/admin/directory/v1/groups/sales@example.com/members/taro@example.com", api.Run("add-group-member", "sales", "taro", "OWNER").Err);
            Assert.Equal(new[] { "taro@example.com" }, api.Lines("list-group-owners", "sales"));
        }

        [Fact]
        public void DeleteGroupMemberRemovesAnAddressOrTheCustomer()
        {
            using var api = WithSales();
            api.Do("add-group-member sales taro", "add-group-member sales hanako", "add-group-member sales *");
            // * removes the entry added as *, and hanako is removed by short name, which leaves
            // taro alone.
            api.Do("delete-group-member sales *", "delete-group-member sales hanako");
            Assert.Equal(new[] { "taro@example.com" }, api.Lines("list-group-members", "sales"));
        }

        [Fact]
        public void UpdateGroupSettingsStoresTheSettings()
        {
            using var api = WithSales();
            // Two settings are stored first; the next update names only whoCanJoin, yet the debug
            // output holds both the new whoCanJoin and the earlier allowExternalMembers=true, so a
            // setting the update does not name survives.
            api.Do("update-group-settings sales whoCanJoin=CAN_REQUEST_TO_JOIN allowExternalMembers=true");
            api.Settings["RALRARA_DEBUG"] = "1";
            var answer = api.Run("update-group-settings", "sales", "whoCanJoin=INVITED_CAN_JOIN").Err;
            Assert.Contains("<apps:whoCanJoin>INVITED_CAN_JOIN</apps:whoCanJoin>", answer);
            Assert.Contains("<apps:allowExternalMembers>true</apps:allowExternalMembers>", answer);
            // An unknown group exits with 1, and the error ends with the group's full address.
            var result = api.Run("update-group-settings", "nobody", "whoCanJoin=INVITED_CAN_JOIN");
            Assert.Equal(1, result.Exit);
            Assert.EndsWith("Group not found: nobody@example.com\n", result.Err);
            // Underscores stand where spaces would be because Do splits at spaces; the &, < and >
            // must be stored XML-escaped.
            api.Do("update-group-settings sales description=Sales_&_<Marketing>");
            Assert.Contains("<apps:description>Sales_&amp;_&lt;Marketing&gt;</apps:description>", api.Get("/groups/v1/groups/sales@example.com"));
            api.Settings["RALRARA_API_ENDPOINT"] = "http://127.0.0.1:1";
            result = api.Run("update-group-settings", "sales", "whoCanJoin=INVITED_CAN_JOIN");
            Assert.Equal(1, result.Exit);
            Assert.Contains("(127.0.0.1:1)", result.Err);
        }
    }
}
