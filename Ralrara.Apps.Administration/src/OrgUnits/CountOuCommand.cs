/*
 * Prints the number of organizational units by fetching the whole sorted list and writing its
 * count; arguments are ignored.
 */
using System;
namespace Ralrara.Apps.Administration.OrgUnits
{
    public class CountOuCommand : AbstractOrgUnitCommand {
        override public string GetHelpMessage() {
            return "ドメイン内の組織数を表示します。";
        }

        override public string GetUsage() {
            return string.Empty;
        }

        protected override bool Execute(string[] args, IAdministrationContext context) {
            // The count covers every unit gathered from all pages.
            GetContext().WriteLine("{0}", List().Count);
            return true;
        }
    }
}
