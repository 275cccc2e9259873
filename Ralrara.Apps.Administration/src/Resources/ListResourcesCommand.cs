/*
 * Prints one tab-separated line per calendar resource: id, common name and email. With -full, type
 * and description are added. The -full flag is matched case-insensitively, and any other argument
 * is ignored.
 */
using System.Collections.Generic;

using Ralrara.Apps.Administration;

using Google.GData.Apps;

namespace Ralrara.Apps.Administration.Resources
{
   public class ListResourcesCommand : ResourcesCommand
   {
      public override string GetHelpMessage()
      {
         return "ドメイン内のカレンダー リソースの一覧を表示します。";
      }

      public override string GetUsage()
      {
         return "[-full]";
      }
      protected override bool Execute(AppsPropertyService service, string[] args)
      {
         var isFullInfoNeeded = false;
         List<AppsExtendedEntry> resources;
         foreach (var arg in args)
         {
            if (arg.Equals("-full", System.StringComparison.CurrentCultureIgnoreCase))
            {
               isFullInfoNeeded = true;
            }
         }

         resources = RetrieveResources();
         GetContext().DebugLine("resources count: {0}", resources.Count);
         foreach (var resource in resources)
         {
            PrintResource(resource, GetContext(), isFullInfoNeeded);
         }
         return true;
      }

      /// <summary>
      /// A missing property prints as an empty field, because FindProperty turns null into an empty
      /// string.
      /// </summary>
      private void PrintResource(AppsExtendedEntry resource, IAdministrationContext context, bool full)
      {
         context.Write(FindProperty(resource, "resourceId"));
         context.Write("\t");
         context.Write(FindProperty(resource, "resourceCommonName"));
         context.Write("\t");
         context.Write(FindProperty(resource, "resourceEmail"));

         if (full)
         {
            var description = FindProperty(resource, "resourceDescription");
            if (description.Contains("\n"))
            {
               description = $"\"{description}\"";  // escape the whole description when it includes new lines
            }
            context.Write("\t");
            // In full mode type is printed before description. The description is read first only
            // so that its quoting can be decided before anything is written.
            context.Write(FindProperty(resource, "resourceType"));
            context.Write("\t");
            context.Write(description);
         }
         context.WriteLine();
      }
   }
}
