using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// ページングされたグループメンバーリストを表すクラスです。
	/// <para>https://developers.google.com/admin-sdk/directory/v1/reference/members#resource</para>
	/// </summary>
	public class GroupMemberList : IPaginated<GroupMemberList>
	{
		/// <summary>
		/// リストが null の場合、プロパティを空リストで初期化します。
		/// </summary>
		/// <returns>プロパティを初期化した <see cref="GroupMemberList"/> オブジェクト</returns>
		public GroupMemberList Prepare() {
			if (Items == null) {
				Items = new List<GroupMember>(0);
			}
			return this;
		}

		public GroupMemberList Prepare(string groupKey) {
			// An empty or missing member list is returned unchanged.
			if (Items == null || Items.Count == 0) {
				return this;
			}
			Items.ForEach(delegate(GroupMember member) {
				// This sets the list's own GroupEmail, not a field of each member.
				GroupEmail = groupKey;
			});
			return this;
		}
		
		/// <summary>
		/// グループのメールアドレスです。
		/// </summary>
		public string GroupEmail { get; set; }

		/// <summary>
		/// メンバーのリストです。
		/// </summary>
		[JsonProperty("members")]
		public List<GroupMember> Items { get; set; }

		/// <summary>
		/// 次のページを表すトークンです。
		/// </summary>
		[JsonProperty("nextPageToken")]
		public string NextPageToken { get; set; }
	}
}
