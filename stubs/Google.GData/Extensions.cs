// Replaces Google.GData.Extensions and Google.GData.Extensions.Apps of Google's GData .NET client
// library, which no registry here serves: the gd: elements of a contact and apps:property.
using System.Collections.Generic;

namespace Google.GData.Extensions
{
    public class ExtensionCollection<T> : List<T>
    {
    }

    /// <summary>
    /// Holds only FullName; the library's Name also carries given and family name parts, which this
    /// stub neither keeps nor reads.
    /// </summary>
    public class Name
    {
        public string FullName { get; set; }
    }

    public class EMail
    {
        public EMail()
        {
        }

        public EMail(string address)
        {
            Address = address;
        }

        public EMail(string address, string rel)
        {
            Address = address;
            Rel = rel;
        }

        public string Address { get; set; }

        public string Rel { get; set; }

        public bool Primary { get; set; }
    }

    public class Organization
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public string Rel { get; set; }

        public bool Primary { get; set; }
    }

    public class PhoneNumber
    {
        public PhoneNumber()
        {
        }

        public PhoneNumber(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public string Rel { get; set; }

        public bool Primary { get; set; }
    }
}

namespace Google.GData.Extensions.Apps
{
    public class PropertyElement
    {
        public PropertyElement(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
