/*
 * Command that creates a single Gmail filter for one user. The filter has a from criterion of
 * "-me" and the neverSpam flag set, and is created by posting a new entry to that user's filter
 * feed.
 */
using Google.GData.Apps;
using Google.GData.Extensions.Apps;

namespace Ralrara.Apps.Administration.EmailSettings
{
    public class AddNeverspamFilterCommand : EmailSettingsCommand {
        override public string GetHelpMessage() {
            return "ユーザーの Gmail 設定に、すべてのスレッドを受信トレイに表示する（迷惑メールにしない）フィルタを作成します。";
        }

        override public string GetUsage() {
            return "<user-id>";
        }

        protected override bool Execute(AppsPropertyService service, string[] args) {
            // The user id is the only argument; without it an error is printed and nothing is
            // sent.
            if (args.Length == 0) {
                GetContext().ErrorLine("コマンドの構文が間違っています。");
                return false;
            }
            AppsExtendedEntry entry = new AppsExtendedEntry();
            entry.Properties.Add(new PropertyElement("from", "-me"));
            entry.Properties.Add(new PropertyElement("neverSpam", "true"));
            // Insert adds a new filter entry, unlike the POP, IMAP and web clip commands, which
            // call Update on an existing setting through its EditUri.
            service.Insert(CreateFeedUri(ResolveEmail(args[0]), "filter"), entry);
            return true;
        }
    }
}
