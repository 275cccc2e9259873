// Replaces Google.GData.Client of Google's GData .NET client library, which no registry here
// serves: the request factory, Atom entries and feeds, and a service that sends them over HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Google.GData.Client
{
    /// <summary>
    /// Each line of CustomHeaders ("Name: value") is sent as a header on every request.
    /// </summary>
    public class GDataRequestFactory
    {
        /// <summary>
        /// The user agent is ignored in this stub; the library's factory sends it as the User-Agent
        /// header.
        /// </summary>
        public GDataRequestFactory(string userAgent)
        {
        }

        public List<string> CustomHeaders { get; } = new List<string>();
    }

    /// <summary>
    /// An error status, or a failed request; the WebException is the InnerException.
    /// </summary>
    public class GDataRequestException : Exception
    {
        public GDataRequestException(string message, WebException innerException) : base(message, innerException)
        {
            Response = innerException.Response;
        }

        public WebResponse Response { get; }

        public string ResponseString { get; internal set; }
    }

    public class AtomTextConstruct
    {
        public string Text { get; set; }
    }

    public class AtomLink
    {
        public string Rel { get; set; }

        public string AbsoluteUri { get; set; }
    }

    internal static class AtomNames
    {
        public static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        public static readonly XNamespace Apps = "http://schemas.google.com/apps/2006";
        public static readonly XNamespace GData = "http://schemas.google.com/g/2005";
    }

    /// <summary>
    /// An Atom entry; subclasses read and write their own extension elements.
    /// </summary>
    public class AtomEntry
    {
        public AtomTextConstruct Title { get; set; } = new AtomTextConstruct();

        public Uri EditUri { get; set; }

        /// <summary>
        /// Reads only the title and the edit link; the other Atom elements that the library's
        /// AtomEntry keeps, such as id, updated, content and categories, are dropped.
        /// </summary>
        protected internal virtual void ReadXml(XElement element)
        {
            Title.Text = (string)element.Element(AtomNames.Atom + "title");
            foreach (var link in element.Elements(AtomNames.Atom + "link"))
            {
                if ((string)link.Attribute("rel") == "edit")
                {
                    EditUri = new Uri((string)link.Attribute("href"));
                }
            }
        }

        /// <summary>
        /// Writes only the title and the edit link, so Update sends an entry without the id and
        /// other elements the library would serialize.
        /// </summary>
        protected internal virtual XElement ToXml()
        {
            var entry = new XElement(AtomNames.Atom + "entry",
                new XAttribute(XNamespace.Xmlns + "apps", AtomNames.Apps.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "gd", AtomNames.GData.NamespaceName));
            if (Title.Text != null)
            {
                entry.Add(new XElement(AtomNames.Atom + "title", Title.Text));
            }
            if (EditUri != null)
            {
                entry.Add(new XElement(AtomNames.Atom + "link", new XAttribute("rel", "edit"), new XAttribute("href", EditUri.AbsoluteUri)));
            }
            return entry;
        }
    }

    public class AtomEntryCollection : List<AtomEntry>
    {
    }

    public class AtomFeed
    {
        public AtomEntryCollection Entries { get; } = new AtomEntryCollection();

        public List<AtomLink> Links { get; } = new List<AtomLink>();

        internal string NextUri()
        {
            return Links.Find(link => link.Rel == "next")?.AbsoluteUri;
        }
    }

    public class FeedQuery
    {
        public FeedQuery(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }
    }

    /// <summary>
    /// Sends Atom XML over HTTP through WebRequest.Create; an error status throws
    /// GDataRequestException with the response body in ResponseString.
    /// </summary>
    public class Service
    {
        public GDataRequestFactory RequestFactory { get; set; }

        protected virtual AtomEntry CreateEntry()
        {
            return new AtomEntry();
        }

        public AtomFeed Query(FeedQuery query)
        {
            return ReadFeed(query.Uri);
        }

        public AtomEntry Get(string uri)
        {
            return ReadEntry(CreateEntry(), Request("GET", uri, null));
        }

        public TEntry Insert<TEntry>(Uri feedUri, TEntry entry) where TEntry : AtomEntry
        {
            return (TEntry)ReadEntry((AtomEntry)Activator.CreateInstance(entry.GetType()), Request("POST", feedUri.AbsoluteUri, entry.ToXml()));
        }

        public TEntry Update<TEntry>(TEntry entry) where TEntry : AtomEntry
        {
            return (TEntry)ReadEntry((AtomEntry)Activator.CreateInstance(entry.GetType()), Request("PUT", entry.EditUri.AbsoluteUri, entry.ToXml()));
        }

        public void Delete(Uri uri)
        {
            Request("DELETE", uri.AbsoluteUri, null);
        }

        public void Delete(AtomEntry entry)
        {
            Delete(entry.EditUri);
        }

        protected AtomFeed ReadFeed(string uri)
        {
            var root = XElement.Parse(Request("GET", uri, null));
            var feed = new AtomFeed();
            foreach (var link in root.Elements(AtomNames.Atom + "link"))
            {
                feed.Links.Add(new AtomLink { Rel = (string)link.Attribute("rel"), AbsoluteUri = (string)link.Attribute("href") });
            }
            foreach (var element in root.Elements(AtomNames.Atom + "entry"))
            {
                var entry = CreateEntry();
                entry.ReadXml(element);
                feed.Entries.Add(entry);
            }
            return feed;
        }

        private static AtomEntry ReadEntry(AtomEntry entry, string xml)
        {
            entry.ReadXml(XElement.Parse(xml));
            return entry;
        }

        private string Request(string method, string uri, XElement body)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            if (RequestFactory != null)
            {
                foreach (var header in RequestFactory.CustomHeaders)
                {
                    var colon = header.IndexOf(':');
                    request.Headers.Add(header.Substring(0, colon).Trim(), header.Substring(colon + 1).Trim());
                }
            }
            if (body != null)
            {
                request.ContentType = "application/atom+xml";
                var bytes = Encoding.UTF8.GetBytes(body.ToString());
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            try
            {
                using (var response = request.GetResponse())
                {
                    return ReadBody(response);
                }
            }
            catch (WebException e)
            {
                var exception = new GDataRequestException(e.Message, e);
                if (e.Response != null)
                {
                    exception.ResponseString = ReadBody(e.Response);
                }
                throw exception;
            }
        }

        private static string ReadBody(WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
