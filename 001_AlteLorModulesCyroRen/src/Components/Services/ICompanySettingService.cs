namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;

	/// <summary>
	/// Methods and properties of company setting service.
	/// </summary>
    public interface ICompanySettingService
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="settingName">The setting name.</param>
        /// <param name="companyId">The company identifier.</param>
        /// <returns>The setting value</returns>
        string GetValue(string settingName, Guid companyId);

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="settingName">The setting name.</param>
        /// <param name="settingValue">The setting value.</param>
        /// <param name="companyId">The company identifier.</param>
        void SetValue(string settingName, string settingValue, Guid companyId);

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <returns>A collection setting</returns>
        Dictionary<string, string> GetAll(Guid companyId);

        /// <summary>
        /// Sets all.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="settings">The settings.</param>
        void SetAll(Guid companyId, Dictionary<string, string> settings);

		/// <summary>
		/// Deletes all.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool DeleteAll(Guid companyId);
    }
}
