/*
 * Adds a member to a group or changes its role, treating "*" as the whole customer identified by
 * CustomerId. The group's members are listed first to choose between inserting and updating.
 * Running it again with the same arguments therefore sends nothing, because the role already
 * matches.
 */
using System;
using Ralrara.Apps.Administration.Util;


namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// グループにメンバー、マネージャー、またはオーナーを追加するコマンドです。
	/// <para>GASC "add-group-member"</para>
	/// </summary>
	public class AddGroupMemberCommand : AbstractGroupMemberCommand
	{
		public override string GetHelpMessage()
		{
			return "グループにメンバー、マネージャー、またはオーナーを追加します。";
		}

		public override string GetUsage()
		{
			return "<group-id> (<member-email-address> | *) [MEMBER | MANAGER | OWNER]";
		}

		protected override bool Execute(string[] args, IAdministrationContext context)
		{
			if (args.Length < 2) {
				context.ErrorLine("コマンドの構文が間違っています。");
				return false;
			}

			string groupKey = ResolveEmail(args[0]);
			string memberKey;

			GroupMember entry = new GroupMember();
			if (args[1] == "*") {
				memberKey = entry.Id = CustomerId;
			} else {
				memberKey = entry.Email = ResolveEmail(args[1]);
			}

			// Find matches by email, or by id for the "*" entry.
			GroupMember member = Find(groupKey, memberKey);

			if (member == null) {
				// The role word is upper-cased but not checked: "grp user owner" inserts with
				// "OWNER". With no third argument, a new member gets "MEMBER" and an existing one
				// keeps its role, so no update is sent.
				entry.Role = args.Length > 2 ? args[2].ToUpper() : "MEMBER";
				Insert(groupKey, entry);
			} else {
				entry.Role = args.Length > 2 ? args[2].ToUpper() : member.Role;
				if (entry.Role != member.Role) {
					context.DebugLine("group {0}, member: {1}, new role: {2}", groupKey, memberKey, entry.Role);
					Update(groupKey, memberKey, entry);
				}
			}

			return true;
		}

		private GroupMember Find(string groupKey, string memberKey)
		{
			return List(groupKey).Find(member => (member.Email == memberKey || member.Id == memberKey));
		}
	}
}
