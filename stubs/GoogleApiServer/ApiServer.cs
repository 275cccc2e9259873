// The stand-in for Google's servers: listens on 127.0.0.1, checks the bearer token, routes each
// request to its area, and answers JSON or Atom with Google's error bodies.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace GoogleApiServer
{
    public partial class ApiServer : IDisposable
    {
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        private static readonly XNamespace Apps = "http://schemas.google.com/apps/2006";
        private static readonly XNamespace Gd = "http://schemas.google.com/g/2005";

        private readonly int fPageSize;
        private readonly HttpListener fListener = new HttpListener();
        private Thread fThread;
        private int fNextId = 1;

        /// <summary>
        /// One customer with the domain as its primary, verified domain, and the admin user.
        /// </summary>
        public ApiServer(string domain, string admin, int pageSize)
        {
            fPageSize = pageSize;
            fPrimaryDomain = domain;
            fDomains.Add(new DomainRecord { Name = domain, Verified = true, CreationTime = Now() });
            var user = CreateUser(JsonNode.Parse("{\"name\":{\"givenName\":\"Admin\",\"familyName\":\"Admin\"}}").AsObject());
            user.Data["primaryEmail"] = admin;
            user.IsAdmin = true;
        }

        /// <summary>
        /// {"users": [user JSON, isAdmin and suspended allowed], "drive": {"address": {"quotaBytesTotal": N, "quotaBytesUsed": N}}}
        /// </summary>
        public void LoadSeed(string json)
        {
            var seed = JsonNode.Parse(json).AsObject();
            foreach (var node in seed["users"]?.AsArray() ?? new JsonArray())
            {
                CreateUser(node.AsObject()).IsAdmin = (bool?)node["isAdmin"] ?? false;
            }
            foreach (var drive in seed["drive"]?.AsObject() ?? new JsonObject())
            {
                fDrive[drive.Key.ToLower()] = new[] { (long)drive.Value["quotaBytesTotal"], (long)drive.Value["quotaBytesUsed"] };
            }
        }

        /// <summary>
        /// Starts listening on 127.0.0.1 (a free port when port is 0) and returns the base address.
        /// </summary>
        public string Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var address = string.Format("http://127.0.0.1:{0}", port);
            fListener.Prefixes.Add(address + "/");
            fListener.Start();
            fThread = new Thread(Serve) { IsBackground = true };
            fThread.Start();
            return address;
        }

        public void Dispose()
        {
            if (fListener.IsListening)
            {
                fListener.Stop();
            }
            fListener.Close();
        }

        private void Serve()
        {
            while (fListener.IsListening)
            {
                HttpListenerContext http;
                try
                {
                    http = fListener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Reply reply;
                try
                {
                    reply = Handle(new Request(http.Request));
                }
                catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is System.Xml.XmlException || e is FormatException)
                {
                    reply = JsonError(400, "Invalid request: " + e.Message);
                }
                catch (Exception e)
                {
                    reply = JsonError(500, e.Message);
                }
                var bytes = Encoding.UTF8.GetBytes(reply.Body ?? string.Empty);
                http.Response.StatusCode = reply.Status;
                http.Response.ContentType = reply.ContentType;
                http.Response.ContentLength64 = bytes.Length;
                http.Response.OutputStream.Write(bytes, 0, bytes.Length);
                http.Response.Close();
            }
        }

        private Reply Handle(Request request)
        {
            var auth = request.Authorization ?? string.Empty;
            // Any non-empty bearer token is accepted here, since the token is never checked,
            // whereas Google validates the OAuth token and answers 401 for one that is invalid or
            // expired.
            if (!auth.StartsWith("Bearer ") || auth.Substring("Bearer ".Length).Trim().Length == 0)
            {
                return JsonError(401, "Login Required");
            }
            var path = request.Path;
            if (StartsWith(path, "admin", "directory", "v1"))
            {
                return Directory(request, path.Skip(3).ToArray());
            }
            if (StartsWith(path, "groups", "v1", "groups") && path.Length == 4)
            {
                return GroupSettings(request, path[3]);
            }
            if (StartsWith(path, "calendar", "v3", "calendars") && path.Length >= 5 && path[4] == "acl")
            {
                return CalendarAcl(request, path[3], path.Length > 5 ? path[5] : null);
            }
            if (StartsWith(path, "a", "feeds", "emailsettings", "2.0") && path.Length >= 7)
            {
                return EmailSettings(request, path[4], path[5], path[6], path.Length > 7 ? path[7] : null);
            }
            if (StartsWith(path, "a", "feeds", "calendar", "resource", "2.0") && path.Length >= 6)
            {
                return Resources(request, path[5], path.Length > 6 && path[6].Length > 0 ? path[6] : null);
            }
            if (StartsWith(path, "m8", "feeds", "contacts") && path.Length >= 5 && path[4] == "full")
            {
                return Contacts(request, path.Length > 5 ? path[5] : null);
            }
            if (StartsWith(path, "feeds", "metadata") && path.Length == 3)
            {
                return Metadata(path[2]);
            }
            return JsonError(404, "Not Found");
        }

        private static bool StartsWith(string[] path, params string[] prefix)
        {
            return path.Length >= prefix.Length && path.Take(prefix.Length).SequenceEqual(prefix);
        }

        private string NewId()
        {
            return (fNextId++).ToString("D9");
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// One page of a JSON list: pageToken is the offset; the key is left out of an empty page.
        /// </summary>
        private Reply Page(Request request, string key, IEnumerable<JsonNode> items)
        {
            var all = items.ToList();
            int.TryParse(request.Query["pageToken"], out var start);
            var page = new JsonObject();
            if (all.Count > start)
            {
                page[key] = new JsonArray(all.Skip(start).Take(fPageSize).ToArray());
            }
            if (start + fPageSize < all.Count)
            {
                page["nextPageToken"] = (start + fPageSize).ToString();
            }
            return Json(page);
        }

        /// <summary>
        /// One page of an Atom feed: start-index counts from 1, and a link rel="next" leads on.
        /// Unpaged, every entry comes in one feed with no next link.
        /// </summary>
        private Reply Feed(Request request, IEnumerable<XElement> entries, bool paged = true)
        {
            var all = entries.ToList();
            var pageSize = paged ? fPageSize : all.Count;
            int.TryParse(request.Query["start-index"], out var start);
            start = Math.Max(start, 1);
            var feed = new XElement(Atom + "feed", new XAttribute(XNamespace.Xmlns + "apps", Apps), new XAttribute(XNamespace.Xmlns + "gd", Gd));
            if (start - 1 + pageSize < all.Count)
            {
                feed.Add(new XElement(Atom + "link", new XAttribute("rel", "next"),
                    new XAttribute("href", string.Format("{0}{1}?start-index={2}", request.Base, request.RawPath, start + pageSize))));
            }
            feed.Add(all.Skip(start - 1).Take(pageSize));
            return AtomReply(feed);
        }

        private static XElement PropertyEntry(IEnumerable<KeyValuePair<string, string>> properties)
        {
            return new XElement(Atom + "entry", new XAttribute(XNamespace.Xmlns + "apps", Apps),
                properties.Select(property => new XElement(Apps + "property", new XAttribute("name", property.Key), new XAttribute("value", property.Value ?? string.Empty))));
        }

        private static Dictionary<string, string> Properties(Request request)
        {
            return XElement.Parse(request.Body).Elements(Apps + "property")
                .ToDictionary(property => (string)property.Attribute("name"), property => (string)property.Attribute("value"));
        }

        private static Reply Json(JsonNode node, int status = 200)
        {
            return new Reply(status, "application/json; charset=UTF-8", node.ToJsonString());
        }

        private static Reply JsonError(int status, string message)
        {
            return Json(new JsonObject { ["error"] = new JsonObject { ["code"] = status, ["message"] = message } }, status);
        }

        private static Reply AtomReply(XElement element)
        {
            return new Reply(200, "application/atom+xml; charset=UTF-8", element.ToString());
        }

        /// <summary>
        /// The error of the GData feeds: 1300 EntityExists, 1301 EntityDoesNotExist.
        /// </summary>
        private static Reply AppsError(int errorCode, string invalidInput)
        {
            var reason = errorCode == 1300 ? "EntityExists" : "EntityDoesNotExist";
            var body = new XElement("AppsForYourDomainErrors", new XElement("error",
                new XAttribute("errorCode", errorCode), new XAttribute("invalidInput", invalidInput ?? string.Empty), new XAttribute("reason", reason)));
            return new Reply(400, "application/xml; charset=UTF-8", body.ToString());
        }

        private static Reply NoContent()
        {
            return new Reply(204, "text/plain", string.Empty);
        }

        private class Reply
        {
            public Reply(int status, string contentType, string body)
            {
                Status = status;
                ContentType = contentType;
                Body = body;
            }

            public int Status { get; }

            public string ContentType { get; }

            public string Body { get; }
        }

        private class Request
        {
            public Request(HttpListenerRequest request)
            {
                Method = request.HttpMethod;
                Authorization = request.Headers["Authorization"];
                Base = string.Format("http://{0}", request.Url.Authority);
                var raw = request.RawUrl;
                var question = raw.IndexOf('?');
                RawPath = question < 0 ? raw : raw.Substring(0, question);
                Query = HttpUtility.ParseQueryString(question < 0 ? string.Empty : raw.Substring(question + 1));
                Path = RawPath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                if (RawPath.EndsWith("/"))
                {
                    Path = Path.Append(string.Empty).ToArray();
                }
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    Body = reader.ReadToEnd();
                }
            }

            public string Method { get; }

            public string Authorization { get; }

            public string Base { get; }

            public string RawPath { get; }

            public string[] Path { get; }

            public NameValueCollection Query { get; }

            public string Body { get; }

            public JsonObject Json()
            {
                return JsonNode.Parse(Body).AsObject();
            }
        }
    }
}
