/*
 * Calls helper code directly. A theory runs both ParseArgs versions through the same cases,
 * supplied by MemberData from Parsers. Other tests cover the comma splitter, the hash-name check
 * and the message that ProvisioningException builds from an AppsException error code.
 */
using System.Collections.Generic;
using Google.GData.Apps;
using Ralrara.Apps.Administration.Util;
using Xunit;

namespace Ralrara.Apps.Administration.Tests
{
    public class UtilTests
    {
        public static IEnumerable<object[]> Parsers()
        {
            // The cast turns each method group into one delegate type so it can sit in an object[]
            // row.
            yield return new object[] { (System.Func<string[], int, bool, IDictionary<string, string>>)ProvisioningUtils.ParseArgs };
            yield return new object[] { (System.Func<string[], int, bool, IDictionary<string, string>>)DirectoryUtils.ParseArgs };
        }

        [Theory]
        [MemberData(nameof(Parsers))]
        public void ParseArgsJoinsKeysFoldsCaseAndKeepsTheLastValue(System.Func<string[], int, bool, IDictionary<string, string>> parse)
        {
            // Parsing starts at index 1. ORG= ends in = and takes the next word, "Sales Dept", as
            // its value. "title= b " is trimmed to b. ADMIN has no = and maps to empty, and the
            // final Last= has no next word and also maps to empty.
            var args = new[] { "skipped", "ORG=", "Sales Dept", "Title=a", "title= b ", "ADMIN", "Last=" };
            // false folds keys to lowercase, so title= b overwrites Title=a and the last value
            // wins.
            var folded = parse(args, 1, false);
            Assert.Equal("Sales Dept", folded["org"]);
            Assert.Equal("b", folded["title"]);
            Assert.Equal(string.Empty, folded["admin"]);
            Assert.Equal(string.Empty, folded["last"]);
            Assert.False(folded.ContainsKey("skipped"));

            // true keeps case, so Title and title stay separate keys.
            var exact = parse(args, 1, true);
            Assert.Equal("a", exact["Title"]);
            Assert.Equal("b", exact["title"]);
            Assert.True(exact.ContainsKey("ADMIN"));
        }

        [Fact]
        public void SplitTrimsAndDropsEmptyPieces()
        {
            // Each piece is trimmed and empty pieces are dropped, and an empty string gives no
            // pieces.
            Assert.Equal(new[] { "a", "b" }, ProvisioningUtils.Split(" a, ,b "));
            Assert.Empty(ProvisioningUtils.Split(""));
        }

        [Fact]
        public void IsValidHashNameTakesMd5Sha1AndEmptyInAnyCase()
        {
            // Case is ignored but the hyphen is required, so sha1 is rejected, while an empty name
            // is accepted.
            Assert.True(DirectoryUtils.IsValidHashName("sha-1"));
            Assert.True(DirectoryUtils.IsValidHashName("MD5"));
            Assert.True(DirectoryUtils.IsValidHashName(""));
            Assert.False(DirectoryUtils.IsValidHashName("sha1"));
        }

        [Fact]
        public void ProvisioningExceptionMessageFollowsTheErrorCode()
        {
            // Code 1301 appends the invalid input to its message but 1300 does not; 1400 and 1401
            // share one message, and an unknown code yields a message that includes the number.
            Assert.Equal("指定されたオブジェクトは存在しません: taro", new ProvisioningException(new AppsException("1301", "taro", "EntityDoesNotExist")).Message);
            Assert.Equal("指定されたオブジェクトはすでに存在します。", new ProvisioningException(new AppsException("1300", "", "EntityExists")).Message);
            Assert.Equal(ProvisioningException.FindErrorMessage(1400), ProvisioningException.FindErrorMessage(1401));
            Assert.Equal("未知のエラー: 9999。", new ProvisioningException(new AppsException("9999", null, null)).Message);
        }
    }
}
