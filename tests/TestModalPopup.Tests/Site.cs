/*
 * Starts the site once per test collection and drives it with Browser objects that post the page
 * back as a browser form does. Site picks a free loopback port, runs start.sh with it and polls
 * the page until it answers; Dispose kills the script. Each Click builds its form from the last
 * HTML received, posts it and keeps the response, which Names, PopupShown and Input then read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace TestModalPopup.Tests
{
    /// <summary>
    /// The site as ./start.sh serves it on a free local port, stopped when the tests end.
    /// </summary>
    public sealed class Site : IDisposable
    {
        public string Url { get; }
        private readonly Process start;

        public Site()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "start.sh"))) root = Path.GetDirectoryName(root);
            // Port 0 lets the system pick an unused port; the listener stops at once so the site
            // can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port + "/page1.aspx";
            var info = new ProcessStartInfo(Path.Combine(root, "start.sh"));
            info.Environment["PORT"] = port.ToString();
            start = Process.Start(info);
            using var http = new HttpClient();
            // Polls every half second for up to three minutes or until the script exits;
            // connection failures surface through Result as AggregateException and mean the server
            // is not up yet.
            for (var until = DateTime.Now.AddMinutes(3); DateTime.Now < until && !start.HasExited; Thread.Sleep(500))
            {
                try { if (http.GetAsync(Url).Result.IsSuccessStatusCode) return; }
                catch (AggregateException) { }
            }
            Dispose();
            throw new InvalidOperationException("./start.sh did not serve " + Url);
        }

        public void Dispose()
        {
            Process.Start("kill", start.Id.ToString()).WaitForExit();
            start.WaitForExit(30000);
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }

    /// <summary>
    /// One user's session: full postbacks of the form's hidden fields and inputs plus the clicked
    /// button's name, as a browser does.
    /// </summary>
    public sealed class Browser
    {
        /// <summary>
        /// The cookie container keeps the session cookie, so one Browser's clicks share a server
        /// session.
        /// </summary>
        private readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        private readonly string url;
        private string Html { get; set; }

        public Browser(Site site)
        {
            url = site.Url;
            Html = http.GetStringAsync(url).Result;
        }

        private Dictionary<string, string> Inputs()
        {
            var inputs = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input ([^>]*)>"))
            {
                // Only hidden and text inputs are posted, so view state goes back each time,
                // submit buttons don't, and a missing value attribute posts an empty string.
                var a = Regex.Matches(m.Groups[1].Value, "(\\w+)=\"([^\"]*)\"")
                    .ToDictionary(x => x.Groups[1].Value, x => WebUtility.HtmlDecode(x.Groups[2].Value));
                if (a.GetValueOrDefault("type") is "hidden" or "text")
                    inputs[a["name"]] = a.GetValueOrDefault("value", "");
            }
            return inputs;
        }

        private static string Named(IEnumerable<string> names, string id)
        {
            // Names carry their naming containers joined by $, so the id is matched as a suffix;
            // Single throws unless exactly one name ends with it.
            return names.Single(n => n.EndsWith("$" + id));
        }

        public Browser Click(string button, params (string id, string text)[] typed)
        {
            var form = Inputs();
            foreach (var (id, text) in typed) form[Named(form.Keys, id)] = text;
            // Only the clicked button is added, with its id as value, which tells the server which
            // button raised the postback.
            form[Named(Regex.Matches(Html, "name=\"([^\"]*)\"").Select(m => m.Groups[1].Value), button)] = button;
            var response = http.PostAsync(url, new FormUrlEncodedContent(form)).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Html = response.Content.ReadAsStringAsync().Result;
            return this;
        }

        /// <summary>The value of an input of the popup, or null when there is none.</summary>
        public string Input(string id)
        {
            return Inputs().Where(i => i.Key.EndsWith("$" + id)).Select(i => i.Value).SingleOrDefault();
        }

        public string[] Names
        {
            get
            {
                // The grid runs from its client id to the first closing table tag; a row counts
                // when its first three cells are plain text, and the second and third cells join
                // with a space.
                string grid = Regex.Match(Html, "id=\"ctl00_ContentPlaceHolder1_grid\".*?</table>", RegexOptions.Singleline).Value;
                return Regex.Matches(grid, "<td>[^<]*</td><td>([^<]*)</td><td>([^<]*)</td>")
                    .Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToArray();
            }
        }

        public bool PopupShown
        {
            // Relies on the extender writing display:block into the panel's inline style while
            // shown, with the id attribute rendered before style.
            get { return Regex.IsMatch(Html, "id=\"ctl00_panel1\" style=\"[^\"]*display:block"); }
        }
    }
}
