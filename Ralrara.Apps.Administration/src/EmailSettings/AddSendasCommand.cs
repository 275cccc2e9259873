/*
 * Adds an extra send-as address to a user's Gmail settings. The display name comes from the user's
 * full name, and the address is resolved from the second argument. Optional DEFAULT and CREATE
 * words add the makeDefault flag or first request an add-nickname command, and the entry is then
 * inserted into the user's sendas feed.
 */
using System;
using Google.GData.Apps;
using Google.GData.Extensions.Apps;

namespace Ralrara.Apps.Administration.EmailSettings
{
    public class AddSendasCommand : EmailSettingsCommand {
        override public string GetHelpMessage() {
            return "ユーザーの Gmail 設定に、追加の送信元アドレスを作成します。";
        }

        override public string GetUsage() {
            return "<user-id> <email-address> [DEFAULT] [CREATE]";
        }

        protected override bool Execute(AppsPropertyService service, string[] args) {
            var context = GetContext();
            // Both the user id and the address are required; fewer than two arguments print an
            // error and return false.
            if (args.Length < 2) {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            string userEmail = args[0];
            string address = ResolveEmail(args[1]);
            AppsExtendedEntry entry = new AppsExtendedEntry();
            // Looks the user up so that the send-as name matches the full name stored for that
            // account.
            entry.Properties.Add(new PropertyElement("name", User(ResolveEmail(userEmail)).Name.FullName));
            entry.Properties.Add(new PropertyElement("address", address));
            bool create = false;

            // Flags start at index 2 and are matched case-insensitively, so "Default" and
            // "DEFAULT" both count; any other word is ignored without an error.
            for (int i = 2; i < args.Length; ++i) {
                string s = args[i].ToLower();
                if (s == "default") {
                    entry.Properties.Add(new PropertyElement("makeDefault", "true"));
                }
                if (s == "create") {
                    create = true;
                }
            }
            // The nickname request is made before the send-as entry is inserted, using the user id
            // as typed and the resolved address.
            if (create) {
                context.RequestCommand("add-nickname", userEmail, address);
            }
            service.Insert(CreateFeedUri(args[0], "sendas"), entry);
            return true;
        }
    }
}
