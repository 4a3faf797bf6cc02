/*
 * Describes a file by integer id, name and link, without the Id of ResourceBaseDto.
 */
using System;
using AlteLor.Modules.CyroRen.Helper;

namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class FileDto
    {
        public virtual int FileId { get; set; }

        public virtual string FileName { get; set; }

        public virtual string FileLink { get; set; }

        
        public virtual string FileTypeIconClass {
            get
            {
                var fileExtension = "";
                // Reads the extension from FileName rather than FileLink, with the leading dot
                // that Path.GetExtension keeps: report.pdf gives .pdf. An empty name passes an
                // empty extension to GetFileIcon.
                if (!String.IsNullOrEmpty(FileName))
                {
                    fileExtension = System.IO.Path.GetExtension(FileName);
                }

                return FileHelper.GetFileIcon(fileExtension);
            }
        }
    }
}
