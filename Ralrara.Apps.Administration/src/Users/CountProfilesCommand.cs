/*
 * Prints how many users List returns, without filtering and without reading any arguments.
 */
using System;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// アドレス帳に公開しているユーザー プロファイルの件数を表示するコマンドです。
    /// </summary>
    public class CountProfilesCommand : AbstractUserCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "ドメイン内のユーザー プロファイル数を表示します。";
        }

        public override String GetUsage()
        {
            return String.Empty;
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // Every returned user is counted; there is no Acceptable hook here.
            context.WriteLine(List().Count);
            return true;
        }

        #endregion IAdministrationCommand members
    }
}
