/*
 * Prints the addresses of users whose IMAP setting is enabled. It checks either one resolved user
 * id or every user returned by Users(), fetching each user's imap entry with a separate request.
 */
using Ralrara.Apps.Administration.Base;
using Google.GData.Apps;

namespace Ralrara.Apps.Administration.EmailSettings
{
    public class ListImapCommand : EmailSettingsCommand {
        override public string GetHelpMessage() {
            return "ドメイン内で IMAP アクセスが有効になっているユーザーの一覧を表示します。";
        }

        override public string GetUsage() {
            return "[<user-id>]";
        }

        protected override bool Execute(AppsPropertyService service, string[] args) {
            IAdministrationContext context = GetContext();
            // With an argument, only that user is checked; any further arguments are ignored.
            if (args.Length != 0) { // show one user
                ListUserImap(ResolveEmail(args[0]), service, context);
            } else {
                foreach (SimpleUser user in Users()) {
                    ListUserImap(user.PrimaryEmail, service, context);
                }
            }
            return true;
        }

        private void ListUserImap(string userEmail, AppsPropertyService service, IAdministrationContext context) {
            // The returned entry is cast to AppsExtendedEntry so its named properties can be read.
            AppsExtendedEntry entry = (AppsExtendedEntry) service.Get(CreateFeedUri(userEmail, "imap").AbsoluteUri);
            // bool.Parse accepts only true or false, in any letter case, and throws on other text,
            // so an entry without a usable enable value stops the listing; users with IMAP off
            // produce no output.
            if (bool.Parse(entry.getPropertyValueByName("enable"))) {
                context.WriteLine(userEmail);
            }
        }
    }
}
