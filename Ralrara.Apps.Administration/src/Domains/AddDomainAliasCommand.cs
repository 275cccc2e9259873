/*
 * Adds a domain alias under a parent domain. With no arguments it prints a syntax error and
 * returns false.
 */
namespace Ralrara.Apps.Administration.Domains
{
    public class AddDomainAliasCommand : AbstractDomainAliasCommand
    {
        public override string GetHelpMessage() => "新しいドメイン エイリアスを追加します。";

        public override string GetUsage() => "[<domain-name>] <domain-alias-name>";

        protected override bool Execute(string[] args, IAdministrationContext context)
        {
            if(args.Length == 0)
            {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }
            // With one argument, that argument is the alias and the parent is the context's
            // domain. With two, "a.com b.com" adds alias b.com under a.com. Any further arguments
            // are ignored.
            var domain = (args.Length == 1) ? context.Domain : args[0];
            var domainAlias = (args.Length == 1) ? args[0] : args[1];
            Insert(new DomainAlias(domain, domainAlias));
            return true;
        }
    }
}
