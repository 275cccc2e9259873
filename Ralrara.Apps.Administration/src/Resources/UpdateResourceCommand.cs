/*
 * Changes the name, type or description of one calendar resource. The resource is found through
 * FindResourceId. A new entry holding only its edit URI and the given properties is then sent with
 * Update.
 */
using System.Collections.Generic;

using Google.GData.Apps;
using Google.GData.Extensions.Apps;

namespace Ralrara.Apps.Administration.Resources
{
   /// <summary>
   /// Command class to update resource information.
   /// </summary>
   public class UpdateResourceCommand : ResourcesCommand
   {
      /// <summary>
      /// Maps lowercase option prefixes to resource property names. Arguments are lowercased before
      /// the prefix test, so NAME=, Name= and name= all match.
      /// </summary>
      private static readonly Dictionary<string, string> sAttributes;

      static UpdateResourceCommand()
      {
         sAttributes = new Dictionary<string, string>();
         sAttributes.Add("name=", "resourceCommonName");
         sAttributes.Add("type=", "resourceType");
         sAttributes.Add("desc=", "resourceDescription");
      }

      public override string GetHelpMessage()
      {
         return "カレンダー リソースの情報を更新します。";
      }

      public override string GetUsage()
      {
         return "(<resource-id> | <email> | <name>) [NAME=<name>] [TYPE=<type>] [DESC=<description>]";
      }

      protected override bool Execute(AppsPropertyService service, string[] args)
      {
         if (args.Length < 1)
         {
            GetContext().ErrorLine("コマンドの構文が間違っています。");
            return false;
         }

         // The entry is built from scratch, so it carries only the properties named in the
         // arguments.
         var resource = new AppsExtendedEntry();
         resource.EditUri = ResourceUri(FindResourceId(args[0]));
         for (var i = 1; i < args.Length; i++)
         {
            UpdateResourceProperty(resource, args[i], GetContext());
         }
         service.Update(resource);
         return true;
      }

      private static bool UpdateResourceProperty(AppsExtendedEntry resource, string arg,
         IAdministrationContext context)
      {
         foreach (var opt in sAttributes.Keys)
         {
            if (arg.ToLower().StartsWith(opt))
            {
               var name = sAttributes[opt];
               // The value keeps its original case and is trimmed: DESC=  Room A  gives
               // resourceDescription "Room A". An empty value is sent as -.
               var val = arg.Substring(opt.Length).Trim();
               if (val.Length == 0)
               {
                  val = "-";
               }

               context.DebugLine("update: {0} = [{1}]", name, val);
               resource.Properties.Add(new PropertyElement(name, val));
               return true;
            }
         }

         // An argument without a known prefix only shows up on the debug line; it does not stop
         // the update.
         context.DebugLine("ignore: {0}", arg);
         return false;
      }
   }
}
