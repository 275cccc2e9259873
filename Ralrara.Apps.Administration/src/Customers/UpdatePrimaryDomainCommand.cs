/*
 * Makes the name given as the first argument the customer's primary domain, by patching the
 * customer record with only that domain.
 */
namespace Ralrara.Apps.Administration.Customers
{
    public class UpdatePrimaryDomainCommand : AbstractCustomerCommand
    {
        public override string GetHelpMessage() => "プライマリ ドメイン名を変更し、既存の非プライマリ ドメイン名と交換します。";

        public override string GetUsage() => "<new-domain-name>";

        protected override bool Execute(string[] args, IAdministrationContext context)
        {
            if(args.Length < 1)
            {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            // The current record is fetched only to log it at debug level; the patch does not use
            // it.
            var customer = Get();
            context.DebugLine("customer: {0}", customer);

            // The reply is discarded, so the command returns true whenever no exception is thrown.
            Patch(new Customer(args[0]));

            return true;
        }
    }
}
