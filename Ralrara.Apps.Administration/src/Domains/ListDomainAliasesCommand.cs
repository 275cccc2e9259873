/*
 * Prints one line per domain alias: the parent domain, a tab, then the alias name. With -full,
 * verified aliases also get a tab and "Verified".
 */
namespace Ralrara.Apps.Administration.Domains
{
    public class ListDomainAliasesCommand : AbstractDomainAliasCommand
    {
        public override string GetHelpMessage() => "ドメイン エイリアスの一覧を表示します。";

        public override string GetUsage() => "[-full]";

        protected override bool Execute(string[] args, IAdministrationContext context)
        {
            var optFull = false;
            foreach(var arg in args)
            {
                // The flag is matched case-insensitively anywhere in the arguments; other
                // arguments are ignored.
                if(arg.ToLower() == "-full")
                {
                    optFull = true;
                }
            }
            foreach(var domainAlias in List())
            {
                context.Write(domainAlias.ParentDomainName);
                context.Write("\t");
                context.Write(domainAlias.DomainAliasName);
                // Unverified aliases get no extra column, so under -full the rows can differ in
                // how many fields they have.
                if(optFull && domainAlias.Verified) {
                    context.Write("\t");
                    context.Write("Verified");
                }
                context.WriteLine();
            }
            return true;
        }
    }
}
