using System.Web;

namespace AlteLor.Modules.CyroRen.Helper
{
    /// <summary>
    /// Turns the HTML of a listing's text into plain text.
    /// </summary>
    public static class HtmlRemoval
    {
        /// <summary>
        /// Removes the HTML tags, walking the text char by char.
        /// </summary>
        public static string StripTagsCharArray(string source)
        {
            var array = new char[(source ?? "").Length];
            var arrayIndex = 0;
            var inside = false;

            foreach (var let in source ?? "")
            {
                if (let == '<')
                {
                    inside = true;
                    continue;
                }

                if (let == '>')
                {
                    inside = false;
                    continue;
                }

                if (!inside)
                {
                    array[arrayIndex] = let;
                    arrayIndex++;
                }
            }

            return new string(array, 0, arrayIndex);
        }

        /// <summary>
        /// Turns HTML character entities (&amp;amp;, &amp;nbsp;, &amp;#228; ...) into their characters.
        /// </summary>
        public static string ConvertSpecialCharaters(string source)
        {
            return HttpUtility.HtmlDecode(source);
        }
    }
}
