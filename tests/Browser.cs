/*
 * Drives the started site over HTTP the way one visitor would. Each instance owns an HttpClient
 * whose handler keeps a cookie container, so a session opened by SignIn carries over to every
 * later Get or Post on the same instance. Get and both Post overloads build a request and pass it
 * to Send. Send records the status, the final path and the body of the response that redirects end
 * on. Text then derives plain text from that last body. The static helpers Form, Multipart and Png
 * build request bodies and need no instance.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Net.Http.Headers;
using System.Linq;
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>
    /// A visitor of the started site: keeps its cookies, follows redirects, remembers the last
    /// page's address and text.
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// Owns the cookie container through its handler, so a new Browser starts with no session.
        /// </summary>
        private readonly HttpClient client;
        public string Url { get; private set; }
        public string Html { get; private set; }
        public HttpStatusCode Status { get; private set; }

        public Browser(SiteFixture site)
        {
            // With redirects followed, a post answered by a redirect leaves Status, Url and Html
            // describing the page it lands on, not the redirect itself.
            var handler = new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true };
            client = new HttpClient(handler) { BaseAddress = new Uri(site.BaseUrl), Timeout = TimeSpan.FromMinutes(2) };
        }

        public string Get(string path, bool ajax = false)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, path), ajax);
        }

        public string Post(string path, IEnumerable<KeyValuePair<string, string>> form, bool ajax = false)
        {
            return Send(new HttpRequestMessage(HttpMethod.Post, path) { Content = new FormUrlEncodedContent(form) }, ajax);
        }

        public string Post(string path, HttpContent content, bool ajax = false)
        {
            return Send(new HttpRequestMessage(HttpMethod.Post, path) { Content = content }, ajax);
        }

        /// <summary>
        /// Blocks until the response has been read, then overwrites Status, Url and Html, so they
        /// always describe only the most recent call.
        /// </summary>
        private string Send(HttpRequestMessage request, bool ajax)
        {
            // Marks the request as an AJAX call so that the server can answer it differently from
            // a normal page load.
            if (ajax) request.Headers.Add("X-Requested-With", "XMLHttpRequest");
            using (var response = client.SendAsync(request).Result)
            {
                Status = response.StatusCode;
                // RequestMessage is the last request after redirects, so this is the landing path
                // and query, for example "/Home" after a post that redirects there.
                Url = response.RequestMessage.RequestUri.PathAndQuery;
                Html = response.Content.ReadAsStringAsync().Result;
                return Html;
            }
        }

        public Browser SignIn(string userName, string password)
        {
            // The result is not checked here; a failed sign-in only shows up when a later request
            // is refused or redirected.
            Post("/Account/LogOn", Form("UserName", userName, "Password", password));
            return this;
        }

        public static List<KeyValuePair<string, string>> Form(params string[] pairs)
        {
            var form = new List<KeyValuePair<string, string>>();
            // Reads the array as name, value, name, value, so the count must be even; Form("a",
            // "1", "b", "2") yields a=1 and b=2.
            for (int i = 0; i < pairs.Length; i += 2) form.Add(new KeyValuePair<string, string>(pairs[i], pairs[i + 1]));
            return form;
        }

        /// <summary>A 1x1 PNG with the marker after its end, so a fetched copy can be recognised.</summary>
        public static byte[] Png(string marker)
        {
            return Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC")
                .Concat(Encoding.ASCII.GetBytes(marker)).ToArray();
        }

        /// <summary>A multipart form as a browser posts it: the fields, then the file unless bytes is null.</summary>
        public static MultipartFormDataContent Multipart(string fileField, string fileName, byte[] bytes, params string[] pairs)
        {
            var form = new MultipartFormDataContent();
            // Fields are added first and the file last; each field's name is taken from the even
            // index and its value from the next one.
            for (int i = 0; i < pairs.Length; i += 2) form.Add(Part(new StringContent(pairs[i + 1]), pairs[i], null));
            if (bytes != null)
            {
                var file = new ByteArrayContent(bytes);
                file.Headers.ContentType = new MediaTypeHeaderValue("image/png");
                form.Add(Part(file, fileField, fileName));
            }
            return form;
        }

        private static HttpContent Part(HttpContent part, string name, string fileName)
        {
            // The name and file name are wrapped in quotes, as browsers send them. A null file
            // name leaves the FileName parameter out, which makes the part a plain field.
            part.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
            {
                Name = "\"" + name + "\"",
                FileName = fileName == null ? null : "\"" + fileName + "\""
            };
            return part;
        }

        /// <summary>
        /// The page's text without tags, with runs of white space made one space.
        /// </summary>
        public string Text
        {
            // Tags become spaces before whitespace is collapsed, so "<td>a</td><td>b</td>" gives "
            // a b " rather than "ab". Entities are decoded last, and a null Html gives an empty
            // string.
            get { return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html ?? "", "<[^>]*>", " "), "\\s+", " ")); }
        }
    }
}
