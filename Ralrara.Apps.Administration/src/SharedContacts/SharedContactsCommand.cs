/*
 * Base class for commands that work on the domain's shared contacts through the GData contacts
 * service. The outer Execute gets a service, runs the subclass's Execute and turns API errors into
 * provisioning errors. The helpers share three per-thread statics: the service, the feed URI and a
 * dictionary of contacts keyed by primary email address. The first lookup fills that dictionary by
 * reading the whole feed page by page. Add, update and delete send their request first and then
 * keep the dictionary in step, so later lookups on the same thread do not query the feed again.
 */
using System;
using System.Collections.Generic;
using Ralrara.Apps.Administration.Util;
using Google.GData.Apps;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;

namespace Ralrara.Apps.Administration.SharedContacts
{
    /// <summary>
    /// 共有連絡先を管理するコマンドのスーパー クラスです。
    /// </summary>
    public abstract class SharedContactsCommand : GoogleApiCommand
    {
        /// <summary>
        /// 共有連絡先サービス。
        /// </summary>
        [ThreadStatic]
        private static ContactsService fContactsService;

        /// <summary>
        /// 共有連絡先フィードの URI。
        /// </summary>
        [ThreadStatic]
        private static Uri fFeedUri;

        /// <summary>
        /// 共有連絡先一覧のキャッシュ。
        /// </summary>
        [ThreadStatic]
        private static Dictionary<string, ContactEntry> fSharedContacts;

        #region SharedContactsCommand members

        /// <summary>
        /// Subclasses do their work here. The service they receive already carries the current
        /// access token, and their return value is passed back by the outer Execute unchanged.
        /// </summary>
        protected abstract bool Execute(ContactsService service, String[] args);

        #endregion SharedContactsCommand members

        #region IAdministrationCommand members

        public override string GetApiScope()
        {
            return "http://www.google.com/m8/feeds/contacts/";
        }

        /// <summary>
        /// Each call goes through GetService, so the access token sent is the one the context holds
        /// at that moment.
        /// </summary>
        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            try
            {
                return Execute(GetService(), args);
            }
            catch (AppsException ex)
            {
                // Apps errors, including those the helpers below raise themselves, are rewrapped
                // as ProvisioningException.
                throw new ProvisioningException(ex);
            }
            catch (GDataRequestException ex)
            {
                // Request failures are passed to ProvisioningUtils.ThrowException, and whatever it
                // returns is thrown.
                throw ProvisioningUtils.ThrowException(ex);
            }
        }

        #endregion IAdministrationCommand members

        #region helper methods

        /// <summary>
        /// 指定された電子メールアドレスに対応する共有連絡先を返します。
        /// </summary>
        /// <param name="email">主電子メール アドレス。</param>
        /// <returns>共有連絡先。</returns>
        protected ContactEntry GetSharedContact(String email)
        {
            try
            {
                // The first lookup on a thread downloads the whole feed into the cache.
                return GetSharedContacts()[email];
            }
            catch (KeyNotFoundException)
            {
                // A missing address is reported as error code "1301", which UpdateSharedContact
                // also uses.
                throw new AppsException("1301", String.Empty, String.Empty);
            }
        }

        /// <summary>
        /// 共有連絡先の電子メールアドレスの一覧を返します。
        /// </summary>
        /// <returns>共有連絡先の電子メールアドレスの一覧。</returns>
        protected IList<String> GetSharedContactsAddresses()
        {
            // The keys are copied, so sorting and wrapping never touch the cache. The keys are
            // primary addresses, so contacts without one are absent.
            var addresses = new List<String>(GetSharedContacts().Keys);
            // Sorts with the default string comparer.
            addresses.Sort();

            // Callers get a read-only view and cannot add or remove entries.
            return addresses.AsReadOnly();
        }

        /// <summary>
        /// 共有連絡先を追加します。
        /// </summary>
        /// <param name="contact">共有連絡先。</param>
        /// <returns>作成された共有連絡先。</returns>
        protected ContactEntry AddSharedContact(ContactEntry contact)
        {
            // Refuses with code "1300" when the cache already holds the same primary address; a
            // contact with no primary address is inserted without that check.
            var primaryEmail = FindPrimaryEmail(contact);
            if (primaryEmail != null && GetSharedContacts().ContainsKey(primaryEmail))
                throw new AppsException("1300", String.Empty, String.Empty);

            // The loop header has no upper bound. At retry 0, 1 and 2 a failure is logged and the
            // insert is tried again; a failure at retry 3 is rethrown, so there are at most four
            // insert attempts.
            for (var retry = 0;; retry++)
            {
                try
                {
                    // contact is replaced by the entry the server returns only on success, so each
                    // retry resends the same input entry.
                    contact = GetService().Insert(GetFeedUri(), contact);
                }
                catch (Exception ex)
                {
                    // Any exception type counts as retryable here, not only request errors.
                    if (retry < 3)
                    {
                        GetContext().DebugLine(ex.Message);
                        GetContext().DebugLine("retry...");
                        continue;
                    }
                    throw ex;
                }
                // Reached only after a successful insert.
                break;
            }

            // The inserted entry is cached under its primary address. If it has none, it is
            // returned but not cached.
            return AddToCache(contact);
        }

        /// <summary>
        /// 共有連絡先を更新します。
        /// </summary>
        /// <param name="contact">共有連絡先。</param>
        /// <returns>更新された共有連絡先。</returns>
        protected ContactEntry UpdateSharedContact(ContactEntry contact)
        {
            // Only contacts already in the cache under their primary address can be updated;
            // otherwise, or with no primary address, code "1301".
            var primaryEmail = FindPrimaryEmail(contact);
            if (primaryEmail == null || !GetSharedContacts().ContainsKey(primaryEmail))
                throw new AppsException("1301", String.Empty, String.Empty);

            // The check above uses the primary address of the contact as edited, so a contact
            // whose primary address was changed passes only if the new address is already a cache
            // key. The entry the server returns is cached under its own primary address.
            return AddToCache(GetService().Update(contact));
        }

        /// <summary>
        /// 共有連絡先を削除します。
        /// </summary>
        /// <param name="email">主電子メール アドレス。</param>
        /// <returns>削除された共有連絡先。</returns>
        protected ContactEntry DeleteSharedContact(String email)
        {
            // Fails with code 1301 for an unknown address before any request is made.
            var contact = GetSharedContact(email);
            GetService().Delete(contact);
            // The cache entry is removed only after the service delete returns, so a failed delete
            // leaves it in place.
            GetSharedContacts().Remove(email);
            return contact;
        }

        /// <summary>
        /// 共有連絡先一覧のキャッシュを返します。
        /// </summary>
        /// <returns>共有連絡先一覧のキャッシュ。</returns>
        private IDictionary<String, ContactEntry> GetSharedContacts()
        {
            // The cache is per thread. Only the failure path below ever resets it, so later
            // commands on the same thread reuse the same contents.
            if (fSharedContacts != null)
                return fSharedContacts;

            try
            {
                // The dictionary is assigned before the loop so that AddToCache, which calls back
                // into this method, finds it non-null and does not start a second download.
                fSharedContacts = new Dictionary<string, ContactEntry>();
                var query = GetFeedUri().AbsoluteUri;
                do
                {
                    // Each pass fetches one page. The first page comes from the feed URI and later
                    // pages come from the previous page's next link.
                    var feed = GetService().Query(new ContactsQuery(query));

                    foreach (ContactEntry contact in feed.Entries)
                    {
                        GetContext().DebugLine("contact: {0}={1}",
                            contact.Emails.Count > 0 ? contact.Emails[0].Address : "---",
                            contact.Title.Text);
                        // Entries without a primary address are skipped. When a primary address
                        // repeats, the later entry replaces the earlier one.
                        AddToCache(contact);
                    }

                    GetContext().DebugLine("total contacts count: {0}", feed.Entries.Count);

                    // An empty query means no next link was found, which ends the loop. If a page
                    // had several next links, the last one would be used.
                    query = String.Empty;
                    foreach (AtomLink link in feed.Links)
                    {
                        if (link.Rel == "next")
                            query = link.AbsoluteUri;
                    }
                } while (query != String.Empty);
            }
            catch (Exception ex)
            {
                // Drops the partly filled dictionary so the next call starts a fresh download
                // rather than using an incomplete list.
                fSharedContacts = null;
                throw ex;
            }

            return fSharedContacts;
        }

        /// <summary>
        /// 共有連絡先一覧のキャッシュに共有連絡先を追加します。
        /// </summary>
        /// <param name="contact">共有連絡先。</param>
        /// <returns>共有連絡先。</returns>
        private ContactEntry AddToCache(ContactEntry contact)
        {
            var primaryEmail = FindPrimaryEmail(contact);
            if (primaryEmail != null)
                GetSharedContacts()[primaryEmail] = contact;
            return contact;
        }

        /// <summary>
        /// 指定された連絡先の主電子メール アドレスを返します。
        /// </summary>
        /// <param name="contact">連絡先。</param>
        /// <returns>主電子メール アドレス。</returns>
        private String FindPrimaryEmail(ContactEntry contact)
        {
            // Returns the first address flagged primary, in list order. It returns null when none
            // is flagged, and callers then skip caching or refuse the update.
            foreach (var email in contact.Emails)
            {
                if (email.Primary)
                    return email.Address;
            }
            return null;
        }

        /// <summary>
        /// 共有連絡先フィードの URI を返します。
        /// </summary>
        /// <returns>共有連絡先フィードの URI。</returns>
        private Uri GetFeedUri()
        {
            // The URI is built once per thread from the context's domain, so a later domain change
            // on the same thread is not picked up.
            if (fFeedUri == null)
                fFeedUri = new Uri(String.Format(@"https://www.google.com/m8/feeds/contacts/{0}/full", GetContext().Domain));
            return fFeedUri;
        }

        /// <summary>
        /// 共有連絡先サービスを返します。
        /// </summary>
        /// <returns>共有連絡先サービス。</returns>
        private ContactsService GetService()
        {
            var context = GetContext();

            // The service object is created once per thread and then reused.
            if (fContactsService == null)
                fContactsService = new ContactsService(String.Empty);

            // A new request factory is set on every call, so each request carries the context's
            // current access token and the GData-Version 3.0 header.
            var requestFactory = new GDataRequestFactory(String.Empty);
            requestFactory.CustomHeaders.Add(String.Format("Authorization: Bearer {0}", context.AccessToken));
            requestFactory.CustomHeaders.Add("GData-Version: 3.0");
            fContactsService.RequestFactory = requestFactory;

            return fContactsService;
        }

        #endregion helper methods
    }
}
