/*
 * Returns the first "/xx-xx/" lowercase segment of a URL without its slashes, such as "en-us". It
 * returns an empty string when there is no match, and "/en-US/" does not match.
 */
using System.Text.RegularExpressions;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Entities.Tabs;

namespace AlteLor.Modules.CyroRen.Helper
{
    public class UrlHelper
    {
        public static string GetLanguageCode(string url)
        {
            var regex = new Regex(@"/[a-z]{2}-[a-z]{2}/");
            Match match = regex.Match(url);

            if (!match.Success)
            {
                return "";
            }

            return match.Groups[0].Value.Replace("/", "");
        }
    }
}
