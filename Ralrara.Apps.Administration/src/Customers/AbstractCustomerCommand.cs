/*
 * Base class for commands on the caller's own customer record, under the customer scope. Get reads
 * the record, and Patch sends a Customer's JSON to the same URL and returns the server's
 * deserialized reply.
 */
namespace Ralrara.Apps.Administration.Customers
{
    public abstract class AbstractCustomerCommand : GoogleApiCommand
    {
        private const string BASE_URL = "https://www.googleapis.com/admin/directory/v1/customers/my_customer";

        public override string GetApiScope() => "https://www.googleapis.com/auth/admin.directory.customer";

        protected Customer Get()
        {
            return HttpGet<Customer>(BASE_URL);
        }

        protected Customer Patch(Customer customer)
        {
            return HttpPatch<Customer>(customer.ToString(), BASE_URL);
        }
    }
}
