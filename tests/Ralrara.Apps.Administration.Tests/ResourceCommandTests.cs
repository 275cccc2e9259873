/*
 * Checks the calendar resource commands: adding, listing, counting across pages, updating and
 * deleting. Each full listing line holds the id, name, email, type and description. Columns splits
 * those lines and picks the resource by name, which lets tests reach the id in column 0 and the
 * email in column 2, so a resource can also be addressed by either of those.
 */
using System.Linq;
using Xunit;

namespace Ralrara.Apps.Administration.Tests
{
    public class ResourceCommandTests
    {
        /// <summary>
        /// First throws if no line has that name in its second column.
        /// </summary>
        private static string[] Columns(StandIn api, string name)
        {
            return api.Lines("list-resources", "-full").Select(line => line.Split('\t')).First(columns => columns[1] == name);
        }

        [Fact]
        public void AddResourceIsListedInFull()
        {
            using var api = new StandIn();
            api.Run("add-resource", "Room1", "room", "2F east");
            api.Do("add-resource Room2", "add-resource Room3 hall");
            var room = Columns(api, "Room1");
            // The generated id is eight digits, a hyphen and one to three digits, and the email is
            // built from the domain and that id.
            Assert.Matches("^[0-9]{8}-[0-9]{1,3}$", room[0]);
            Assert.Equal(new[] { "example.com_" + room[0] + "@resource.calendar.google.com", "room", "2F east" }, room.Skip(2));
            // When the type and description are left out, they print as empty columns.
            Assert.Equal(new[] { "", "" }, Columns(api, "Room2").Skip(3));
            Assert.Equal(new[] { "hall", "" }, Columns(api, "Room3").Skip(3));
            // Without -full the listing still prints one line per resource.
            Assert.Equal(3, api.Lines("list-resources").Length);
        }

        [Fact]
        public void ListResourcesQuotesADescriptionOfTwoLines()
        {
            using var api = new StandIn();
            api.Run("add-resource", "Room1", "room", "line1\nline2");
            // A description that holds a newline is printed in double quotes, with the newline
            // kept inside them.
            Assert.EndsWith("\troom\t\"line1\nline2\"\n", api.Run("list-resources", "-full").Out);
        }

        [Fact]
        public void CountResourcesReadsEveryPage()
        {
            // With pageSize 2 the three resources fill two pages, so a count of 3 shows that the
            // second page was read.
            using var api = new StandIn(pageSize: 2);
            api.Do("add-resource Room1", "add-resource Room2", "add-resource Room3");
            Assert.Equal(new[] { "3" }, api.Lines("count-resources"));
        }

        [Fact]
        public void UpdateResourceByIdEmailOrName()
        {
            using var api = new StandIn();
            api.Do("add-resource Room1", "add-resource Room2", "add-resource Room3");
            // Keys ignore case. An explicit empty DESC= later lists as -, while a description
            // never set lists as empty.
            api.Do("update-resource Room1 NAME=Room1A TYPE=meeting DESC=", "update-resource " + Columns(api, "Room2")[0] + " type=hall",
                "update-resource " + Columns(api, "Room3")[2] + " Desc=east");
            Assert.Equal(new[] { "meeting", "-" }, Columns(api, "Room1A").Skip(3));
            Assert.Equal(new[] { "hall", "" }, Columns(api, "Room2").Skip(3));
            Assert.Equal(new[] { "", "east" }, Columns(api, "Room3").Skip(3));
        }

        [Fact]
        public void DeleteResourceByIdEmailOrName()
        {
            using var api = new StandIn();
            api.Do("add-resource Room1", "add-resource Room2", "add-resource Room3", "add-resource Room4");
            // Room1 is deleted by name, Room2 by id and Room3 by email, which leaves only Room4.
            api.Do("delete-resource Room1", "delete-resource " + Columns(api, "Room2")[0], "delete-resource " + Columns(api, "Room3")[2]);
            Assert.Equal("Room4", api.Lines("list-resources").Single().Split('\t')[1]);
        }

        [Fact]
        public void DeleteResourceOfAnUnknownNameFails()
        {
            using var api = new StandIn();
            // An unknown name fails with exit 1 and the message that the object does not exist.
            var result = api.Run("delete-resource", "Nothing");
            Assert.Equal(1, result.Exit);
            Assert.StartsWith("指定されたオブジェクトは存在しません: ", result.Err);
        }
    }
}
