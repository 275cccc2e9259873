/*
 * Turns on web clips for a user by supplying "true" as the value WebclipCommand sends.
 */
namespace Ralrara.Apps.Administration.EmailSettings
{
    public class EnableWebclipCommand : WebclipCommand {
        override public string GetHelpMessage() {
            return "ユーザーの Gmail 設定でウェブクリップを有効にします。";
        }

        override protected string Value {
            get { return "true"; }
        }
    }
}
