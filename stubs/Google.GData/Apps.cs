// Replaces Google.GData.Apps of Google's GData .NET client library, which no registry here serves:
// the property service of the Apps feeds, their entries of apps:property, and their errors.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Google.GData.Client;
using Google.GData.Extensions.Apps;

namespace Google.GData.Apps
{
    public class AppsPropertyService : Service
    {
        public AppsPropertyService(string domain, string applicationName)
        {
        }

        protected override AtomEntry CreateEntry()
        {
            return new AppsExtendedEntry();
        }

        /// <summary>
        /// With retrieveAllPages, every link rel="next" is followed and the entries gathered.
        /// </summary>
        public AtomFeed QueryExtendedFeed(Uri uri, bool retrieveAllPages)
        {
            var feed = ReadFeed(uri.AbsoluteUri);
            for (var next = feed.NextUri(); retrieveAllPages && next != null; )
            {
                var page = ReadFeed(next);
                feed.Entries.AddRange(page.Entries);
                next = page.NextUri();
            }
            return feed;
        }
    }

    /// <summary>
    /// An entry whose values are apps:property elements.
    /// </summary>
    public class AppsExtendedEntry : AtomEntry
    {
        public List<PropertyElement> Properties { get; } = new List<PropertyElement>();

        public string getPropertyValueByName(string name)
        {
            return Properties.Find(property => property.Name == name)?.Value;
        }

        protected internal override void ReadXml(XElement element)
        {
            base.ReadXml(element);
            foreach (var property in element.Elements(AtomNames.Apps + "property"))
            {
                Properties.Add(new PropertyElement((string)property.Attribute("name"), (string)property.Attribute("value")));
            }
        }

        protected internal override XElement ToXml()
        {
            var entry = base.ToXml();
            foreach (var property in Properties)
            {
                entry.Add(new XElement(AtomNames.Apps + "property", new XAttribute("name", property.Name), new XAttribute("value", property.Value)));
            }
            return entry;
        }
    }

    /// <summary>
    /// An error of the Apps feeds: &lt;AppsForYourDomainErrors&gt;&lt;error errorCode invalidInput reason/&gt;.
    /// </summary>
    public class AppsException : Exception
    {
        public AppsException(string errorCode, string invalidInput, string reason) : base(reason)
        {
            ErrorCode = errorCode;
            InvalidInput = invalidInput;
        }

        public string ErrorCode { get; }

        public string InvalidInput { get; }

        /// <summary>
        /// Null when the response body is not such an error.
        /// </summary>
        public static AppsException ParseAppsException(GDataRequestException e)
        {
            try
            {
                var error = XElement.Parse(e.ResponseString ?? string.Empty).Element("error");
                if (error == null)
                {
                    return null;
                }
                return new AppsException((string)error.Attribute("errorCode"), (string)error.Attribute("invalidInput"), (string)error.Attribute("reason"));
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}
