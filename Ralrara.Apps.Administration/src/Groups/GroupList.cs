using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// ページングされたグループリストを表すクラスです。
	/// <para>https://developers.google.com/admin-sdk/directory/v1/reference/groups#resource</para>
	/// </summary>
	public class GroupList : IPaginated<GroupList>
	{
		/// <summary>
		/// リストが null の場合、プロパティを空リストで初期化します。
		/// </summary>
		/// <returns>プロパティを初期化した <see cref="GroupList"/> オブジェクト</returns>
		public GroupList Prepare() {
			// Fills in an empty list when the response has no "groups" property, so callers can
			// use Items without a null check.
			if (this.Items == null) {
				this.Items = new List<Group>(0);
			}
			return this;
		}

		/// <summary>
		/// グループのリストです。
		/// </summary>
		[JsonProperty("groups")]
		public List<Group> Items { get; set; }

		/// <summary>
		/// 次のページを表すトークンです。
		/// </summary>
		[JsonProperty("nextPageToken")]
		public string NextPageToken { get; set; }
	}
}
