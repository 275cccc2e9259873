/*
 * Updates a user's id, names, login and suspension flags, and admin rights. The record is fetched
 * once and compared field by field, and it is saved with one update, keyed by the original id,
 * only if a field changed. Admin changes are made afterwards with separate calls based on the
 * updated record.
 */
using System;
using Ralrara.Apps.Administration.Util;
using Google.GData.Apps;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// ユーザーを更新するコマンドです。
    /// </summary>
    public class UpdateUserCommand : AbstractUserCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "ユーザーの情報を更新します。";
        }

        public override String GetUsage()
        {
            return "<user-id> [ID=<new-id>] [LNAME=<last-name>] [FNAME=<first-name>] [TEMPORARY] [ADMIN | NOADMIN] [SUSPENDED | RESUME]";
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // At least one option must follow the user id.
            if (args.Length < 2)
            {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            String id = ResolveEmail(args[0]);
            // The resolved id is kept so the update still targets the old address when ID renames
            // the user.
            User user = Get(id);

            context.DebugLine("id: {0}, lname: {1}, fname: {2}",
                user.PrimaryEmail,
                user.Name.FamilyName,
                user.Name.GivenName);

            // Options start at index 1, and the keys below are looked up in lower case.
            var nameValuePair = DirectoryUtils.ParseArgs(args, 1);
            var updated = false;
            
            if (nameValuePair.ContainsKey("id"))
            {
                // The new id is resolved the same way as the original id before the two are
                // compared.
                var newId = ResolveEmail(nameValuePair["id"]);
                if (user.PrimaryEmail != newId)
                {
                    user.PrimaryEmail = newId;
                    updated = true;

                    context.DebugLine("new id: {0}", newId);
                }
            }

            if (nameValuePair.ContainsKey("lname"))
            {
                var lname = nameValuePair["lname"];
                if (user.Name.FamilyName != lname)
                {
                    user.Name.FamilyName = lname;
                    updated = true;

                    context.DebugLine("new lname: {0}", lname);
                }
            }

            if (nameValuePair.ContainsKey("fname"))
            {
                var fname = nameValuePair["fname"];
                if (user.Name.GivenName != fname)
                {
                    user.Name.GivenName = fname;
                    updated = true;

                    context.DebugLine("new fname: {0}", fname);
                }
            }

            // TEMPORARY can only turn the login flag on; no option here turns it off.
            if (nameValuePair.ContainsKey("temporary") && !user.ChangePasswordAtNextLogin)
            {
                user.ChangePasswordAtNextLogin = true;
                updated = true;

                context.DebugLine("changePasswordAtNextLogin: {0}", user.ChangePasswordAtNextLogin);
            }

            if (nameValuePair.ContainsKey("suspended") && !user.Suspended)
            {
                user.Suspended = true;
                updated = true;

                context.DebugLine("Suspended: {0}", user.Suspended);
            }
            // This check runs after SUSPENDED, so giving both options on an active user first
            // suspends it and then resumes it. The net result is not suspended, but the record is
            // still marked as changed.
            if (nameValuePair.ContainsKey("resume") && user.Suspended)
            {
                user.Suspended = false;
                updated = true;

                context.DebugLine("Suspended: {0}", user.Suspended);
            }

            if (updated)
            {
                // The returned record replaces the local one, so the admin checks below use the
                // server's values.
                user = Update(user, id);
            }

            // Admin changes are made even when no other field changed, and only when the current
            // state differs from the one requested.
            if (nameValuePair.ContainsKey("admin") && !user.IsAdmin)
            {
                context.DebugLine("admin: {0}", true);
                MakeAdmin(user, true);
            }

            if (nameValuePair.ContainsKey("noadmin") && user.IsAdmin)
            {
                context.DebugLine("admin: {0}", false);
                MakeAdmin(user, false);
            }

            return true;
        }

        #endregion IAdministrationCommand members
    }
}
