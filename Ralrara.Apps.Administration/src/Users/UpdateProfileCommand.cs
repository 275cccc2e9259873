/*
 * Updates a user's organization, department, title, phones and employee id from name=value
 * options. The user is fetched once and edited in memory, and it is saved with a single update
 * only if some option set the shared flag. The organization options all edit the same primary
 * organization, which is created when the user has none.
 */
using System;
using System.Collections.Generic;
using Ralrara.Apps.Administration.Util;
using Google.GData.Apps;

namespace Ralrara.Apps.Administration.Users
{
    /// <summary>
    /// アドレス帳に公開しているユーザー プロファイルを更新するコマンドです。
    /// </summary>
    public class UpdateProfileCommand : AbstractUserCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "ユーザー プロファイルを更新します。";
        }

        public override String GetUsage()
        {
            return "<user-id> [ORG=<organization>] [DEPT=<department>] [TITLE=<title>] [PHONE=<phone-number>,...] [EID=<employee-id>]";
        }

        protected override bool Execute(String[] args, IAdministrationContext context)
        {
            // At least one option must follow the user id.
            if (args.Length < 2)
            {
                context.ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            User user = Get(ResolveEmail(args[0]));
            // Options start at index 1, and the keys below are looked up in lower case.
            var nameValuePair = DirectoryUtils.ParseArgs(args, 1);
            var updated = false;

            if (nameValuePair.ContainsKey("org"))
            {
                // Each organization option fetches the primary organization again, so ORG, DEPT
                // and TITLE given together edit the same object.
                Organization org = FindPrimaryOrganization(user);
                var newOrg = nameValuePair["org"];
                if (org.Name != newOrg)
                {
                    org.Name = newOrg;
                    updated = true;
                }
            }

            if (nameValuePair.ContainsKey("dept"))
            {
                Organization org = FindPrimaryOrganization(user);
                var newDept = nameValuePair["dept"];
                if (org.Department != newDept)
                {
                    org.Department = newDept;
                    updated = true;
                }
            }

            if (nameValuePair.ContainsKey("title"))
            {
                Organization org = FindPrimaryOrganization(user);
                var newTitle = nameValuePair["title"];
                if (org.Title != newTitle)
                {
                    org.Title = newTitle;
                    updated = true;
                }
            }

            if (nameValuePair.ContainsKey("phone"))
            {
                List<Phone> phones = new List<Phone>();
                // The value is split on commas, blank pieces are dropped and each piece is
                // trimmed. For example, "03-1, ,04-2" gives two work phones, and only 03-1 is
                // primary.
                Array.ForEach<String>(
                    Array.FindAll<String>(nameValuePair["phone"].Split(",".ToCharArray()),
                        candidate => !String.IsNullOrEmpty(candidate.Trim())),
                    value =>
                    {
                        Phone phone = new Phone();
                        phone.Value = value.Trim();
                        phone.Type = "work";
                        // Only the first phone kept is marked primary, since the list is empty at
                        // that moment.
                        phone.Primary = (phones.Count == 0);
                        phones.Add(phone);
                    });
                // The whole phone list is replaced and counted as a change even if the numbers are
                // the same; a value with no non-blank pieces leaves an empty list.
                user.Phones = phones;
                updated = true;
            }

            if (nameValuePair.ContainsKey("eid"))
            {
                var employeeId = nameValuePair["eid"];
                // Always counted as a change, without comparing it to the current id.
                user.SetEmployeeId(employeeId);
                updated = true;
            }

            // No request is sent when none of the given options changed anything.
            if (updated)
            {
                Update(user, user.PrimaryEmail);
            }

            return true;
        }

        #endregion IAdministrationCommand members

        #region helper methods

        /// <summary>
        /// 指定されたユーザー情報から主所属を返します。
        /// 主所属が見つからない場合は新規に作成して返します。
        /// </summary>
        /// <param name="user">ユーザー情報。</param>
        /// <returns>主所属。</returns>
        private static Organization FindPrimaryOrganization(User user)
        {
            // Returns the existing primary organization if there is one; otherwise it creates one,
            // marks it primary and installs it.
            Organization org = user.PrimaryOrganization;
            if (org != null)
                return org;

            org = new Organization();
            org.Primary = true;
            // The user's organization list is replaced by a new list holding only the created
            // organization, so any earlier entries are not kept.
            user.Organizations = new List<Organization>(Single(org));

            return org;
        }

        /// <summary>
        /// 指定されたユーザー情報から主電話番号を返します。
        /// 主電話番号が見つからない場合は新規に作成して返します。
        /// </summary>
        /// <param name="user">ユーザー情報。</param>
        /// <returns>主電話番号。</returns>
        private static Phone FindPrimaryPhone(User user)
        {
            // Returns the existing primary phone, or else adds a new primary phone to the user's
            // current phone list.
            Phone phone = user.PrimaryPhone;
            if (phone != null)
                return phone;

            phone = new Phone();
            phone.Primary = true;
            user.Phones.Add(phone);

            return phone;
        }

        /// <summary>
        /// シーケンスを返します。
        /// </summary>
        /// <param name="item">単一のアイテム。</param>
        /// <returns>アイテムを含むシーケンス。</returns>
        private static T[] Single<T>(T item)
        {
            // Wraps one item in an array so it can seed a List constructor.
            return new T[] { item };
        }

        #endregion helper methods
    }
}
