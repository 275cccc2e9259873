/*
 * Deletes a nickname, either given with its user or given alone. With the nickname alone, the
 * owner is found by searching all aliases.
 */
using System;
using Google.GData.Apps;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// ユーザー/ニック名を削除するコマンドです。
    /// </summary>
    public class DeleteNicknameCommand : AbstractUserAliasCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "指定されたニックネームを削除します。";
        }

        public override String GetUsage()
        {
            return "[<user-id>] <nickname>";
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            if (args.Length == 0)
            {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }
            // With two arguments the pair is deleted directly, without checking the alias list
            // first.
            if (args.Length > 1)
            {
                Delete(ResolveEmail(args[0]), ResolveEmail(args[1]));
                return true;
            }

            var target = ResolveEmail(args[0]);

            // Matches the resolved name exactly and takes the first match.
            var alias =
                List().Find(candidate => candidate.Alias == target);

            // If nothing matches, nothing is deleted and the command still reports success.
            if (alias != null)
                Delete(alias.PrimaryEmail, alias.Alias);

            return true;
        }

        #endregion IAdministrationCommand members
    }
}
