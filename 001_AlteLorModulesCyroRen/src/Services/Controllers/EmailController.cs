/*
 * Accepts e-mail requests as loose JSON, converts them into EmailDto (and, for the candidate
 * variant, CandidateDto) and hands the fields to the injected e-mail service, returning its result
 * with status 200. Send requires Edit permission and carries Cc and Bcc addresses. SendMessage
 * needs only View permission, sends to the main address and passes the candidate data along to the
 * service. Both actions check the anti-forgery token.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using DotNetNuke.Common;
using DotNetNuke.Common.Utilities;
using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Web.Api;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.TransferObjects;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    public class EmailController : DnnApiController
    {
        #region Private Properties

        /// <summary>
        /// Set once by the constructor and used by both actions.
        /// </summary>
        private readonly IEmailService _emailService;

        #endregion

        #region Constructor

        public EmailController(IEmailService emailService)
        {
            // Throws for a null service here rather than failing later inside an action.
            Requires.NotNull(emailService);
            _emailService = emailService;
        }

        /// <summary>
        /// Falls back to ServiceLocator's default EmailService when no service is injected.
        /// </summary>
        public EmailController()
            : this(ServiceLocator<IEmailService, EmailService>.Instance)
        {
        }

        #endregion

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Edit)]
        public HttpResponseMessage Send(object email)
        {
            //Converting object into EmailDto
            var jsonSerializerSettings = new JsonSerializerSettings();
            var dataType = typeof(EmailDto);
            // The bound object's string form is parsed as JSON, and fields absent from it keep
            // EmailDto's default values.
            var emailConfiguration = (EmailDto)JsonConvert.DeserializeObject(email.ToString(), dataType, jsonSerializerSettings);

            var emailResponse = _emailService.SendEmail(emailConfiguration.SendToAddress, emailConfiguration.CcAddress, emailConfiguration.BccAddress, emailConfiguration.Subject, emailConfiguration.MailBody, emailConfiguration.FileIds, emailConfiguration.IsHtmlFormat);

            return Request.CreateResponse(HttpStatusCode.OK, emailResponse);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.View)]
        public HttpResponseMessage SendMessage(JObject emailData)
        {
            // Dynamic access lets the body's "email" and "candidate" properties be read by name;
            // if either is absent, the ToString call fails at runtime and the request errors.
            dynamic emailDataObject = emailData;

            //Converting object into EmailDto
            var jsonSerializerSettings = new JsonSerializerSettings();
            var dataType = typeof (EmailDto);
            var emailConfiguration =
                (EmailDto) JsonConvert.DeserializeObject(emailDataObject.email.ToString(), dataType, jsonSerializerSettings);

            //Converting object into CandidateDto
            var dtoCandidateType = typeof(CandidateDto);
            var dtoCandidate =
                (CandidateDto) JsonConvert.DeserializeObject(emailDataObject.candidate.ToString(), dtoCandidateType, jsonSerializerSettings);

            var emailResponse = _emailService.SendEmail(emailConfiguration.SendToAddress, emailConfiguration.Subject,
                emailConfiguration.MailBody, emailConfiguration.FileIds, emailConfiguration.IsHtmlFormat, dtoCandidate);

            return Request.CreateResponse(HttpStatusCode.OK, emailResponse);
        }
    }
}
