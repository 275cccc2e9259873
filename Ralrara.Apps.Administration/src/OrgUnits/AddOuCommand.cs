/*
 * Creates an organizational unit with the given name, under a parent path built from the optional
 * second argument.
 */
namespace Ralrara.Apps.Administration.OrgUnits
{
    public class AddOuCommand : AbstractOrgUnitCommand {
        override public string GetHelpMessage() {
            return "新しい組織を作成します。";
        }

        override public string GetUsage() {
            return "<name> [<parent-path>]";
        }

        protected override bool Execute(string[] args, IAdministrationContext context) {
            if (args.Length == 0) {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            // The parent defaults to the root "/"; a second argument is appended after the slash,
            // so "sales" gives "/sales".
            string parent = "/";
            if (1 < args.Length) {
                parent += args[1];
            }

            // OrgUnitPath stays null and is left out of the JSON, so only name and
            // parentOrgUnitPath are sent.
            Insert(new OrgUnit() {
                    Name = args[0], 
                    ParentOrgUnitPath = parent
            });

            return true;
        }
    }
}
