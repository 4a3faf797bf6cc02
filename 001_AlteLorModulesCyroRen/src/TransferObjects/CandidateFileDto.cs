/*
 * Describes a file attached to a candidate's communication. The file name and the icon class are
 * both derived from FileLink through FileHelper.
 */
using System;
using System.Web;
using AlteLor.Modules.CyroRen.Helper;

namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class CandidateFileDto : ResourceBaseDto
    {
        public virtual System.Guid CandidateId { get; set; }

        public virtual System.Guid CommunicationId { get; set; }

        
        public virtual string FileUrl { get; set; }

        public virtual string FileLink { get; set; }

        public virtual string FileName 
        { 
            get
            {
                string ret = "";
                // Empty when FileLink is null or empty; otherwise the result of
                // FileHelper.GetFileName for the link.
                if (!String.IsNullOrEmpty(FileLink))
                {
                    ret = FileHelper.GetFileName(FileLink);
                }
                return ret;
            }
        }
        
        public virtual string FileTypeIconClass
        {
            get
            {
                var fileExtension = "";
                // With no link, an empty extension is still passed to FileHelper.GetFileIcon, so
                // the icon lookup always runs.
                if (!String.IsNullOrEmpty(FileLink))
                {
                    fileExtension = FileHelper.GetFileExtension(FileLink);
                }

                return FileHelper.GetFileIcon(fileExtension);
            }
        }
    }
}
