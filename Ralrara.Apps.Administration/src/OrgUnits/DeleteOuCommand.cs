/*
 * Deletes the organizational unit whose path is the first argument, appended after a slash to the
 * orgunits endpoint; further arguments are ignored.
 */
namespace Ralrara.Apps.Administration.OrgUnits
{
    public class DeleteOuCommand : AbstractOrgUnitCommand {
        override public string GetHelpMessage() {
            return "指定された組織を削除します。";
        }

        override public string GetUsage() {
            return "<path>";
        }

        protected override bool Execute(string[] args, IAdministrationContext context) {
            // An empty argument list prints an error and returns false before any request is made.
            if (args.Length == 0) {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }
            Delete(args[0]);
            return true;
        }
    }
}
