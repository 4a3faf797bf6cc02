using System;
using System.Linq;
using AlteLor.Modules.DorraTia.Components.Domain;

namespace AlteLor.Modules.DorraTia.Components.Services
{
    public class AreaService
    {

        /// <summary>
        /// Get the area from the database. If the areaId is null it will return an empty string.
        /// </summary>
        /// <param name="areaId"></param>
        /// <param name="languageCode"></param> 
        /// <returns></returns>
        public static string GetArea(Guid? areaId, string languageCode)
        {
            if (areaId == null)
            {
                return "";
            }

            var area = GenericService<Area>.GetAll().FirstOrDefault(c => c.AreaId == areaId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            return area == null ? "" : area.AreaName;
        }
    }
}
