using Newtonsoft.Json;



namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// グループを表すクラスです。
	/// <para>https://developers.google.com/admin-sdk/directory/v1/reference/groups#resource</para>
	/// </summary>
	public class Group
	{
		/// <summary>
		/// グループのメールアドレスです。
		/// </summary>
		[JsonProperty("email")]
		public string Email { get; set; }

		/// <summary>
		/// グループの名前です。
		/// </summary>
		[JsonProperty("name")]
		public string Name { get; set; }

		/// <summary>
		/// グループの説明です。
		/// </summary>
		[JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
		public string Description { get; set; }

		/// <summary>
		/// グループの直接メンバーの数です。
		/// </summary>
		[JsonIgnore ()]
		public long DirectMembersCount { get; set; }

		/// <summary>
		/// JSON 文字列を返します。
		/// </summary>
		/// <returns>JSON 文字列</returns>
		public override string ToString() {
			// Description is left out of the JSON when null, and DirectMembersCount is never
			// serialized.
			return JsonConvert.SerializeObject(this);
		}

		/// <summary>
		/// 更新用オブジェクトを返します。
		/// </summary>
		/// <returns>更新用オブジェクト</returns>
		public Group ToUpdateObject() {
			// The copy holds only the fields that a PATCH may send.
			return new Group() {
				Email = this.Email,
				Name = this.Name,
				Description = this.Description
			};
		}
	}
}
