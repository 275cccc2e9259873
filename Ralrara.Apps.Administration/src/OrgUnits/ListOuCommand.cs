/*
 * Prints each organizational unit path on its own line, in the sorted order List returns, with
 * leading slashes removed.
 */
using System;
namespace Ralrara.Apps.Administration.OrgUnits
{
    public class ListOuCommand : AbstractOrgUnitCommand {
        override public string GetHelpMessage() {
            return "ドメイン内の組織の一覧を表示します。";
        }

        override public string GetUsage() {
            return string.Empty;
        }

        protected override bool Execute(string[] args, IAdministrationContext context) {
            // TrimStart removes every leading '/', so "/Sales/East" prints as "Sales/East".
            List().ForEach(ou => context.WriteLine(ou.OrgUnitPath.TrimStart("/".ToCharArray())));
            return true;
        }
    }
}
