/*
 * Creates a shared contact from a primary email address, a full name and optional KEY=VALUE
 * options. Execute reads the options with ProvisioningUtils.ParseArgs and splits the comma lists.
 * It then hands the entry built by CreateContactEntry to AddSharedContact.
 */
using Google.GData.Extensions;
using Google.GData.Contacts;

using Ralrara.Apps.Administration;
using Ralrara.Apps.Administration.Util;

namespace Ralrara.Apps.Administration.SharedContacts
{
   public class AddContactCommand : SharedContactsCommand
   {
      public override string GetHelpMessage()
      {
         return "新しい共有連絡先を作成します。";
      }

      public override string GetUsage()
      {
         return "<email-address> <name> [ORG=<organization>] [TITLE=<title>] [PHONE=<phone-number>,...] [EMAIL=<email-address>,...]";
      }

      protected override bool Execute(ContactsService service, string[] args)
      {
         if (args.Length < 2)
         {
            GetContext().ErrorLine("コマンドの構文が間違っています。");
            return false;
         }

         var address = args[0];
         var name = args[1];
         // Options start at the third argument. Keys are lowercased, so ORG= and org= are the
         // same, and a later duplicate replaces an earlier one.
         var options = ProvisioningUtils.ParseArgs(args, 2);
         string organization = string.Empty;
         string title = string.Empty;
         if (options.ContainsKey("org"))
         {
            organization = options["org"];
         }

         if (options.ContainsKey("title"))
         {
            title = options["title"];
         }

         // Empty arrays mean that no phone numbers and no extra addresses are added.
         var phoneNumbers = new string[0];
         if (options.ContainsKey("phone"))
         {
            // Example: PHONE=03-1111,03-2222 gives two numbers. Blank items between commas are
            // dropped.
            phoneNumbers = ProvisioningUtils.Split(options["phone"]);
         }

         var emails = new string[0];
         if (options.ContainsKey("email"))
         {
            emails = ProvisioningUtils.Split(options["email"]);
         }

         AddSharedContact(CreateContactEntry(address, name, organization, title, phoneNumbers, emails));
         return true;
      }

      private ContactEntry CreateContactEntry(
         string address,
         string name,
         string organization,
         string title,
         string[] phoneNumbers,
         string[] emails)
      {
         var contact = new ContactEntry();
         contact.Name = new Name();
         contact.Name.FullName = name;
         // The address is added as the primary work email before UpdateEmails runs. UpdateEmails
         // removes only non-primary addresses, so this one stays, and the EMAIL= addresses are
         // appended after it.
         var email = new EMail(address);
         email.Primary = true;
         email.Rel = "http://schemas.google.com/g/2005#work";
         contact.Emails.Add(email);

         // An organization entry is added only when an organization or a title was given.
         if (organization != string.Empty || title != string.Empty)
         {
            var org = new Organization();
            org.Primary = true;
            org.Rel = "http://schemas.google.com/g/2005#work";
            org.Name = organization;
            org.Title = title;
            contact.Organizations.Add(org);
         }

         // Every PHONE= number is typed as other, and the first one becomes primary.
         ContactUtils.UpdatePhonenumbers(contact.Phonenumbers, phoneNumbers, GetContext());
         ContactUtils.UpdateEmails(contact.Emails, emails, GetContext());
         return contact;
      }
   }
}
