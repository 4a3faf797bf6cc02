// Stand-in for DNN's file system: folders and files on disk below the site's Portals/{portalId}/,
// with stable integer ids kept in the site's database (tables Folders and Files, made by Site.Install).
using System.IO;
using System.Linq;
using DotNetNuke.Data;
using DotNetNuke.Hosting;
using DotNetNuke.Security.Permissions;

namespace DotNetNuke.Services.FileSystem
{
    public interface IFolderInfo
    {
        int FolderID { get; }

        int PortalID { get; }

        string PhysicalPath { get; }

        FolderPermissionCollection FolderPermissions { get; }
    }

    public interface IFileInfo
    {
        int FileId { get; }

        string FileName { get; }

        string PhysicalPath { get; }
    }

    public interface IFolderManager
    {
        IFolderInfo AddFolder(int portalId, string folderPath);

        IFolderInfo GetFolder(int portalId, string folderPath);

        void SetFolderPermission(IFolderInfo folder, int permissionId, int roleId);
    }

    public interface IFileManager
    {
        IFileInfo AddFile(IFolderInfo folder, string fileName, Stream fileContent);

        IFileInfo GetFile(IFolderInfo folder, string fileName);

        IFileInfo GetFile(int fileId);

        void DeleteFile(IFileInfo file);
    }

    internal class FolderInfo : IFolderInfo
    {
        public int FolderID { get; set; }

        public int PortalID { get; set; }

        public string FolderPath { get; set; }

        public string PhysicalPath => Path.Combine(Site.Root, "Portals", PortalID.ToString(), FolderPath) + "/";

        public FolderPermissionCollection FolderPermissions { get; } = new FolderPermissionCollection();
    }

    internal class FileInfo : IFileInfo
    {
        public int FileId { get; set; }

        public int FolderID { get; set; }

        public string FileName { get; set; }

        public string PhysicalPath => ((FolderInfo)FolderManager.Find("[FolderID] = @0", FolderID)).PhysicalPath + FileName;
    }

    public class FolderManager : IFolderManager
    {
        internal static DataContext Db => (DataContext)DataContext.Instance();

        public static IFolderManager Instance { get; } = new FolderManager();

        public IFolderInfo AddFolder(int portalId, string folderPath)
        {
            Db.Execute("INSERT INTO [Folders] ([PortalID], [FolderPath]) VALUES (@0, @1)", portalId, folderPath);
            var folder = GetFolder(portalId, folderPath);
            Directory.CreateDirectory(folder.PhysicalPath);
            return folder;
        }

        public IFolderInfo GetFolder(int portalId, string folderPath)
        {
            return Find("[PortalID] = @0 AND [FolderPath] = @1", portalId, folderPath);
        }

        public void SetFolderPermission(IFolderInfo folder, int permissionId, int roleId)
        {
            // The permission goes only into this object's in-memory collection, while DNN also
            // saves it; Find builds a new FolderInfo on each lookup, so a later GetFolder here
            // does not show it.
            folder.FolderPermissions.Add(new FolderPermissionInfo { FolderID = folder.FolderID, PermissionID = permissionId, RoleID = roleId, AllowAccess = true });
        }

        internal static IFolderInfo Find(string where, params object[] args)
        {
            return Db.Query(typeof(FolderInfo), "SELECT * FROM [Folders] WHERE " + where, args).Cast<IFolderInfo>().FirstOrDefault();
        }
    }

    public class FileManager : IFileManager
    {
        private static DataContext Db => FolderManager.Db;

        public static IFileManager Instance { get; } = new FileManager();

        public IFileInfo AddFile(IFolderInfo folder, string fileName, Stream fileContent)
        {
            // There is no file-extension or permission check here, unlike DNN's AddFile, which
            // rejects extensions that are not on the host's allowed list.
            using (var file = File.Create(Path.Combine(folder.PhysicalPath, fileName)))
            {
                fileContent.CopyTo(file);
            }

            if (GetFile(folder, fileName) == null)
            {
                Db.Execute("INSERT INTO [Files] ([FolderID], [FileName]) VALUES (@0, @1)", folder.FolderID, fileName);
            }

            return GetFile(folder, fileName);
        }

        public IFileInfo GetFile(IFolderInfo folder, string fileName)
        {
            return folder == null ? null : Find("[FolderID] = @0 AND [FileName] = @1", folder.FolderID, fileName);
        }

        public IFileInfo GetFile(int fileId)
        {
            return Find("[FileId] = @0", fileId);
        }

        public void DeleteFile(IFileInfo file)
        {
            File.Delete(file.PhysicalPath);
            Db.Execute("DELETE FROM [Files] WHERE [FileId] = @0", file.FileId);
        }

        private static IFileInfo Find(string where, params object[] args)
        {
            return Db.Query(typeof(FileInfo), "SELECT * FROM [Files] WHERE " + where, args).Cast<IFileInfo>().FirstOrDefault();
        }
    }
}
