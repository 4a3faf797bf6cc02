/*
 * Static helpers that take a file path apart and map an extension to an icon name. GetFileName and
 * GetFileExtension pass straight through to System.IO.Path. GetFileIcon expects the extension with
 * its leading dot, which is the form Path.GetExtension returns, and looks it up in a fixed table.
 */
using System.IO;

namespace AlteLor.Modules.CyroRen.Helper
{
    public class FileHelper
    {
        public static string GetFileName(string filePath)
        {
            return Path.GetFileName(filePath);
        }

        public static string GetFileExtension(string filePath)
        {
            return Path.GetExtension(filePath);
        }

        public static string GetFileIcon(string fileExtension)
        {
            // Lower-casing makes the lookup case-insensitive, so ".PNG" gives "image". An unlisted
            // or empty extension falls through to "file-o", and a null argument throws before the
            // switch is reached.
            switch (fileExtension.ToLower())
            {
                case ".png":
                case ".jpg":
                case ".gif":
                    return "image";
                case ".txt":
                    return "file-text-o";
                case ".pdf":
                    return "file-pdf-o";
                case ".doc":
                case ".docx":
                    return "file-word-o";
                case ".xls":
                case ".xlsx":
                    return "file-excel-o";
                case ".ppt":
                case ".pptx":
                    return "file-powerpoint-o";
                case ".zip":
                    return "file-zip-o";
                default:
                    return "file-o";
            }
        }
    }
}
