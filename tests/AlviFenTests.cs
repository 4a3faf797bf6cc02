/*
 * Exercises the AlviFen map module end to end on the hosted site: the settings page (Edit) with
 * its postbacks, the Assign and GetAll web services, and the map page (View), whose script is
 * built from state rows that carry an area. Each test that needs data first calls Areas, which
 * seeds a company with two region areas and three city areas under them. The state rows are only
 * seeded by the first visit to Edit, so a test opens Edit before any Assign call and takes the
 * state id from that page's ddlStates list. Lines builds the exact script text expected for one
 * assigned state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AlteLor.Modules.AlviFen.Components.Domain;
using AlteLor.Modules.AlviFen.Components.Services;
using AlteLor.Modules.CyroRen.Services.Controllers;
using Xunit;

namespace AlteLor.Modules.Tests
{
    /// <summary>AlviFen's map (View.ascx), its settings (Edit.ascx) and its two web services, served by the host.</summary>
    public class AlviFenTests : WebSite
    {
        /// <summary>
        /// Both strings address module instance 7 on tab 2. Edit only adds ctl=Edit, which is also
        /// what the view's Settings link carries.
        /// </summary>
        private const string View = "module=AlviFen&tabid=2&mid=7", Edit = View + "&ctl=Edit";
        private const string MapService = "DesktopModules/AlviFen/WebService/MapWebService.asmx/Assign";
        /// <summary>
        /// The view shows this error until the map is configured. It is checked both before any
        /// seeding and after seeding but before states are assigned and the two settings are saved.
        /// </summary>
        private const string Missing = "The map is not set up yet.";
        private Guid _company, _west, _east, _reno, _boise, _albany;

        [Fact]
        public void SettingsPageListsCompanyAreasAndStatesSeedsTheStatesOnceAndSubmitSavesPageAndColour()
        {
            Areas();
            // Nothing exists for portal 0 yet, so seeding the states is a side effect of opening
            // Edit, not of Areas.
            Assert.False(MapConfigService.Exist(0));

            var edit = Page(Edit);
            Assert.Contains("<title>\n\tMap Settings\n</title>", edit);
            Assert.Equal(new[] { "<None Specified>", "Home", "Map" }, Options(edit, "ddlTabsForJobListingView").Select(o => o[0]));
            // Only the active company is offered, and the inactive "Gone" from Areas is left out.
            // Each option's value is the company id.
            Assert.Equal(new[] { "Acme:" + _company }, Options(edit, "ddlCompanies").Select(o => o[0] + ":" + o[1]));
            // Areas are listed level by level, regions before cities, and alphabetically within
            // each level.
            Assert.Equal(new[] { "East (Region)", "West (Region)", "Albany (City)", "Boise (City)", "Reno (City)" }, Options(edit, "ddlAreas").Select(o => o[0]));
            var states = Options(edit, "ddlStates");
            // Each of the 51 states carries the " [ - ]" suffix while it has no area. An assigned
            // state shows "[ASSIGNED]" instead.
            Assert.Equal(51, states.Count(s => s[0].EndsWith(" [ - ]")));
            Assert.Equal(new[] { "Alabama [ - ]", "Wyoming [ - ]" }, new[] { states.First()[0], states.Last()[0] });
            Assert.Contains("value=\"#496f11\" name=\"ctr7$txtColor\"", edit);
            Assert.Contains("<div class=\"dnnFormMessage dnnFormInfo\">Choose a company, an area and a state", edit);

            // A second visit must not seed again: the count stays at 51, all for portal 0, map
            // type UsMap and no area.
            Page(Edit);
            var rows = GenericService<MapConfig>.GetAll().ToList();
            Assert.Equal(51, rows.Count(c => c.PortalId == 0 && c.MapTypeId == (int)MapType.UsMap && c.AreaId == null));
            Assert.Equal(51, rows.Count);
            Assert.Equal("NV:Nevada", rows.Where(c => c.MapId == "NV").Select(c => c.MapId + ":" + c.Name).Single());
            // Portal 1 gets no rows, so the seeding is per portal.
            Assert.False(MapConfigService.Exist(1));

            // The edit page's form is sent back with the submit button and two field values. The
            // 302 back to the module's page shows that saving ends the edit.
            var submit = PostBack(Edit, edit, "ctr7$btnSubmit", "ctr7$ddlTabsForJobListingView", "3", "ctr7$txtColor", "#123456");
            Assert.Equal(302, submit.Status);
            Assert.Equal("/Default.aspx?tabid=2&mid=7&module=AlviFen", submit.Headers["Location"]);
            // Cancel posts other values but saves none of them: the settings still read the
            // submitted "3" and "#123456".
            var cancel = PostBack(Edit, Page(Edit), "ctr7$btnCancel", "ctr7$ddlTabsForJobListingView", "1", "ctr7$txtColor", "#000000");
            Assert.Equal("/Default.aspx?tabid=2&mid=7&module=AlviFen", cancel.Headers["Location"]);
            Assert.Equal(new[] { "3", "#123456" }, new[] { SettingService.GetValue("MapJobListingViewTab", 0), SettingService.GetValue("AvailableAreaColor", 0) });
        }

        [Fact]
        public void AssignStoresTheAreaOnTheStateAndAnswersFalseForAnUnknownState()
        {
            Areas();
            // Opening Edit seeds the state rows, and the same page supplies Nevada's row id.
            var nevada = State(Page(Edit), "Nevada");

            Assert.True(Service<bool>(MapService, new { areaId = _west, stateId = nevada }));
            // An unknown state id gets a false answer rather than an error.
            Assert.False(Service<bool>(MapService, new { areaId = _west, stateId = Guid.NewGuid() }));
            SiteSetting("CurrentUserId", "2");
            // With CurrentUserId set to 2 the call answers false, and Nevada keeps West.
            Assert.False(Service<bool>(MapService, new { areaId = _east, stateId = nevada }));

            Assert.Equal(_west, GenericService<MapConfig>.GetById(nevada).AreaId);
            // Only Nevada carries the [ASSIGNED] suffix; every other state is still unassigned.
            Assert.Equal(new[] { "Nevada [ASSIGNED]" }, Options(Page(Edit), "ddlStates").Select(o => o[0]).Where(s => !s.EndsWith("[ - ]")));
        }

        [Fact]
        public void AreaServiceAnswersTheCompanysAreasOfEveryLevelWithTheirLevelNames()
        {
            Areas();

            // Asked in de-DE, every name comes from the copies made when de-DE was added after the
            // areas. Each copy is marked "(!)".
            var areas = Service<List<Area>>("DesktopModules/AlviFen/WebService/AreaWebService.asmx/GetAll", new { companyId = _company, languageCode = "de-DE" });

            Assert.Equal(new[] { "East (!)/Region (!)", "West (!)/Region (!)", "Albany (!)/City (!)", "Boise (!)/City (!)", "Reno (!)/City (!)" }, areas.Select(a => a.AreaName + "/" + a.AreaLevelName));
            Assert.Equal(new[] { _east, _west, _albany, _boise, _reno }, areas.Select(a => a.AreaId));
            // Regions have no parent, and each city's parent is the region it was created under in
            // Areas.
            Assert.Equal(new Guid?[] { null, null, _east, _west, _west }, areas.Select(a => a.ParentId));
        }

        [Fact]
        public void MapViewSetsHoverCountLinkAndColourForExactlyTheAssignedStates()
        {
            var view = Page(View);
            Assert.Contains($"<div class=\"dnnFormMessage dnnFormError\">{Missing}", view);
            Assert.DoesNotContain("mapArea", view);
            Assert.Contains("<a href=\"/Default.aspx?tabid=2&amp;mid=7&amp;module=AlviFen&amp;ctl=Edit\">Settings</a>", view);

            Areas();
            // The listings fall as follows: Reno gets two, Boise and Albany one each, and West
            // itself one.
            foreach (var area in new[] { _reno, _reno, _boise, _albany, _west })
                NewListing(_company, new { IsActive = true, AreaId = area.ToString() });
            var edit = Page(Edit);
            // Listings and seeded states alone still leave the view on the error.
            Assert.Contains(Missing, Page(View));
            Assert.True(Service<bool>(MapService, new { areaId = _west, stateId = State(edit, "Nevada") }));
            Assert.True(Service<bool>(MapService, new { areaId = _albany, stateId = State(edit, "New York") }));
            // The settings are written directly instead of through a postback. Tab 3 becomes the
            // link target and the colour becomes upColor in Lines.
            SettingService.SetValue("MapJobListingViewTab", "3", 0);
            SettingService.SetValue("AvailableAreaColor", "#123456", 0);

            view = Page(View);
            Assert.DoesNotContain(Missing, view);
            Assert.Contains("<div id=\"ctr7_mapArea\"></div>", view);
            // The capture is the body of the first script that starts with map_config. Only the
            // two assigned states get lines, NV before NY.
            var script = Regex.Match(view, "<script>(map_config.*?)</script>").Groups[1].Value;
            // Worked count for West: Reno 2 plus Boise 1 gives 3. Albany has its own single
            // listing.
            Assert.Equal(Lines("NV", "Nevada", 3, _west) + Lines("NY", "New York", 1, _albany), script);
            // the counts are those of CyroRen's own count down the area tree (the listing on West itself is not counted)
            Assert.Equal(new[] { 3, 1 }, new[] { _west, _albany }.Select(a => Read<int>(Controller<JobListingController>().GetCountByAreaId(a, _company, "fr-FR"))));
        }

        /// <summary>
        /// Builds the five assignments the view writes for one state. The hover text holds the name
        /// and count, and the url points at tab 3 filtered by the area id. Tab 3 and the colour are
        /// fixed here to match the values set in the last test.
        /// </summary>
        private static string Lines(string id, string name, int count, Guid area)
        {
            return $"map_config['{id}'].hover = '<b>{name}</b><br><br>Found {count} listing(s)!';map_config['{id}'].url = '/Default.aspx?tabid=3#/filter/1/{area}';"
                   + $"map_config['{id}'].target = 'same_window';map_config['{id}'].upColor = '#123456';map_config['{id}'].enable = true;";
        }

        private static Guid State(string edit, string name)
        {
            // The trailing " [" stops a name from also matching a longer state name that starts
            // with it. Single throws unless exactly one option matches. The option's last element
            // is its value, the state row's Guid.
            return Guid.Parse(Options(edit, "ddlStates").Single(o => o[0].StartsWith(name + " [")).Last());
        }

        /// <summary>An active and an inactive company; two area levels (Region, City) with areas in fr-FR (the default) and copied to de-DE.</summary>
        private void Areas()
        {
            // Making fr-FR the portal default before the company is created lets the levels and
            // areas below be made in it.
            Controller<BasicSettingController>().SetValue("DefaultLanguage", "fr-FR", 0);
            _company = NewCompany("Acme");
            NewCompany("Gone", false);
            NewLanguage(_company, "fr-FR");
            var region = NewLevel(_company, "fr-FR", 1, "Region");
            var city = NewLevel(_company, "fr-FR", 2, "City");
            _west = NewArea(region, "fr-FR", "West");
            _east = NewArea(region, "fr-FR", "East");
            _reno = NewArea(city, "fr-FR", "Reno", _west);
            _boise = NewArea(city, "fr-FR", "Boise", _west);
            _albany = NewArea(city, "fr-FR", "Albany", _east);
            // de-DE is added only after all areas exist. The GetAll test reads its areas back
            // through the de-DE copies.
            NewLanguage(_company, "de-DE");
        }
    }
}
