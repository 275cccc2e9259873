/*
 * Base for group commands that call the Directory API groups resource through the HTTP helpers
 * inherited from GoogleApiCommand, and it requests the group admin scope. List and create use
 * BASE_URL alone, while read, patch and delete append "/" and the group key.
 */
using System.Collections.Generic;
using Ralrara.Apps.Administration.Commands;

/// <summary>
/// グループ アドミニストレーション コマンドのパッケージです。
/// </summary>
namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// Groups for Directory API に対するグループ コマンドの共通規定を表す抽象クラスです。
	/// <para>https://developers.google.com/admin-sdk/directory/v1/reference/groups</para>
	/// </summary>
	public abstract class AbstractGroupCommand : GoogleApiCommand
	{
		private const string BASE_URL = "https://www.googleapis.com/admin/directory/v1/groups";

		public override string GetApiScope()
		{
			return "https://www.googleapis.com/auth/admin.directory.group";
		}

		protected List<Group> List()
		{
			List<Group> list = new List<Group>();
			// Pages from AllPage for customer "my_customer" are merged into one list, so callers
			// get every group only after all pages are fetched.
			foreach(GroupList result in AllPage<GroupList>("{0}?customer={1}", BASE_URL, "my_customer")) {
				list.AddRange(result.Items);
			}
			return list;
		}

		protected Group Get(string groupKey)
		{
			return HttpGet<Group>("{0}/{1}", BASE_URL, groupKey);
		}

		protected void Insert(Group group)
		{
			HttpPost(group.ToString(), BASE_URL);
		}

		protected Group Update(Group group, string groupKey)
		{
			// The PATCH body holds only email, name and description; the URL uses the old key, so
			// a changed email applies to the group found under that key.
			return HttpPatch<Group>(group.ToUpdateObject().ToString(), "{0}/{1}", BASE_URL, groupKey);
		}

		protected void Delete(string groupKey)
		{
			HttpDelete("{0}/{1}", BASE_URL, groupKey);
		}
	}
}
