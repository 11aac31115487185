/*
 * Checks what an anonymous visitor sees and can do: the home page against the XML data, the
 * subscribe form, the video page and redirects away from data folders. Expected values come from
 * the shared copy's database files, and one test rewrites videos.xml there.
 */
using System.Net;
using System.Xml.Linq;
using Xunit;

namespace EvneRo.Tests;

[Collection("site")]
public class VisitorTests(Site site)
{
    /// <summary>
    /// Value of the first text element whose controlid equals id; First throws when none matches.
    /// </summary>
    static string Value(XDocument texts, string id) =>
        texts.Descendants("text").First(t => (string?)t.Element("controlid") == id).Element("value")!.Value;

    [Fact]
    public async Task HomePageShowsTheTextsPicturesAndVideosOfTheData()
    {
        var page = await site.Client().GetStringAsync("");
        var texts = site.Data("text.xml");
        var images = site.Data("images.xml").Descendants("image").ToDictionary(i => (string)i.Element("imagefor")!, i => (string)i.Element("imagename")!);

        // Header and price texts are expected HTML-encoded, while the address is expected as
        // stored, markup included.
        Assert.Contains($"<h2 id=\"cvHeader\">{WebUtility.HtmlEncode(Value(texts, "cvHeader"))}</h2>", page);
        Assert.Contains($"<p id=\"cvHouse4PriceSub\">{WebUtility.HtmlEncode(Value(texts, "cvHouse4PriceSub"))}</p>", page);
        Assert.Contains($"<div id=\"cvAddress\">{Value(texts, "cvAddress")}</div>", page);
        Assert.Contains($"id=\"houseImage4\" src=\"uploaded-content/{images["house4"]}\"", page);
        Assert.Contains($"<a href=\"Login.aspx\"><img id=\"loginlogoImage\" src=\"uploaded-content/{images["loginlogo"]}\"", page);
        Assert.Contains($"https://www.youtube.com/embed/{Value(texts, "cvYouTubeVideoID")}", page);
        Assert.Contains("/Flash.aspx\"", page);
    }

    [Fact]
    public async Task SubscribeAddsANewEmailOnceAndNothingWithoutAName()
    {
        // The apostrophe puts a quote character into the stored name and email; a second subscribe
        // with another name must not add the email again.
        var email = $"o'brien.{Guid.NewGuid():N}@example.com";
        int Count(string address) => site.Data("subscribers.xml").Descendants("email").Count(e => e.Value == address);

        Assert.Contains("<div id=\"divMsg\">Thank you for registering with us.</div>", await site.Subscribe("Pat O'Brien", email));
        await site.Subscribe("Pat", email);
        Assert.Equal(1, Count(email));

        Assert.DoesNotContain("Thank you", await site.Subscribe("", "nameless@example.com"));
        Assert.Equal(0, Count("nameless@example.com"));
    }

    [Fact]
    public async Task FlashPlaysTheVideoOfTheDataInTheSameSession()
    {
        var videos = site.Data("videos.xml");
        // Rewrites the shared videos.xml in the site copy, which later reads by any test in the
        // collection will see.
        videos.Descendants("filename").Single().Value = "tour.mp4";
        videos.Save(Path.Combine(site.Root, "database", "videos.xml"));
        var browser = site.Client();

        await browser.GetStringAsync("");

        Assert.Contains("<video src=\"uploaded-video/tour.mp4\"", await browser.GetStringAsync("Flash.aspx"));
    }

    [Theory]
    [InlineData("database/")]
    [InlineData("uploaded-video/")]
    public async Task DataAndVideoFoldersRedirectToTheSiteRoot(string folder)
    {
        var response = await site.Client(follow: false).GetAsync(folder);

        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        // Location may be relative, so it is resolved against Address before comparing with the
        // site root.
        Assert.Equal(site.Address, new Uri(site.Address, response.Headers.Location!));
    }
}
