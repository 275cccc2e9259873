/*
 * Deletes one shared contact, named by its primary email address, through the base command's
 * cache-backed delete helper.
 */
using System;
using Google.GData.Contacts;

namespace Ralrara.Apps.Administration.SharedContacts
{
    /// <summary>
    /// 共有連絡先を削除するコマンドです。
    /// </summary>
    public class DeleteContactCommand : SharedContactsCommand
    {
        #region IAdministrationCommand members

        public override String GetHelpMessage()
        {
            return "指定された共有連絡先を削除します。";
        }

        public override string GetUsage()
        {
            return "<email-address>";
        }

        protected override bool Execute(ContactsService service, String[] args)
        {
            // The address is required; any further arguments are ignored.
            if (args.Length == 0)
            {
                GetContext().ErrorLine("コマンドの構文が間違っています。");
                return false;
            }

            // An address that is not in the contact cache fails with code 1301 before any delete
            // request is sent.
            DeleteSharedContact(args[0]);
            return true;
        }

        #endregion IAdministrationCommand members
    }
}
