/*
 * Maps only customerId from a Directory API user record, for
 * AbstractGroupMemberCommand.CustomerId.
 */
using Newtonsoft.Json;

namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// ユーザーを表すクラスです。
	/// <para>https://developers.google.com/admin-sdk/directory/v1/reference/users#resource</para>
	/// </summary>
	public class User
	{
		[JsonProperty("customerId")]
		public string CustomerId;
	}
}
