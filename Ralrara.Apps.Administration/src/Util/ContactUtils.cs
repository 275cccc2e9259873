/*
 * Edits a contact's extension collections in place. The FindFirst methods return the first
 * organization or phone number, adding an empty primary work entry when the collection is empty.
 * The Update methods replace the numbers, or the non-primary addresses, with a new list and report
 * whether anything changed.
 */
using Google.GData.Extensions;

namespace Ralrara.Apps.Administration.Util
{
   public static class ContactUtils
   {
      /// <summary>
      /// A newly created organization is already in the collection, so setting its Name or Title
      /// changes the contact.
      /// </summary>
      public static Organization FindFirstOrganization(ExtensionCollection<Organization> orgs)
      {
         if (orgs.Count > 0)
         {
            return orgs[0];
         }

         Organization org = new Organization();
         org.Primary = true;
         org.Rel = "http://schemas.google.com/g/2005#work";
         org.Name = string.Empty;
         org.Title = string.Empty;
         orgs.Add(org);
         return org;
      }

      public static PhoneNumber FindFirstPhoneNumber(ExtensionCollection<PhoneNumber> phones)
      {
         if (phones.Count > 0)
         {
            return phones[0];
         }

         PhoneNumber phone = new PhoneNumber();
         phone.Primary = true;
         phone.Rel = "http://schemas.google.com/g/2005#work";
         phone.Value = string.Empty;
         phones.Add(phone);
         return phone;
      }

      /// <summary>
      /// Removes every existing number, even when tokens is empty, then adds each token as an
      /// other-type number. Removal runs from the end, so RemoveAt does not shift numbers that are
      /// still to be visited. The first added number is primary because the collection is empty at
      /// that point. Returns false only when there was nothing to remove and nothing to add.
      /// </summary>
      public static bool UpdatePhonenumbers(ExtensionCollection<PhoneNumber> phones, string[] tokens,
         IAdministrationContext context)
      {

         var modified = false;

         for (var i = phones.Count - 1; i >= 0; i--)
         {
            var phone = phones[i];
            phones.RemoveAt(i);
            modified = true;
            context.DebugLine("remove phone: {0}", phone.Value);
         }

         foreach (var token in tokens)
         {
            var phone = new PhoneNumber(token);
            phone.Rel = "http://schemas.google.com/g/2005#other";
            phone.Primary = phones.Count == 0;
            phones.Add(phone);
            modified = true;
            context.DebugLine("add phone: {0}", phone.Value);
         }

         return modified;
      }

      /// <summary>
      /// Keeps primary addresses and removes all others, then appends each token as an other-type
      /// address that is not marked primary. Example: primary A, other B and tokens [C] leave A,
      /// then C.
      /// </summary>
      public static bool UpdateEmails(ExtensionCollection<EMail> emails, string[] tokens,
         IAdministrationContext context)
      {

         var modified = false;

         for (var i = emails.Count - 1; i >= 0; i--)
         {
            var email = emails[i];
            if (!email.Primary)
            {
               emails.RemoveAt(i);
               modified = true;
               context.DebugLine("remove email: {0}", email.Address);
            }
         }

         foreach (var token in tokens)
         {
            emails.Add(new EMail(token, "http://schemas.google.com/g/2005#other"));
            modified = true;
            context.DebugLine("add email: {0}", token);
         }

         return modified;
      }
   }
}
