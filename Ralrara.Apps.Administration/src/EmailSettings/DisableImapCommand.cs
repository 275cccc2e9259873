/*
 * Turns off IMAP for a user by supplying "false" as the value that ImapCommand sends.
 */
namespace Ralrara.Apps.Administration.EmailSettings
{
    public class DisableImapCommand : ImapCommand {
        override public string GetHelpMessage() {
            return "ユーザーの Gmail 設定で IMAP アクセスを無効にします。";
        }

        override protected string Value {
            get { return "false"; }
        }
    }
}
