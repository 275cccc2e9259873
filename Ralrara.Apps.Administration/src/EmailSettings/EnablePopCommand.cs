/*
 * Turns on POP for one user by replacing the pop setting with enable "true", an action for
 * retrieved mail and the range of mail to offer. Optional words after the user id choose these,
 * and an unknown word stops the command before anything is sent.
 */
using System;
using Google.GData.Apps;
using Google.GData.Extensions.Apps;

namespace Ralrara.Apps.Administration.EmailSettings
{
    public class EnablePopCommand : EmailSettingsCommand {
        override public string GetHelpMessage() {
            return "ユーザーの Gmail 設定で POP アクセスを有効にします。";
        }

        override public string GetUsage() {
            return "<user-id> [ALL] [KEEP | ARCHIVE | DELETE]";
        }


        protected override bool Execute(AppsPropertyService service, string[] args) {
            if (args.Length == 0) {
                GetContext().ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            // Defaults: only mail from now on is offered, and KEEP is the action.
            bool enableForAll = false;
            string action = "keep";
            // Words are matched case-insensitively; when several actions are given the last one
            // wins, so "taro keep delete" sends DELETE.
            for (int i = 1; i < args.Length; ++i) {
                string s = args[i].ToLower();
                if (s == "all") {
                    enableForAll = true;
                } else if (s == "keep" || s == "archive" || s == "delete") {
                    action = s;
                } else {
                    GetContext().ErrorLine("コマンドの構文が間違っています。");
                    return false;
                }
            }

            AppsExtendedEntry entry = new AppsExtendedEntry();
            entry.Properties.Add(new PropertyElement("enable", true.ToString().ToLower()));
            // The lowercase action is uppercased for the API, so "archive" is sent as ARCHIVE.
            entry.Properties.Add(new PropertyElement("action", action.ToUpper()));

            // Example: "taro ALL archive" sends enable true, action ARCHIVE and enableFor
            // ALL_MAIL; without ALL, enableFor is MAIL_FROM_NOW_ON.
            if (enableForAll) {
                entry.Properties.Add(new PropertyElement("enableFor", "ALL_MAIL"));
            } else {
                entry.Properties.Add(new PropertyElement("enableFor", "MAIL_FROM_NOW_ON"));
            }
            entry.EditUri = CreateFeedUri(ResolveEmail(args[0]), "pop");
            service.Update(entry);
            return true;
        }
    }
}
