/*
 * Counts suspended users by narrowing the filter of the inherited CountUsersCommand.
 */
using System;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// 停止状態のユーザーの件数を表示するコマンドです。
    /// </summary>
    public class CountSuspendedUsersCommand : CountUsersCommand
    {
        #region CountUsersCommand members

        public override String GetHelpMessage()
        {
            return "ドメイン内で停止状態のユーザー数を表示します。";
        }

        /// <summary>
        /// The inherited Execute calls this once for each listed user.
        /// </summary>
        protected override bool Acceptable(User user)
        {
            return user.Suspended;
        }

        #endregion CountUsersCommand members
    }
}
