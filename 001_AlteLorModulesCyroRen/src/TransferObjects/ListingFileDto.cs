/*
 * Describes a file attached to a job listing in one language, with its name, URL, link and an
 * edit-mode flag.
 */
using System;
using System.IO;
using AlteLor.Modules.CyroRen.Helper;

namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class ListingFileDto : ResourceBaseDto
    {
        public virtual System.Guid JobListingId { get; set; }

        public virtual string LanguageCode { get; set; }

        public virtual string FileName { get; set; }

        public virtual string FileUrl { get; set; }

        public virtual string FileLink { get; set; }

        public virtual bool IsEditMode { get; set; }
        
        public virtual string FileTypeIconClass
        {
            get
            {
                var fileExtension = "";
                // The icon comes from FileLink's extension, read with Path.GetExtension rather
                // than FileHelper. A null or empty link passes an empty extension to GetFileIcon,
                // and FileName plays no part.
                if (!String.IsNullOrEmpty(FileLink))
                {
                    fileExtension = Path.GetExtension(FileLink); 
                }

                return FileHelper.GetFileIcon(fileExtension);
            }
        }
    }
}
