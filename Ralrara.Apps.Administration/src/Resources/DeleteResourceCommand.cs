/*
 * Deletes one calendar resource, found by exact match on its id, its email or its common name.
 */
using Ralrara.Apps.Administration;

using Google.GData.Apps;

namespace Ralrara.Apps.Administration.Resources
{
   public class DeleteResourceCommand : ResourcesCommand
   {
      public override string GetHelpMessage()
      {
         return "指定されたカレンダー リソースを削除します。";
      }

      public override string GetUsage()
      {
         return "<resource-id> | <email> | <name>";
      }
      protected override bool Execute(AppsPropertyService service, string[] args)
      {
         if (args.Length < 1)
         {
            GetContext().ErrorLine("コマンドの構文が間違っています。");
            return false;
         }

         // FindResourceId reads the whole resource feed and takes the first match. The delete is
         // then sent to that resource's entry URI.
         service.Delete(ResourceUri(FindResourceId(args[0])));
         return true;
      }
   }
}
