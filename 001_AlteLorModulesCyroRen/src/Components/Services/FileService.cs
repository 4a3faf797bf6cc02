/*
 * Stores, looks up and deletes files in the portal's DotNetNuke file system, under a fixed folder
 * and its candidate subfolder. Callers get integer file ids back and use them later to read names,
 * physical paths or delete files. Each add method makes sure its folder exists through
 * CreateFolder before it calls FileManager.AddFile. Lookups by name go through the same folder
 * paths and return 0 or "" when nothing matches. GetFiles alone reads the disk directly rather
 * than the DNN file records.
 */
using System;
using System.IO;
using System.Linq;
using DotNetNuke.Security.Roles;
using DotNetNuke.Services.FileSystem;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class FileService : DotNetNuke.Framework.ServiceLocator<IFileService, FileService>, IFileService
    {
        #region Methods

        private const string Folder = "JobListingPro";
        private const string CandidateFolder = "CandidateFiles";

        /// <summary>
        /// Supplies the factory that the DotNetNuke ServiceLocator base uses to build the shared
        /// Instance.
        /// </summary>
        protected override Func<IFileService> GetFactory()
        {
            return () => new FileService();
        }

        public int AddFile(string fileName, Stream fileStream, int portalId)
        {
            // Folder paths are relative to the portal root. The folder is created on first use,
            // then fetched again so AddFile gets the registered folder record.
            var folder = DotNetNuke.Services.FileSystem.FolderManager.Instance.GetFolder(portalId, Folder);

            if (folder == null)
            {
                CreateFolder(portalId, Folder);
                folder = DotNetNuke.Services.FileSystem.FolderManager.Instance.GetFolder(portalId, Folder);
            }

            return DotNetNuke.Services.FileSystem.FileManager.Instance.AddFile(folder, fileName, fileStream).FileId;
        }

        public int AddCandidateFile(string fileName, Stream fileStream, int portalId)
        {
            // Candidate files live in the nested path "JobListingPro/CandidateFiles". The parent
            // is ensured first, then the nested folder.
            var folderCandidate = $"{Folder}/{CandidateFolder}";
            var folder = DotNetNuke.Services.FileSystem.FolderManager.Instance.GetFolder(portalId, Folder);

            if (folder == null)
            {
                CreateFolder(portalId, Folder);
                DotNetNuke.Services.FileSystem.FolderManager.Instance.GetFolder(portalId, Folder);
            }

            folder = DotNetNuke.Services.FileSystem.FolderManager.Instance.GetFolder(portalId, folderCandidate);

            if (folder == null)
            {
                CreateFolder(portalId, folderCandidate);
                folder = DotNetNuke.Services.FileSystem.FolderManager.Instance.GetFolder(portalId, folderCandidate);
            }

            // Returns the id DNN assigns to the new file record; callers keep it for the id-based
            // methods below.
            return DotNetNuke.Services.FileSystem.FileManager.Instance.AddFile(folder, fileName, fileStream).FileId;
        }

        /// <summary>
        /// Finds the file only in the main folder. A file with that name in the candidate subfolder
        /// is not touched.
        /// </summary>
        public void DeleteFile(string fileName, int portalId)
        {
            var folder = FolderManager.Instance.GetFolder(portalId, Folder);
            var file = FileManager.Instance.GetFile(folder, fileName);
            if (file != null)
            {
                FileManager.Instance.DeleteFile(file);
            }
        }

        public void DeleteApplicationFile(string fileName, int portalId)
        {
            var folder = FolderManager.Instance.GetFolder(portalId, $"{Folder}/{CandidateFolder}");
            var file = FileManager.Instance.GetFile(folder, fileName);
            if (file != null)
            {
                FileManager.Instance.DeleteFile(file);
            }
        }

        public void DeleteFile(int fileId)
        {
            // A missing id is skipped without error.
            var file = FileManager.Instance.GetFile(fileId);
            if (file != null)
            {
                FileManager.Instance.DeleteFile(file);
            }
        }

        /// <summary>
        /// Does nothing when the folder already exists, so repeated calls do not reset its
        /// permissions.
        /// </summary>
        public void CreateFolder(int portalId, string folder)
        {
            var existingFolder = FolderManager.Instance.GetFolder(portalId, folder);

            if (existingFolder == null)
            {
                var newFolder = DotNetNuke.Services.FileSystem.FolderManager.Instance.AddFolder(portalId, folder);

                // Creates the physical directory to match the new folder record. CreateDirectory
                // does nothing if the directory is already there.
                System.IO.Directory.CreateDirectory(newFolder.PhysicalPath);
                FolderManager.Instance.SetFolderPermission(newFolder, 1, 1);

                // Single() throws unless exactly one permission matches the SYSTEM_FOLDER/WRITE
                // code and key.
                var systemFolderWrite = new DotNetNuke.Security.Permissions.PermissionController().GetPermissionByCodeAndKey("SYSTEM_FOLDER", "WRITE")
                    .Cast<DotNetNuke.Security.Permissions.PermissionInfo>()
                    .Single();

                var registeredUsers = new RoleController().GetRoleByName(newFolder.PortalID, "Registered Users");
                
                // Adds a role-level entry (UserID is Null.NullInteger) that sets write to
                // AllowAccess = false for the Registered Users role. The entry takes effect only
                // once SaveFolderPermissions persists it.
                newFolder.FolderPermissions.Add(new DotNetNuke.Security.Permissions.FolderPermissionInfo
                {
                    FolderID = newFolder.FolderID,
                    PermissionID = systemFolderWrite.PermissionID,
                    RoleID = registeredUsers.RoleID,
                    UserID = DotNetNuke.Common.Utilities.Null.NullInteger,
                    PermissionKey = systemFolderWrite.PermissionKey,
                    AllowAccess = false
                });
                DotNetNuke.Security.Permissions.FolderPermissionController.SaveFolderPermissions(newFolder);
            }
        }

        public int GetFileId(string fileName, int portalId)
        {
            var folder = FolderManager.Instance.GetFolder(portalId, Folder);
            // Returns 0 when no file with that name is in the folder, so callers must treat 0 as
            // "not found".
            return FileManager.Instance.GetFile(folder, fileName)?.FileId ?? 0;
        }

        public int GetApplicationFileId(string fileName, int portalId)
        {
            var folder = FolderManager.Instance.GetFolder(portalId, $"{Folder}/{CandidateFolder}");
            return FileManager.Instance.GetFile(folder, fileName)?.FileId ?? 0;
        }

        public string GetFileName(int fileId)
        {
            var file = FileManager.Instance.GetFile(fileId);
            // Returns an empty string, not null, for an unknown id; GetPhysicalPath below follows
            // the same rule.
            return file == null ? "" : file.FileName;
        }
        public string GetPhysicalPath(int fileId)
        {
            var file = FileManager.Instance.GetFile(fileId);
            return file == null ? "" : file.PhysicalPath;
        }
        /// <summary>
        /// Strips only the last extension: "cv.pdf" gives ".pdf" (4 chars), so the result is the
        /// first 6 − 4 = 2 chars, "cv". "archive.tar.gz" gives "archive.tar", a name with no
        /// extension comes back unchanged, and null or empty input returns null.
        /// </summary>
        public string GetFileNameWithoutExtension(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                var fileExtension = Path.GetExtension(fileName);
                if (string.IsNullOrEmpty(fileExtension))
                    return fileName;
                return fileName.Substring(0, fileName.Length - fileExtension.Length);
            }

            return null;
        }

        /// <summary>
        /// Reads the disk path directly, bypassing DNN file records. Directory.GetFiles throws if
        /// the folder does not exist.
        /// </summary>
        public static string[] GetFiles(string folderPath, string searchPattern)
        {
            return Directory.GetFiles(folderPath, searchPattern);
        }

        #endregion
    }
}
