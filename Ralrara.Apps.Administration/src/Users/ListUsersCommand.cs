/*
 * Prints each user that passes Acceptable as address, family name and given name separated by
 * tabs. Subclasses override only Acceptable to list a subset.
 */
using System;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// ユーザーの一覧を表示するコマンドです。
    /// </summary>
    public class ListUsersCommand : AbstractUserCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "ドメイン内のユーザーの一覧を表示します。";
        }

        public override String GetUsage()
        {
            return String.Empty;
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // The full list is fetched and filtered locally, and then each accepted user is
            // written as one line.
            List().FindAll(user => Acceptable(user))
                .ForEach(user =>
                {
                    context.Write(user.PrimaryEmail);
                    context.Write("\t");
                    context.Write(user.Name.FamilyName);
                    context.Write("\t");
                    context.Write(user.Name.GivenName);
                    context.WriteLine();
                });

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
