/*
 * Runs the calendar ACL commands against an in-memory StandIn of the Google servers and checks
 * what the list and count commands read back afterwards.
 */
using Xunit;

namespace Ralrara.Apps.Administration.Tests
{
    public class CalendarCommandTests
    {
        [Fact]
        public void AddCalendarAclForAUserTheDomainAndEveryone()
        {
            using var api = new StandIn();
            api.Do("add-calendar-acl taro hanako WRITE", "add-calendar-acl taro DEFAULT", "add-calendar-acl taro domain FREEBUSY");
            // The "DEFAULT" rule lists with an empty value and the role read, because no role word
            // was given; "domain" takes the primary domain example.com as its value.
            Assert.Equal(new[] { "user\thanako@example.com\twrite", "default\t\tread", "domain\texample.com\tfreebusy" }, api.Lines("list-calendar-acl", "taro"));
            Assert.Equal(new[] { "3" }, api.Lines("count-calendar-acl", "taro"));
        }

        [Fact]
        public void RoleWordsAndTheirListing()
        {
            using var api = new StandIn();
            api.Do("add-calendar-acl taro a FREEBUSY", "add-calendar-acl taro b read", "add-calendar-acl taro c Write", "add-calendar-acl taro d FULL",
                "add-calendar-acl taro e", "add-calendar-acl taro f OTHER");
            // Role words match without regard to case and print in lower case, and a missing word
            // (e) or an unknown one (f) falls back to read.
            Assert.Equal(new[] { "user\ta@example.com\tfreebusy", "user\tb@example.com\tread", "user\tc@example.com\twrite", "user\td@example.com\tfull", "user\te@example.com\tread", "user\tf@example.com\tread" },
                api.Lines("list-calendar-acl", "taro"));
        }

        [Fact]
        public void DeleteCalendarAclForAUserTheDomainAndEveryone()
        {
            using var api = new StandIn();
            api.Do("add-calendar-acl taro hanako", "add-calendar-acl taro DOMAIN", "add-calendar-acl taro DEFAULT", "add-calendar-acl taro jiro");
            api.Do("delete-calendar-acl taro hanako", "delete-calendar-acl taro DOMAIN", "delete-calendar-acl taro default");
            Assert.Equal(new[] { "user\tjiro@example.com\tread" }, api.Lines("list-calendar-acl", "taro"));
            // hanako's rule was already deleted, so deleting it a second time exits with 1.
            Assert.Equal(1, api.Run("delete-calendar-acl", "taro", "hanako").Exit);
        }
    }
}
