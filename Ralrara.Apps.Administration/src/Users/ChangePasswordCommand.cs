/*
 * Sets a new password on an existing user, with an optional hash name and an optional
 * change-at-next-login flag. The fetched user record is then saved back.
 */
using System;
using Ralrara.Apps.Administration.Util;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// ユーザーのパスワードを変更するコマンドです。
    /// </summary>
    public class ChangePasswordCommand : AbstractUserCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "ユーザーのパスワードを変更します。";
        }

        public override String GetUsage()
        {
            return "<user-id> <new-password> [SHA-1 | MD5] [TEMPORARY]";
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // The user id and the new password are both required.
            if (args.Length < 2)
            {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            // Fields not changed below, including any existing hash name, keep the values Get
            // returned.
            var user = Get(ResolveEmail(args[0]));

            user.Password = args[1];
            context.DebugLine("Updating the password of {0} {1}...", user.Name.FamilyName, user.Name.GivenName);
            context.DebugLine("New password is set.");
            // Flags start at index 2 and are case-insensitive. Unknown flags are ignored, and
            // TEMPORARY can only turn the login flag on.
            for (int i = 2; i < args.Length; i++)
            {
                var arg = args[i].ToLower();
                if (DirectoryUtils.IsValidHashName(arg))
                {
                    user.HashFunction = arg.ToUpper();
                    context.DebugLine("Hash algorithm is {0}.", user.HashFunction);
                }
                if (arg == "temporary")
                {
                    user.ChangePasswordAtNextLogin = true;
                    context.DebugLine("ChangePasswordAtNextLogin.");
                }
            }

            // The update is keyed by the user's current primary address.
            Update(user, user.PrimaryEmail);
            return true;
        }

        #endregion IAdministrationCommand members
    }
}
