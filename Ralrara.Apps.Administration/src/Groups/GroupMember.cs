using System;
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// グループメンバーを表すクラスです。
	/// <para>https://developers.google.com/admin-sdk/directory/v1/reference/members#resource</para>
	/// </summary>
	public class GroupMember
	{
		/// <summary>
		/// メンバーの固有 ID です。
		/// </summary>
		[JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
		public string Id { get; set; }

		/// <summary>
		/// メンバーの電子メールアドレスです。
		/// </summary>
		[JsonProperty("email")]
		public string Email { get; set; }

		/// <summary>
		/// メンバーの役割です。
		/// </summary>
		[JsonProperty("role")]
		public string Role { get; set; }

		/// <summary>
		/// メンバーのタイプです。
		/// </summary>
		[JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
		public string Type { get; set; }

		/// <summary>
		/// JSON 文字列を返します。
		/// </summary>
		/// <returns>JSON 文字列</returns>
		public override string ToString() {
			// The serialized JSON is sent as the body of insert and update requests.
			return JsonConvert.SerializeObject(this);
		}
	}
}
