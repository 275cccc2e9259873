using System;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// 所定の組織に属するユーザー/ユーザーの一覧を表示するコマンドです。
    /// </summary>
    public class ListOuUsersCommand : AbstractUserCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "組織に所属するユーザーの一覧を表示します。";
        }

        public override String GetUsage()
        {
            return "[<path>]";
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // Only the first argument is used as the path; with no argument every user is shown
            // with their unit.
            if (args.Length != 0)
            {
                ListOuUsers(args[0], context);
            }
            else
            {
                ListAllOuUsers(context);
            }

            return true;
        }

        #endregion IAdministrationCommand members

        #region helper methods

        /// <summary>
        /// 指定された組織に所属するユーザーの一覧を表示します。
        /// </summary>
        /// <param name="path">組織へのパス。</param>
        /// <param name="context">管理操作のコンテキスト。</param>
        private void ListOuUsers(String path, IAdministrationContext context)
        {
            // A missing leading slash is added, so "sales" and "/sales" give the same path.
            if (!path.StartsWith("/"))
                path = "/" + path;

            List(path).ForEach(delegate(User user)
            {
                context.WriteLine(user.PrimaryEmail);
            });
        }

        /// <summary>
        /// ドメイン内の組織に所属するユーザーの一覧を表示します。
        /// </summary>
        /// <param name="context">管理操作のコンテキスト。</param>
        private void ListAllOuUsers(IAdministrationContext context)
        {
            // The second argument to List keeps the users of every unit below the root too, each
            // shown with their unit name.
            List("/", true).ForEach(delegate(User user)
            {
                context.WriteLine("{0}\t{1}", OrgUnitName(user.OrgUnitPath), user.PrimaryEmail);
            });
        }

        #endregion helper methods
    }
}
