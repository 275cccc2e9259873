/*
 * Prints how many calendar resources the domain has, counting every entry RetrieveResources reads.
 * Arguments are ignored.
 */
using Ralrara.Apps.Administration;

using Google.GData.Apps;

namespace Ralrara.Apps.Administration.Resources
{
   public class CountResourcesCommand : ResourcesCommand
   {
      public override string GetHelpMessage()
      {
         return "ドメイン内のカレンダー リソース数を表示します。";
      }

      public override string GetUsage()
      {
         return string.Empty;
      }

      protected override bool Execute(AppsPropertyService service, string[] args)
      {
         GetContext().WriteLine(RetrieveResources().Count);
         return true;
      }
   }
}
