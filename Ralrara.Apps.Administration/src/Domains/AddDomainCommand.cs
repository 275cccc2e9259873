/*
 * Adds the domain named by the first argument to the customer. With no arguments it prints a
 * syntax error and returns false; extra arguments are ignored.
 */
namespace Ralrara.Apps.Administration.Domains
{
    public class AddDomainCommand : AbstractDomainCommand
    {
        public override string GetHelpMessage() => "新しいドメインを追加します。";

        public override string GetUsage() => "<domain-name>";

        protected override bool Execute(string[] args, IAdministrationContext context)
        {
            if(args.Length == 0)
            {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }
            Insert(new Domain(args[0]));
            return true;
        }
    }
}
