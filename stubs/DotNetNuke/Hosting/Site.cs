// Stand-in for the DotNetNuke host program: the site this stand-in runs as. It knows the site's
// folder, its settings (web.config appSettings, which tests may override), the SQLite database file,
// and it runs the modules' install scripts once, as DNN's installer does.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using DotNetNuke.Data;

namespace DotNetNuke.Hosting
{
    public static class Site
    {
        private static string _root;

        /// <summary>Settings that override web.config's appSettings (used by tests).</summary>
        public static readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

        /// <summary>The site's folder: DesktopModules/, Portals/, App_Data/ lie below it.</summary>
        public static string Root
        {
            get { return _root ?? (_root = HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory); }
            set { _root = value; }
        }

        public static string DatabaseFile => Path.Combine(Root, "App_Data", "Database.sqlite");

        public static string Setting(string key, string fallback)
        {
            string value;
            if (Settings.TryGetValue(key, out value)) return value;
            return ConfigurationManager.AppSettings[key] ?? fallback;
        }

        public static int IntSetting(string key, int fallback)
        {
            int value;
            return int.TryParse(Setting(key, null), out value) ? value : fallback;
        }

        /// <summary>Pairs "id:text" from a setting like "1:Home;2:Jobs".</summary>
        public static IEnumerable<KeyValuePair<int, string>> ListSetting(string key, string fallback)
        {
            return Setting(key, fallback).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { ':' }, 2))
                .Select(p => new KeyValuePair<int, string>(int.Parse(p[0]), p[1]));
        }

        /// <summary>
        /// Makes the host's own tables (installed scripts, folders, files), then runs each module's install script
        /// (DesktopModules/*/Providers/DataProviders/SqlDataProvider/*.SqlDataProvider) that has not run against this database yet.
        /// </summary>
        public static void Install()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(DatabaseFile));
            var modules = Path.Combine(Root, "DesktopModules");
            var scripts = (Directory.Exists(modules) ? Directory.GetDirectories(modules) : new string[0]).OrderBy(d => d, StringComparer.Ordinal)
                .Select(d => Path.Combine(d, "Providers", "DataProviders", "SqlDataProvider"))
                .Where(Directory.Exists)
                .SelectMany(d => Directory.GetFiles(d, "*.SqlDataProvider").OrderBy(f => f, StringComparer.Ordinal));
            using (var db = (DataContext)DataContext.Instance())
            {
                db.Execute("CREATE TABLE IF NOT EXISTS [InstalledScripts] ([Name] nvarchar(400) NOT NULL PRIMARY KEY)");
                db.Execute("CREATE TABLE IF NOT EXISTS [Folders] ([FolderID] integer NOT NULL PRIMARY KEY, [PortalID] int NOT NULL, [FolderPath] nvarchar(400) NOT NULL)");
                db.Execute("CREATE TABLE IF NOT EXISTS [Files] ([FileId] integer NOT NULL PRIMARY KEY, [FolderID] int NOT NULL, [FileName] nvarchar(400) NOT NULL)");
                foreach (var script in scripts)
                {
                    var name = script.Substring(modules.Length + 1).Replace('\\', '/');
                    if (db.Scalar("SELECT COUNT(*) FROM [InstalledScripts] WHERE [Name] = @0", name) > 0) continue;
                    foreach (var statement in Regex.Split(File.ReadAllText(script), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                    {
                        if (statement.Trim().Length > 0) db.Execute(statement);
                    }

                    db.Execute("INSERT INTO [InstalledScripts] ([Name]) VALUES (@0)", name);
                }
            }
        }
    }
}
