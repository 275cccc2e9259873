/*
 * Creates a nickname for a user. Both arguments are resolved to email addresses and sent as one
 * alias record.
 */
using System;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// ユーザー/ニック名を作成するコマンドです。
    /// </summary>
    public class AddNicknameCommand : AbstractUserAliasCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "新しいニックネームを作成します。";
        }

        public override String GetUsage()
        {
            return "<user-id> <nickname>";
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // Needs the user and the nickname; any further arguments are ignored.
            if (args.Length < 2)
            {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            var alias = new UserAlias();
            alias.PrimaryEmail = ResolveEmail(args[0]);
            // The nickname is resolved with the same ResolveEmail call as the user id.
            alias.Alias = ResolveEmail(args[1]);

            Insert(alias);

            return true;
        }

        #endregion IAdministrationCommand members
    }
}
