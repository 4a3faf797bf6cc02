namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System;
    using System.Collections.Generic;

    using AlteLor.Modules.CyroRen.TransferObjects;

	/// <summary>
	/// Methods and properties of company service.
	/// </summary>
    public interface ICompanyService
    {
        /// <summary>
        /// Gets the all by portal identifier.
        /// </summary>
        /// <param name="portalId">The portal identifier.</param>
        /// <returns>A collection of company</returns>
        IEnumerable<CompanyDto> GetAll(int portalId);

        /// <summary>
        /// Gets the all by user identifier.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>A collection of company</returns>
        IEnumerable<CompanyDto> GetAllByUserId(int userId);

		/// <summary>
		/// Gets company by identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <returns>A collection of company</returns>
		CompanyDto GetById(Guid id);

		/// <summary>
		/// Saves the specified portal identifier.
		/// </summary>
		/// <param name="portalId">The portal identifier.</param>
		/// <param name="companyDto">The company dto.</param>
		/// <returns>The company identifier</returns>
		Guid Save(int portalId, CompanyDto companyDto);

		/// <summary>
		/// Deletes company by identifier.
		/// </summary>
		/// <param name="companyId">The company identifier.</param>
		/// <returns><c>true</c> if successfully deleted, otherwise</returns>
		bool Delete(Guid companyId);

		/// <summary>
		/// Determines whether the specified portal identifier exists.
		/// </summary>
        /// <param name="portalId">The portal identifier.</param>
        /// <returns><c>true</c> if exists, otherwise</returns>
        bool Exist(int portalId);

        /// <summary>
        /// Gets the email address.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <returns>The email address</returns>
        string GetEmailAddress(Guid companyId);
    }
}
