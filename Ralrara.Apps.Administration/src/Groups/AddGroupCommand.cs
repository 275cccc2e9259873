/*
 * Holds two group commands. add-group creates a group from an id and an optional name. list-groups
 * prints every group in the customer as "email<TAB>name" lines.
 */
using Ralrara.Apps.Administration.Groups;
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// 新しいグループを作成するコマンドです。
	/// <para>GASC "add-group"</para>
	/// </summary>
	public class AddGroupCommand : AbstractGroupCommand
	{
		public override string GetHelpMessage()
		{
			return "新しいグループを作成します。";
		}

		public override string GetUsage()
		{
			return "<group-id> [<group-name>]";
		}

		protected override bool Execute(string[] args, IAdministrationContext context)
		{
			if (args.Length == 0) {
				context.ErrorLine("コマンドの構文が間違っています。");
				return false;
			}

			var group = new Group();
			group.Email = ResolveEmail(args[0]);
			// The name starts as FindLocalPart of the resolved address and is replaced by the
			// second argument when one is given; later arguments are ignored.
			group.Name = FindLocalPart(group.Email);

			if (args.Length > 1) {
				group.Name = args[1];
			}

			Insert(group);

			return true;
		}
	}

	/// <summary>
	/// ドメイン内のグループの一覧を表示するコマンドです。
	/// <para>GASC "list-groups"</para>
	/// </summary>
	public class ListGroupsCommand : AbstractGroupCommand
	{

		public override string GetHelpMessage()
		{
			return "ドメイン内のグループの一覧を表示します。";
		}

		public override string GetUsage()
		{
			return "";
		}

		protected override bool Execute(string[] args, IAdministrationContext context)
		{
			// List() gathers every page before the first line is written.
			List().ForEach(delegate (Group group) {
				context.Write(group.Email);
				context.Write("\t");
				context.Write(group.Name);
				context.WriteLine();
			});
			return true;
		}
	}
}
