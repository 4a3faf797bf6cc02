/*
 * Carries the parts of an outgoing email. FileIds is one string, and IsHtmlFormat marks MailBody
 * as HTML. It has no Id from ResourceBaseDto.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class EmailDto
    {
        public virtual string SendToAddress { get; set; }

        public virtual string CcAddress { get; set; }

        public virtual string BccAddress { get; set; }

        public virtual string Subject { get; set; }

        public virtual string MailBody { get; set; }

        public virtual string FileIds { get; set; }

        public virtual bool IsHtmlFormat { get; set; }
    }
}
