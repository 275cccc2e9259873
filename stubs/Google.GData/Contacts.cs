// Replaces Google.GData.Contacts of Google's GData .NET client library, which no registry here
// serves: the contacts service and its GData 3.0 contact entries.
using System.Xml.Linq;
using Google.GData.Client;
using Google.GData.Extensions;

namespace Google.GData.Contacts
{
    public class ContactsService : Service
    {
        /// <summary>
        /// The application name is ignored in this stub; the library's service uses it in its user
        /// agent.
        /// </summary>
        public ContactsService(string applicationName)
        {
        }

        protected override AtomEntry CreateEntry()
        {
            return new ContactEntry();
        }
    }

    public class ContactsQuery : FeedQuery
    {
        public ContactsQuery(string uri) : base(uri)
        {
        }
    }

    /// <summary>
    /// gd:name with gd:fullName, gd:email, gd:phoneNumber and gd:organization.
    /// </summary>
    public class ContactEntry : AtomEntry
    {
        private static readonly XNamespace Gd = AtomNames.GData;

        public Name Name { get; set; }

        public ExtensionCollection<EMail> Emails { get; } = new ExtensionCollection<EMail>();

        public ExtensionCollection<Organization> Organizations { get; } = new ExtensionCollection<Organization>();

        public ExtensionCollection<PhoneNumber> Phonenumbers { get; } = new ExtensionCollection<PhoneNumber>();

        /// <summary>
        /// Reads only the full name, emails, phone numbers and organizations; the library's
        /// ContactEntry also maps postal addresses, IMs and other gd elements, which are dropped
        /// here and so lost on Update.
        /// </summary>
        protected internal override void ReadXml(XElement element)
        {
            base.ReadXml(element);
            var name = element.Element(Gd + "name");
            if (name != null)
            {
                Name = new Name { FullName = (string)name.Element(Gd + "fullName") };
            }
            foreach (var email in element.Elements(Gd + "email"))
            {
                Emails.Add(new EMail((string)email.Attribute("address"), (string)email.Attribute("rel")) { Primary = IsPrimary(email) });
            }
            foreach (var phone in element.Elements(Gd + "phoneNumber"))
            {
                Phonenumbers.Add(new PhoneNumber(phone.Value) { Rel = (string)phone.Attribute("rel"), Primary = IsPrimary(phone) });
            }
            foreach (var org in element.Elements(Gd + "organization"))
            {
                Organizations.Add(new Organization
                {
                    Name = (string)org.Element(Gd + "orgName"),
                    Title = (string)org.Element(Gd + "orgTitle"),
                    Rel = (string)org.Attribute("rel"),
                    Primary = IsPrimary(org)
                });
            }
        }

        protected internal override XElement ToXml()
        {
            var entry = base.ToXml();
            if (Name != null)
            {
                entry.Add(new XElement(Gd + "name", new XElement(Gd + "fullName", Name.FullName)));
            }
            foreach (var email in Emails)
            {
                entry.Add(new XElement(Gd + "email", new XAttribute("address", email.Address), Rel(email.Rel), Primary(email.Primary)));
            }
            foreach (var phone in Phonenumbers)
            {
                entry.Add(new XElement(Gd + "phoneNumber", Rel(phone.Rel), Primary(phone.Primary), phone.Value));
            }
            foreach (var org in Organizations)
            {
                entry.Add(new XElement(Gd + "organization", Rel(org.Rel), Primary(org.Primary),
                    new XElement(Gd + "orgName", org.Name), new XElement(Gd + "orgTitle", org.Title)));
            }
            return entry;
        }

        private static bool IsPrimary(XElement element)
        {
            return (string)element.Attribute("primary") == "true";
        }

        private static XAttribute Rel(string rel)
        {
            return rel == null ? null : new XAttribute("rel", rel);
        }

        private static XAttribute Primary(bool primary)
        {
            return primary ? new XAttribute("primary", "true") : null;
        }
    }
}
