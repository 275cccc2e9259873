// Replaces Google.GData.Documents of Google's GData .NET client library, which no registry here
// serves: the documents service and the user's metadata entry with its quota.
using System.Xml.Linq;
using Google.GData.Client;

namespace Google.GData.Documents
{
    public class DocumentsService : Service
    {
        public DocumentsService(string applicationName)
        {
        }

        protected override AtomEntry CreateEntry()
        {
            return new MetadataEntry();
        }
    }

    /// <summary>
    /// The metadata entry of https://docs.google.com/feeds/metadata/{user}: gd:quotaBytesTotal and
    /// gd:quotaBytesUsed.
    /// </summary>
    public class MetadataEntry : AtomEntry
    {
        public long QuotaBytesTotal { get; set; }

        public long QuotaBytesUsed { get; set; }

        protected internal override void ReadXml(XElement element)
        {
            base.ReadXml(element);
            QuotaBytesTotal = (long)element.Element(AtomNames.GData + "quotaBytesTotal");
            QuotaBytesUsed = (long)element.Element(AtomNames.GData + "quotaBytesUsed");
        }
    }
}
