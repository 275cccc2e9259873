/*
 * Base for group member commands. Member URLs come from formatting BASE_URL with the group key,
 * and update and delete append the member key. The scope string asks for three scopes separated by
 * spaces, including the user read scope that CustomerId needs. List() first lists every group of
 * "my_customer" and then makes a member listing per group, so its requests grow with the number of
 * groups.
 */
using System.Collections.Generic;
using Ralrara.Apps.Administration.Commands;
using Google.GData.Apps;
using Google.GData.Client;

/// <summary>
/// グループ アドミニストレーション コマンドのパッケージです。
/// </summary>
namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// Groups for Directory API に対するグループメンバー コマンドの共通規定を表す抽象クラスです。
	/// <para>https://developers.google.com/admin-sdk/directory/v1/reference/members</para>
	/// <para>https://developers.google.com/admin-sdk/directory/v1/reference/groups</para>
	/// </summary>
	public abstract class AbstractGroupMemberCommand : GoogleApiCommand
	{
		private const string BASE_URL = "https://www.googleapis.com/admin/directory/v1/groups/{0}/members";
		private const string MEMBER_URL = "https://www.googleapis.com/admin/directory/v1/groups/{0}/members/{1}";
		private const string BASE_GROUP_URL = "https://www.googleapis.com/admin/directory/v1/groups";

		public override string GetApiScope()
		{
			return "https://www.googleapis.com/auth/admin.directory.group " +
					"https://www.googleapis.com/auth/admin.directory.group.member " +
					"https://www.googleapis.com/auth/admin.directory.user.readonly";
		}

		protected List<KeyValuePair<string, List<GroupMember>>> List()
		{
			List<KeyValuePair<string, List<GroupMember>>> list = new List<KeyValuePair<string, List<GroupMember>>>();
			ListGroups().ForEach(delegate (Group group) {
				list.Add(new KeyValuePair<string, List<GroupMember>>(group.Email, List(group.Email)));
			});
			return list;
		}

		protected List<GroupMember> List(string groupKey)
		{
			List<GroupMember> list = new List<GroupMember>();
			foreach(GroupMemberList page in AllPage<GroupMemberList>(BASE_URL, groupKey)) {
				list.AddRange(page.Prepare(groupKey).Items);
			}
			return list;
		}

		protected void Insert(string groupKey, GroupMember member)
		{
			HttpPost(member.ToString(), BASE_URL, groupKey);
		}

		protected GroupMember Update(string groupKey, string memberKey, GroupMember member)
		{
			// Sends the whole member JSON with PUT to MEMBER_URL and returns the parsed reply.
			return HttpPut<GroupMember>(member.ToString(), MEMBER_URL, groupKey, memberKey);
		}

		protected void Delete(string groupKey, string memberKey)
		{
			HttpDelete("{0}/{1}", string.Format(BASE_URL, groupKey), memberKey);
		}

		protected void DeleteCustomer(string groupKey) {
			// Lists all members, then removes the first one whose Type is "CUSTOMER" by its Id;
			// when there is none, no request is sent.
			GroupMember customer = List(groupKey).Find(candidate => candidate.Type == "CUSTOMER");
			if (customer != null) {
				HttpDelete("{0}/{1}", string.Format(BASE_URL, groupKey), customer.Id);
			}
		}

		protected string CustomerId
		{
			get
			{
				// Each read makes a GET for the admin user named by GetContext().AdminUsername, so
				// reading it twice costs two requests.
				return HttpGet<User>("https://www.googleapis.com/admin/directory/v1/users/{0}", GetContext().AdminUsername).CustomerId;
			}
		}

		private List<Group> ListGroups()
		{
			List<Group> list = new List<Group>();
			foreach(GroupList page in AllPage<GroupList>("{0}?customer={1}", BASE_GROUP_URL, "my_customer")) {
				list.AddRange(page.Items);
			}
			return list;
		}
	}
}
