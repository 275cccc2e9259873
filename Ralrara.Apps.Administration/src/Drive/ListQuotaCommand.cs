/*
 * Prints Drive storage capacity and usage as tab-separated lines, for one user or for every user
 * of the domain. The public Execute builds a DocumentsService that sends the context's bearer
 * token. It turns AppsException and GDataRequestException into the exceptions it throws. The
 * private Execute parses the options and picks the users, and ListQuota reads one user's metadata
 * entry and writes that user's row.
 */
using System;
using System.Globalization;

using Ralrara.Apps.Administration;
using Ralrara.Apps.Administration.Util;

using Google.GData.Apps;
using Google.GData.Client;
using Google.GData.Documents;

namespace Ralrara.Apps.Administration.Drive
{
   public class ListQuotaCommand : Base.DomainCommand
   {
      public override string GetHelpMessage()
      {
         return "ユーザーのストレージ容量と使用状況の一覧を表示します。";
      }

      public override string GetUsage()
      {
         return "[<user-id>] [-kb|-mb|-gb] [-over:<usage%>] [-u]";
      }

      protected override string GetAdditionalApiScope()
      {
         return "";
      }

      protected override bool Execute(AppsPropertyService apps, string[] args)
      {
         var context = GetContext();
         try
         {
            var service = new DocumentsService("apps-" + context.Domain);
            var factory = new GDataRequestFactory(string.Empty);
            // Both headers go on every request through this factory. They carry the OAuth token
            // and ask for GData protocol version 3.0.
            factory.CustomHeaders.Add($"Authorization: Bearer {context.AccessToken}");
            factory.CustomHeaders.Add("GData-Version: 3.0");
            service.RequestFactory = factory;

            return Execute(service, args);
         }
         catch (AppsException e)
         {
            throw new ProvisioningException(e);
         }
         catch (GDataRequestException e)
         {
            // ThrowException returns the exception instead of throwing it, so this throw is what
            // leaves the method.
            throw ProvisioningUtils.ThrowException(e);
         }
      }

      private bool Execute(DocumentsService service, string[] args)
      {
         var isLoginNameOnly = false;
         decimal unit = 1; // default unit is bytes
         // The default of -1 keeps every user when no -over option is given, because a percentage
         // computed from non-negative byte counts is never below it.
         decimal minUsage = -1; // minimum usage to report threshold

         foreach (string arg in args)
         {
            if (arg.Equals("-kb", StringComparison.CurrentCultureIgnoreCase))
            {
               unit = 1024;
            }
            else
            if (arg.Equals("-mb", StringComparison.CurrentCultureIgnoreCase))
            {
               unit = 1024 * 1024;
            }
            else
            if (arg.Equals("-gb", StringComparison.CurrentCultureIgnoreCase))
            {
               // This divides by 1,073,741,824 bytes. If several unit options are given, the last
               // one wins.
               unit = (long)1024 * 1024 * 1024;
            }
            else
            if (arg.StartsWith("-over:", StringComparison.CurrentCultureIgnoreCase))
            {
               // With % set as the currency symbol and NumberStyles.Any, both -over:80% and
               // -over:80 give 80. Text that does not parse throws FormatException out of the
               // command.
               var info = new NumberFormatInfo();
               info.CurrencySymbol = "%";
               minUsage = decimal.Parse(arg.Substring("-over:".Length), NumberStyles.Any, info);
            }
            else
            if (arg.Equals("-u", StringComparison.CurrentCultureIgnoreCase))
            {
               isLoginNameOnly = true;
            }
            else
            if (arg.StartsWith("-"))
            {
                  GetContext().ErrorLine("コマンドの構文が間違っています。");
                  return false;
            }
         }

         // Only the first argument can name a user, and only when it is not an option; other plain
         // arguments are ignored.
         if (args.Length > 0 && !args[0].StartsWith("-"))
         {
            ListQuota(ResolveEmail(args[0]), service, unit, minUsage, isLoginNameOnly);
         }
         else
         {
            foreach (var user in Users())
            {
               ListQuota(user.PrimaryEmail, service, unit, minUsage, isLoginNameOnly);
            }
         }

         return true;
      }
      /// <summary>
      /// Prints the address, the capacity and the use in the unit, and the use in percent, with at
      /// most two decimals; a user below minUsage percent is left out.
      /// </summary>
      private void ListQuota(string userEmail, DocumentsService service, decimal unit, decimal minUsage, bool usernameOnly)
      {
         var metadata = (MetadataEntry)service.Get(string.Format("https://docs.google.com/feeds/metadata/{0}", userEmail));
         decimal total = metadata.QuotaBytesTotal;
         decimal used = metadata.QuotaBytesUsed;
         // A zero capacity gives 0 instead of dividing by zero. Example: 3 GiB used of 15 GiB
         // gives 20.
         var usage = total == 0 ? 0 : used * 100 / total;
         if (usage < minUsage)
         {
            return;
         }
         // Example: with -gb, a total of 16,106,127,360 bytes prints as 15. With -u, the first
         // column holds what FindLocalPart returns instead of the full address.
         GetContext().WriteLine("{0}\t{1:0.##}\t{2:0.##}\t{3:0.##}%", usernameOnly ? FindLocalPart(userEmail) : userEmail, total / unit, used / unit, usage);
      }
   }
}
