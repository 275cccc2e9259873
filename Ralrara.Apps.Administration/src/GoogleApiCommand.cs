/*
 * Gives the commands that call Google's APIs one way to send JSON requests with the run's bearer
 * token and to turn error answers into GoogleApiException. The explicit interface Execute stores
 * the context before handing over to the subclass's Execute, and the helpers here read that stored
 * context, so they work only inside a run started through the interface. Each Http helper formats
 * its URL and goes through Send, and the generic ones deserialize the answer with Json.NET;
 * AllPage walks paged listings by adding pageToken.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ralrara.Apps.Administration.Commands;

namespace Ralrara.Apps.Administration
{
    /// <summary>
    /// Base of the commands that call Google's APIs with the context's bearer token.
    /// </summary>
    public abstract class GoogleApiCommand : IAdministrationCommand
    {
        /// <summary>
        /// Null until the interface Execute runs; set again on each run of the same instance.
        /// </summary>
        private IAdministrationContext fContext;

        public abstract string GetApiScope();

        public abstract string GetHelpMessage();

        public abstract string GetUsage();

        bool IAdministrationCommand.Execute(string[] args, IAdministrationContext context)
        {
            // Stored first so that Send and ResolveEmail, called from the subclass's Execute, can
            // read the token and the domain.
            fContext = context;
            return Execute(args, context);
        }

        protected abstract bool Execute(string[] args, IAdministrationContext context);

        protected IAdministrationContext GetContext()
        {
            return fContext;
        }

        /// <summary>
        /// An id without "@" takes the context's domain: "taro" gives "taro@example.com".
        /// </summary>
        protected string ResolveEmail(string id)
        {
            return id.Contains("@") ? id : id + "@" + fContext.Domain;
        }

        protected static string FindDomain(string email, string defaultDomain)
        {
            var at = email.IndexOf('@');
            return at < 0 ? defaultDomain : email.Substring(at + 1);
        }

        protected static string FindLocalPart(string email)
        {
            var at = email.IndexOf('@');
            return at < 0 ? email : email.Substring(0, at);
        }

        // The URL is string.Format(format, args), with no escaping.
        protected string HttpGet(string format, params object[] args)
        {
            return Send("GET", null, format, args);
        }

        protected T HttpGet<T>(string format, params object[] args)
        {
            return JsonConvert.DeserializeObject<T>(HttpGet(format, args));
        }

        protected string HttpPost(string body, string format, params object[] args)
        {
            return Send("POST", body, format, args);
        }

        protected T HttpPut<T>(string body, string format, params object[] args)
        {
            return JsonConvert.DeserializeObject<T>(Send("PUT", body, format, args));
        }

        protected T HttpPatch<T>(string body, string format, params object[] args)
        {
            return JsonConvert.DeserializeObject<T>(Send("PATCH", body, format, args));
        }

        protected void HttpDelete(string format, params object[] args)
        {
            Send("DELETE", null, format, args);
        }

        /// <summary>
        /// Yields every page, Prepare() applied, asking for the next one with pageToken= while the
        /// page gives a nextPageToken.
        /// </summary>
        protected IEnumerable<T> AllPage<T>(string format, params object[] args) where T : IPaginated<T>
        {
            // The base URL stays unchanged so each next page adds a single pageToken:
            // ".../users?domain=d" with token "abc" becomes ".../users?domain=d&pageToken=abc",
            // and a URL without "?" gets "?pageToken=abc". Being an iterator, it sends each
            // request only as the caller enumerates.
            var url = string.Format(format, args);
            var pageUrl = url;
            while (true)
            {
                // The already formatted URL is passed as the argument of "{0}" so that braces in
                // it are not formatted a second time.
                var page = JsonConvert.DeserializeObject<T>(Send("GET", null, "{0}", pageUrl)).Prepare();
                yield return page;
                // A null or empty token ends the loop after the page is yielded, so a one-page
                // listing gives one item.
                if (string.IsNullOrEmpty(page.NextPageToken))
                {
                    yield break;
                }
                pageUrl = url + (url.Contains("?") ? "&" : "?") + "pageToken=" + page.NextPageToken;
            }
        }

        private string Send(string method, string body, string format, params object[] args)
        {
            var url = string.Format(format, args);
            fContext.DebugLine("{0} {1}", method, url);
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Headers.Add("Authorization", "Bearer " + fContext.AccessToken);
            // A null body, as GET and DELETE pass, sends no content type and opens no request
            // stream.
            if (body != null)
            {
                request.ContentType = "application/json";
                using (var stream = request.GetRequestStream())
                {
                    var bytes = Encoding.UTF8.GetBytes(body);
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
            catch (WebException e) when (e.Response is HttpWebResponse response)
            {
                // Only errors that carry an HTTP response become GoogleApiException; other
                // WebExceptions, such as a failed connection, pass up unchanged.
                throw new GoogleApiException((int)response.StatusCode, ErrorMessage(ReadBody(response), response));
            }
        }

        private static string ReadBody(WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The message of an {"error":{"code":N,"message":"..."}} body, else the status text.
        /// </summary>
        private static string ErrorMessage(string body, HttpWebResponse response)
        {
            try
            {
                // A body that is not JSON throws JsonException and falls back to the status text,
                // as does JSON without error.message, giving for example "404 Not Found".
                var message = (string)JObject.Parse(body).SelectToken("error.message");
                if (!string.IsNullOrEmpty(message))
                {
                    return message;
                }
            }
            catch (JsonException)
            {
            }
            return string.Format("{0} {1}", (int)response.StatusCode, response.StatusDescription);
        }
    }
}
