/*
 * Drives the running site as an administrator and as an anonymous visitor, checking login, text
 * saving, picture and video uploads, the subscriber report and logout. Admin gives a fresh client
 * logged in with the account from database/admin.xml. Most checks then read the XML files and
 * upload folders of the shared site copy to confirm what the server stored.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace EvneRo.Tests;

[Collection("site")]
public class AdminTests(Site site)
{
    /// <summary>
    /// Logs a new client in with the first admin element's username and password, so its cookie
    /// container then carries an authenticated session.
    /// </summary>
    async Task<HttpClient> Admin()
    {
        var admin = site.Client();
        var user = site.Data("admin.xml").Descendants("admin").First();
        await Site.LogIn(admin, user.Element("username")!.Value, user.Element("password")!.Value);
        return admin;
    }

    /// <summary>
    /// Posts a three-byte body as the multipart field "file", so the calls below differ only in the
    /// file name and extension they send.
    /// </summary>
    static Task<HttpResponseMessage> Upload(HttpClient client, string url, string fileName) =>
        client.PostAsync(url, new MultipartFormDataContent { { new ByteArrayContent([1, 2, 3]), "file", fileName } });

    int Files(string folder) => Directory.GetFiles(Path.Combine(site.Root, folder)).Length;

    /// <summary>
    /// Path of the last request sent, which after followed redirects is the page the client ended
    /// on, e.g. /Login.aspx when access was refused.
    /// </summary>
    static string At(HttpResponseMessage response) => response.RequestMessage!.RequestUri!.AbsolutePath;

    /// <summary>
    /// Returns the src attribute that directly follows id="…" in the markup, or an empty string
    /// when that pattern is absent.
    /// </summary>
    static string Src(string page, string id) => Regex.Match(page, $"id=\"{id}\" src=\"([^\"]*)\"").Groups[1].Value;

    [Fact]
    public async Task LogInOpensTheAdminPageOnlyWithTheAccountOfTheData()
    {
        var browser = site.Client();
        var response = await browser.GetAsync("AdminPage.aspx");
        Assert.Equal("/Login.aspx", At(response));

        response = await Site.LogIn(browser, "admin", "wrong");
        Assert.Equal("/Login.aspx", At(response));
        Assert.Contains("Your login attempt was not successful", await response.Content.ReadAsStringAsync());

        response = await Site.LogIn(browser, "admin", "");
        Assert.DoesNotContain("Your login attempt was not successful", await response.Content.ReadAsStringAsync());

        response = await (await Admin()).GetAsync("AdminPage.aspx");
        Assert.Equal("/AdminPage.aspx", At(response));
        Assert.Contains("btnSave", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SavedTextIsAnsweredStoredAndShownOnTheHomePage()
    {
        // A unique value with markup lets each check find this save alone, and the home page must
        // show it unencoded inside the cvContact div.
        var html = $"<i>Call</i> {Guid.NewGuid():N}";
        var response = await Site.Post(await Admin(), "SaveText.aspx",
            new FormUrlEncodedContent(new Dictionary<string, string> { ["id"] = "cvContact", ["value"] = html }));

        Assert.Equal(html, await response.Content.ReadAsStringAsync());
        Assert.Contains(site.Data("text.xml").Descendants("value"), v => v.Value == html);
        Assert.Contains($"<div id=\"cvContact\">{html}</div>", await site.Client().GetStringAsync(""));

        response = await site.Client().PostAsync("SaveText.aspx",
            new FormUrlEncodedContent(new Dictionary<string, string> { ["id"] = "cvContact", ["value"] = "Visitor" }));
        Assert.Equal("/Login.aspx", At(response));
        Assert.DoesNotContain(site.Data("text.xml").Descendants("value"), v => v.Value == "Visitor");
    }

    [Fact]
    public async Task UploadedPictureShowsInEditModeIsDroppedByCancelAndKeptBySave()
    {
        var admin = await Admin();
        // The stored picture for house3 and the folder's file count are the baselines for the
        // rejected and cancelled uploads.
        var saved = Src(await admin.GetStringAsync("AdminPage.aspx"), "houseImage3");
        var files = Files("uploaded-content");

        Assert.Equal("/Login.aspx", At(await Upload(site.Client(), "ImageUpload.aspx?key=house3", "Front.jpg")));
        Assert.False((await Upload(admin, "ImageUpload.aspx?key=house3", "Plan.pdf")).IsSuccessStatusCode);
        Assert.Equal(files, Files("uploaded-content"));
        Assert.Equal(saved, Src(await admin.GetStringAsync("AdminPage.aspx?mode=edit"), "houseImage3"));

        (await Upload(admin, "ImageUpload.aspx?key=house3", "Front.JPG")).EnsureSuccessStatusCode();
        var uploaded = Src(await admin.GetStringAsync("AdminPage.aspx?mode=edit"), "houseImage3");
        Assert.Matches(@"^uploaded-content/[0-9a-f-]{36}\.jpg$", uploaded);
        Assert.True(File.Exists(Path.Combine(site.Root, uploaded)));

        await Site.Click(admin, "AdminPage.aspx?mode=edit", "btnCancel");
        Assert.Equal(saved, Src(await admin.GetStringAsync("AdminPage.aspx?mode=edit"), "houseImage3"));

        (await Upload(admin, "ImageUpload.aspx?key=house3", "Front.JPG")).EnsureSuccessStatusCode();
        uploaded = Src(await admin.GetStringAsync("AdminPage.aspx?mode=edit"), "houseImage3");
        var page = await (await Site.Click(admin, "AdminPage.aspx?mode=edit", "btnSave")).Content.ReadAsStringAsync();
        Assert.Contains($"<img src=\"{uploaded}\"", page);
        Assert.Equal(uploaded, Src(await site.Client().GetStringAsync(""), "houseImage3"));
    }

    [Fact]
    public async Task UploadedVideoIsPlayedAfterSave()
    {
        var admin = await Admin();
        await admin.GetStringAsync("AdminPage.aspx");
        var files = Files("uploaded-video");
        // An empty non-multipart post and a .txt file are both refused and must leave the folder's
        // file count unchanged.
        Assert.False((await admin.PostAsync("VideoUpload.aspx", new StringContent(""))).IsSuccessStatusCode);
        Assert.False((await Upload(admin, "VideoUpload.aspx", "Notes.txt")).IsSuccessStatusCode);
        Assert.Equal(files, Files("uploaded-video"));

        (await Upload(admin, "VideoUpload.aspx", "Tour.MP4")).EnsureSuccessStatusCode();
        await Site.Click(admin, "AdminPage.aspx?mode=edit", "btnSave");

        // Save must leave exactly one filename in videos.xml, a GUID with lower-case .mp4 though
        // Tour.MP4 was sent; Single throws on none or several.
        var name = site.Data("videos.xml").Descendants("filename").Single().Value;
        Assert.Matches(@"^[0-9a-f-]{36}\.mp4$", name);
        Assert.True(File.Exists(Path.Combine(site.Root, "uploaded-video", name)));
        var visitor = site.Client();
        await visitor.GetStringAsync("");
        Assert.Contains($"uploaded-video/{name}", await visitor.GetStringAsync("Flash.aspx"));
    }

    [Fact]
    public async Task ReportListsEachSubscriberWithAnEmail()
    {
        var email = $"{Guid.NewGuid():N}@example.com";
        // The comma tests the CSV output: "Jo, Smith" must appear as the row "Jo  Smith ,email ,",
        // its comma turned into a space and each field followed by a space and comma.
        await site.Subscribe("Jo, Smith", email);

        var response = await Site.Click(await Admin(), "AdminPage.aspx", "btnReport");
        var lines = (await response.Content.ReadAsStringAsync()).Split('\n');

        Assert.Equal("subscribers.csv", response.Content.Headers.ContentDisposition!.FileName);
        Assert.Equal("Subscriber Name, Email", lines[0]);
        Assert.Contains($"Jo  Smith ,{email} ,", lines);
        Assert.DoesNotContain(" , ,", lines);
    }

    [Fact]
    public async Task LogOutEndsTheSession()
    {
        var admin = await Admin();

        // After logout the same client, cookies kept, is sent back to login on its next request
        // for the admin page.
        var response = await Site.Click(admin, "AdminPage.aspx", "btnLogout");
        Assert.Equal("/Login.aspx", At(response));

        response = await admin.GetAsync("AdminPage.aspx");
        Assert.Equal("/Login.aspx", At(response));
    }
}
