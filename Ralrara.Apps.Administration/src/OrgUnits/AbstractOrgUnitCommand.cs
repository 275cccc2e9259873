/*
 * Base for organizational unit commands, giving them the directory org unit scope and list, create
 * and delete helpers on the customer's orgunits endpoint. List reads every page and returns the
 * units sorted by path.
 */
using System;
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.OrgUnits
{
    public abstract class AbstractOrgUnitCommand : GoogleApiCommand {
        private const string BASE_URL = "https://www.googleapis.com/admin/directory/v1/customer/my_customer/orgunits";

        override public string GetApiScope() {
            return "https://www.googleapis.com/auth/admin.directory.orgunit";
        }

        protected List<OrgUnit> List() {
            List<OrgUnit> items = new List<OrgUnit>();
            // type=all asks for all units; AllPage walks the pages, and each page's Items are
            // appended in order.
            foreach (var page in AllPage<OrgUnitList>("{0}?type=all", BASE_URL)) {
                items.AddRange(page.Items);
            }
            // CompareTo is a culture-sensitive string comparison, so units are ordered by path
            // text, e.g. /Sales before /Sales/East.
            items.Sort((ou1, ou2) => ou1.OrgUnitPath.CompareTo(ou2.OrgUnitPath));
            return items;
        }

        protected void Insert(OrgUnit orgUnit) {
            // The request body is the JSON produced by OrgUnit.ToString.
            HttpPost(orgUnit.ToString(), BASE_URL);
        }

        protected void Delete(string orgUnitPath) {
            HttpDelete("{0}/{1}", BASE_URL, orgUnitPath);
        }
    }
}
