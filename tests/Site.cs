/*
 * Copies the built site to a temporary folder, starts it through start.sh and waits until it
 * answers, then hands out browser clients, reads the database XML files and posts WebForms pages.
 * PostBack re-posts a page's hidden fields with the caller's own; LogIn and Click build on it, and
 * Post fails on any non-success status.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace EvneRo.Tests;

// Serves a copy of the built site (src/EvneRo) through start.sh on free loopback ports,
// so that what the tests write into database/ never touches the checkout.
public sealed class Site : IDisposable
{
    public string Root { get; } = Path.Combine(Path.GetTempPath(), "evnero-" + Guid.NewGuid().ToString("N"));
    public Uri Address { get; }
    readonly Process server;

    public Site()
    {
        // Walks up from the test binaries' folder to the first ancestor holding start.sh and
        // treats it as the repository root.
        var repo = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(repo.FullName, "start.sh"))) repo = repo.Parent!;
        var site = Path.Combine(repo.FullName, "src", "EvneRo");
        if (!File.Exists(Path.Combine(site, "bin", "EvneRo.dll"))) throw new InvalidOperationException("build src/EvneRo first");
        foreach (var file in Directory.GetFiles(site, "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(Root, Path.GetRelativePath(site, file));
            if (target.Contains("/obj/")) continue;
            Directory.CreateDirectory(Path.GetDirectoryName(target)!);
            File.Copy(file, target);
        }
        // The first port becomes Address; both are passed to start.sh after the copy's path.
        int port = FreePort(), fcgi = FreePort();
        Address = new Uri($"http://127.0.0.1:{port}/");
        server = Process.Start(new ProcessStartInfo("bash", [Path.Combine(repo.FullName, "start.sh"), Root, $"{port}", $"{fcgi}"])
            { RedirectStandardOutput = true, RedirectStandardError = true })!;
        // Both redirected streams are read and discarded so the child's output pipes keep
        // draining.
        server.OutputDataReceived += (_, _) => { };
        server.ErrorDataReceived += (_, _) => { };
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        var client = Client();
        // Polls the home page every half second; failures are swallowed only before two minutes
        // pass and while the server runs, after which the exception escapes the constructor.
        for (var until = DateTime.Now.AddMinutes(2); ; Thread.Sleep(500))
        {
            try { client.GetAsync("").Result.EnsureSuccessStatusCode(); break; }
            catch (Exception) when (DateTime.Now < until && !server.HasExited) { }
        }
    }

    static int FreePort()
    {
        // Port 0 lets the system pick an unused loopback port, read back and released; it is known
        // free only at that moment.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // A browser: its own session cookie, following redirects unless told not to.
    public HttpClient Client(bool follow = true) =>
        new(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = follow }) { BaseAddress = Address };

    /// <summary>
    /// Loads from disk on each call, so it reflects the server's latest writes.
    /// </summary>
    public XDocument Data(string name) => XDocument.Load(Path.Combine(Root, "database", name));

    public static async Task<HttpResponseMessage> Post(HttpClient client, string url, HttpContent content)
    {
        var response = await client.PostAsync(url, content);
        response.EnsureSuccessStatusCode();
        return response;
    }

    // Posts back the page as a browser does: its hidden fields plus the given ones.
    public static async Task<HttpResponseMessage> PostBack(HttpClient client, string url, Dictionary<string, string> fields)
    {
        var page = await client.GetStringAsync(url);
        // Matches inputs written with type, name, id and value in this order; TryAdd keeps the
        // caller's fields over hidden ones, and the caller's dictionary is filled in place.
        foreach (Match m in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            fields.TryAdd(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value));
        return await Post(client, url, new FormUrlEncodedContent(fields));
    }

    // The home page's subscribe form.
    public async Task<string> Subscribe(string name, string email) =>
        await (await Post(Client(), "Default.aspx", new FormUrlEncodedContent(new Dictionary<string, string>
            { ["m"] = "subscribe", ["name"] = name, ["email"] = email }))).Content.ReadAsStringAsync();

    public static Task<HttpResponseMessage> LogIn(HttpClient client, string user, string password) =>
        PostBack(client, "Login.aspx", new()
            { ["Login1$UserName"] = user, ["Login1$Password"] = password, ["Login1$LoginButton"] = "Log In" });

    /// <summary>
    /// Names the control in __EVENTTARGET, as a WebForms postback does.
    /// </summary>
    public static Task<HttpResponseMessage> Click(HttpClient client, string url, string button) =>
        PostBack(client, url, new() { ["__EVENTTARGET"] = button, ["__EVENTARGUMENT"] = "" });

    [System.Runtime.InteropServices.DllImport("libc")]
    static extern int kill(int pid, int signal);

    public void Dispose()
    {
        kill(server.Id, 15); // SIGTERM: start.sh stops both servers and removes its temp folder
        if (!server.WaitForExit(10000)) server.Kill(entireProcessTree: true);
        Directory.Delete(Root, recursive: true);
    }
}

/// <summary>
/// xUnit creates one Site for every class marked [Collection("site")], runs those classes one at a
/// time and disposes it after all.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }
