/*
 * Counts users with admin rights by narrowing the filter of the inherited CountUsersCommand.
 */
using System;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// 管理者の件数を表示するコマンドです。
    /// </summary>
    public class CountAdminsCommand : CountUsersCommand
    {
        #region CountUsersCommand members

        public override String GetHelpMessage()
        {
            return "ドメイン内で管理権限を割り当てられたユーザー数を表示します。";
        }

        /// <summary>
        /// The inherited Execute calls this once for each listed user.
        /// </summary>
        protected override bool Acceptable(User user)
        {
            return user.IsAdmin;
        }

        #endregion CountUsersCommand members
    }
}
