/*
 * Deletes the domain named by the first argument. With no argument it prints a syntax error and
 * returns false; further arguments are ignored.
 */
namespace Ralrara.Apps.Administration.Domains
{
    public class DeleteDomainCommand : AbstractDomainCommand
    {
        public override string GetHelpMessage() => "指定されたドメインを削除します。";

        public override string GetUsage() => "<domain-name>";

        protected override bool Execute(string[] args, IAdministrationContext context)
        {
            if(args.Length == 0)
            {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }
            Delete(args[0]);
            return true;
        }
    }
}
