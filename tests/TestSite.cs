/*
 * Gives each test its own folder under the temp path holding the modules' resource and provider
 * files. It points DotNetNuke's Site at that folder and runs its install there, then deletes the
 * folder in Dispose, which xunit calls after each test. Controller, Read and Body let tests call
 * Web API controllers directly and read their JSON answers. FormRequest plays the web server's
 * part when a test runs Download.asmx code in this process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Web;
using System.Web.Http;
using DotNetNuke.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlteLor.Modules.Tests
{
    /// <summary>
    /// A fresh stand-in site for each test: the modules' resources and install scripts under
    /// DesktopModules/, a new SQLite file, the scripts run as at the site's start.
    /// </summary>
    public abstract class TestSite : IDisposable
    {
        /// <summary>
        /// Found once per run by walking up from the test output folder to the folder holding the
        /// solution file.
        /// </summary>
        public static readonly string Repo = FindRepo();

        protected TestSite()
        {
            // A new GUID folder for every test; the "N" format has no hyphens.
            Root = Path.Combine(Path.GetTempPath(), "altelor-tests", Guid.NewGuid().ToString("N"));
            // Only App_LocalResources and Providers files are copied here; SiteHost copies the
            // rest of each src folder when a test first asks for a page.
            Copy("001_AlteLorModulesCyroRen", "CyroRen");
            Copy("002_AlteLorModulesDorraTia", "DorraTia");
            Copy("003_AlteLorModulesAlviFen", "AlviFen");
            // Root is set before Install runs, and the settings are cleared so that values stored
            // by an earlier test in this domain do not carry over.
            Site.Root = Root;
            Site.Settings.Clear();
            Site.Install();
        }

        protected string Root { get; }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }

        /// <summary>A controller as the site builds it for a request.</summary>
        protected static T Controller<T>() where T : ApiController, new()
        {
            // The bare request and configuration let the controller's response helpers build
            // HttpResponseMessages without a web host.
            return new T { Request = new HttpRequestMessage(), Configuration = new HttpConfiguration() };
        }

        protected static T Read<T>(HttpResponseMessage response)
        {
            // Blocks on the response content and deserializes the JSON into T.
            return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
        }

        protected static JObject Body(object value)
        {
            return JObject.FromObject(value);
        }

        /// <summary>A form POST to a method of Download.asmx, as the web server hands it on; the answer is kept.</summary>
        protected sealed class FormRequest : HttpWorkerRequest
        {
            private readonly string _method;
            private readonly byte[] _body;

            public FormRequest(string method, string form)
            {
                _method = method;
                _body = Encoding.UTF8.GetBytes(form);
            }

            public MemoryStream Output { get; } = new MemoryStream();

            /// <summary>Runs the call with this request as the current one.</summary>
            public FormRequest Send(Action call)
            {
                // HttpContext.Current is set so that code reading the request or response sees
                // this one, and it is reset in finally even if the call throws.
                HttpContext.Current = new HttpContext(this);
                try
                {
                    call();
                }
                finally
                {
                    HttpContext.Current = null;
                }

                return this;
            }

            public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();

            public override string GetUriPath() => "/DesktopModules/CyroRen/WebServices/Download.asmx/" + _method;
            public override string GetQueryString() => "";
            public override string GetRawUrl() => GetUriPath();
            public override string GetHttpVerbName() => "POST";
            public override string GetHttpVersion() => "HTTP/1.0";
            public override string GetRemoteAddress() => "127.0.0.1";
            public override int GetRemotePort() => 40000;
            public override string GetLocalAddress() => "127.0.0.1";
            public override int GetLocalPort() => 80;
            /// <summary>
            /// Only content type and length are answered; every other known header is null.
            /// </summary>
            public override string GetKnownRequestHeader(int index) => index == HeaderContentType ? "application/x-www-form-urlencoded" : index == HeaderContentLength ? _body.Length.ToString() : null;
            public override byte[] GetPreloadedEntityBody() => _body;
            public override bool IsEntireEntityBodyIsPreloaded() => true;
            public override void SendStatus(int statusCode, string statusDescription) { }
            public override void SendKnownResponseHeader(int index, string value) => Headers[GetKnownResponseHeaderName(index)] = value;
            public override void SendUnknownResponseHeader(string name, string value) => Headers[name] = value;
            public override void SendResponseFromMemory(byte[] data, int length) => Output.Write(data, 0, length);
            public override void SendResponseFromFile(string filename, long offset, long length) { }
            public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
            public override void FlushResponse(bool finalFlush) { }
            public override void EndOfRequest() { }
        }

        private void Copy(string part, string folderName)
        {
            var source = Path.Combine(Repo, part, "src");
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories)
                         .Where(f => f.Contains("App_LocalResources") || f.Contains("Providers")))
            {
                var target = Path.Combine(Root, "DesktopModules", folderName, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // File.Copy without overwrite works here because Root is a new folder.
                File.Copy(file, target);
            }
        }

        private static string FindRepo()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "AlteLor.Modules.slnx"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }
    }
}
