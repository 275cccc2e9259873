/*
 * Turns off web clips for a user by supplying "false" as the value WebclipCommand sends in its
 * enable property.
 */
namespace Ralrara.Apps.Administration.EmailSettings
{
    public class DisableWebclipCommand : WebclipCommand {
        override public string GetHelpMessage() {
            return "ユーザーの Gmail 設定でウェブクリップを無効にします。";
        }

        override protected string Value {
            get { return "false"; }
        }
    }
}
