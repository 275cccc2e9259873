/*
 * Base for the Gmail settings commands. It adds the email settings API scope and builds the
 * per-user feed URI that its subclasses read from or write to, either through Retrieve or by
 * passing the URI to the service.
 */
using System;
using Google.GData.Apps;
using Google.GData.Client;
using Ralrara.Apps.Administration.Base;
using Google.GData.Extensions.Apps;

namespace Ralrara.Apps.Administration.EmailSettings
{
    public abstract class EmailSettingsCommand : DomainCommand {
        override protected string GetAdditionalApiScope() {
            return "https://apps-apis.google.com/a/feeds/emailsettings/2.0/";
        }

        protected AtomEntryCollection Retrieve(string userEmail, string settingId) {
            Uri feedUri = CreateFeedUri(userEmail, settingId);
            // The full URI is written as a debug line before the query, which shows exactly which
            // feed was read.
            GetContext().DebugLine(feedUri.AbsoluteUri);
            return GetService().QueryExtendedFeed(feedUri, true).Entries;
        }

        protected Uri CreateFeedUri(string userEmail, string settingId) {
            // If the domain is example.com and the local part is taro, settingId "imap" gives
            // .../emailsettings/2.0/example.com/taro/imap; the context's Domain is passed to
            // FindDomain together with the address.
            string domain = FindDomain(userEmail, GetContext().Domain);
            string name = FindLocalPart(userEmail);
            string urlString = string.Format("https://apps-apis.google.com/a/feeds/emailsettings/2.0/{0}/{1}/{2}",
                                             domain, name, settingId);
            return new Uri(urlString);
        }
    }
}
