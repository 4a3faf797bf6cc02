/*
 * Builds key/value lists for selection controls: languages from .NET specific cultures, countries
 * from the portal's Country list, portal users, and the candidate status and answer type lookups.
 * The country and user lists read PortalSettings.Current, so they need a current portal. Instances
 * come from the ServiceLocator factory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DotNetNuke.Common.Lists;
using DotNetNuke.Entities.Users;
using DotNetNuke.Framework;
using DotNetNuke.Entities.Portals;
using AlteLor.Modules.CyroRen.Backend.Domain;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class ListService : ServiceLocator<IListService, ListService>, IListService
    {
        #region ServiceLocator
        protected override Func<IListService> GetFactory()
        {
            return () => new ListService();
        }
        #endregion
        public IOrderedEnumerable<KeyValuePair<string, string>> GetLanguages()
        {
            var languages = new Dictionary<string, string>();
            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

            foreach (CultureInfo culture in cultures)
            {
                var region = new RegionInfo(culture.Name);

                // The key is "region native name - parent language native name" and the value is
                // "language-REGION", built from two-letter ISO codes. A culture is skipped if its
                // label or its code is already present, so the first culture to produce either one
                // wins.
                if (!languages.ContainsKey(String.Format("{0} - {1}", region.NativeName, culture.Parent.NativeName)) &&
                    !languages.ContainsValue(String.Format("{0}-{1}", culture.Parent.TwoLetterISOLanguageName,
                                                           region.TwoLetterISORegionName)))
                {
                    languages.Add(String.Format("{0} - {1}", region.NativeName, culture.Parent.NativeName),
                                  String.Format("{0}-{1}", culture.Parent.TwoLetterISOLanguageName,
                                                region.TwoLetterISORegionName));
                }
            }

            // Sorted by the display label, not by the code.
            return languages.OrderBy(c => c.Key);
        }

        public IEnumerable<string> GetCountries()
        {
            return (from c in new ListController().GetListEntryInfoItems("Country", "", PortalSettings.Current.PortalId) select c.Text).OrderBy(c => c);
        }

        public IOrderedEnumerable<KeyValuePair<string, int>> GetUsers()
        {
            // Maps each username to its user id and sorts by username. ToDictionary throws if two
            // users share a username.
            var users = UserController.GetUsers(PortalSettings.Current.PortalId).Cast<UserInfo>().ToList().ToDictionary(user => user.Username, user => user.UserID);
            return users.OrderBy(c => c.Key);
        }

        public IOrderedEnumerable<KeyValuePair<string, int>> GetApplicationStatus()
        {
            // Maps each status text to its id and orders by id, not by text. ToDictionary throws
            // if a status text repeats.
            return CandidateStatusService.GetAll().ToDictionary(s => s.Status, s => s.Id).OrderBy(c => c.Value);
        }

        public IOrderedEnumerable<KeyValuePair<string, int>> GetApplicationAnswerTypes()
        {
            // Same shape as the status list: each answer type text maps to its id, ordered by id.
            return ApplicationAnswerTypeService.GetAll().ToDictionary(t => t.AnswerType, t => t.Id).OrderBy(c => c.Value);
        }
    }
}
