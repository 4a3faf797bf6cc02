namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;

    using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of company module service.
	/// </summary>
    public interface ICompanyModuleService
    {
        /// <summary>
        /// Gets the module ids.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <returns>A collection of company module</returns>
        IEnumerable<int> GetModuleIds(Guid companyId);

		/// <summary>
		/// Gets module category by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>A collection of company module</returns>
		CompanyModuleDto GetById(Guid id);

        /// <summary>
        /// Gets the company id.
        /// </summary>
        /// <param name="moduleId">The module identifier.</param>
        /// <returns>A collection of company module</returns>
        Guid? GetCompanyId(int moduleId);

		/// <summary>
		/// Saves the specified module identifier.
		/// </summary>
		/// <param name="moduleId">The module identifier.</param>
		/// <param name="companyId">The company identifier.</param>
		/// <returns><c>true</c> if successfully saved, otherwise</returns>
		bool Save(int moduleId, Guid companyId);

		/// <summary>
		/// Deletes the specified module identifier.
		/// </summary>
		/// <param name="moduleId">The module identifier.</param>
		/// <param name="companyId">The company identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(int moduleId, Guid companyId);
    }
}
