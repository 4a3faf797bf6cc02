namespace AlteLor.Modules.CyroRen.Components.Services
{
	/// <summary>
	/// Methods and properties of settings service.
	/// </summary>
	public interface IBasicSettingService
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="settingName">The setting name.</param>
        /// <param name="portalId">The portal identifier.</param>
        /// <returns>The setting value</returns>
        string GetValue(string settingName, int portalId);

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="settingName">The setting name.</param>
		/// <param name="settingValue">The setting value.</param>
		/// <param name="portalId">The portal identifier.</param>
		void SetValue(string settingName, string settingValue, int portalId);

		/// <summary>
		/// Gets a value indicating whether this instance has settings.
		/// </summary>
		/// <param name="settingName">The setting name.</param>
		/// <param name="portalId">The portal identifier.</param>
		/// <returns><c>true</c> if this instance has settings, otherwise</returns>
		bool Exist(string settingName, int portalId);

        /// <summary>
        /// Gets a value indicating whether this instance has settings.
        /// </summary>
        /// <param name="portalId">The portal identifier.</param>
        /// <returns><c>true</c> if this instance has settings, otherwise</returns>
        bool Exist(int portalId);

        /// <summary>
        /// Gets the default language.
        /// </summary>
        /// <param name="portalId">The portal identifier.</param>
        /// <returns>The language code</returns>
        string GetDefaultLanguage(int portalId);

        /// <summary>
        /// Gets the language.
        /// </summary>
        /// <param name="currentLanguage">The current language.</param>
        /// <param name="companyId">The company identifier.</param>
        /// <param name="portalId">The portal identifier.</param>
        /// <returns>The language code</returns>
        string GetLanguage(string currentLanguage, System.Guid companyId, int portalId);

		/// <summary>
		/// Updates the status.
		/// </summary>
		/// <param name="status">The status.</param>
		/// <param name="id">The identifier.</param>
        void UpdateStatus(string status, int id);
    }
}
