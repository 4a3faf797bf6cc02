/*
 * Runs the modules' pages in a real ASP.NET app domain inside the test process. Start copies the
 * host site files, the modules' src folders and the test assemblies into the test's folder, then
 * creates the application host there. Send feeds one hand-built request through HttpRuntime and
 * returns the captured status, headers and body. SiteHost is created in the site's app domain and
 * reached through a remoting proxy, which is why it derives from MarshalByRefObject and Answer is
 * serializable. WebSite creates the host on first use and builds its page, postback and
 * script-service helpers on Send. Its data helpers call CyroRen's controllers directly in the
 * test's own app domain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using AlteLor.Modules.CyroRen.Services.Controllers;
using AlteLor.Modules.CyroRen.TransferObjects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlteLor.Modules.Tests
{
    /// <summary>
    /// The test site served in process by ASP.NET, laid out as start.sh lays it out: the host's Site/ files,
    /// bin/ = the test output's assemblies, DesktopModules/{CyroRen,DorraTia,AlviFen} = the modules' src/ folders.
    /// </summary>
    public sealed class SiteHost : MarshalByRefObject
    {
        /// <summary>
        /// Each entry is "folder under DesktopModules:project folder in the repository", split at
        /// the colon in Start.
        /// </summary>
        private static readonly string[] Modules = { "CyroRen:001_AlteLorModulesCyroRen", "DorraTia:002_AlteLorModulesDorraTia", "AlviFen:003_AlteLorModulesAlviFen" };

        public static SiteHost Start(string root)
        {
            // The host site is copied first. Copy never overwrites, so the resource and provider
            // files TestSite's constructor already placed under DesktopModules are kept.
            Copy(Path.Combine(TestSite.Repo, "stubs", "DotNetNuke", "Site"), root);
            foreach (var module in Modules.Select(m => m.Split(':')))
                Copy(Path.Combine(TestSite.Repo, module[1], "src"), Path.Combine(root, "DesktopModules", module[0]));
            // The test output's assemblies are copied with overwrite. CreateApplicationHost needs
            // the assembly holding SiteHost in bin/ so that it can load the type in the new
            // domain.
            var bin = Directory.CreateDirectory(Path.Combine(root, "bin")).FullName;
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(file, Path.Combine(bin, Path.GetFileName(file)), true);
            // Makes a new app domain rooted at the folder, with "/" as its virtual path, and
            // returns a proxy to a SiteHost created there.
            return (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", root);
        }

        /// <summary>One request: method, path below the site, query, and a form or JSON body.</summary>
        public Answer Send(string method, string path, string query, string contentType = null, string body = null)
        {
            var output = new StringWriter();
            var request = new Request(path, query, output, method, contentType, body);
            // Processing can finish on another thread, so Send waits for Done. If Done is not set
            // within 60 seconds, the wait's result is ignored and whatever was written so far is
            // returned.
            HttpRuntime.ProcessRequest(request);
            request.Done.Wait(TimeSpan.FromSeconds(60));
            // The body is read only after the wait, so it holds everything written to the output
            // writer.
            request.Answer.Body = output.ToString();
            return request.Answer;
        }

        /// <summary>Sets a site setting in the site's app domain, as a changed web.config value would.</summary>
        public void Set(string key, string value) => DotNetNuke.Hosting.Site.Settings[key] = value;

        /// <summary>
        /// A null lifetime lease keeps the remoting proxy from expiring between requests of a long
        /// test.
        /// </summary>
        public override object InitializeLifetimeService() => null;

        /// <summary>
        /// The relative path is cut after the source prefix and its separator, and then the tree is
        /// rebuilt under target.
        /// </summary>
        private static void Copy(string source, string target)
        {
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var to = Path.Combine(target, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                if (!File.Exists(to)) File.Copy(file, to);
            }
        }

        [Serializable]
        public class Answer
        {
            /// <summary>
            /// The status stays 200 unless the runtime sends another one. A header sent twice keeps
            /// its last value.
            /// </summary>
            public int Status = 200;
            public Dictionary<string, string> Headers = new Dictionary<string, string>();
            public string Body;
        }

        private class Request : SimpleWorkerRequest
        {
            private readonly string _path, _method, _contentType;
            private readonly byte[] _body;
            public readonly Answer Answer = new Answer();
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();

            /// <summary>
            /// The base class gets an empty page, because the path is answered by the overrides
            /// below.
            /// </summary>
            public Request(string path, string query, TextWriter output, string method, string contentType, string body) : base("", query, output)
            {
                _path = "/" + path;
                _method = method;
                _contentType = contentType;
                // A null body becomes zero bytes, so the content length is "0".
                _body = Encoding.UTF8.GetBytes(body ?? "");
            }

            public override string GetHttpVerbName() => _method;
            public override string GetUriPath() => _path;
            /// <summary>
            /// For a path through .asmx, the file path ends after ".asmx" and the rest becomes path
            /// info. For example, "/x.asmx/Run" gives IndexOf 2, plus 5 gives 7, so the file path
            /// is "/x.asmx" and the path info is "/Run". Any other path is the file path whole,
            /// with empty path info.
            /// </summary>
            public override string GetFilePath() => _path.Contains(".asmx/") ? _path.Substring(0, _path.IndexOf(".asmx/") + 5) : _path;
            public override string GetPathInfo() => _path.Substring(GetFilePath().Length);
            /// <summary>
            /// The physical path is the app root plus the file path without its leading slash.
            /// </summary>
            public override string GetFilePathTranslated() => HttpRuntime.AppDomainAppPath + GetFilePath().Substring(1);
            public override byte[] GetPreloadedEntityBody() => _body;
            public override bool IsEntireEntityBodyIsPreloaded() => true;
            public override int GetPreloadedEntityBodyLength() => _body.Length;
            public override int GetTotalEntityBodyLength() => _body.Length;
            /// <summary>
            /// The whole body is preloaded, so nothing is left for the runtime to read here.
            /// </summary>
            public override int ReadEntityBody(byte[] buffer, int size) => 0;

            public override string GetKnownRequestHeader(int index)
            {
                // Only content type and length come from this request; other headers fall back to
                // the base class.
                if (index == HeaderContentType) return _contentType;
                return index == HeaderContentLength ? _body.Length.ToString() : base.GetKnownRequestHeader(index);
            }

            public override void SendStatus(int statusCode, string statusDescription) => Answer.Status = statusCode;
            public override void SendKnownResponseHeader(int index, string value) => Answer.Headers[GetKnownResponseHeaderName(index)] = value;
            public override void SendUnknownResponseHeader(string name, string value) => Answer.Headers[name] = value;

            /// <summary>
            /// Done is set at the final flush or at the end of request, whichever comes first;
            /// setting it twice changes nothing.
            /// </summary>
            public override void FlushResponse(bool finalFlush)
            {
                base.FlushResponse(finalFlush);
                if (finalFlush) Done.Set();
            }

            public override void EndOfRequest()
            {
                base.EndOfRequest();
                Done.Set();
            }
        }
    }

    /// <summary>A test site served by <see cref="SiteHost"/>, with its data made through CyroRen's controllers.</summary>
    public abstract class WebSite : TestSite
    {
        /// <summary>
        /// Null until the first request; each test instance starts its own host over its own Root.
        /// </summary>
        private SiteHost _host;

        /// <summary>
        /// The site's app domain, started at the first request. ASP.NET unloads it itself when the test deletes the
        /// site's folder (an unload asked for besides that one hangs Mono, so none is asked for).
        /// </summary>
        private SiteHost Host => _host ?? (_host = SiteHost.Start(Root));

        /// <summary>The HTML of Default.aspx with the given query.</summary>
        protected string Page(string query) => Host.Send("GET", "Default.aspx", query).Body.Replace("\r\n", "\n");

        /// <summary>Posts the page's form back as a browser does, with the event target and the changed fields (name, value, ...).</summary>
        protected SiteHost.Answer PostBack(string query, string page, string target, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(page, "<input ([^>]*)>"))
            {
                // Attribute values are HTML-decoded, so the fields are posted back with their
                // plain values.
                var a = Regex.Matches(input.Groups[1].Value, "(\\w+)=\"([^\"]*)\"").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => HttpUtility.HtmlDecode(m.Groups[2].Value));
                // Only text and hidden inputs are posted, so a submit button is named through
                // __EVENTTARGET instead. An input without a value attribute is sent empty.
                if (a.ContainsKey("name") && (a["type"] == "text" || a["type"] == "hidden")) form[a["name"]] = a.ContainsKey("value") ? a["value"] : "";
            }

            // Singleline lets "." span lines, and the lazy group stops each select at its own
            // closing tag. The pattern needs name to be the first attribute.
            foreach (Match select in Regex.Matches(page, "<select name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                var options = Regex.Matches(select.Groups[2].Value, "<option( selected=\"selected\")? value=\"([^\"]*)\"").Cast<Match>().ToList();
                // As in a browser, a select with no selected option sends its first option.
                var chosen = options.FirstOrDefault(o => o.Groups[1].Success) ?? options.FirstOrDefault();
                if (chosen != null) form[select.Groups[1].Value] = HttpUtility.HtmlDecode(chosen.Groups[2].Value);
            }

            form["__EVENTTARGET"] = target;
            // The given fields are written last, so they override what was read from the page.
            for (var i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            var body = string.Join("&", form.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value)));
            return Host.Send("POST", "Default.aspx", query, "application/x-www-form-urlencoded", body);
        }

        protected void SiteSetting(string key, string value) => Host.Set(key, value);

        /// <summary>Calls a [ScriptService] web method with a JSON body and answers its "d".</summary>
        protected T Service<T>(string path, object args)
        {
            // The args object is serialized as one JSON object whose properties become the
            // method's parameters, and the result is read from the "d" wrapper of the reply.
            var answer = Host.Send("POST", path, "", "application/json; charset=utf-8", JsonConvert.SerializeObject(args));
            return JObject.Parse(answer.Body)["d"].ToObject<T>();
        }

        /// <summary>The options of a drop-down list: text and value.</summary>
        protected static List<string[]> Options(string page, string id)
        {
            // The id is matched as the suffix after "_", so callers pass the server id, for
            // example "txtDelay" for "ctr5_txtDelay". Option text is HTML-decoded, so "&lt;None
            // Specified&gt;" becomes "<None Specified>", while values are left as written.
            var select = Regex.Match(page, "<select name=\"[^\"]*\" id=\"[^\"]*_" + id + "\">(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
            return Regex.Matches(select, "<option(?: selected=\"selected\")? value=\"([^\"]*)\">([^<]*)</option>").Cast<Match>()
                .Select(m => new[] { HttpUtility.HtmlDecode(m.Groups[2].Value), m.Groups[1].Value }).ToList();
        }

        protected static Guid NewCompany(string name, bool active = true)
        {
            return Read<Guid>(Controller<CompanyController>().PutData(0, Body(new { CompanyName = name, Email = "jobs@acme.test", IsActive = active })));
        }

        protected static void NewLanguage(Guid company, string code)
        {
            Controller<LanguageController>().PutData(company, Body(new { LanguageName = code, LanguageCode = code }));
        }

        protected static Guid NewLevel(Guid company, string language, int levelId, string name)
        {
            // PutDatas' answer is not read; the new level's id is found again by name, so Single
            // requires that name to be unique for the company.
            Controller<AreaLevelController>().PutDatas(company, new object[] { Body(new { LanguageCode = language, LevelId = levelId, AreaLevelName = name }) });
            return Read<List<AreaLevelDto>>(Controller<AreaLevelController>().GetList(company)).Single(l => l.AreaLevelName == name).AreaLevelId;
        }

        protected static Guid NewArea(Guid level, string language, string name, Guid? parent = null)
        {
            // A missing parent is sent as null, which makes a top-level area.
            Controller<AreaController>().PutDatas(level, new object[] { Body(new { LanguageCode = language, AreaName = name, ParentId = parent?.ToString() }) });
            return Read<List<AreaDto>>(Controller<AreaController>().GetList(level)).Single(a => a.AreaName == name).AreaId;
        }

        protected static Guid NewCategory(Guid company, string language, string name)
        {
            Controller<JobCategoryController>().PutDatas(company, new object[] { Body(new { LanguageCode = language, Category = name }) });
            return Read<List<JobCategoryDto>>(Controller<JobCategoryController>().GetList(company)).Single(c => c.Category == name).JobCategoryId;
        }

        /// <summary>
        /// Titles come in triples of language, title and info, and each language gets one title row
        /// and one info row, each with an empty Id.
        /// </summary>
        protected static Guid NewListing(Guid company, object listing, params string[] titles)
        {
            var id = Read<Guid>(Controller<JobListingController>().PutData(0, company, Body(listing)));
            for (var i = 0; i < titles.Length; i += 3)
            {
                Controller<ListingTitleController>().PutData(id, Body(new { Id = "", LanguageCode = titles[i], Title = titles[i + 1] }));
                Controller<ListingInfoController>().PutData(id, Body(new { Id = "", LanguageCode = titles[i], InfoValue = titles[i + 2] }));
            }

            return id;
        }
    }
}
