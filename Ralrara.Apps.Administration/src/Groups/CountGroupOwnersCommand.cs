
/*
 * Overrides the Acceptable filter inherited from CountGroupMembersCommand so only members whose
 * role is exactly "OWNER" pass.
 */
namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// グループに含まれるオーナー数を表示するコマンドです。
	/// <para>GASC "count-group-owners"</para>
	/// </summary>
	public class CountGroupOwnersCommand : CountGroupMembersCommand
	{
		public override string GetHelpMessage()
		{
			return "グループに含まれるオーナー数を表示します。";
		}

		protected override bool Acceptable(GroupMember member)
		{
			return (member.Role == "OWNER");
		}
	}
}
