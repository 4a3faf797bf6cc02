using System;
using System.IO;
using System.Linq;
using System.Net.Http;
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
        public static readonly string Repo = FindRepo();

        protected TestSite()
        {
            Root = Path.Combine(Path.GetTempPath(), "altelor-tests", Guid.NewGuid().ToString("N"));
            Copy("001_AlteLorModulesCyroRen", "CyroRen");
            Copy("002_AlteLorModulesDorraTia", "DorraTia");
            Copy("003_AlteLorModulesAlviFen", "AlviFen");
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
            return new T { Request = new HttpRequestMessage(), Configuration = new HttpConfiguration() };
        }

        protected static T Read<T>(HttpResponseMessage response)
        {
            return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
        }

        protected static JObject Body(object value)
        {
            return JObject.FromObject(value);
        }

        private void Copy(string part, string folderName)
        {
            var source = Path.Combine(Repo, part, "src");
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories)
                         .Where(f => f.Contains("App_LocalResources") || f.Contains("Providers")))
            {
                var target = Path.Combine(Root, "DesktopModules", folderName, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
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
