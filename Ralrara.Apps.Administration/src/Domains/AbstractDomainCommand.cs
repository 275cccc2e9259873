/*
 * Base class for commands on the customer's domains, under the domain scope. List combines every
 * page from AllPage into one list. Insert posts a domain's JSON, and Delete appends the domain
 * name to the base URL.
 */
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Domains
{
    public abstract class AbstractDomainCommand : GoogleApiCommand
    {
        private const string BASE_URL = "https://www.googleapis.com/admin/directory/v1/customer/my_customer/domains";

        public override string GetApiScope() => "https://www.googleapis.com/auth/admin.directory.domain";

        protected List<Domain> List()
        {
            var lst = new List<Domain>();
            foreach (var domainList in AllPage<DomainList>(BASE_URL))
            {
                lst.AddRange(domainList.Items);
            }
            return lst;
        }

        protected void Insert(Domain domain)
        {
            // The body also carries isPrimary, verified and creationTime with their unset values,
            // false and 0, next to the name.
            HttpPost(domain.ToString(), BASE_URL);
        }

        protected void Delete(string domainName)
        {
            HttpDelete(string.Format("{0}/{1}", BASE_URL, domainName));
        }
    }
}
