namespace AlteLor.Modules.CyroRen.Components.Services
{
    using AlteLor.Modules.CyroRen.TransferObjects;

    /// <summary>
    /// Methods and properties of license service.
    /// </summary>
    public interface ILicenseService
    {
        /// <summary>
        /// Determines whether the specified domain is licensed.
        /// </summary>
        /// <param name="domain">The domain.</param>
        /// <returns>
        ///   <c>true</c> if the specified domain is licensed, otherwise
        /// </returns>
        bool IsLicensed(string domain);

		/// <summary>
		/// Gets the license status.
		/// </summary>
		/// <param name="domain">The domain.</param>
		/// <returns>A collection of licensing stauts</returns>
		LicenseDto GetLicenseStatus(string domain);

        /// <summary>
        /// Gets the license status.
        /// </summary>
        /// <param name="licenseKey">The license key.</param>
        /// <param name="domain">The domain.</param>
        /// <returns>A collection of licensing stauts</returns>
        LicenseDto GetLicenseStatus(string licenseKey, string domain);

        /// <summary>
        /// Creates the license file.
        /// </summary>
        /// <param name="folderName">Name of the folder.</param>
        /// <param name="licenseKey">The license key.</param>
        void CreateLicenseFile(string folderName, string licenseKey);
    }
}
