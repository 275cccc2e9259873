/*
 * Shared body of the web clip on and off commands. The subclass supplies Value, and Execute writes
 * it as the enable property of the user's webclip setting with an Update on its feed URI.
 */
using Google.GData.Apps;
using Google.GData.Extensions.Apps;

namespace Ralrara.Apps.Administration.EmailSettings
{
    public abstract class WebclipCommand : EmailSettingsCommand {
        /// <summary>
        /// String sent as the enable property, such as "true" or "false".
        /// </summary>
        abstract protected string Value { get; }

        override public string GetUsage() {
            return "<user-id>";
        }

        protected override bool Execute(AppsPropertyService service, string[] args) {
            // A missing user id prints an error and returns false without contacting the service.
            if (args.Length == 0) {
                GetContext().ErrorLine("コマンドの構文が間違っています。");
                return false;
            }
            AppsExtendedEntry entry = new AppsExtendedEntry();
            entry.Properties.Add(new PropertyElement("enable", Value));
            entry.EditUri = CreateFeedUri(ResolveEmail(args[0]), "webclip");
            service.Update(entry);
            return true;
        }
    }
}
