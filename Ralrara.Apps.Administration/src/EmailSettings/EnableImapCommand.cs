/*
 * Turns on IMAP for a user by supplying "true" as the value that ImapCommand sends.
 */
namespace Ralrara.Apps.Administration.EmailSettings
{
    public class EnableImapCommand : ImapCommand {
        override public string GetHelpMessage() {
            return "ユーザーの Gmail 設定で IMAP アクセスを有効にします。";
        }

        override protected string Value {
            get { return "true"; }
        }
    }
}
