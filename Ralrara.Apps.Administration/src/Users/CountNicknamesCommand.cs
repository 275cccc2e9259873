/*
 * Prints a nickname count, either for the whole domain when there is no argument or for one user
 * whose id is resolved to an address.
 */
using System;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// ユーザー/ニック名の件数を表示するコマンドです。
    /// </summary>
    public class CountNicknamesCommand : AbstractUserAliasCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "ニックネーム数を表示します。";
        }

        public override String GetUsage()
        {
            return "[<user-id>]";
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // Any arguments after the first are ignored.
            if (args.Length == 0)
            {
                GetContext().WriteLine(List().Count);
            }
            else
            {
                // Counts only the aliases List returns for that resolved user.
                GetContext().WriteLine(List(ResolveEmail(args[0])).Count);
            }

            return true;
        }

        #endregion IAdministrationCommand members
    }
}
