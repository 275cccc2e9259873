/*
 * Creates a calendar resource from a name, an optional type and an optional description. It gives
 * the resource a randomly generated id and inserts it into the domain's resource feed.
 */
using System;

using Google.GData.Apps;
using Google.GData.Extensions.Apps;

namespace Ralrara.Apps.Administration.Resources
{
   /// <summary>
   /// Builds a new resource entry from name, optional type and optional description, and inserts
   /// it into the domain's resource feed.
   /// </summary>
   public class AddResourceCommand : ResourcesCommand
   {
      /// <summary>
      /// Seeded once from the clock's tick count cast to int, and shared by every instance of the
      /// command.
      /// </summary>
      private static readonly Random sRandom = new Random((int)DateTime.Now.Ticks);

      public override string GetHelpMessage()
      {
         return "新しいカレンダー リソースを作成します。";
      }

      public override string GetUsage()
      {
         return "<name> [<type> [<description>]]";
      }
      protected override bool Execute(AppsPropertyService service, string[] args)
      {
         if (args.Length < 1)
         {
            GetContext().ErrorLine("コマンドの構文が間違っています。");
            return false;
         }

         var name = args[0];
         var type = string.Empty;
         var description = string.Empty;

         // A type or description that is left out is sent as an empty string. Arguments after the
         // third are ignored.
         if (args.Length > 1)
         {
            type = args[1];
         }

         if (args.Length > 2)
         {
            description = args[2];
         }

         var resource = new AppsExtendedEntry();

         // The id is an 8-digit zero-padded number below 100,000,000, a hyphen, and an unpadded
         // number below 1000, e.g. 00042137-58. Nothing here checks it against existing ids.
         resource.Properties.Add(new PropertyElement("resourceId",
            $"{sRandom.Next(100000000):00000000}-{sRandom.Next(1000)}"));
         resource.Properties.Add(new PropertyElement("resourceCommonName", name));
         resource.Properties.Add(new PropertyElement("resourceType", type));
         resource.Properties.Add(new PropertyElement("resourceDescription", description));
         // An empty id makes ResourceUri return the feed URI itself, which is where new entries
         // are inserted.
         service.Insert(ResourceUri(string.Empty), resource);

         return true;
      }
   }
}
