/*
 * Reuses the list-group-members output but overrides Acceptable so only members whose role equals
 * "OWNER" are printed, with or without a group id.
 */
using Google.GData.Client;

namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// グループに含まれるオーナーの一覧を表示するコマンドです。
	/// <para>GASC "list-group-owners"</para>
	/// </summary>
	public class ListGroupOwnersCommand : ListGroupMembersCommand
	{
		public override string GetHelpMessage()
		{
			return "グループに含まれるオーナーの一覧を表示します。";
		}

		protected override bool Acceptable(GroupMember member)
		{
			return (member.Role == "OWNER");
		}
	}
}
