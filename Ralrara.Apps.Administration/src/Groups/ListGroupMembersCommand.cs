/*
 * Prints group members: one group when an id is given, otherwise every group with each line
 * prefixed by the group address and a tab. Members pass the virtual Acceptable filter, which
 * accepts all here and which subclasses can narrow. Display writes "*" for the CUSTOMER entry, the
 * same token add-group-member accepts for it, and the email otherwise.
 */
using System;
using System.Collections.Generic;
using Google.GData.Client;

namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// グループに含まれるメンバーの一覧を表示するコマンドです。
	/// <para>GASC "list-group-members"</para>
	/// </summary>
	public class ListGroupMembersCommand : AbstractGroupMemberCommand
	{
		public override string GetHelpMessage()
		{
			return "グループに含まれるメンバーの一覧を表示します。";
		}

		public override string GetUsage()
		{
			return "[<group-id>]";
		}

		protected override bool Execute(string[] args, IAdministrationContext context)
		{
			if (args.Length != 0) {
				ListGroupMembers(ResolveEmail(args[0]), GetContext());
			} else {
				ListAllGroupMembers(GetContext());
			}
			return true;
		}

		private void ListGroupMembers(string groupId, IAdministrationContext context)
		{
			List(groupId).FindAll(Acceptable).ForEach(delegate(GroupMember member) {
				context.WriteLine(Display(member));
			});
		}

		private void ListAllGroupMembers(IAdministrationContext context)
		{
			// Members of all groups are fetched before any line is written.
			List().ForEach(delegate(KeyValuePair<string,List<GroupMember>> entry) {
				entry.Value.FindAll(Acceptable).ForEach(delegate (GroupMember member) {
					context.Write(entry.Key);
					context.Write("\t");
					context.Write(Display(member));
					context.WriteLine();
				});
			});
		}

		protected virtual bool Acceptable(GroupMember member)
		{
			return true;
		}

		private static string Display(GroupMember member)
		{
			if (member.Type == "CUSTOMER") {
				return "*";
			} else {
				return member.Email;
			}
		}
	}
}
