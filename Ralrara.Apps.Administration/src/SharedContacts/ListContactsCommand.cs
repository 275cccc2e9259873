/*
 * Prints each shared contact as a tab-separated line: primary email, name, organization, title and
 * primary phone. Execute fetches each contact by the addresses GetSharedContactsAddresses returns.
 * WriteContact formats one entry with the help of the two helpers that find primary values.
 */
using Google.GData.Extensions;
using Google.GData.Contacts;

namespace Ralrara.Apps.Administration.SharedContacts
{
   public class ListContactsCommand : SharedContactsCommand
   {
      public override string GetHelpMessage()
      {
         return "共有連絡先の一覧を表示します。";
      }

      public override string GetUsage()
      {
         return string.Empty;
      }

      protected override bool Execute(ContactsService service, string[] args)
      {
         var context = GetContext();
         foreach (var uri in GetSharedContactsAddresses())
         {
            WriteContact(GetSharedContact(uri), context);
         }
         return true;
      }

      internal static void WriteContact(ContactEntry contact, IAdministrationContext context)
      {
         // E-mail Address
         if (contact.Emails.Count > 0)
         {
            context.Write(FindPrimaryAddress(contact).Address); // print email address
         }
         else
         {
            // A contact without any address prints -, so the first column is never empty.
            context.Write("-");
         }
         context.Write("\t");

         // Given Name
         if (contact.Name == null)
         {
            // When the entry has no structured name, its title text is printed in the name column.
            context.Write(contact.Title.Text);
         }
         else
         {
            context.Write(contact.Name.FullName);
         }

         // Company Name & Title
         if (contact.Organizations.Count > 0)
         {
            context.Write("\t");
            // Only the first organization is printed. A null or empty organization name or title
            // leaves its column empty.
            var org = contact.Organizations[0].Name;
            if (org != null && org.Length > 0)
            {
               context.Write(org);
            }
            context.Write("\t");
            var title = contact.Organizations[0].Title;
            if (title != null && title.Length > 0)
            {
               context.Write(title);
            }
         }
         else
         {
            // Two tabs keep the organization and title columns in place when there is no
            // organization.
            context.Write("\t\t");
         }

         // Phone Number
         if (contact.Phonenumbers.Count > 0)
         {
            // The phone column, with its leading tab, is written only when the contact has
            // numbers. Rows without numbers therefore have one field fewer.
            context.Write("\t");
            var phone = FindPrimaryPhone(contact);
            if (phone != null)
            {
               context.Write(phone.Value); // print phone number
            }
         }
         context.WriteLine();
      }

      /// <summary>
      /// Returns the first address flagged primary, otherwise the first address, or null when there
      /// are none. WriteContact calls it only when addresses exist.
      /// </summary>
      private static EMail FindPrimaryAddress(ContactEntry contact)
      {
         var emails = contact.Emails;
         if (emails.Count == 0)
         {
            return null;
         }

         foreach (var email in emails)
         {
            if (email.Primary) // found primary email address
            {
               return email;
            }
         }
         return emails[0]; // assume the first email address is primary one
      }

      /// <summary>
      /// Uses the same rule as FindPrimaryAddress, applied to phone numbers.
      /// </summary>
      private static PhoneNumber FindPrimaryPhone(ContactEntry contact)
      {
         var phones = contact.Phonenumbers;
         if (phones.Count == 0)
         {
            return null;
         }

         foreach (var phone in phones)
         {
            if (phone.Primary) // found primary phone number
            {
               return phone;
            }
         }
         return phones[0]; // assume the first phone number is primary one
      }
   }
}
