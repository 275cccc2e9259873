/*
 * Sets a group's description by reading the group, changing its Description and sending it back
 * with Update under the same key. Only args[1] is taken as the description, so any later arguments
 * are ignored.
 */
using Ralrara.Apps.Administration.Util;



namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// グループの説明を更新するコマンドです。
	/// </summary>
	public class UpdateGroupDescCommand : AbstractGroupCommand
	{
		public override string GetHelpMessage()
		{
			return "グループの説明を更新します。";
		}

		public override string GetUsage()
		{
			return "<group-id> <description>";
		}

		protected override bool Execute(string[] args, IAdministrationContext context)
		{
			if (args.Length < 2) {
				context.ErrorLine("コマンドの構文が間違っています。");
				return false;
			}

			string groupKey = ResolveEmail(args[0]);
			string groupDescription = args[1];
			var group = Get(groupKey);

			// An identical description returns at once without sending an update.
			if (group.Description == groupDescription) {
				return true;
			}

			group.Description = groupDescription;
			// The group returned by Update is not used.
			Update(group, groupKey);

			return true;
		}
	}
}
