/*
 * Lists a user's send-as addresses as tab-separated lines, read from the user's sendas feed
 * through Retrieve. It can also list those of every user returned by Users(), in which case each
 * line starts with the user's address.
 */
using Ralrara.Apps.Administration.Base;
using Google.GData.Apps;
using Google.GData.Client;
using Google.GData.Extensions.Apps;

namespace Ralrara.Apps.Administration.EmailSettings
{
    public class ListSendasCommand : EmailSettingsCommand {
        override public string GetHelpMessage() {
            return "ユーザーの Gmail 設定から、追加の送信元アドレスの一覧を表示します。";
        }

        override public string GetUsage() {
            return "[<user-id>]";
        }

        protected override bool Execute(AppsPropertyService service, string[] args) {
            // The one-user form passes args[0] to the feed URI as typed, without ResolveEmail, and
            // leaves out the username column.
            if (args.Length == 0) {
                ListAllSendAs(service, GetContext());
            } else { // show one user
                ListUserSendAs(args[0], service, GetContext(), false);
            }
            return true;
        }

        private void ListAllSendAs(AppsPropertyService service, IAdministrationContext context) {
            foreach (SimpleUser user in Users()) {
                ListUserSendAs(user.PrimaryEmail, service, context, true);
            }
        }

        private void ListUserSendAs(string userEmail, AppsPropertyService service, IAdministrationContext context, bool showUsername) {
            // Each entry becomes one line; a user with no entries prints nothing.
            foreach (AppsExtendedEntry entry in Retrieve(userEmail, "sendas")) {
                if (showUsername) {
                    context.Write(userEmail);
                    context.Write("\t");
                }
                context.Write(entry.getPropertyValueByName("name"));
                context.Write("\t");
                context.Write(entry.getPropertyValueByName("address"));
                // Only the exact string "true" marks the default address; any other value, or a
                // missing property, adds no column.
                if (entry.getPropertyValueByName("isDefault") == "true") {
                    context.Write("\t");
                    context.Write("DEFAULT");
                }
                context.WriteLine();
            }
        }
    }
}
