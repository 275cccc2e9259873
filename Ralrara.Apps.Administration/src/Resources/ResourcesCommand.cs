/*
 * Base for the calendar resource commands. It builds resource URIs for the context's domain, reads
 * the whole resource feed, and resolves a key typed by the user to a resource id. Each call to
 * FindResourceId reads the full feed again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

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
      /// Every resource of the domain's calendar resource feed, all pages read.
      /// </summary>
      protected List<AppsExtendedEntry> RetrieveResources()
      {
         return GetService().QueryExtendedFeed(ResourceUri(string.Empty), true).Entries.OfType<AppsExtendedEntry>().ToList();
      }

      /// <summary>
      /// The resource feed of the context's domain, or with an id, that resource's entry.
      /// </summary>
      protected Uri ResourceUri(string resourceId)
      {
         return new Uri(string.Format("https://apps-apis.google.com/a/feeds/calendar/resource/2.0/{0}/{1}", GetContext().Domain, resourceId));
      }

      /// <summary>
      /// Checks each resource in feed order and returns the id of the first one that matches. When
      /// none matches, it returns an id made of a fixed prefix and the current tick count. The
      /// caller still gets a URI, but it names no listed resource.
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
      /// A missing property reads as an empty string, so callers can compare and print without null
      /// checks.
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

      /// <summary>
      /// The comparison is exact and case-sensitive, against id, then email, then common name. An
      /// empty key matches any resource where one of these is missing or empty.
      /// </summary>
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
