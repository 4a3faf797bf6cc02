/*
 * Runs the rotator module through real page requests on a site built for each test. The first test
 * reads the settings page's defaults, submits changed values, cancels a later change, and stores a
 * delay that is not a number. The second test builds listings through the controller helpers,
 * stores rotator settings directly, and reads the rendered view. Settings are read and written at
 * scope 0 through SettingService, the same store the pages use. xunit makes a new instance, and so
 * a new site, for each test, so neither test depends on the other.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using AlteLor.Modules.CyroRen.Services.Controllers;
using AlteLor.Modules.DorraTia.Components.Services;
using Xunit;

namespace AlteLor.Modules.Tests
{
    /// <summary>DorraTia's rotator (View.ascx) and its settings (Edit.ascx), served by the host's Default.aspx.</summary>
    public class DorraTiaTests : WebSite
    {
        /// <summary>
        /// Both queries name tab 2 and module 5, and the module id 5 matches the ctr5 prefix of the
        /// control names and ids the assertions use.
        /// </summary>
        private const string View = "module=DorraTia&tabid=2&mid=5", Edit = View + "&ctl=Edit";

        [Fact]
        public void SettingsPageShowsDefaultsSubmitSavesTheFiveSettingsAndCancelSavesNothing()
        {
            var view = Page(View);
            // Before any setting is stored, the view shows the not-set-up text and a Settings
            // link. The link's query is reordered to tabid, mid, module, ctl, and its ampersands
            // are HTML-encoded.
            Assert.Contains("This module is not set up yet.", view);
            Assert.Contains("<a href=\"/Default.aspx?tabid=2&amp;mid=5&amp;module=DorraTia&amp;ctl=Edit\">Settings</a>", view);

            var edit = Page(Edit);
            Assert.Contains("<title>\n\tRotator Settings\n</title>", edit);
            // Each option is joined as "text:value", so a whole drop-down list compares in one
            // assertion.
            Assert.Equal(new[] { "Selected:S", "Random:R" }, Options(edit, "ddlRotatorItems").Select(o => o[0] + ":" + o[1]));
            Assert.Equal(new[] { "<None Specified>:-1", "Home:1", "Map:3" }, Options(edit, "ddlTabsForJobListingView").Select(o => o[0] + ":" + o[1]));
            // Whitespace is collapsed to single spaces so the regex can match across line breaks;
            // it also checks the page order: delay, then number of items, then link text.
            Assert.Matches("value=\"5000\" name=\"ctr5\\$txtDelay\".*value=\"2\" name=\"ctr5\\$txtNumberOfItems\".*value=\"Read more\" name=\"ctr5\\$txtLinkText\"", Regex.Replace(edit, "\\s+", " "));
            Assert.Contains("<label for=\"ctr5_txtDelay\" title=\"How long each job listing is shown, in milliseconds, before the next one.\">Delay (ms)</label>", edit);

            // The delay is posted empty, yet 5000 is stored, so an empty delay keeps its default.
            // The selection method is not posted, so PostBack sends its selected option "S".
            var submit = PostBack(Edit, edit, "ctr5$btnSubmit", "ctr5$ddlTabsForJobListingView", "3", "ctr5$txtDelay", "", "ctr5$txtNumberOfItems", "3", "ctr5$txtLinkText", "Apply");
            // A successful submit redirects back to the view query, which has no ctl.
            Assert.Equal(302, submit.Status);
            Assert.Equal("/Default.aspx?tabid=2&mid=5&module=DorraTia", submit.Headers["Location"]);
            var saved = new[] { "RotatorSelectionMethod", "RotatorJobListingViewTab", "RotatorDelay", "NumberOfRotatorItems", "RotatorLinkText" };
            Assert.Equal(new[] { "S", "3", "5000", "3", "Apply" }, saved.Select(s => SettingService.GetValue(s, 0)));

            edit = Page(Edit);
            Assert.Contains("<option selected=\"selected\" value=\"3\">Map</option>", edit);
            // Cancel is posted with changed fields; it redirects just as submit does, and the
            // stored values are left as they were.
            var cancel = PostBack(Edit, edit, "ctr5$btnCancel", "ctr5$ddlRotatorItems", "R", "ctr5$txtNumberOfItems", "9");
            Assert.Equal("/Default.aspx?tabid=2&mid=5&module=DorraTia", cancel.Headers["Location"]);
            Assert.Equal(new[] { "S", "3", "5000", "3", "Apply" }, saved.Select(s => SettingService.GetValue(s, 0)));

            // a delay that is no number is stored as typed; the view then reports its load error in its place
            PostBack(Edit, Page(Edit), "ctr5$btnSubmit", "ctr5$txtDelay", "fast");
            Assert.Equal("fast", SettingService.GetValue("RotatorDelay", 0));
            view = Page(View);
            Assert.Contains("<div class=\"dnnFormMessage dnnFormError\">Error: DorraTia is currently unavailable.", view);
            Assert.DoesNotContain("class='slider'", view);
        }

        [Fact]
        public void RotatorShowsTheNewestSelectedOrAllActiveListingsInTheDefaultLanguage()
        {
            // The default language is set to fr-FR before data is made, so the view shows the
            // "(fr)" titles. The de-DE title each listing also gets never appears.
            Controller<BasicSettingController>().SetValue("DefaultLanguage", "fr-FR", 0);
            var company = NewCompany("Acme");
            NewLanguage(company, "fr-FR");
            var west = NewArea(NewLevel(company, "fr-FR", 1, "Region"), "fr-FR", "Ouest");
            var welding = NewCategory(company, "fr-FR", "Soudure");
            NewLanguage(company, "de-DE");
            // Listings cover each filter case: no expiry, expired yesterday, inactive, not flagged
            // for the rotator, and expiring today.
            Listing(company, "Old", true, true, null, west, welding);
            Listing(company, "Expired", true, true, DateTime.Today.AddDays(-1), west, welding);
            Listing(company, "Inactive", false, true, null, west, welding);
            Listing(company, "Plain", true, false, null, west, welding);
            var today = Listing(company, "Today", true, true, DateTime.Today, west, welding);
            var newest = Listing(company, "Newest", true, true, null, west, welding);
            // Each entry is "name:value", split at the colon into a stored setting.
            foreach (var setting in new[] { "RotatorJobListingViewTab:3", "RotatorSelectionMethod:S", "NumberOfRotatorItems:2", "RotatorDelay:7000", "RotatorLinkText:More" })
                SettingService.SetValue(setting.Split(':')[0], setting.Split(':')[1], 0);

            var view = Page(View);
            // Selected mode takes flagged, active, unexpired listings, newest first, up to the
            // count of 2. Newest and Today (an expiry of today still counts) fill it, so Old is
            // left out.
            Assert.Equal(new[] { "Newest (fr)", "Today (fr)" }, Titles(view));
            // The rendered info div ends right after " info": the bold tag is kept and the script
            // element from the stored info is not.
            Assert.Contains("<div class='RotatorInfo'><b>Newest</b> info</div>", view);
            Assert.Contains("<div class='RotatorAdditional'>Area: Ouest</div><div class='RotatorAdditional'>Category: Soudure</div>", view);
            // The link goes to the chosen tab 3, with the listing id in the hash fragment and the
            // RotatorLinkText setting as its text.
            Assert.Contains($"<div class='RotatorLink'><a href='/Default.aspx?tabid=3#/listing/{newest}'>More</a></div>", view);
            Assert.Contains($"<a href='/Default.aspx?tabid=3#/listing/{today}'>More</a>", view);
            Assert.Contains("speed: 7000", view);

            SettingService.SetValue("RotatorSelectionMethod", "R", 0);
            SettingService.SetValue("NumberOfRotatorItems", "10", 0);
            // Random order is not fixed, so the titles are sorted before comparing. Plain now
            // appears although it is not flagged, while Inactive and Expired still do not.
            Assert.Equal(new[] { "Newest (fr)", "Old (fr)", "Plain (fr)", "Today (fr)" }, Titles(Page(View)).OrderBy(t => t));
        }

        /// <summary>
        /// The listing body carries area and category ids as strings. The titles go in triples
        /// (language, title, info): fr gets the HTML info with a script element, and de gets an
        /// empty info.
        /// </summary>
        private static Guid Listing(Guid company, string title, bool active, bool rotator, DateTime? expires, Guid area, Guid category)
        {
            var listing = new { IsActive = active, UseInRotator = rotator, ExpirationDate = expires, AreaId = area.ToString(), JobCategoryId = category.ToString() };
            return NewListing(company, listing, "fr-FR", title + " (fr)", $"<b>{title}</b> info<script>alert(1)</script>", "de-DE", title + " (de)", "");
        }

        private static string[] Titles(string view)
        {
            // The non-greedy group stops at each closing h1, collecting every slide title in page
            // order.
            return Regex.Matches(view, "<h1 class='RotatorPosition'>(.*?)</h1>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }
    }
}
