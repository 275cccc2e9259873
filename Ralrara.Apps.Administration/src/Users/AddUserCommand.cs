/*
 * Creates a user from an id, family name, given name and password, then applies optional flags.
 * The flags only change fields of the new User before the insert. Admin rights are granted by a
 * separate call after the insert succeeds.
 */
using System;
using Ralrara.Apps.Administration.Util;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// ユーザーを作成するコマンドです。
    /// </summary>
    public class AddUserCommand : AbstractUserCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "新しいユーザーを作成します。";
        }

        public override String GetUsage()
        {
            return "<user-id> <last-name> <first-name> <password> [SHA-1 | MD5] [TEMPORARY] [ADMIN] [SUSPENDED]";
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // The four positional values are required; every argument from index 4 on is read as a
            // flag.
            if (args.Length < 4)
            {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            var user = new User();
            user.PrimaryEmail = ResolveEmail(args[0]);

            user.Name = new Name();
            user.Name.FamilyName = args[1];
            user.Name.GivenName = args[2];

            user.Password = args[3];
            // These defaults hold unless a flag below changes them.
            user.HashFunction = null; // (default)
            user.IsAdmin = false; // (default)
            user.Suspended = false; // (default)
            user.ChangePasswordAtNextLogin = false; // (default)

            for (int i = 4; i < args.Length; i++)
            {
                // Flags are matched case-insensitively and each is checked on its own. Unknown
                // words are ignored, and a later hash name replaces an earlier one.
                var arg = args[i].ToLower();
                if (DirectoryUtils.IsValidHashName(arg))
                {
                    // The stored hash name is upper-cased; for example, sha-1 becomes SHA-1.
                    user.HashFunction = arg.ToUpper();
                }
                if (arg == "admin")
                {
                    user.IsAdmin = true;
                }
                if (arg == "suspended")
                {
                    user.Suspended = true;
                }
                if (arg == "temporary")
                {
                    user.ChangePasswordAtNextLogin = true;
                }
            }

            Insert(user);
            if (user.IsAdmin)
            {
                // Runs only after Insert returns, so a failed insert grants nothing.
                MakeAdmin(user, true);
            }

            return true;
        }

        #endregion IAdministrationCommand members
    }
}
