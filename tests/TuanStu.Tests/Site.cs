/*
 * Test fixture that starts the site with run.sh on a free port over a fresh SQLite file. It waits
 * for the site to answer, signs the boss in, and adds a second user with its own shop. Tests reach
 * the database directly through Sql, which runs the sqlite3 tool. They reach pages through
 * Browser, which keeps cookies and sends the ASP.NET hidden fields back with every post. Dispose
 * stops the server process.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace TuanStu.Tests;

// Starts run.sh on a new database and signs the boss in; every test uses this one site.
public sealed class Site : IDisposable
{
    static readonly string Root = FindRoot(AppContext.BaseDirectory);
    readonly Process server;
    public readonly Uri Base;
    public readonly Browser Boss;

    public Site()
    {
        Directory.CreateDirectory(Root + "/src/_Temp/App_Data");
        // Deleting the file means a run never starts with the previous run's data.
        File.Delete(Root + "/src/_Temp/App_Data/TuanStu.db");
        // Port 0 lets the OS pick a free port. The listener is stopped again so the server can
        // bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Base = new Uri($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/");
        listener.Stop();
        server = Process.Start(new ProcessStartInfo("bash", "run.sh") { WorkingDirectory = Root, Environment = { ["PORT"] = "" + Base.Port } });
        Boss = new Browser(Base);
        // Retries every 500 ms while the server starts. After three minutes the catch filter is
        // false, so the next exception from Get propagates.
        for (var end = DateTime.Now.AddMinutes(3); ; Thread.Sleep(500))
            try { Boss.Get("Login.aspx"); break; } catch when (DateTime.Now < end) { }
        Boss.SignIn("boss123");
        // User 2 owns shop 2, which gives the tests another shop's items and orders to be refused.
        Sql("INSERT INTO Users VALUES (2, 'other', 'x'); INSERT INTO Shop VALUES (2, 2, 1, '别家', '');");
    }

    /// <summary>
    /// Walks up from the test binary's folder to the first folder that holds run.sh.
    /// </summary>
    static string FindRoot(string dir) => File.Exists(dir + "/run.sh") ? dir : FindRoot(Path.GetDirectoryName(dir));

    /// <summary>
    /// Output is trimmed; rows are on separate lines with columns joined by "|". A statement with
    /// no output gives an empty string.
    /// </summary>
    public static string Sql(string sql) => Process.Start(new ProcessStartInfo("sqlite3", [Root + "/src/_Temp/App_Data/TuanStu.db", sql])
        { RedirectStandardOutput = true }).StandardOutput.ReadToEnd().Trim();

    public void Dispose()
    {
        // kill sends the default TERM signal to the bash process that runs run.sh; the fixture
        // then waits for that process to end.
        Process.Start("kill", "" + server.Id).WaitForExit();
        server.WaitForExit();
    }
}

// A browser's session: gets a page and posts its form back with the hidden fields and a button.
public class Browser(Uri site)
{
    readonly HttpClient client = new(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = site };
    public string Html;
    public Uri Url;

    /// <summary>
    /// Read records the final URL after redirects, so Url shows where the site sent the browser.
    /// </summary>
    public string Get(string url) => Read(client.GetAsync(url).Result);

    public string Post(params string[] fields) => Upload(null, fields);

    public string Upload(string file, params string[] fields)
    {
        var form = new MultipartFormDataContent();
        // Copies each hidden field whose name starts with "__" from the last page, such as the
        // view state, so ASP.NET treats the request as a postback of that page.
        foreach (Match hidden in Regex.Matches(Html, "type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
            form.Add(new StringContent(hidden.Groups[2].Value), hidden.Groups[1].Value);
        // fields alternate name and value, so an odd count throws on the last index.
        for (int i = 0; i < fields.Length; i += 2)
            form.Add(new StringContent(fields[i + 1]), fields[i]);
        if (file != null)
            form.Add(new ByteArrayContent("GIF89a"u8.ToArray()), "ImgUpload", file);
        // Posts to the current page, the way a form postback does.
        return Read(client.PostAsync(Url, form).Result);
    }

    public string SignIn(string password) =>
        Post("Login1$UserName", "boss", "Login1$Password", password, "Login1$LoginButton", "Log In");

    string Read(HttpResponseMessage response)
    {
        // A non-success status throws, so a server error fails the test.
        response.EnsureSuccessStatusCode();
        Url = response.RequestMessage.RequestUri;
        // HTML entities are decoded so assertions can match plain text and Chinese characters.
        return Html = WebUtility.HtmlDecode(response.Content.ReadAsStringAsync().Result);
    }
}

/// <summary>
/// Gives every test class marked [Collection("site")] the same single Site instance.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site>;
