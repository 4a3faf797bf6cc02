/*
 * Exercises the CyroRen company catalogue through its controllers and services: companies and
 * their module links, portal and company settings, languages, job categories and types, listing
 * sections, area levels and areas, listings with their per-language texts and files, public
 * search, area counts, copying, deleting and PDF export. Most tests start from NewCatalogue, which
 * builds one company in en-US and de-DE with one category, type and section and a three-level area
 * tree. Listings are added with NewListing, which writes title, info and section text in both
 * languages. PerLanguage shapes the per-language JSON rows the PutDatas methods take. Rows reads a
 * whole table from the data context so a test can check what a delete left. fr-FR is never a
 * company language here, so asking for it shows the fallback to the en-US default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Web;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.Services.Controllers;
using AlteLor.Modules.CyroRen.TransferObjects;
using AlteLor.Modules.CyroRen.WebServices;
using DotNetNuke.Data;
using iTextSharp.text.pdf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AlteLor.Modules.Tests
{
    /// <summary>Companies, settings, languages, catalogues, areas and job listings through the CyroRen controllers.</summary>
    public class CatalogueTests : CyroRenSite
    {
        [Fact]
        public void CompaniesAndTheModuleLinkAreKeptAndDeletingACompanyRemovesWhatHangsOnIt()
        {
            // The catalogue and one listing put rows into every table the company delete must
            // clear later.
            var c = NewCatalogue();
            NewListing(c, "J-1", c.Graz, "Welder", "Schweißer");
            // Zeta is given a user id of 7 and no IsActive value, yet it is still listed for
            // portal 0.
            var zeta = Read<Guid>(Controller<CompanyController>().PutData(0, Body(new { CompanyName = "Zeta", UserId = 7, Email = "z@zeta.test" })));
            var acme = Read<CompanyDto>(Controller<CompanyController>().GetCompany(c.Company));
            acme.City = "Linz";
            // The body carries Acme's id, so the call updates that company and answers the same id
            // instead of creating another.
            Assert.Equal(c.Company, Read<Guid>(Controller<CompanyController>().PutData(0, Body(acme))));

            // Companies are listed by name.
            Assert.Equal(new[] { "Acme", "Zeta" }, Read<List<CompanyDto>>(Controller<CompanyController>().GetList(0)).Select(x => x.CompanyName));
            Assert.Equal(zeta, Read<List<CompanyDto>>(Controller<CompanyController>().GetListByUserId(7)).Single().Id);
            Assert.Equal("Linz", Read<CompanyDto>(Controller<CompanyController>().GetCompany(c.Company)).City);
            Assert.Equal("jobs@acme.test", Read<string>(Controller<CompanyController>().GetCompanyEmailAddress(c.Company)));
            // Companies exist for portal 0 but not for portal 1.
            Assert.True(Read<bool>(Controller<CompanyController>().GetCompaniesExist(0)));
            Assert.False(Read<bool>(Controller<CompanyController>().GetCompaniesExist(1)));

            // Linking module 5 twice answers true both times, yet only one row exists for module 5
            // afterwards.
            Assert.True(Read<bool>(Controller<CompanyModuleController>().PutData(5, c.Company)));
            Assert.True(Read<bool>(Controller<CompanyModuleController>().PutData(5, c.Company)));
            Assert.True(Read<bool>(Controller<CompanyModuleController>().PutData(6, c.Company)));
            var link = Rows<CompanyModule>().Single(m => m.ModuleId == 5);
            Assert.Equal(c.Company, Read<CompanyModuleDto>(Controller<CompanyModuleController>().GetCompanyModule(link.Id)).CompanyId);
            // Removing module 5's link leaves module 6 still pointing at the company.
            Assert.True(Read<bool>(Controller<CompanyModuleController>().Delete(5, c.Company)));
            Assert.Null(Read<Guid?>(Controller<CompanyModuleController>().GetCompanyId(5)));
            Assert.Equal(c.Company, Read<Guid?>(Controller<CompanyModuleController>().GetCompanyId(6)));

            // A company setting is stored so the delete also has CompanySetting rows to clear.
            Controller<CompanySettingController>().SetValue("ShowPrintListing", "True", c.Company);
            Assert.True(Read<bool>(Controller<CompanyController>().Delete(c.Company)));

            Assert.Equal(zeta, Read<List<CompanyDto>>(Controller<CompanyController>().GetList(0)).Single().Id);
            Assert.Null(Read<Guid?>(Controller<CompanyModuleController>().GetCompanyId(6)));
            // new int[9] is nine zeros: none of these tables keep a row. Zeta never had any, and
            // all of Acme's were removed along with its module link.
            Assert.Equal(new int[9], new[] { Rows<JobListing>().Count, Rows<ListingTitle>().Count, Rows<ListingContent>().Count, Rows<JobCategory>().Count, Rows<JobType>().Count,
                Rows<AreaLevel>().Count, Rows<Area>().Count, Rows<ListingCategory>().Count, Rows<CompanySetting>().Count });
        }

        [Fact]
        public void PortalAndCompanySettingsAreStoredAndReadBack()
        {
            // An empty portal has no setting, and its default language reads "".
            Assert.False(Read<bool>(Controller<BasicSettingController>().GetSettingExist(0)));
            Assert.Equal("", Read<string>(Controller<BasicSettingController>().GetDefaultLanguage(0)));
            Controller<BasicSettingController>().SetValue("DefaultLanguage", "de-DE", 0);
            Controller<BasicSettingController>().SetValue("DateFormat", "dd.MM.yyyy", 0);
            // Writing the same key again replaces the value instead of adding a row. Two rows
            // remain, DefaultLanguage and DateFormat, and UpdateStatus adds none.
            Controller<BasicSettingController>().SetValue("DateFormat", "yyyy-MM-dd", 0);
            Controller<BasicSettingController>().UpdateStatus("Hired at last", 5);

            Assert.True(Read<bool>(Controller<BasicSettingController>().GetSettingExist(0)));
            Assert.False(Read<bool>(Controller<BasicSettingController>().GetSettingExist(1)));
            Assert.Equal("de-DE", Read<string>(Controller<BasicSettingController>().GetDefaultLanguage(0)));
            Assert.Equal("yyyy-MM-dd", Read<string>(Controller<BasicSettingController>().GetValue("DateFormat", 0)));
            Assert.Equal("", Read<string>(Controller<BasicSettingController>().GetValue("DateFormat", 1)));
            Assert.Equal(2, Rows<BasicSetting>().Count);
            // The status text stored with UpdateStatus shows up in the application status list
            // under number 5.
            Assert.Contains(new KeyValuePair<string, int>("Hired at last", 5), Read<List<KeyValuePair<string, int>>>(Controller<ListController>().GetApplicationStatus()));

            var company = Guid.NewGuid();
            // A company with no stored settings still gets 12 defaults, all "False".
            var defaults = Read<Dictionary<string, string>>(Controller<CompanySettingController>().GetAllSettings(company));
            Assert.Equal(12, defaults.Count);
            Assert.All(defaults.Values, v => Assert.Equal("False", v));
            Assert.Contains("SaveCandidatesInDatabase", defaults.Keys);
            Controller<CompanySettingController>().SetAll(company, JsonConvert.SerializeObject(new Dictionary<string, string> { ["ShowPublishedDate"] = "True", ["AllowFileUpload"] = "True" }));
            // SetValue overrides the value SetAll just stored.
            Controller<CompanySettingController>().SetValue("AllowFileUpload", "False", company);

            Assert.Equal("True", Read<string>(Controller<CompanySettingController>().GetValue("ShowPublishedDate", company)));
            Assert.Equal("", Read<string>(Controller<CompanySettingController>().GetValue("ShowPublishedDate", Guid.NewGuid())));
            // Once settings are stored, GetAllSettings answers only the stored keys, not the 12
            // defaults.
            Assert.Equal(new Dictionary<string, string> { ["ShowPublishedDate"] = "True", ["AllowFileUpload"] = "False" },
                Read<Dictionary<string, string>>(Controller<CompanySettingController>().GetAllSettings(company)));
        }

        [Fact]
        public void ASecondLanguageCopiesTheCompanyCatalogueAndDeletingItRemovesTheCopies()
        {
            // The company starts with en-US only. Its whole catalogue is filled before de-DE is
            // added, so the copy has entries to take.
            var company = NewCompany("en-US");
            Controller<JobCategoryController>().PutDatas(company, PerLanguage("Category", "IT", null));
            Controller<JobTypeController>().PutDatas(company, PerLanguage("JobTypeValue", "Full time", null));
            Controller<ListingCategoryController>().PutDatas(company, PerLanguage("Category", "Tasks", null));
            // Extra properties such as LevelId go into every language row through PerLanguage's
            // last argument.
            Controller<AreaLevelController>().PutDatas(company, PerLanguage("AreaLevelName", "Country", null, new JObject { ["LevelId"] = 1 }));
            Controller<AreaLevelController>().PutDatas(company, PerLanguage("AreaLevelName", "City", null, new JObject { ["LevelId"] = 2 }));
            var levels = Read<List<AreaLevelDto>>(Controller<AreaLevelController>().GetList(company)).Select(l => l.AreaLevelId).ToArray();
            var austria = NewArea(levels[0], null, "Austria", null);
            NewArea(levels[1], austria, "Graz", null);
            var general = Read<ListingGeneralInfoDto>(Controller<ListingGeneralInfoController>().GetListingGeneralInfo(company, "en-US"));
            general.GeneralInfo = "We hire";
            Controller<ListingGeneralInfoController>().PutData(company, Body(general));
            // Joins, for one language, the single category, type and section, the level names,
            // each level's single area with its parent id, and the general text.
            Func<string, string> catalogue = language => string.Join("|",
                Read<List<JobCategoryDto>>(Controller<JobCategoryController>().GetCategories(company, language)).Single().Category,
                Read<List<JobTypeDto>>(Controller<JobTypeController>().GetTypes(company, language)).Single().JobTypeValue,
                Read<List<ListingCategoryDto>>(Controller<ListingCategoryController>().GetCategories(company, language)).Single().Category,
                string.Join(",", Read<List<AreaLevelDto>>(Controller<AreaLevelController>().GetAreaLevels(company, language)).Select(l => l.AreaLevelName)),
                string.Join(",", levels.Select(l => Read<List<AreaDto>>(Controller<AreaController>().GetAreasByAreaLevelId(company, l, language)).Single()).Select(a => a.AreaName + ">" + a.ParentId)),
                Read<ListingGeneralInfoDto>(Controller<ListingGeneralInfoController>().GetListingGeneralInfo(company, language)).GeneralInfo);

            var de = Read<Guid>(Controller<LanguageController>().PutData(company, Body(new { LanguageName = "Deutsch", LanguageCode = "de-DE" })));
            Assert.Equal(new[] { "Deutsch", "en-US" }, Read<List<LanguageDto>>(Controller<LanguageController>().GetList(company)).Select(l => l.LanguageName));
            // Every copied text gets " (!)" appended, and the new language's general text reads
            // "(new!)". Graz's parent is still Austria's id, so copies share the area ids.
            Assert.Equal($"IT (!)|Full time (!)|Tasks (!)|Country (!),City (!)|Austria (!)>,Graz (!)>{austria}|(new!)", catalogue("de-DE"));
            // Both language rows of the category carry the same JobCategoryId.
            Assert.Single(Read<List<JobCategoryDto>>(Controller<JobCategoryController>().GetList(company)).Select(x => x.JobCategoryId).Distinct());
            var german = Read<LanguageDto>(Controller<LanguageController>().GetJobType(de));
            german.LanguageName = "German";
            // The body holds the existing language id, so this renames instead of adding, and the
            // same id comes back.
            Assert.Equal(de, Read<Guid>(Controller<LanguageController>().PutData(company, Body(german))));
            Assert.Equal("German", Read<LanguageDto>(Controller<LanguageController>().GetJobType(de)).LanguageName);
            Assert.Contains(Read<List<KeyValuePair<string, string>>>(Controller<ListController>().GetLanguages()), l => l.Value == "de-DE");

            // Deleting de-DE removes its copies: one row per category, type and section, two
            // levels, two areas and one general text remain, and the en-US texts are unchanged.
            Assert.True(Read<bool>(Controller<LanguageController>().Delete(de)));
            Assert.Equal("en-US", Read<List<LanguageDto>>(Controller<LanguageController>().GetList(company)).Single().LanguageCode);
            Assert.Equal($"IT|Full time|Tasks|Country,City|Austria>,Graz>{austria}|We hire", catalogue("en-US"));
            Assert.Equal(new[] { 1, 1, 1, 2, 2, 1 }, new[] { Rows<JobCategory>().Count, Rows<JobType>().Count, Rows<ListingCategory>().Count, Rows<AreaLevel>().Count, Rows<Area>().Count, Rows<ListingGeneralInfo>().Count });
        }

        [Fact]
        public void CategoriesAndTypesShareOneIdAcrossLanguagesAndFallBackToTheDefault()
        {
            var c = NewCatalogue();
            // The en-US and de-DE values are posted together as one entry.
            Assert.True(Read<bool>(Controller<JobCategoryController>().PutDatas(c.Company, PerLanguage("Category", "Sales", "Vertrieb"))));
            Assert.True(Read<bool>(Controller<JobTypeController>().PutDatas(c.Company, PerLanguage("JobTypeValue", "Part time", "Teilzeit"))));

            var categories = Read<List<JobCategoryDto>>(Controller<JobCategoryController>().GetCategories(c.Company, "de-DE"));
            // de-DE names are sorted. fr-FR is not a company language, so it falls back to the
            // en-US names.
            Assert.Equal(new[] { "EDV", "Vertrieb" }, categories.Select(x => x.Category));
            Assert.Equal(new[] { "IT", "Sales" }, Read<List<JobCategoryDto>>(Controller<JobCategoryController>().GetCategories(c.Company, "fr-FR")).Select(x => x.Category));
            // The en-US and de-DE rows of Vertrieb share one JobCategoryId.
            Assert.Equal(2, Read<List<JobCategoryDto>>(Controller<JobCategoryController>().GetList(c.Company)).Count(x => x.JobCategoryId == categories[1].JobCategoryId));
            // Id is the German row's own id. Saving it renames that language only.
            var category = Read<JobCategoryDto>(Controller<JobCategoryController>().GetJobCategory(categories[0].Id.Value));
            category.Category = "Informatik";
            Assert.True(Read<bool>(Controller<JobCategoryController>().PutData(c.Company, Body(category))));
            Assert.Equal("Informatik", Read<List<JobCategoryDto>>(Controller<JobCategoryController>().GetCategories(c.Company, "de-DE"))[0].Category);

            var types = Read<List<JobTypeDto>>(Controller<JobTypeController>().GetTypes(c.Company, "de-DE"));
            // Sorted, Teilzeit comes first, so types[0] is the part-time entry.
            Assert.Equal(new[] { "Teilzeit", "Vollzeit" }, types.Select(x => x.JobTypeValue));
            Assert.Equal(new[] { "Full time", "Part time" }, Read<List<JobTypeDto>>(Controller<JobTypeController>().GetTypes(c.Company, "fr-FR")).Select(x => x.JobTypeValue));
            Assert.Equal(2, Read<List<JobTypeDto>>(Controller<JobTypeController>().GetList(c.Company)).Count(x => x.JobTypeId == types[0].JobTypeId));
            var type = Read<JobTypeDto>(Controller<JobTypeController>().GetJobType(types[0].Id.Value));
            type.JobTypeValue = "Halbtags";
            Assert.True(Read<bool>(Controller<JobTypeController>().PutData(c.Company, Body(type))));
            Assert.Equal("Halbtags", Read<List<JobTypeDto>>(Controller<JobTypeController>().GetTypes(c.Company, "de-DE"))[0].JobTypeValue);
        }

        [Fact]
        public void AreaLevelsAndAreasAreKeptPerLanguageWithTheirParents()
        {
            var c = NewCatalogue();
            var levels = Read<List<AreaLevelDto>>(Controller<AreaLevelController>().GetAreaLevels(c.Company, "de-DE"));
            Assert.Equal(new[] { "Kontinent", "Land", "Stadt" }, levels.Select(l => l.AreaLevelName));
            // Three levels in two languages make six rows.
            Assert.Equal(6, Read<List<AreaLevelDto>>(Controller<AreaLevelController>().GetList(c.Company)).Count);
            var level = Read<AreaLevelDto>(Controller<AreaLevelController>().GetAreaLevel(levels[1].Id.Value));
            level.AreaLevelName = "Staat";
            Assert.True(Read<bool>(Controller<AreaLevelController>().PutData(c.Company, Body(level))));
            Assert.Equal("Staat", Read<List<AreaLevelDto>>(Controller<AreaLevelController>().GetAreaLevels(c.Company, "de-DE"))[1].AreaLevelName);

            Func<List<AreaDto>, string> names = areas => string.Join(",", areas.Select(a => a.AreaName));
            // Cities of the level in de-DE, sorted by name.
            Assert.Equal("Berlin,Graz,Wien", names(Read<List<AreaDto>>(Controller<AreaController>().GetAreasByAreaLevelId(c.Company, c.City, "de-DE"))));
            // For fr-FR, GetAreas answers the three cities under their en-US names.
            Assert.Equal("Berlin,Graz,Vienna", names(Read<List<AreaDto>>(Controller<AreaController>().GetAreas(c.Company, "fr-FR"))));
            // The level number 2 gives the two countries under their German names.
            Assert.Equal("Deutschland,Österreich", names(Read<List<AreaDto>>(Controller<AreaController>().GetParentAreas(c.Company, "de-DE", 2))));
            var cities = Read<List<AreaDto>>(Controller<AreaController>().GetList(c.City));
            // GetList answers the German rows first, then the English ones, each sorted, so
            // cities[2] is Wien.
            Assert.Equal("Berlin,Graz,Wien,Berlin,Graz,Vienna", names(cities));
            var wien = Read<AreaDto>(Controller<AreaController>().GetArea(cities[2].Id.Value));
            // ParentId is Austria's shared area id as a string, and ParentName is its German name.
            Assert.Equal(new[] { c.Austria.ToString(), "Österreich" }, new[] { wien.ParentId, wien.ParentName });
            wien.AreaName = "Wien-Stadt";
            Assert.True(Read<bool>(Controller<AreaController>().PutData(c.City, Body(wien))));
            Assert.Equal("Berlin,Graz,Wien-Stadt", names(Read<List<AreaDto>>(Controller<AreaController>().GetAreasByAreaLevelId(c.Company, c.City, "de-DE"))));
        }

        [Fact]
        public void ListingSectionsAndTheGeneralTextAreKeptPerLanguage()
        {
            var c = NewCatalogue();
            // SortOrderId 2 puts Profile after Tasks, which NewCatalogue gave 1.
            Assert.True(Read<bool>(Controller<ListingCategoryController>().PutDatas(c.Company, PerLanguage("Category", "Profile", "Profil", new JObject { ["SortOrderId"] = 2 }))));
            var sections = Read<List<ListingCategoryDto>>(Controller<ListingCategoryController>().GetCategories(c.Company, "de-DE"));
            Assert.Equal(new[] { "Aufgaben", "Profil" }, sections.Select(s => s.Category));
            // Two sections in two languages make four rows.
            Assert.Equal(4, Read<List<ListingCategoryDto>>(Controller<ListingCategoryController>().GetList(c.Company)).Count);
            var profil = Read<ListingCategoryDto>(Controller<ListingCategoryController>().GetListingCategory(sections[1].Id.Value));
            profil.SortOrderId = 0;
            Assert.True(Read<bool>(Controller<ListingCategoryController>().PutData(c.Company, Body(profil))));
            // Setting the German row's order to 0 moves Profil first in de-DE only, while en-US
            // keeps Tasks before Profile.
            Assert.Equal(new[] { "Profil", "Aufgaben" }, Read<List<ListingCategoryDto>>(Controller<ListingCategoryController>().GetCategories(c.Company, "de-DE")).Select(s => s.Category));
            Assert.Equal(new[] { "Tasks", "Profile" }, Read<List<ListingCategoryDto>>(Controller<ListingCategoryController>().GetCategories(c.Company, "fr-FR")).Select(s => s.Category));
            // Deleting by the shared ListingCategoryId removes both language rows. The OrderBy
            // only fixes an order to compare against.
            Assert.True(Read<bool>(Controller<ListingCategoryController>().Delete(profil.ListingCategoryId)));
            Assert.Equal(new[] { "Tasks", "Aufgaben" }, Read<List<ListingCategoryDto>>(Controller<ListingCategoryController>().GetList(c.Company)).Select(s => s.Category).OrderBy(s => s != "Tasks"));

            Func<string, ListingGeneralInfoDto> info = language => Read<ListingGeneralInfoDto>(Controller<ListingGeneralInfoController>().GetListingGeneralInfo(c.Company, language));
            foreach (var (language, text) in new[] { ("en-US", "We hire"), ("de-DE", "Wir stellen ein") })
            {
                var general = info(language);
                // Each language starts with "(new!)", and the save answers the row id it was
                // given.
                Assert.Equal("(new!)", general.GeneralInfo);
                general.GeneralInfo = text;
                Assert.Equal(general.Id, Read<Guid>(Controller<ListingGeneralInfoController>().PutData(c.Company, Body(general))));
            }

            // fr-FR falls back to the en-US text.
            Assert.Equal(new[] { "Wir stellen ein", "We hire", "We hire" }, new[] { info("de-DE"), info("en-US"), info("fr-FR") }.Select(i => i.GeneralInfo));
        }

        [Fact]
        public void AListingIsWrittenAndReadBackInBothLanguages()
        {
            var c = NewCatalogue();
            var id = NewListing(c, "J-1", c.Graz, "Welder", "Schweißer");

            var listing = Read<List<JobListingDto>>(Controller<JobListingController>().GetList(c.Company)).Single();
            // The listing is dated today, and MonthPosted is that date's abbreviated month in the
            // current culture.
            Assert.Equal(new object[] { id, c.Graz.ToString(), true, DateTime.Today, DateTime.Today.ToString("MMM") },
                new object[] { listing.Id, listing.AreaId, listing.IsActive, listing.DatePosted, listing.MonthPosted });
            Assert.Equal("Schweißer", Read<List<JobListingDto>>(Controller<JobListingController>().GetListings(c.Company, "de-DE")).Single().Title);
            Assert.Equal("Welder", Read<List<JobListingDto>>(Controller<JobListingController>().GetListings(c.Company, "en-US")).Single().Title);
            listing = Read<JobListingDto>(Controller<JobListingController>().GetJobListing(id));
            listing.Comment = "urgent";
            Assert.Equal(id, Read<Guid>(Controller<JobListingController>().PutData(0, c.Company, Body(listing))));
            Assert.Equal("urgent", Read<JobListingDto>(Controller<JobListingController>().GetJobListing(id)).Comment);

            var title = Read<ListingTitleDto>(Controller<ListingTitleController>().GetListingTitle(id, "de-DE"));
            title.Title = "Schweißerin";
            Assert.Equal(title.Id, Read<Guid>(Controller<ListingTitleController>().PutData(id, Body(title))));
            Assert.Equal("Schweißerin", Read<ListingTitleDto>(Controller<ListingTitleController>().GetListingTitle(id, "de-DE")).Title);
            Assert.Equal("Welder info", Read<ListingInfoDto>(Controller<ListingInfoController>().GetListingInfo(id, "en-US")).InfoValue);
            // The content is looked up by company, listing, section and language.
            var content = Read<ListingContentDto>(Controller<ListingContentController>().GetListingContent(c.Company, id, c.Section, "de-DE"));
            Assert.Equal("<p>Schweißer tasks &amp; more</p>", content.ContentValue);
            content.ContentValue = "<p>Schweißen</p>";
            Assert.Equal(content.Id, Read<Guid>(Controller<ListingContentController>().PutData(id, Body(content))));
            Assert.Equal("<p>Schweißen</p>", Read<ListingContentDto>(Controller<ListingContentController>().GetListingContent(c.Company, id, c.Section, "de-DE")).ContentValue);

            var fileId = FileService.Instance.AddFile("plan.pdf", new MemoryStream(Encoding.ASCII.GetBytes("%PDF-1.4")), 0);
            // An empty Id creates the row, and FileUrl points at the stored file through a
            // "FileID=" reference.
            var row = Read<Guid>(Controller<ListingFileController>().PutData(id, Body(new { Id = "", LanguageCode = "de-DE", FileName = "Plan", FileUrl = "FileID=" + fileId })));
            var file = Read<List<ListingFileDto>>(Controller<ListingFileController>().GetList(id)).Single();
            // The file link sits under Portals/0/JobListingPro.
            Assert.Equal(new[] { "Plan", "/Portals/0/JobListingPro/plan.pdf" }, new[] { file.FileName, file.FileLink });
            file.FileName = "Floor plan";
            Assert.Equal(row, Read<Guid>(Controller<ListingFileController>().PutData(id, Body(file))));
            Assert.Equal("Floor plan", Read<List<ListingFileDto>>(Controller<ListingFileController>().GetList(id)).Single().FileName);
            // Deleting the row also deletes the file from disk.
            Assert.True(Read<bool>(Controller<ListingFileController>().Delete(row)));
            Assert.Empty(Read<List<ListingFileDto>>(Controller<ListingFileController>().GetList(id)));
            Assert.False(File.Exists(Path.Combine(Root, "Portals", "0", "JobListingPro", "plan.pdf")));
        }

        [Fact]
        public void PublicSearchAnswersNolicAndThePublicListingComesInTheAskedLanguage()
        {
            var c = NewCatalogue();
            var id = NewListing(c, "J-1", c.Vienna, "Welder", "Schweißer");
            // This listing has no texts and no area, category or type.
            var untitled = Read<Guid>(Controller<JobListingController>().PutData(0, c.Company, Body(new { JobListingNumber = "J-2", IsActive = true })));

            // With a filter given, the public search answers the string "NOLIC" instead of a list.
            Assert.Equal("NOLIC", Read<string>(Controller<JobListingController>().GetListingsForPublic(c.Company, "de-DE", "[{\"Id\":\"" + c.Vienna + "\"}]", null, null)));
            Func<Guid, string, string> show = (listing, language) =>
            {
                var l = Read<JobListingDto>(Controller<JobListingController>().GetJobListingForPublic(c.Company, listing, language));
                return string.Join("|", l.JobListingNumber, l.Title, l.JobInfo, l.Area, l.Category, l.JobType);
            };
            Assert.Equal("J-1|Schweißer|Schweißer info|Wien|EDV|Vollzeit", show(id, "de-DE"));
            // fr-FR falls back to the en-US texts.
            Assert.Equal("J-1|Welder|Welder info|Vienna|IT|Full time", show(id, "fr-FR"));
            // The untitled listing comes back with its number and every other field empty.
            Assert.Equal("J-2|||||", show(untitled, "de-DE"));
            Controller<JobCategoryController>().PutDatas(c.Company, PerLanguage("Category", "Sales", null));
            var sales = Read<List<JobCategoryDto>>(Controller<JobCategoryController>().GetList(c.Company)).Single(x => x.Category == "Sales").JobCategoryId;
            // Sales has only an en-US name, so its German category field stays empty. There is no
            // fallback for a single missing entry, unlike a language the company lacks.
            Assert.Equal("J-3|Verkäufer|Verkäufer info|Wien||Vollzeit", show(NewListing(c, "J-3", c.Vienna, "Seller", "Verkäufer", category: sales), "de-DE"));
            // An unknown listing id answers null.
            Assert.Null(Read<JobListingDto>(Controller<JobListingController>().GetJobListingForPublic(c.Company, Guid.NewGuid(), "de-DE")));
        }

        [Fact]
        public void AListingIsExportedAsPdfWithTheCompanyHeaderAndItsSectionsAsPlainText()
        {
            var c = NewCatalogue();
            var company = Read<CompanyDto>(Controller<CompanyController>().GetCompany(c.Company));
            // Expected in the PDF as "Main St 1, Graz, Styria 8010", the same shape as the
            // AddressBlock_Template "{0}, {1}, {2} {3}".
            company.Address = "Main St 1";
            company.City = "Graz";
            company.State = "Styria";
            company.ZipCode = "8010";
            Controller<CompanyController>().PutData(0, Body(company));
            var id = NewListing(c, "J-1", c.Vienna, "Welder", "Schweißer");

            var pdf = Controller<JobListingController>().GetJobListingFile(id, "de-DE").Content.ReadAsByteArrayAsync().Result;
            var text = PdfText(pdf);
            // PdfText shows each string as "(text)". The section's HTML loses its tags, and &amp;
            // is shown as "&".
            foreach (var part in new[] { "Acme", "Main St 1, Graz, Styria 8010", "Schweißer", "Schweißer info", "J-1", "EDV", "Vollzeit", "Wien", "Aufgaben", "Schweißer tasks & more" })
            {
                Assert.Contains("(" + part + ")", text);
            }

            Assert.DoesNotContain("<p>", text);

            // The params are the listing id and the language. The file name carries the listing
            // number and a 14-digit timestamp.
            var request = new FormRequest("DownloadListingPdf", "params=" + id + ",en-US").Send(() => new Download().DownloadListingPdf());

            Assert.Matches(@"^attachment; filename=""JobListing_J-1_\d{14}\.pdf""$", request.Headers["Content-Disposition"]);
            Assert.Contains("(Welder tasks & more)", PdfText(request.Output.ToArray()));
        }

        [Fact]
        public void ClientTextsLocaleAndCountriesAreServed()
        {
            // The de-DE resource file holds only Page_Text. Every other key falls back to the base
            // texts, as ShortProfile_Text shows.
            File.WriteAllText(Path.Combine(Root, "DesktopModules", "CyroRen", "App_LocalResources", "ClientResources.de-DE.resx"),
                "<root><data name=\"Page_Text\"><value>Seite</value></data></root>");
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("de-DE", Read<string>(Controller<LocalizationController>().GetCurrentLocale()));
                var texts = Read<LocalizationController.InitData>(Controller<LocalizationController>().ResxData()).ClientResources;
                Assert.Equal(new[] { "Seite", "Short profile", "{0}, {1}, {2} {3}" }, new[] { texts["Page_Text"], texts["ShortProfile_Text"], texts["AddressBlock_Template"] });
            }
            finally
            {
                // The thread's culture is restored so later tests are not run under de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            var countries = Read<List<string>>(Controller<ListController>().GetCountries());
            Assert.Contains("Austria", countries);
            // Countries come back sorted.
            Assert.Equal(countries.OrderBy(x => x), countries);
        }

        [Fact]
        public void LanguageFallsBackToThePortalDefaultWhereTheCompanyLacksIt()
        {
            // Creating other with fr-FR made fr-FR the portal default, so it is set back to en-US
            // afterwards.
            var company = NewCompany("en-US", "de-DE");
            var other = NewCompany("fr-FR");
            Controller<BasicSettingController>().SetValue("DefaultLanguage", "en-US", 0);
            var settings = BasicSettingService.Instance;

            // A language the company has is answered as asked, even with different casing, as
            // "DE-de" shows. A language it lacks, or an empty one, gives the portal default.
            Assert.Equal("de-DE", settings.GetLanguage("de-DE", company, 0));
            Assert.Equal("DE-de", settings.GetLanguage("DE-de", company, 0));
            Assert.Equal("en-US", settings.GetLanguage("fr-FR", company, 0));
            Assert.Equal("en-US", settings.GetLanguage("", company, 0));
            Assert.Equal("fr-FR", settings.GetLanguage("fr-FR", other, 0));
            // Portal 1 has no default, so the answer is "".
            Assert.Equal("", settings.GetLanguage("fr-FR", company, 1));
        }

        [Fact]
        public void PublicSearchKeepsActiveUnexpiredListingsAndFiltersByAreaDownTheTreeCategoryAndType()
        {
            var c = NewCatalogue();
            Controller<JobCategoryController>().PutDatas(c.Company, PerLanguage("Category", "Sales", "Vertrieb"));
            var sales = Read<List<JobCategoryDto>>(Controller<JobCategoryController>().GetCategories(c.Company, "en-US")).Single(x => x.Category == "Sales").JobCategoryId;
            NewListing(c, "G", c.Graz, "Welder", "Schweißer");
            NewListing(c, "V", c.Vienna, "Baker", "Bäcker", DateTime.Today);
            NewListing(c, "B", c.Berlin, "Seller", "Verkäufer", category: sales);
            NewListing(c, "X", c.Graz, "Old", "Alt", DateTime.Today.AddDays(-1));
            NewListing(c, "I", c.Graz, "Idle", "Ruhend", active: false);
            // T has no title, area, category or type, so it only appears when no filter is given.
            Controller<JobListingController>().PutData(0, c.Company, Body(new { JobListingNumber = "T", IsActive = true }));

            Func<Guid[], Guid[], Guid[], string> search = (areas, categories, types) => string.Join(",", JobListingService.Instance
                .GetListings(c.Company, "de-DE", Ids(areas), Ids(categories), Ids(types)).Select(l => l.JobListingNumber + ":" + l.Title).OrderBy(n => n));
            // Null filters mean no filtering.
            Assert.Equal("B:Verkäufer,G:Schweißer,T:,V:Bäcker", search(null, null, null));
            // An area filter also covers areas below it: Austria finds Graz and Vienna, and Europe
            // also finds Berlin.
            Assert.Equal("G:Schweißer,V:Bäcker", search(new[] { c.Austria }, null, null));
            Assert.Equal("B:Verkäufer,G:Schweißer,V:Bäcker", search(new[] { c.Europe }, null, null));
            Assert.Equal("G:Schweißer", search(new[] { c.Graz }, null, null));
            Assert.Equal("B:Verkäufer,V:Bäcker", search(new[] { c.Berlin, c.Vienna }, null, null));
            Assert.Equal("B:Verkäufer", search(null, new[] { sales }, null));
            // The area, category and type filters all apply together.
            Assert.Equal("G:Schweißer,V:Bäcker", search(new[] { c.Europe }, new[] { c.Category }, new[] { c.Type }));
            Assert.Equal("", search(null, null, new[] { Guid.NewGuid() }));
        }

        [Fact]
        public void AreaCountsAddUpTheListingsDownTheParentTree()
        {
            var c = NewCatalogue();
            foreach (var area in new[] { c.Graz, c.Graz, c.Vienna, c.Berlin })
            {
                NewListing(c, "J", area, "Welder", "Schweißer");
            }

            Func<Guid, int> byArea = area => Read<int>(Controller<JobListingController>().GetCountByAreaId(area, c.Company, "de-DE"));
            Func<Guid, int> byLevel = level => Read<int>(Controller<JobListingController>().GetCountByAreaLevelId(level, c.Company, "de-DE"));
            // The counts add up the tree: Graz 2 plus Vienna 1 gives Austria 3, Berlin gives
            // Germany 1, and Europe has all 4.
            Assert.Equal(new[] { 4, 3, 1, 2, 1 }, new[] { byArea(c.Europe), byArea(c.Austria), byArea(c.Germany), byArea(c.Graz), byArea(c.Berlin) });
            // Every level answers 4, because each listing sits under one area of every level.
            Assert.Equal(new[] { 4, 4, 4 }, new[] { byLevel(c.Continent), byLevel(c.Country), byLevel(c.City) });
        }

        [Fact]
        public void CopyingAListingMakesAnInactiveCopyWithItsTextsInTheGivenLanguages()
        {
            var c = NewCatalogue();
            var id = NewListing(c, "J-1", c.Graz, "Welder", "Schweißer");
            var german = Read<List<LanguageDto>>(Controller<LanguageController>().GetList(c.Company)).Where(l => l.LanguageCode == "de-DE");

            Assert.True(Read<bool>(Controller<JobListingController>().PutCopyJobListing(id, JArray.FromObject(german))));

            var copy = Read<List<JobListingDto>>(Controller<JobListingController>().GetListings(c.Company, "en-US")).Single(l => l.Id != id);
            // The copy gets " [Copy]" after its number, is inactive and undated, and keeps its
            // area and category. Its en-US title is empty because only the languages passed in,
            // here de-DE, are copied.
            Assert.Equal(new object[] { "J-1 [Copy]", false, null, c.Graz.ToString(), c.Category.ToString(), "" },
                new object[] { copy.JobListingNumber, copy.IsActive, copy.DatePosted, copy.AreaId, copy.JobCategoryId, copy.Title });
            var copyId = copy.Id.Value;
            Assert.Equal("Schweißer", Read<ListingTitleDto>(Controller<ListingTitleController>().GetListingTitle(copyId, "de-DE")).Title);
            Assert.Equal("Schweißer info", Read<ListingInfoDto>(Controller<ListingInfoController>().GetListingInfo(copyId, "de-DE")).InfoValue);
            Assert.Equal("<p>Schweißer tasks &amp; more</p>", Read<ListingContentDto>(Controller<ListingContentController>().GetListingContent(c.Company, copyId, c.Section, "de-DE")).ContentValue);
            // The original keeps its own two content rows.
            Assert.Equal(2, Rows<ListingContent>().Count(x => x.JobListingId == id));
            Assert.Equal("Welder", Read<ListingTitleDto>(Controller<ListingTitleController>().GetListingTitle(id, "en-US")).Title);
        }

        [Fact]
        public void DeletingAListingRemovesItsUploadedFileTextsAndRows()
        {
            var c = NewCatalogue();
            var id = NewListing(c, "J-1", c.Graz, "Welder", "Schweißer");
            var kept = NewListing(c, "J-2", c.Graz, "Baker", "Bäcker");
            var upload = Controller<ListingFileController>();
            upload.Request.Content = new MultipartFormDataContent { { new ByteArrayContent(Encoding.ASCII.GetBytes("%PDF-1.4 plan")), "file", "plan.pdf" } };
            // SaveFile stores the upload as "{listing id}_plan.pdf" and answers the new row's id.
            var row = Read<Guid>(upload.SaveFile(id, "plan.pdf").Result);
            var path = Path.Combine(Root, "Portals", "0", "JobListingPro", id + "_plan.pdf");
            Assert.Equal("%PDF-1.4 plan", File.ReadAllText(path));
            var file = Read<List<ListingFileDto>>(Controller<ListingFileController>().GetList(id)).Single();
            // The row's FileName drops the extension.
            Assert.Equal(new[] { row.ToString(), "plan", $"/Portals/0/JobListingPro/{id}_plan.pdf" }, new[] { file.Id.ToString(), file.FileName, file.FileLink });

            var planId = Convert.ToInt32(Rows<ListingFile>().Single().FileUrl.Replace("FileID=", ""));
            // A listing file id is refused by the candidate file delete: it answers false and the
            // file stays.
            Assert.False(Read<bool>(Controller<CandidateFileController>().DeleteApplicationFile(planId)));
            Assert.True(File.Exists(path));
            // Deleting an unknown listing answers false.
            Assert.False(Read<bool>(Controller<JobListingController>().Delete(Guid.NewGuid())));
            Assert.True(Read<bool>(Controller<JobListingController>().Delete(id)));

            // The delete removes the stored file, the file row and this listing's texts, while
            // J-2's texts remain.
            Assert.False(File.Exists(path));
            Assert.Null(Read<JobListingDto>(Controller<JobListingController>().GetJobListing(id)));
            Assert.Empty(Rows<ListingFile>());
            Assert.Equal(new[] { kept }, Rows<ListingTitle>().Select(t => t.JobListingId).Distinct());
            Assert.Equal(new[] { kept }, Rows<ListingInfo>().Select(t => t.JobListingId).Distinct());
            Assert.Equal(new[] { kept }, Rows<ListingContent>().Select(t => t.JobListingId).Distinct());
            Assert.Equal("Bäcker", Read<List<JobListingDto>>(Controller<JobListingController>().GetListings(c.Company, "de-DE")).Single().Title);
        }

        /// <summary>
        /// A company in en-US (the portal default) and de-DE with a job category, a job type, a listing section and
        /// three area levels: Europe; Austria, Germany; Graz, Vienna (in Austria), Berlin.
        /// </summary>
        private static Catalogue NewCatalogue()
        {
            // NewCompany makes en-US the portal default, so fr-FR lookups fall back to it.
            var c = new Catalogue { Company = NewCompany("en-US", "de-DE") };
            Controller<JobCategoryController>().PutDatas(c.Company, PerLanguage("Category", "IT", "EDV"));
            // JobCategoryId is shared by the en-US and de-DE rows, so the en-US row gives the
            // catalogue's id.
            c.Category = Read<List<JobCategoryDto>>(Controller<JobCategoryController>().GetList(c.Company)).Single(x => x.Category == "IT").JobCategoryId;
            Controller<JobTypeController>().PutDatas(c.Company, PerLanguage("JobTypeValue", "Full time", "Vollzeit"));
            // There is only one type, so the first row's JobTypeId is the shared one.
            c.Type = Read<List<JobTypeDto>>(Controller<JobTypeController>().GetList(c.Company)).First().JobTypeId;
            Controller<ListingCategoryController>().PutDatas(c.Company, PerLanguage("Category", "Tasks", "Aufgaben", new JObject { ["SortOrderId"] = 1 }));
            c.Section = Read<List<ListingCategoryDto>>(Controller<ListingCategoryController>().GetList(c.Company)).First().ListingCategoryId;
            // Levels get LevelId 1 to 3 in order: Continent, Country, City. ToArray runs each
            // PutDatas once, in that order.
            var levels = new[] { ("Continent", "Kontinent"), ("Country", "Land"), ("City", "Stadt") }.Select((l, i) =>
            {
                Controller<AreaLevelController>().PutDatas(c.Company, PerLanguage("AreaLevelName", l.Item1, l.Item2, new JObject { ["LevelId"] = i + 1 }));
                return Read<List<AreaLevelDto>>(Controller<AreaLevelController>().GetList(c.Company)).Single(x => x.AreaLevelName == l.Item1).AreaLevelId;
            }).ToArray();
            c.Continent = levels[0];
            c.Country = levels[1];
            c.City = levels[2];
            // Areas are made top-down so each parent's id exists before its children.
            c.Europe = NewArea(c.Continent, null, "Europe", "Europa");
            c.Austria = NewArea(c.Country, c.Europe, "Austria", "Österreich");
            c.Germany = NewArea(c.Country, c.Europe, "Germany", "Deutschland");
            c.Graz = NewArea(c.City, c.Austria, "Graz", "Graz");
            c.Vienna = NewArea(c.City, c.Austria, "Vienna", "Wien");
            c.Berlin = NewArea(c.City, c.Germany, "Berlin", "Berlin");
            return c;
        }

        private static Guid NewArea(Guid level, Guid? parent, string en, string de)
        {
            // A root area sends a null ParentId. The shared AreaId is read back from the new en-US
            // row.
            Assert.True(Read<bool>(Controller<AreaController>().PutDatas(level, PerLanguage("AreaName", en, de, new JObject { ["ParentId"] = parent?.ToString() }))));
            return Read<List<AreaDto>>(Controller<AreaController>().GetList(level)).Single(a => a.AreaName == en && a.LanguageCode == "en-US").AreaId;
        }

        /// <summary>A listing with title, info and the section's text in both languages, as the edit form saves it.</summary>
        private static Guid NewListing(Catalogue c, string number, Guid area, string en, string de, DateTime? expires = null, bool active = true, Guid? category = null)
        {
            // A null ExpirationDate leaves the listing without an expiry. The category defaults to
            // the catalogue's own.
            var id = Read<Guid>(Controller<JobListingController>().PutData(0, c.Company, Body(new
            {
                Id = (Guid?)null, JobListingNumber = number, AreaId = area.ToString(), JobCategoryId = (category ?? c.Category).ToString(),
                JobTypeId = c.Type.ToString(), IsActive = active, ExpirationDate = expires
            })));
            foreach (var (language, text) in new[] { ("en-US", en), ("de-DE", de) })
            {
                Controller<ListingTitleController>().PutData(id, Body(new { Id = "", LanguageCode = language, Title = text }));
                Controller<ListingInfoController>().PutData(id, Body(new { Id = "", LanguageCode = language, InfoValue = text + " info" }));
                // The "&amp;" in the HTML appears as "&" in the PDF, without the <p> tags.
                Controller<ListingContentController>().PutData(id, Body(new { JobListingId = id, ListingCategoryId = c.Section, LanguageCode = language, ContentValue = $"<p>{text} tasks &amp; more</p>" }));
            }

            return id;
        }

        /// <summary>One row per language as the list editors send them: the en-US and (unless null) de-DE value of a field.</summary>
        private static object[] PerLanguage(string field, string en, string de, JObject more = null)
        {
            // For example, ("Category", "IT", "EDV") gives two rows, {Category: IT, LanguageCode:
            // en-US} and {Category: EDV, LanguageCode: de-DE}. A null de leaves only the first
            // row. Properties from more go into every row.
            return new[] { ("en-US", en), ("de-DE", de) }.Where(r => r.Item2 != null)
                .Select(r => (object)new JObject(more?.Properties() ?? Enumerable.Empty<JProperty>()) { [field] = r.Item2, ["LanguageCode"] = r.Item1 })
                .ToArray();
        }

        private static List<FilterIdDto> Ids(Guid[] ids)
        {
            // Null stays null, which the search takes as no filter.
            return ids?.Select(i => new FilterIdDto { Id = i }).ToList();
        }

        private static List<T> Rows<T>() where T : class
        {
            using (var db = DataContext.Instance())
            {
                return db.GetRepository<T>().Get().ToList();
            }
        }

        /// <summary>The text shown on the PDF's pages: the decompressed page contents, where iTextSharp writes each line as "(text) Tj".</summary>
        private static string PdfText(byte[] pdf)
        {
            // The response must start with the PDF header before it is parsed.
            Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            var reader = new PdfReader(pdf);
            // Reads each content byte as one character so the "(text)" operands can be searched as
            // strings.
            return string.Concat(Enumerable.Range(1, reader.NumberOfPages).Select(p => Encoding.GetEncoding(28591).GetString(reader.GetPageContent(p))));
        }

        private sealed class Catalogue
        {
            /// <summary>
            /// Category, Type and Section hold ids shared by both language rows, the three level
            /// fields hold AreaLevelIds, and the places hold area ids.
            /// </summary>
            public Guid Company, Category, Type, Section, Continent, Country, City, Europe, Austria, Germany, Graz, Vienna, Berlin;
        }
    }
}
