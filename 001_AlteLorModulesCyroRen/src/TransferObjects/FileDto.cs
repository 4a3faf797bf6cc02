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
                var fileSplit = "";
                if (!String.IsNullOrEmpty(FileName))
                {
                    fileSplit = System.IO.Path.GetExtension(FileName);
                }

                return FileHelper.GetFileIcon(fileSplit);
            }
        }
    }
}
