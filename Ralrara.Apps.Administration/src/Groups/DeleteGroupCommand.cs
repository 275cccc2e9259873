/*
 * Deletes the group named by the first argument, resolved through ResolveEmail, with one DELETE
 * request; extra arguments are ignored and a missing one gives the syntax error.
 */
using Ralrara.Apps.Administration.Util;



namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// 指定されたグループを削除するコマンドです。
	/// </summary>
	public class DeleteGroupCommand : AbstractGroupCommand
	{
		public override string GetHelpMessage()
		{
			return "指定されたグループを削除します。";
		}

		public override string GetUsage()
		{
			return "<group-id>";
		}

		protected override bool Execute(string[] args, IAdministrationContext context)
		{
			if (args.Length == 0) {
				context.ErrorLine("コマンドの構文が間違っています。");
				return false;
			}

			Delete(ResolveEmail(args[0]));

			return true;
		}
	}
}
