using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>
    /// A visitor of the started site: keeps its cookies, follows redirects, remembers the last
    /// page's address and text.
    /// </summary>
    public class Browser
    {
        private readonly HttpClient client;
        public string Url { get; private set; }
        public string Html { get; private set; }
        public HttpStatusCode Status { get; private set; }

        public Browser(SiteFixture site)
        {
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

        private string Send(HttpRequestMessage request, bool ajax)
        {
            if (ajax) request.Headers.Add("X-Requested-With", "XMLHttpRequest");
            using (var response = client.SendAsync(request).Result)
            {
                Status = response.StatusCode;
                Url = response.RequestMessage.RequestUri.PathAndQuery;
                Html = response.Content.ReadAsStringAsync().Result;
                return Html;
            }
        }

        public Browser SignIn(string userName, string password)
        {
            Post("/Account/LogOn", Form("UserName", userName, "Password", password));
            return this;
        }

        public static List<KeyValuePair<string, string>> Form(params string[] pairs)
        {
            var form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < pairs.Length; i += 2) form.Add(new KeyValuePair<string, string>(pairs[i], pairs[i + 1]));
            return form;
        }

        /// <summary>
        /// The page's text without tags, with runs of white space made one space.
        /// </summary>
        public string Text
        {
            get { return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html ?? "", "<[^>]*>", " "), "\\s+", " ")); }
        }
    }
}
