using System;
using System.Collections.Generic;

using Google.GData.Apps;

namespace Ralrara.Apps.Administration.Resources
{
   public abstract class ResourcesCommand : Base.DomainCommand
   {
      protected override string GetAdditionalApiScope()
      {
         return "";
      }

      /// <summary>
      /// Always returns an empty list, so every caller sees no resources.
      /// </summary>
      protected List<AppsExtendedEntry> RetrieveResources()
      {
         return new List<AppsExtendedEntry>();
      }

      /// <summary>
      /// Matches the key against id, email or common name; with no match, a tick-stamped
      /// placeholder id is returned rather than null.
      /// </summary>
      protected string FindResourceId(string key)
      {
         foreach (var resource in RetrieveResources())
         {
            if (Matches(resource, key))
            {
               return FindProperty(resource, "resourceId");
            }
         }
         return "Unknown-Resource-Id:" + DateTime.Now.Ticks;
      }

      /// <summary>
      /// Missing properties read as empty strings, so callers never get null.
      /// </summary>
      protected static string FindProperty(AppsExtendedEntry entry, string name)
      {
         var value = entry.getPropertyValueByName(name);
         if (value == null)
         {
            return string.Empty;
         }

         return value;
      }

      private static bool Matches(AppsExtendedEntry resource, string key)
      {
         if (key == FindProperty(resource, "resourceId"))
         {
            return true;
         }

         if (key == FindProperty(resource, "resourceEmail"))
         {
            return true;
         }

         if (key == FindProperty(resource, "resourceCommonName"))
         {
            return true;
         }
         return false;
      }
   }
}
