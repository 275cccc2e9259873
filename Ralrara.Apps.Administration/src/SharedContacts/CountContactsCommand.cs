/*
 * Prints how many shared contacts the domain holds, read from the contact list that the base
 * command caches on first use.
 */
using System;
using System.Linq;
using Google.GData.Contacts;
using Google.GData.Extensions;

namespace Ralrara.Apps.Administration.SharedContacts
{
    /// <summary>
    /// 共有連絡先の件数を表示するコマンドです。
    /// </summary>
    public class CountContactsCommand : SharedContactsCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "ドメイン内の共有連絡先の数を表示します。";
        }

        public override String GetUsage()
        {
            return String.Empty;
        }

        protected override bool Execute(ContactsService service, String[] args)
        {
            // This counts the cache keys, so contacts without a primary email address are not
            // included, because the base class never caches them. The service argument is not
            // used.
            GetContext().WriteLine(GetSharedContactsAddresses().Count);
            return true;
        }

        #endregion IAdministrationCommand members
    }
}
