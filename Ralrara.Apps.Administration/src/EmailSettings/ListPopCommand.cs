/*
 * Implements the email-settings commands that read or change per-user Gmail settings through the
 * GData AppsPropertyService handed to Execute by EmailSettingsCommand. The list commands take
 * either one user id, resolved with ResolveEmail, or walk every user from Users(). For each user
 * they fetch the feed that CreateFeedUri builds for "pop", "forwarding" or "delegation" and write
 * tab-separated lines to the context. The change commands build an AppsExtendedEntry of name/value
 * properties and send it to the same feed URI with Update, Insert or Delete. Each Execute returns
 * false only after writing the syntax error message.
 */
using System;
using Ralrara.Apps.Administration.Base;
using Google.GData.Apps;
using Google.GData.Client;

namespace Ralrara.Apps.Administration.EmailSettings
{
	/// <summary>
	/// ドメイン内で POP アクセスが有効になっているユーザーの一覧を表示するコマンドです。
	/// <para>GASC "email-settings list-pop"</para>
	/// </summary>
	public class ListPopCommand : EmailSettingsCommand
	{
		public override string GetHelpMessage()
		{
			return "ドメイン内で POP アクセスが有効になっているユーザーの一覧を表示します。";
		}

		public override string GetUsage()
		{
			return "[<user-id>]";
		}

		protected override bool Execute(AppsPropertyService service, string[] args)
		{
			IAdministrationContext context = GetContext();
			// With an argument, only that user is checked and any further arguments are ignored;
			// without one, every user from Users() is checked in turn, with one request per user.
			if (args.Length != 0) {
				ListUserPop(ResolveEmail(args[0]), service, context);
			} else {
				// 全てのユーザーを処理
				foreach (SimpleUser user in Users()) {
					ListUserPop(user.PrimaryEmail, service, context);
				}
			}
			return true;
		}

		/// <summary>
		/// Prints nothing for users whose POP access is off; an enabled user gets one line of the
		/// address, a tab and the "action" property.
		/// </summary>
		private void ListUserPop(string userEmail, AppsPropertyService service, IAdministrationContext context)
		{
			AppsExtendedEntry entry = (AppsExtendedEntry) service.Get(CreateFeedUri(userEmail, "pop").AbsoluteUri);
			// Boolean.Parse accepts "true" or "false" in any case and throws FormatException for
			// anything else; nothing here catches it, so it ends the whole listing.
			if (Boolean.Parse(entry.getPropertyValueByName("enable"))) {
				context.Write(userEmail);
				context.Write("\t");
				context.Write(entry.getPropertyValueByName("action"));
				context.WriteLine();
			}
		}
	}

	/// <summary>
	/// ドメイン内で Gmail のメール転送が有効になっているユーザーの一覧を表示するコマンドです。
	/// </summary>
	public class ListForwardCommand : EmailSettingsCommand
	{
		public override string GetHelpMessage()
		{
			return "ドメイン内で Gmail のメール転送が有効になっているユーザーの一覧を表示します。";
		}

		public override string GetUsage()
		{
			return "[<user-id>]";
		}

		protected override bool Execute(AppsPropertyService service, string[] args)
		{
			IAdministrationContext context = GetContext();
			if (args.Length != 0) {
				ListUserForward(ResolveEmail(args[0]), service, context);
			} else {
				// 全てのユーザーを処理
				foreach (SimpleUser user in Users()) {
					ListUserForward(user.PrimaryEmail, service, context);
				}
			}
			return true;
		}

		/// <summary>
		/// Prints only users whose forwarding is enabled, as address, forwardTo and action
		/// separated by tabs.
		/// </summary>
		private void ListUserForward(string userEmail, AppsPropertyService service, IAdministrationContext context)
		{
			AppsExtendedEntry entry = (AppsExtendedEntry) service.Get(CreateFeedUri(userEmail, "forwarding").AbsoluteUri);
			if (Boolean.Parse(entry.getPropertyValueByName("enable"))) {
				context.Write(userEmail);
				context.Write("\t");
				context.Write(entry.getPropertyValueByName("forwardTo"));
				context.Write("\t");
				context.Write(entry.getPropertyValueByName("action"));
				context.WriteLine();
			}
		}
	}

	/// <summary>
	/// ユーザーの Gmail 設定でメール転送を無効にするコマンドです。
	/// <para>GASC "email-settings disable-forward"</para>
	/// </summary>
	public class DisableForwardCommand : EmailSettingsCommand
	{
		public override string GetHelpMessage()
		{
			return "ユーザーの Gmail 設定でメール転送を無効にします。";
		}

		public override string GetUsage()
		{
			return "<user-id>";
		}

		protected override bool Execute(AppsPropertyService service, string[] args)
		{
			if (args.Length == 0) {
				GetContext().ErrorLine("コマンドの構文が間違っています。");
				return false;
			}

			// The entry carries only enable=false, with no forwardTo or action; EditUri points
			// Update at the user's forwarding feed, and arguments after the first are ignored.
			AppsExtendedEntry entry = new AppsExtendedEntry();
			entry.Properties.Add(new Google.GData.Extensions.Apps.PropertyElement("enable", "false"));
			entry.EditUri = CreateFeedUri(ResolveEmail(args[0]), "forwarding");
			service.Update(entry);

			return true;
		}
	}

	/// <summary>
	/// ユーザーの Gmail 設定でメール転送を有効にするコマンドです。
	/// <para>GASC "email-settings enable-forward"</para>
	/// </summary>
	public class EnableForwardCommand : EmailSettingsCommand
	{
		public override string GetHelpMessage()
		{
			return "ユーザーの Gmail 設定でメール転送を有効にします。";
		}

		public override string GetUsage()
		{
			return "<user-id> <forward-to> [KEEP | MARK_READ | ARCHIVE | DELETE]";
		}

		/// <summary>
		/// args[0] is the user and args[1] the forwarding target, both passed through ResolveEmail;
		/// any further arguments must be action words.
		/// </summary>
		protected override bool Execute(AppsPropertyService service, string[] args)
		{
			if (args.Length < 2) {
				GetContext().ErrorLine("コマンドの構文が間違っています。");
				return false;
			}

			string action = "keep";
			// Each word from index 2 is lowercased and checked, and the last valid one wins, while
			// any other word stops the command before a request is sent. For example, "u f
			// archive" sends ARCHIVE, "u f" sends KEEP, and "u f keep trash" gives the syntax
			// error.
			for (int i = 2; i < args.Length; i++) {
				string arg = args[i].ToLower();
				if (arg == "keep" || arg == "mark_read" || arg == "archive" || arg == "delete") {
					action = arg;
				} else {
					GetContext().ErrorLine("コマンドの構文が間違っています。");
					return false;
				}
			}

			AppsExtendedEntry entry = new AppsExtendedEntry();
			entry.Properties.Add(new Google.GData.Extensions.Apps.PropertyElement("enable", "true"));
			entry.Properties.Add(new Google.GData.Extensions.Apps.PropertyElement("forwardTo", ResolveEmail(args[1])));
			// The action is checked in lowercase but sent upper-cased, so "Mark_Read" goes out as
			// "MARK_READ".
			entry.Properties.Add(new Google.GData.Extensions.Apps.PropertyElement("action", action.ToUpper()));
			entry.EditUri = CreateFeedUri(ResolveEmail(args[0]), "forwarding");
			service.Update(entry);

			return true;
		}
	}

	/// <summary>
	/// ドメイン内の Gmail アクセス委任の一覧を表示するコマンドです。
	/// <para>GASC "email-settings list-delegates"</para>
	/// </summary>
	public class ListDelegatesCommand : EmailSettingsCommand
	{
		public override string GetHelpMessage()
		{
			return "ドメイン内の Gmail アクセス委任の一覧を表示します。";
		}

		public override string GetUsage()
		{
			return "[<user-id>]";
		}

		protected override bool Execute(AppsPropertyService service, string[] args)
		{
			IAdministrationContext context = GetContext();
			if (args.Length != 0) {
				ListUserDelegate(ResolveEmail(args[0]), service, context);
			} else {
				// 全てのユーザーを処理
				foreach (SimpleUser user in Users()) {
					ListUserDelegate(user.PrimaryEmail, service, context);
				}
			}
			return true;
		}

		/// <summary>
		/// Queries the user's delegation feed and prints one line per returned entry: owner
		/// address, delegate address and status, tab-separated; a user with no entries prints
		/// nothing.
		/// </summary>
		private void ListUserDelegate(string userEmail, AppsPropertyService service, IAdministrationContext context)
		{
			FeedQuery query = new FeedQuery(CreateFeedUri(userEmail, "delegation").AbsoluteUri);
			foreach (AppsExtendedEntry entry in service.Query(query).Entries) {
				context.Write(userEmail);
				context.Write("\t");
				context.Write(entry.getPropertyValueByName("address"));
				context.Write("\t");
				context.Write(entry.getPropertyValueByName("status"));
				context.WriteLine();
			}
		}
	}

	/// <summary>
	/// ユーザーの Gmail 設定に新しいアクセス委任を作成するコマンドです。
	/// <para>GASC "email-settings add-delegate"</para>
	/// </summary>
	public class AddDelegateCommand : EmailSettingsCommand
	{
		public override string GetHelpMessage()
		{
			return "ユーザーの Gmail 設定に新しいアクセス委任を作成します。";
		}

		public override string GetUsage()
		{
			return "<user-id> <delegate-address>";
		}

		protected override bool Execute(AppsPropertyService service, string[] args)
		{
			if (args.Length < 2) {
				GetContext().ErrorLine("コマンドの構文が間違っています。");
				return false;
			}

			// The new entry holds only the resolved delegate address and is inserted into
			// args[0]'s delegation feed; extra arguments are ignored.
			AppsExtendedEntry entry = new AppsExtendedEntry();
			entry.Properties.Add(new Google.GData.Extensions.Apps.PropertyElement("address", ResolveEmail(args[1])));
			service.Insert(CreateFeedUri(ResolveEmail(args[0]), "delegation"), entry);

			return true;
		}
	}

	/// <summary>
	/// ユーザーの Gmail 設定から指定されたアクセス委任を削除するコマンドです。
	/// <para>GASC "email-settings delete-delegate"</para>
	/// </summary>
	public class DeleteDelegateCommand : EmailSettingsCommand
	{
		public override string GetHelpMessage()
		{
			return "ユーザーの Gmail 設定から指定されたアクセス委任を削除します。";
		}

		public override string GetUsage()
		{
			return "<user-id> <delegate-address>";
		}

		protected override bool Execute(AppsPropertyService service, string[] args)
		{
			if (args.Length < 2) {
				GetContext().ErrorLine("コマンドの構文が間違っています。");
				return false;
			}

			// The target is the delegation feed URI, a slash, then the resolved delegate address:
			// feed F and delegate d give "F/d".
			service.Delete(new Uri(string.Format("{0}/{1}", CreateFeedUri(ResolveEmail(args[0]), "delegation").AbsoluteUri, ResolveEmail(args[1]))));

			return true;
		}
	}
}
