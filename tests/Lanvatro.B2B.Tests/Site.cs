/*
 * Drives a running site over HTTP for tests. Every request goes to a fixed loopback address
 * through one HttpClient whose handler stores cookies in a shared container and never follows
 * redirects, so a logon made with TryLogon or LoggedIn carries over to later Page, Call and
 * PostBack requests on the same instance. Page and Call fail the test unless the status is 200,
 * putting the body in the message. Root is found once by walking up from the test's base folder,
 * and Mails reads files beneath it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using Xunit;

namespace Lanvatro.B2B.Tests
{
    /// <summary>
    /// A visitor of the started site (scripts/start.sh): one session, cookies kept, no redirects
    /// followed, the JSON web services called as the site's script calls them.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public const string Url = "http://127.0.0.1:8080";

        /// <summary>
        /// Static initialisers run in text order, so Root is set before WebRoot combines it.
        /// </summary>
        public static readonly string Root = FindRoot();
        public static readonly string WebRoot = Path.Combine(Root, "Lanvatro.B2B.UI", "src");

        public readonly CookieContainer Cookies = new CookieContainer();
        private readonly HttpClient client;
        private readonly string host;

        public Site(string host = null)
        {
            // With null the Host header follows Url; otherwise every request sends this value as
            // Host instead.
            this.host = host;
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false });
        }

        public HttpResponseMessage Get(string path)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, Url + path);
            if (host != null)
                request.Headers.Host = host;
            // Blocks on the task; a non-200 status comes back as a response rather than an
            // exception.
            return client.SendAsync(request).Result;
        }

        public HttpResponseMessage Post(string path, HttpContent content)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, Url + path) { Content = content };
            if (host != null)
                request.Headers.Host = host;
            return client.SendAsync(request).Result;
        }

        /// <summary>
        /// A page that must answer 200; its HTML.
        /// </summary>
        public string Page(string path)
        {
            HttpResponseMessage response = Get(path);
            string body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.StatusCode == HttpStatusCode.OK, path + " answered " + response.StatusCode + ": " + body);
            return body;
        }

        /// <summary>
        /// A [ScriptService] web method called with JSON; its result ("d") as T.
        /// </summary>
        public T Call<T>(string service, object arguments)
        {
            var serializer = new JavaScriptSerializer();
            var content = new StringContent(serializer.Serialize(arguments), Encoding.UTF8, "application/json");
            HttpResponseMessage response = Post(service, content);
            string body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.StatusCode == HttpStatusCode.OK, service + " answered " + response.StatusCode + ": " + body);
            // The body is a JSON object whose "d" member holds the result: it is read as a
            // dictionary, then ConvertToType maps that value to T, and a body without "d" throws.
            return serializer.ConvertToType<T>(serializer.Deserialize<Dictionary<string, object>>(body)["d"]);
        }

        public UI.LoginStatus TryLogon(string login, string password, int languageId = 2, bool rememberMe = false)
        {
            // The anonymous object's property names become the JSON argument names the web method
            // receives.
            return Call<UI.LoginStatus>("/login.asmx/TryLogon", new { login, password, languageId, rememberMe });
        }

        public static Site LoggedIn(string login = "buyer@acme.test", string password = "secret")
        {
            var site = new Site();
            // A Failed status fails the test; cookies set by the logon stay in the returned site's
            // container.
            Assert.False(site.TryLogon(login, password).Failed);
            return site;
        }

        /// <summary>
        /// Posts the page's form back as the browser does, with the page's own hidden fields
        /// (among them the compressed view state) and the given fields.
        /// </summary>
        public HttpResponseMessage PostBack(string path, string html, IDictionary<string, string> fields, string fileField = null, string fileName = null, byte[] file = null)
        {
            var form = new MultipartFormDataContent();
            // Only hidden inputs written with exactly this attribute order and quoting match;
            // values are HTML-decoded, so &amp; is sent as &.
            foreach (Match hidden in Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form.Add(new StringContent(WebUtility.HtmlDecode(hidden.Groups[2].Value)), hidden.Groups[1].Value);
            // Given fields are added after the hidden ones, and a key that repeats a hidden name
            // is sent twice.
            foreach (var field in fields)
                form.Add(new StringContent(field.Value), field.Key);
            // file must be non-null whenever fileField is given, since ByteArrayContent rejects
            // null.
            if (fileField != null)
                form.Add(new ByteArrayContent(file), fileField, fileName);
            return Post(path, form);
        }

        /// <summary>
        /// The mails the SMTP server of the start received whose subject has the text.
        /// </summary>
        public static List<string> Mails(string subject)
        {
            // The subject must be the whole rest of its header line, ending in CRLF or LF, so a
            // longer subject that only starts with it is not matched.
            return Directory.GetFiles(Path.Combine(Root, ".run", "mail", "new"))
                .Select(File.ReadAllText)
                .Where(m => m.Contains("Subject: " + subject + "\r\n") || m.Contains("Subject: " + subject + "\n"))
                .ToList();
        }

        public void Dispose()
        {
            client.Dispose();
        }

        private static string FindRoot()
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // If no folder up to the drive root holds the solution, Parent becomes null and the
            // loop throws.
            while (!File.Exists(Path.Combine(folder.FullName, "Lanvatro.B2B.sln")))
                folder = folder.Parent;
            return folder.FullName;
        }
    }
}
