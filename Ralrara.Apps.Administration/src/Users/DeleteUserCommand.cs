/*
 * Deletes one user, named by an id that is resolved to an email address first.
 */
using System;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// ユーザーを削除するコマンドです。
    /// </summary>
    public class DeleteUserCommand : AbstractUserCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "指定されたユーザーを削除します。";
        }

        public override String GetUsage()
        {
            return "<user-id>";
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // An id is required; any further arguments are ignored.
            if (args.Length == 0)
            {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            Delete(ResolveEmail(args[0]));
            return true;
        }

        #endregion IAdministrationCommand members
    }
}
