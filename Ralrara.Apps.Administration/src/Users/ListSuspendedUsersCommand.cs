/*
 * Lists suspended users by narrowing the filter of the inherited ListUsersCommand.
 */
using System;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// ユーザーの停止状態を表す特殊な属性 "suspended" が真に設定されている
    /// ユーザーの一覧を表示するコマンドです。
    /// </summary>
    public class ListSuspendedUsersCommand : ListUsersCommand
    {
        #region ListUsersCommand members

        public override String GetHelpMessage()
        {
            return "ドメイン内で停止状態のユーザーの一覧を表示します。";
        }
        
        /// <summary>
        /// The inherited Execute calls this once for each listed user.
        /// </summary>
        protected override bool Acceptable(User user)
        {
            return user.Suspended;
        }

        #endregion ListUsersCommand members
    }
}
