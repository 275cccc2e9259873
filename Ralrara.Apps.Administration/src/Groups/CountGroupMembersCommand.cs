/*
 * Prints member counts: for the one group named by the argument, or, with no argument, one
 * tab-separated line of group email and count for every group. Counts go through the base class's
 * paged member listing, filtered by the virtual Acceptable hook, which accepts everyone here.
 */
using System;
using System.Collections.Generic;
using Google.GData.Client;

namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// グループに含まれるメンバー数を表示するコマンドです。
	/// <para>GASC "count-group-members"</para>
	/// </summary>
	public class CountGroupMembersCommand : AbstractGroupMemberCommand
	{
		public override string GetHelpMessage()
		{
			return "グループに含まれるメンバー数を表示します。";
		}
		
		public override string GetUsage()
		{
			return "[<group-id>]";
		}

		protected override bool Execute(string[] args, IAdministrationContext context)
		{
			if (args.Length != 0) {
				// Only members that pass Acceptable are counted, so subclasses can narrow the
				// count.
				context.WriteLine(List(ResolveEmail(args[0])).FindAll(Acceptable).Count);
			} else {
				// Each group costs its own full paged member listing.
				List().ForEach(delegate (KeyValuePair<string, List<GroupMember>> entry) {
					context.Write(entry.Key);
					context.Write("\t");
					context.Write(entry.Value.FindAll(Acceptable).Count);
					context.WriteLine();
				});
			}
			return true;
		}

		protected virtual bool Acceptable(GroupMember member)
		{
			return true;
		}
	}
}
