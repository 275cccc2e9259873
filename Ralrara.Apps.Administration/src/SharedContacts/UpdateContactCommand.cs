/*
 * Edits one shared contact from NAME, ORG, TITLE, PHONE and EMAIL options and saves it only when
 * something changed. The contact comes from the base command's per-thread cache. Each option
 * compares its value with the current one and sets a shared flag, and at most one update request
 * follows.
 */
using System;
using System.Collections.Generic;
using Ralrara.Apps.Administration.Util;
using Google.GData.Apps;
using Google.GData.Contacts;
using Google.GData.Extensions;

namespace Ralrara.Apps.Administration.SharedContacts
{
    /// <summary>
    /// 共有連絡先を更新するコマンドです。
    /// </summary>
    public class UpdateContactCommand : SharedContactsCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "共有連絡先の情報を更新します。";
        }

        public override String GetUsage()
        {
            return "<email-address> [NAME=<name>] [ORG=<organization>] [TITLE=<title>] [PHONE=<phone-number>,...] [EMAIL=<email-address>,...]";
        }

        protected override bool Execute(ContactsService service, String[] args)
        {
            // At least one option must follow the address.
            if (args.Length < 2)
            {
                GetContext().ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            // An unknown address fails with code 1301 before any options are parsed.
            var contact = GetSharedContact(args[0]);
            // Options start at index 1, and the keys below are looked up in lower case.
            IDictionary<String, String> nameValuePair = ProvisioningUtils.ParseArgs(args, 1);
            bool updated = false;
            var context = GetContext();

            if (nameValuePair.ContainsKey("name"))
            {
                String name = nameValuePair["name"];
                Name n = contact.Name;
                if (n == null || n.FullName != name)
                {
                    // A fresh Name holding only FullName replaces the old one, so no other parts
                    // of the previous name are kept.
                    contact.Name = new Name();
                    contact.Name.FullName = name;
                    updated = true;

                    context.DebugLine("new name: {0}", name);
                }
            }

            var organizations = contact.Organizations;

            if (nameValuePair.ContainsKey("org"))
            {
                String org = nameValuePair["org"];
                // Only the first organization is compared, and an empty list always counts as a
                // change.
                if (organizations.Count == 0 || organizations[0].Name != org)
                {
                    // ContactUtils.FindFirstOrganization supplies the organization whose Name is
                    // set; TITLE below uses the same call.
                    ContactUtils.FindFirstOrganization(organizations).Name = org;
                    updated = true;

                    context.DebugLine("new org: {0}", org);
                }
            }

            if (nameValuePair.ContainsKey("title"))
            {
                String title = nameValuePair["title"];
                if (organizations.Count == 0 || organizations[0].Title != title)
                {
                    ContactUtils.FindFirstOrganization(organizations).Title = title;
                    updated = true;

                    context.DebugLine("new title: {0}", title);
                }
            }

            if (nameValuePair.ContainsKey("phone"))
            {
                // The comma list is split by ProvisioningUtils.Split and applied by
                // ContactUtils.UpdatePhonenumbers, whose result says whether anything changed.
                var changed = ContactUtils.UpdatePhonenumbers(contact.Phonenumbers, 
                                                   ProvisioningUtils.Split(nameValuePair["phone"]),
                                                   context);

                if (changed)
                    updated = true;
            }

            if (nameValuePair.ContainsKey("email"))
            {
                // Applied the same way as the phones. Changing the emails can change which address
                // FindPrimaryEmail reports for the update below.
                var changed = ContactUtils.UpdateEmails(contact.Emails,
                                           ProvisioningUtils.Split(nameValuePair["email"]),
                                           context);
                if (changed)
                    updated = true;
            }

            // UpdateSharedContact checks the edited contact's primary address against the cache.
            // If the EMAIL edits leave a primary address that is not already cached, the update
            // fails with code 1301.
            if (updated)
                UpdateSharedContact(contact);

            return true;
        }

        #endregion IAdministrationCommand members
    }
}
