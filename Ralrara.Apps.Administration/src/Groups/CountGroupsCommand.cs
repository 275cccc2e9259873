/*
 * Prints the number of groups in the customer as one line, counted after List() has gathered every
 * page; arguments are ignored.
 */
using System;
using System.Collections.Generic;
using Google.GData.Client;

namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// ドメイン内のグループ数を表示するコマンドです。
	/// <para>GASC "count-groups"</para>
	/// </summary>
	public class CountGroupsCommand : AbstractGroupCommand
	{
		public override string GetHelpMessage()
		{
			return "ドメイン内のグループ数を表示します。";
		}

		public override string GetUsage()
		{
			return string.Empty;
		}

		protected override bool Execute(string[] args, IAdministrationContext context)
		{
			GetContext().WriteLine(List().Count);
			return true;
		}
	}
}
