/*
 * Prints one line per domain, and with -full adds verified and primary columns.
 */
namespace Ralrara.Apps.Administration.Domains
{
    public class ListDomainsCommand : AbstractDomainCommand
    {
        public override string GetHelpMessage() => "ドメインの一覧を表示します。";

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
            foreach(var domain in List())
            {
                context.Write(domain.DomainName);
                if (optFull)
                {
                    context.Write("\t");
                    // Under -full both columns are written even when empty, so every row has three
                    // tab-separated fields; an unverified primary domain prints "a.com", an empty
                    // field, then "Primary".
                    context.Write(domain.Verified ? "Verified" : string.Empty);
                    context.Write("\t");
                    context.Write(domain.Primary ? "Primary" : string.Empty);
                }
                context.WriteLine();
            }
            return true;
        }
    }
}
