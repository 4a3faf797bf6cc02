namespace AlteLor.Modules.CyroRen.Components.Services
{
    using System.IO;

	/// <summary>
	/// Methods and properties of file service.
	/// </summary>
    public interface IFileService
    {
        /// <summary>
        /// Adds the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileStream">The file stream.</param>
        /// <param name="portalId">The portal identifier.</param>
        /// <returns>The file identifier</returns>
        int AddFile(string fileName, Stream fileStream, int portalId);

		/// <summary>
		/// Adds the candidate file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="fileStream">The file stream.</param>
		/// <param name="portalId">The portal identifier.</param>
		/// <returns>The file identifier</returns>
		int AddCandidateFile(string fileName, Stream fileStream, int portalId);

        /// <summary>
        /// Deletes the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="portalId">The portal identifier.</param>
        void DeleteFile(string fileName, int portalId);

		/// <summary>
		/// Deletes the file.
		/// </summary>
		/// <param name="fileId">The file identifier.</param>
		void DeleteFile(int fileId);

		/// <summary>
		/// Deletes the application file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="portalId">The portal identifier.</param>
		void DeleteApplicationFile(string fileName, int portalId);

		/// <summary>
		/// Creates the folder.
		/// </summary>
		/// <param name="portalId">The portal identifier.</param>
		/// <param name="folder">The folder.</param>
		void CreateFolder(int portalId, string folder);

        /// <summary>
        /// Gets the file unique identifier.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="portalId">The portal identifier.</param>
        /// <returns>The file identifier</returns>
        int GetFileId(string fileName, int portalId);

		/// <summary>
		/// Gets the application file identifier.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="portalId">The portal identifier.</param>
		/// <returns>The file identifier</returns>
		int GetApplicationFileId(string fileName, int portalId);

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <param name="fileId">The file identifier.</param>
        /// <returns>The file name</returns>
        string GetFileName(int fileId);

        /// <summary>
        /// Gets the physical path.
        /// </summary>
        /// <param name="fileId">The file identifier.</param>
        /// <returns>The physical file path</returns>
        string GetPhysicalPath(int fileId);

        /// <summary>
        /// Gets the name of the file without extension.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>The file name</returns>
        string GetFileNameWithoutExtension(string fileName);
    }
}
