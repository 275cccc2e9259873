/*
 * Removes one member from a group. A member email is resolved and deleted directly, while "*"
 * deletes the group's CUSTOMER-type entry if there is one. Both arguments are required; with
 * fewer, a syntax error is printed and false is returned.
 */
using Ralrara.Apps.Administration.Util;



namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// グループからメンバーまたはオーナーを削除するコマンドです。
	/// <para>GASC "delete-group-member"</para>
	/// </summary>
	public class DeleteGroupMemberCommand : AbstractGroupMemberCommand
	{
		public override string GetHelpMessage()
		{
			return "グループからメンバーまたはオーナーを削除します。";
		}

		public override string GetUsage()
		{
			return "<group-id> (<member-email-address> | *)";
		}

		protected override bool Execute(string[] args, IAdministrationContext context)
		{
			if (args.Length < 2) {
				context.ErrorLine("コマンドの構文が間違っています。");
				return false;
			}

			string groupKey = ResolveEmail(args[0]);
			// Kept unresolved so "*" is tested as typed.
			string memberKey = args[1];

			if (memberKey == "*") {
				// "*" removes the customer entry, which is looked up by its type.
				DeleteCustomer(groupKey);
			} else {
				Delete(groupKey, ResolveEmail(memberKey));
			}

			return true;
		}
	}
}
