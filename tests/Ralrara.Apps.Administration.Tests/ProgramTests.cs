/*
 * Checks the program's entry point itself: the help text, an exit code of 1 with a fixed message
 * for an unknown command or too few arguments, and the OAuth scope that debug mode prints for a
 * command.
 */
using System.Linq;
using Xunit;

namespace Ralrara.Apps.Administration.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void HelpListsEveryCommandWithItsUsage()
        {
            using var api = new StandIn();
            var lines = api.Lines("help");
            // Usage lines start at the margin and descriptions are indented, so the 78 unindented
            // lines count the commands.
            var names = lines.Where(line => !line.StartsWith(" ")).ToArray();
            Assert.Equal(78, names.Length);
            Assert.Contains("email-settings list-pop [<user-id>]", names);
            Assert.Contains("list-calendar-acl <calendar-id>", names);
            Assert.Contains("add-neverspam-filter", string.Join("\n", names));
            Assert.Contains("    新しいユーザーを作成します。", lines);
            // Running with no arguments prints the same help text.
            Assert.Equal(lines, api.Lines());
        }

        [Fact]
        public void UnknownCommandFails()
        {
            using var api = new StandIn();
            var result = api.Run("no-such-command");
            Assert.Equal(1, result.Exit);
            Assert.Equal("コマンドが見つかりません: no-such-command\n", result.Err);
        }

        [Fact]
        public void TooFewArgumentsIsASyntaxError()
        {
            using var api = new StandIn();
            // add-user given only a user id lacks the required arguments, so it fails with the
            // syntax message.
            var result = api.Run("add-user", "taro");
            Assert.Equal(1, result.Exit);
            Assert.Equal("コマンドの構文が間違っています。\n", result.Err);
        }

        [Fact]
        public void DebugPrintsTheScopeTheCommandAsksFor()
        {
            using var api = new StandIn();
            api.Settings["RALRARA_DEBUG"] = "1";
            // count-users asks for the directory user scope, and debug mode prints that scope to
            // the error stream.
            Assert.Contains("scope: https://www.googleapis.com/auth/admin.directory.user\n", api.Run("count-users").Err);
        }
    }
}
