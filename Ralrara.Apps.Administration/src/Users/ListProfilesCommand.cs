/*
 * Prints one tab-separated line per user with the address, full name, organization name,
 * department, title, primary phone and employee id.
 */
using System;
using System.Text;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// アドレス帳に公開しているユーザー プロファイルの一覧を表示するコマンドです。
    /// </summary>
    public class ListProfilesCommand : AbstractUserCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "ドメイン内のユーザー プロファイルの一覧を表示します。";
        }

        public override String GetUsage()
        {
            return String.Empty;
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // Lines are printed in the order List returns the users.
            List().ForEach(user =>
                {
                    context.WriteLine(Display(user));
                });

            return true;
        }

        #endregion IAdministrationCommand members

        #region helper methods

        /// <summary>
        /// ユーザー情報の一覧の書式に従い、指定されたユーザー情報の文字列表現を返します。
        /// </summary>
        /// <param name="user">ユーザー情報。</param>
        /// <returns>書式に従う文字列。</returns>
        private static string Display(User user)
        {
            var display = new StringBuilder();
            display.Append(user.PrimaryEmail);
            display.Append("\t");
            display.Append(user.Name.FullName);
            display.Append("\t");

            Organization primaryOrganization = user.PrimaryOrganization;
            if (primaryOrganization != null)
            {
                display.Append(primaryOrganization.Name);
                display.Append("\t");
                display.Append(primaryOrganization.Department);
                display.Append("\t");
                display.Append(primaryOrganization.Title);
                display.Append("\t");
            }
            else
            {
                // Three tabs take the place of the three organization columns so the later columns
                // stay in position.
                display.Append("\t\t\t");
            }
            Phone primaryPhone = user.PrimaryPhone;
            if (primaryPhone != null)
            {
                display.Append(primaryPhone.Value);
            }
            // The tab is written even without a phone, which keeps the employee id in its column.
            display.Append("\t");

            ExternalId employeeId = user.OrganizationExternalId;
            if (employeeId != null)
            {
                display.Append(employeeId.Value);
            }
            // Trim removes the added newline and any trailing empty columns. For example, a user
            // with no organization, phone or id prints as just the address, a tab and the full
            // name.
            return display.AppendLine().ToString().Trim();
        }

        #endregion helper methods
    }
}
