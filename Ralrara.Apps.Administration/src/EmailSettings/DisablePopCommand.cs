/*
 * Turns off POP for one user by replacing the user's pop setting with an entry whose enable
 * property is "false".
 */
using System;
using Google.GData.Apps;
using Google.GData.Extensions.Apps;

namespace Ralrara.Apps.Administration.EmailSettings
{
    public class DisablePopCommand : EmailSettingsCommand {
        override public string GetHelpMessage() {
            return "ユーザーの Gmail 設定で POP アクセスを無効にします。";
        }

        override public string GetUsage() {
            return "<user-id>";
        }

        protected override bool Execute(AppsPropertyService service, string[] args) {
            if (args.Length == 0) {
                GetContext().ErrorLine("コマンドの構文が間違っています。");
                return false;
            }
            AppsExtendedEntry entry = new AppsExtendedEntry();
            // bool.ToString gives "False", so ToLower is needed to send the lowercase "false"
            // form.
            entry.Properties.Add(new PropertyElement("enable", false.ToString().ToLower()));
            // Update writes to the entry's EditUri, so the pop feed URI must be set on the entry
            // before the call.
            entry.EditUri = CreateFeedUri(ResolveEmail(args[0]), "pop");
            service.Update(entry);
            return true;
        }
    }
}
