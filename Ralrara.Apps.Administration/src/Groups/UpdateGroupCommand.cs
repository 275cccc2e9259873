/*
 * Changes a group's name or email. It reads the current group and compares the "name" and "email"
 * settings parsed from the arguments after the id. One PATCH is sent only when a value differs.
 */
using Ralrara.Apps.Administration.Util;



namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// グループの情報を更新するコマンドです。
	/// <para>GASC "update-group"</para>
	/// </summary>
	public class UpdateGroupCommand : AbstractGroupCommand
	{
		public override string GetHelpMessage()
		{
			return "グループの情報を更新します。";
		}

		public override string GetUsage()
		{
			return "<group-id> [NAME=<group-name>] [EMAIL=<new-email>]";
		}

		protected override bool Execute(string[] args, IAdministrationContext context)
		{
			if (args.Length < 1) {
				context.ErrorLine("コマンドの構文が間違っています。");
				return false;
			}

			string groupKey = ResolveEmail(args[0]);
			var group = Get(groupKey);
			context.DebugLine("name: {0}, email: {1}", group.Name, group.Email);

			var settings = DirectoryUtils.ParseArgs(args, 1);
			bool modified = false;

			if (settings.ContainsKey("name")) {
				string newName = settings["name"];
				if (group.Name != newName) {
					group.Name = newName;
					modified = true;
					context.DebugLine("new name: {0}", newName);
				}
			}

			if (settings.ContainsKey("email")) {
				// The new address goes through ResolveEmail before the comparison, so a value that
				// resolves to the current address counts as no change.
				string newEmail = ResolveEmail(settings["email"]);
				if (group.Email != newEmail) {
					group.Email = newEmail;
					modified = true;
					context.DebugLine("new email: {0}", newEmail);
				}
			}

			if (modified) {
				// Addressed by the original key, so a new email renames the group found under it,
				// and name and email are sent together.
				group = Update(group, groupKey);
			}

			return true;
		}
	}
}
