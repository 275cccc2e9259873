/*
 * Prints user counts by organizational unit. With a path it prints one count for that unit;
 * without one it prints a count for each unit in the domain. The per-unit form lists users from
 * the root and groups them by OrgUnitPath.
 */
using System;
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// 所定の組織に属するユーザー/ユーザーの件数を表示するコマンドです。
    /// </summary>
    public class CountOuUsersCommand: AbstractUserCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "組織に所属するユーザー数を表示します。";
        }

        public override String GetUsage()
        {
            return "[<path>]";
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // A first argument selects the single-unit form, and any further arguments are
            // ignored.
            if (args.Length != 0)
            {
                CountOuUsers(args[0], context);
            }
            else
            {
                CountAllOuUsers(context);
            }

            return true;
        }

        #endregion IAdministrationCommand members

        #region helper methods

        /// <summary>
        /// 指定された組織に所属するユーザーの数を表示します。
        /// </summary>
        /// <param name="path">組織へのパス。</param>
        /// <param name="context">管理操作のコンテキスト。</param>
        private void CountOuUsers(String path, IAdministrationContext context)
        {
            // Relative paths are made absolute; for example, sales becomes /sales.
            if (!path.StartsWith("/"))
                path = "/" + path;

            context.WriteLine("{0}", List(path).Count);
        }

        /// <summary>
        /// ドメイン内の組織に属するユーザーの件数を表示します。
        /// </summary>
        /// <param name="context">管理操作のコンテキスト。</param>
        private void CountAllOuUsers(IAdministrationContext context)
        {
            var users = List("/", true);
            // Keys are sorted with the default string comparer, so the lines come out ordered by
            // unit path.
            var orgUserCount = new SortedDictionary<String, int>();

            foreach (var user in users)
            {
                String orgUnitPath = user.OrgUnitPath;
                if (!orgUserCount.ContainsKey(orgUnitPath))
                    orgUserCount[orgUnitPath] = 0;
                // For example, users in /, /sales and /sales give / with 1 and /sales with 2.
                orgUserCount[orgUnitPath]++;
            }

            foreach(var entry in orgUserCount)
            {
                // Each line shows the unit's display name from OrgUnitName, a tab, then the count.
                context.WriteLine("{0}\t{1}", OrgUnitName(entry.Key), entry.Value);
            }
        }

        #endregion helper methods
    }
}
