/*
 * Lists users with admin rights by narrowing the filter of the inherited ListUsersCommand.
 */
using System;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// 管理者ユーザーの一覧を表示するコマンドです。
    /// </summary>
    public class ListAdminsCommand : ListUsersCommand
    {
        #region ListUsersCommand members

        public override String GetHelpMessage()
        {
            return "ドメイン内で管理権限を割り当てられたユーザーの一覧を表示します。";
        }

        /// <summary>
        /// The inherited Execute calls this once for each listed user.
        /// </summary>
        protected override bool Acceptable(User user)
        {
            return user.IsAdmin;
        }

        #endregion ListUsersCommand members
    }
}
