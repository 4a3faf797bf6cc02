// Stand-in for DNN's PortalSecurity: InputFilter with NoScripting removes <script> blocks,
// on* event attributes and javascript: URLs from the input.
using System;
using System.Text.RegularExpressions;

namespace DotNetNuke.Security
{
    public class PortalSecurity
    {
        [Flags]
        public enum FilterFlag
        {
            /// <summary>
            /// NoScripting is the only flag declared in this stub, whereas DNN's FilterFlag also
            /// has others, such as NoMarkup and NoSQL.
            /// </summary>
            NoScripting = 4
        }

        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        public string InputFilter(string userInput, FilterFlag filterType)
        {
            if (string.IsNullOrEmpty(userInput) || (filterType & FilterFlag.NoScripting) == 0) return userInput ?? "";
            var text = Regex.Replace(userInput, @"<script\b.*?(</script\s*>|$)", "", Options);
            return Regex.Replace(text, @"<[^>]*>", tag =>
            {
                var cleaned = Regex.Replace(tag.Value, @"\s+on\w+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]*)", "", Options);
                return Regex.Replace(cleaned, @"j\s*a\s*v\s*a\s*s\s*c\s*r\s*i\s*p\s*t\s*:", "", Options);
            });
        }
    }
}
