// Stand-in for DNN's permissions: the folder permissions the site knows, and a folder's permission list.
using System.Collections;
using DotNetNuke.Services.FileSystem;

namespace DotNetNuke.Security.Permissions
{
    public class PermissionInfo
    {
        public int PermissionID { get; set; }

        public string PermissionKey { get; set; }

        internal string PermissionCode { get; set; }
    }

    public class PermissionController
    {
        /// <summary>
        /// Only two fixed SYSTEM_FOLDER permissions exist here: READ with ID 1 and WRITE with ID 2.
        /// DNN instead reads its permission list from the database.
        /// </summary>
        private static readonly PermissionInfo[] Permissions =
        {
            new PermissionInfo { PermissionID = 1, PermissionCode = "SYSTEM_FOLDER", PermissionKey = "READ" },
            new PermissionInfo { PermissionID = 2, PermissionCode = "SYSTEM_FOLDER", PermissionKey = "WRITE" }
        };

        public ArrayList GetPermissionByCodeAndKey(string permissionCode, string permissionKey)
        {
            var result = new ArrayList();
            foreach (var permission in Permissions)
            {
                if (permission.PermissionCode == permissionCode && permission.PermissionKey == permissionKey) result.Add(permission);
            }

            return result;
        }
    }

    public class FolderPermissionInfo
    {
        public int FolderID { get; set; }

        public int PermissionID { get; set; }

        public int RoleID { get; set; }

        public int UserID { get; set; }

        public string PermissionKey { get; set; }

        public bool AllowAccess { get; set; }
    }

    public class FolderPermissionCollection : CollectionBase
    {
        public int Add(FolderPermissionInfo value)
        {
            return List.Add(value);
        }
    }

    public class FolderPermissionController
    {
        /// <summary>The stand-in keeps no permission store (permissions are not enforced here), so there is nothing to write.</summary>
        public static void SaveFolderPermissions(IFolderInfo folder)
        {
        }
    }
}
