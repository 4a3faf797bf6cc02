/*
 * Declares lookups for languages, countries, users, application statuses and answer types; all but
 * countries come back as ordered key/value pairs.
 */
using System.Collections.Generic;
using System.Linq;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public interface IListService
    {
        IOrderedEnumerable<KeyValuePair<string, string>> GetLanguages();
        IEnumerable<string> GetCountries();
        /// <summary>
        /// Pairs map a string key to an int value; the order is set by the implementation, not by
        /// this contract.
        /// </summary>
        IOrderedEnumerable<KeyValuePair<string, int>> GetUsers();
        IOrderedEnumerable<KeyValuePair<string, int>> GetApplicationStatus();
        IOrderedEnumerable<KeyValuePair<string, int>> GetApplicationAnswerTypes();
    }
}
