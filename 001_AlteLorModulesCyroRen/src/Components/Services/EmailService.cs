/*
 * Sends mail through the DotNetNuke Mail API, using the host's sender address and SMTP settings.
 * The general overload turns a pipe-separated list of file ids into physical attachment paths
 * through the file service. The candidate overload builds a localized plain-text body from a
 * CandidateDto and hands it to the general overload with no cc or bcc. Both return whatever
 * Mail.SendMail returns.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using DotNetNuke.Common;
using DotNetNuke.ComponentModel;
using DotNetNuke.Entities.Host;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Framework;
using DotNetNuke.Services.Localization;
using DotNetNuke.Services.Mail;
using AlteLor.Modules.CyroRen.Services.Controllers;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class EmailService : ServiceLocator<IEmailService, EmailService>, IEmailService
    {
        #region Constructor

        /// <summary>
        /// Requires.NotNull rejects a null file service at construction time.
        /// </summary>
        public EmailService(
          IFileService fileService)
        {
            Requires.NotNull(fileService);

            _fileService = fileService;
        }

        public EmailService()
            : this(ServiceLocator<IFileService, FileService>.Instance)
        {
        }

        #endregion

        #region Members

        private readonly IFileService _fileService;

        #endregion

        #region IEmailService Members

        protected override System.Func<IEmailService> GetFactory()
        {
            return () => new EmailService();
        }

        /// <summary>
        /// files holds file ids separated by a pipe, optionally ending in one; an empty string
        /// skips attachments and takes the second send call.
        /// </summary>
        public string SendEmail(string sendToAddress, string ccAddress, string bccAddress, string subject, string mailBody, string files, bool isHtmlFormat)
        {
            if (files != "")
            {
                // Trailing pipes are trimmed before splitting, so 12|15| gives the ids 12 and 15
                // rather than a third, empty entry.
                var fileList = files.TrimEnd('|').Split('|');
                // The Select is lazy: paths are resolved when ToArray runs inside the send call,
                // and a non-numeric id makes Convert.ToInt32 throw at that point.
                var allPath = fileList.Select(fileId => _fileService.GetPhysicalPath(Convert.ToInt32(fileId)));

                // Sender, server, credentials and the SSL flag all come from host settings; only
                // the mail format depends on isHtmlFormat.
                return Mail.SendMail(
                    Host.HostEmail,
                    sendToAddress,
                    ccAddress,
                    bccAddress,
                    MailPriority.Normal,
                    subject,
                    isHtmlFormat ? MailFormat.Html : MailFormat.Text,
                    Encoding.UTF8,
                    mailBody,
                    allPath.ToArray(),
                    Host.SMTPServer,
                    "1",
                    Host.SMTPUsername,
                    Host.SMTPPassword,
                    Host.EnableSMTPSSL);
            }
            // Same call as above, with an empty attachment argument in place of the path array.
            return Mail.SendMail(
                    Host.HostEmail,
                    sendToAddress,
                    ccAddress,
                    bccAddress,
                    MailPriority.Normal,
                    subject,
                    isHtmlFormat ? MailFormat.Html : MailFormat.Text,
                    Encoding.UTF8,
                    mailBody,
                    "",
                    Host.SMTPServer,
                    "1",
                    Host.SMTPUsername,
                    Host.SMTPPassword,
                    Host.EnableSMTPSSL);
        }

        /// <summary>
        /// Labels come from the client resource file compiled for the current thread's culture, so
        /// the same candidate produces different label text in each language.
        /// </summary>
        public string SendEmail(string sendToAddress, string subject, string mailBody, string files, bool isHtmlFormat, CandidateDto candidateDto)
        {
            var culture = Thread.CurrentThread.CurrentCulture.Name;
            var clientResources = ComponentBase<ILocalizationProvider, LocalizationProvider>.Instance.GetCompiledResourceFile(PortalSettings.Current, "/DesktopModules/CyroRen/App_LocalResources/ClientResources.resx", culture);

            var initData = new LocalizationController.InitData
            {
                ClientResources = clientResources
            };
            var sb = new StringBuilder();
            sb.AppendLine(candidateDto.Description);
            sb.AppendLine("");
            // Each field is written as label, colon, value, and a null value becomes empty; for
            // example, a FirstName of Ann under the label First name gives the line First name:
            // Ann.
            sb.AppendLine($"{initData.ClientResources["Prefix_Text"]}: {candidateDto.Prefix ?? string.Empty}");
            sb.AppendLine($"{initData.ClientResources["FirstName_Text"]}: {candidateDto.FirstName ?? string.Empty}");
            sb.AppendLine($"{initData.ClientResources["LastName_Text"]}: {candidateDto.LastName ?? string.Empty}");
            sb.AppendLine($"{initData.ClientResources["Address_Text"]}: {candidateDto.Address ?? string.Empty}");
            sb.AppendLine($"{initData.ClientResources["City_Text"]}: {candidateDto.City ?? string.Empty}");
            sb.AppendLine($"{initData.ClientResources["ZipCode_Text"]}: {candidateDto.ZipCode ?? string.Empty}");
            sb.AppendLine($"{initData.ClientResources["State_Text"]}: {candidateDto.State ?? string.Empty}");
            sb.AppendLine($"{initData.ClientResources["Country_Text"]}: {candidateDto.Country ?? string.Empty}");
            sb.AppendLine($"{initData.ClientResources["Email_Text"]}: {candidateDto.Email ?? string.Empty}");
            sb.AppendLine($"{initData.ClientResources["Phone_Text"]}: {candidateDto.Phone ?? string.Empty}");
            sb.AppendLine($"{initData.ClientResources["CellPhone_Text"]}: {candidateDto.CellPhone ?? string.Empty}");
            sb.AppendLine("");
            sb.AppendLine($"{initData.ClientResources["Message_Text"]}:");
            // The caller's message comes last, after the Message label line.
            sb.AppendLine(mailBody);

            // Reuses the general overload with empty cc and bcc, and passes files through
            // unchanged.
            return SendEmail(sendToAddress, "", "", subject, sb.ToString(), files, isHtmlFormat);
        }

        #endregion

    }
}
