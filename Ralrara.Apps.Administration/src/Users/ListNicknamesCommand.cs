/*
 * Prints nicknames. With no argument it prints every alias in the domain as an owner and alias
 * pair; with a user id it prints only that user's aliases.
 */
using System;
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// ニックネームの一覧を表示するコマンドです。
    /// </summary>
    public class ListNicknamesCommand : AbstractUserAliasCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "ニックネームの一覧を表示します。";
        }

        public override String GetUsage()
        {
            return "[<user-id>]";
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // Any arguments after the first are ignored.
            if (args.Length == 0)
            {
                ListAllNicknames(context);
            }
            else
            {
                ListUserNicknames(ResolveEmail(args[0]), context);
            }

            return true;
        }

        #endregion IAdministrationCommand members

        #region helper methods

        /// <summary>
        /// 指定されたユーザーのニックネームの一覧を表示します。
        /// </summary>
        /// <param name="id">主電子メール アドレス。</param>
        /// <param name="context">管理操作のコンテキスト。</param>
        private void ListUserNicknames(String id, IAdministrationContext context)
        {
            // Prints one alias per line and leaves out the owner, since it is the given user.
            List(id).ForEach(delegate(UserAlias alias)
            {
                context.WriteLine(alias.Alias);
            });
        }

        /// <summary>
        /// ドメイン内のすべてのニックネームの一覧を表示します。
        /// </summary>
        /// <param name="context">管理操作のコンテキスト。</param>
        private void ListAllNicknames(IAdministrationContext context)
        {
            // Prints the owner address and the alias separated by a tab, one pair per line.
            List().ForEach(delegate(UserAlias alias)
            {
                context.Write(alias.PrimaryEmail);
                context.Write("\t");
                context.Write(alias.Alias);
                context.WriteLine();
            });
        }

        #endregion helper methods
    }
}
