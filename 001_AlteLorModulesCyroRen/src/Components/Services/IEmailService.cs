namespace AlteLor.Modules.CyroRen.Components.Services
{
    using AlteLor.Modules.CyroRen.TransferObjects;

    /// <summary>
    /// Methods and properties of email service.
    /// </summary>
    public interface IEmailService
    {
        /// <summary>
        /// Sends the email.
        /// </summary>
        /// <param name="sendToAddress">To address.</param>
        /// <param name="ccAddress">Cc address.</param>
        /// <param name="bccAddress">Bcc address.</param>
        /// <param name="subject">Subject.</param>
        /// <param name="mailBody">Body of the mail.</param>
        /// <param name="files">Files.</param>
        /// <param name="isHtmlFormat">if set to <c>true</c> [HTML format].</param>
        /// <returns>Null if successful, otherwise a message</returns>
        string SendEmail(string sendToAddress, string ccAddress, string bccAddress, string subject, string mailBody, string files, bool isHtmlFormat);

		/// <summary>
		/// Sends the email.
		/// </summary>
		/// <param name="sendToAddress">To address.</param>
		/// <param name="subject">Subject.</param>
		/// <param name="mailBody">Body of the mail.</param>
		/// <param name="files">Files.</param>
		/// <param name="isHtmlFormat">if set to <c>true</c> [HTML format].</param>
		/// <param name="candidateDto">The candidate dto.</param>
		/// <returns>Null if successful, otherwise a message</returns>
		string SendEmail(string sendToAddress, string subject, string mailBody, string files, bool isHtmlFormat, CandidateDto candidateDto);
	}
}
