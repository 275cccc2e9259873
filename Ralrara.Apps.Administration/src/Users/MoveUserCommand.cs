/*
 * Moves a user to an organizational unit by changing the fetched record's OrgUnitPath and saving
 * it back.
 */
using System;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// ユーザーを所定の組織に移動するコマンドです。
    /// </summary>
    public class MoveUserCommand: AbstractUserCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "ユーザーを指定された組織に移動します。";
        }

        public override String GetUsage()
        {
            return "<user-id> <path>";
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // The user id and the target path are both required.
            if (args.Length < 2)
            {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            // Relative paths are made absolute; for example, sales becomes /sales.
            var path = args[1];
            if (!path.StartsWith("/"))
                path = "/" + path;

            var user = Get(ResolveEmail(args[0]));
            user.OrgUnitPath = path;
            // The update is keyed by the user's current primary address.
            Update(user, user.PrimaryEmail);

            return true;
        }

        #endregion IAdministrationCommand members
    }
}
