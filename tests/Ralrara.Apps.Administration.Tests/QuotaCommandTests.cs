/*
 * Checks list-quota against a seed of two users with Drive quotas, plus the admin that the server
 * holds with its own quota. Each line holds the address, the total, the amount used and the used
 * percentage, and options pick the unit, a usage threshold and short names.
 */
using Xunit;

namespace Ralrara.Apps.Administration.Tests
{
    public class QuotaCommandTests
    {
        /// <summary>
        /// taro's 6291456 of 10485760 bytes is 6 MB of 10 MB, which is 60%; jiro's 1000 of 3000 is
        /// 33.33%.
        /// </summary>
        private const string Seed = @"{""users"": [
            {""primaryEmail"": ""taro@example.com"", ""name"": {""givenName"": ""Taro"", ""familyName"": ""Yamada""}},
            {""primaryEmail"": ""jiro@example.com"", ""name"": {""givenName"": ""Jiro"", ""familyName"": ""Suzuki""}}],
          ""drive"": {""taro@example.com"": {""quotaBytesTotal"": 10485760, ""quotaBytesUsed"": 6291456},
                    ""jiro@example.com"": {""quotaBytesTotal"": 3000, ""quotaBytesUsed"": 1000}}}";

        [Fact]
        public void ListQuotaPrintsEveryUser()
        {
            using var api = new StandIn(seed: Seed);
            // With no options, values are in bytes, every user is listed by address, and
            // percentages carry at most two decimals with trailing zeros dropped.
            Assert.Equal(new[] { "admin@example.com\t16106127360\t0\t0%", "jiro@example.com\t3000\t1000\t33.33%", "taro@example.com\t10485760\t6291456\t60%" },
                api.Lines("list-quota"));
        }

        [Fact]
        public void UnitOverAndUserNameRules()
        {
            using var api = new StandIn(seed: Seed);
            // -mb divides by 1048576, so 10485760 gives 10 and 6291456 gives 6; -over:50 keeps
            // only users above 50%, which drops jiro at 33.33% and admin at 0%.
            Assert.Equal(new[] { "taro@example.com\t10\t6\t60%" }, api.Lines("list-quota", "-mb", "-over:50"));
            // Unit options ignore case, -over takes a trailing %, and -u prints only the local
            // part; KB divides by 1024, giving 10240 and 6144.
            Assert.Equal(new[] { "taro\t10240\t6144\t60%" }, api.Lines("list-quota", "-KB", "-over:50%", "-u"));
            // A user id limits the output to that user; 3000/1024 is 2.9296, shown as 2.93, and
            // 1000/1024 is 0.9766, shown as 0.98.
            Assert.Equal(new[] { "jiro@example.com\t2.93\t0.98\t33.33%" }, api.Lines("list-quota", "jiro", "-kb"));
            // 10485760/1073741824 is 0.0098 and 6291456/1073741824 is 0.0059, and both round to
            // 0.01.
            Assert.Equal(new[] { "taro@example.com\t0.01\t0.01\t60%" }, api.Lines("list-quota", "taro", "-gb"));
            // -tb is not a known unit, so it is a syntax error with exit 1.
            var result = api.Run("list-quota", "-tb");
            Assert.Equal(1, result.Exit);
            Assert.Equal("コマンドの構文が間違っています。\n", result.Err);
        }
    }
}
