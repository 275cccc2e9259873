/*
 * Prints the number of users that pass Acceptable. Subclasses override only that method to count a
 * subset.
 */
using System;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// ユーザーの件数を表示するコマンドです。
    /// </summary>
    public class CountUsersCommand : AbstractUserCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "ドメイン内のユーザー数を表示します。";
        }

        public override String GetUsage()
        {
            return String.Empty;
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // The full user list is fetched and then filtered locally.
            context.WriteLine(List().FindAll(user => Acceptable(user)).Count);
            return true;
        }

        /// <summary>
        /// By default every user is accepted.
        /// </summary>
        protected virtual bool Acceptable(User user)
        {
            return true;
        }

        #endregion IAdministrationCommand members
    }
}
