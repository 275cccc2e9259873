/*
 * Base class for commands on the customer's domain aliases, under the domain scope. List combines
 * every page from AllPage into one list. Insert posts an alias's JSON, and Delete appends the
 * alias name to the base URL.
 */
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Domains
{
    public abstract class AbstractDomainAliasCommand : GoogleApiCommand
    {
        private const string BASE_URL = "https://www.googleapis.com/admin/directory/v1/customer/my_customer/domainaliases";

        public override string GetApiScope() => "https://www.googleapis.com/auth/admin.directory.domain";

        protected List<DomainAlias> List()
        {
            var lst = new List<DomainAlias>();
            foreach (var domainAliasList in AllPage<DomainAliasList>(BASE_URL))
            {
                lst.AddRange(domainAliasList.Items);
            }
            return lst;
        }

        protected void Insert(DomainAlias domainAlias)
        {
            HttpPost(domainAlias.ToString(), BASE_URL);
        }

        protected void Delete(string domainAliasName)
        {
            // The name is inserted as given, with no escaping, as the last path segment.
            HttpDelete(string.Format("{0}/{1}", BASE_URL, domainAliasName));
        }
    }
}
