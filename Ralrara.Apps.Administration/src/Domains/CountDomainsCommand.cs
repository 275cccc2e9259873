/*
 * Prints how many domains the customer has by fetching every page and counting the combined list;
 * it ignores its arguments.
 */
namespace Ralrara.Apps.Administration.Domains
{
    public class CountDomainsCommand : AbstractDomainCommand
    {
        public override string GetHelpMessage() => "ドメイン数を表示します。";

        public override string GetUsage() => string.Empty;

        protected override bool Execute(string[] args, IAdministrationContext context)
        {
            context.WriteLine(List().Count);

            return true;
        }
    }
}
