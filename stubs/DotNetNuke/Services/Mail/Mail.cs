// Stand-in for DNN's mail service: hands the message on to System.Net.Mail.SmtpClient, sending to the
// SMTP server given as "host[:port]". Answers "" on success, else the error text.
using System;
using System.Linq;
using System.Net;
using System.Text;

namespace DotNetNuke.Services.Mail
{
    public enum MailFormat
    {
        Text,
        Html
    }

    public enum MailPriority
    {
        Normal,
        Low,
        High
    }

    public class Mail
    {
        public static string SendMail(string mailFrom, string mailTo, string cc, string bcc, MailPriority priority, string subject, MailFormat bodyFormat, Encoding bodyEncoding, string body, string attachment, string smtpServer, string smtpAuthentication, string smtpUsername, string smtpPassword, bool smtpEnableSSL)
        {
            return SendMail(mailFrom, mailTo, cc, bcc, priority, subject, bodyFormat, bodyEncoding, body, string.IsNullOrEmpty(attachment) ? new string[0] : new[] { attachment }, smtpServer, smtpAuthentication, smtpUsername, smtpPassword, smtpEnableSSL);
        }

        public static string SendMail(string mailFrom, string mailTo, string cc, string bcc, MailPriority priority, string subject, MailFormat bodyFormat, Encoding bodyEncoding, string body, string[] attachments, string smtpServer, string smtpAuthentication, string smtpUsername, string smtpPassword, bool smtpEnableSSL)
        {
            try
            {
                using (var message = new System.Net.Mail.MailMessage())
                {
                    message.From = new System.Net.Mail.MailAddress(mailFrom);
                    foreach (var address in Split(mailTo)) message.To.Add(address);
                    foreach (var address in Split(cc)) message.CC.Add(address);
                    foreach (var address in Split(bcc)) message.Bcc.Add(address);
                    message.Priority = (System.Net.Mail.MailPriority)Enum.Parse(typeof(System.Net.Mail.MailPriority), priority.ToString());
                    message.Subject = subject;
                    message.Body = body;
                    message.BodyEncoding = bodyEncoding;
                    message.IsBodyHtml = bodyFormat == MailFormat.Html;
                    foreach (var file in attachments.Where(a => !string.IsNullOrEmpty(a)))
                    {
                        message.Attachments.Add(new System.Net.Mail.Attachment(file));
                    }

                    var server = smtpServer.Split(':');
                    using (var client = new System.Net.Mail.SmtpClient(server[0], server.Length > 1 ? int.Parse(server[1]) : 25))
                    {
                        client.EnableSsl = smtpEnableSSL;
                        // Only "1" (basic sign-in) sets credentials here. DNN also takes "2" for
                        // NTLM with the default credentials, which this stub ignores.
                        if (smtpAuthentication == "1" && !string.IsNullOrEmpty(smtpUsername))
                        {
                            client.Credentials = new NetworkCredential(smtpUsername, smtpPassword);
                        }

                        client.Send(message);
                    }
                }

                return "";
            }
            catch (Exception ex)
            {
                return ex.InnerException != null ? ex.Message + " " + ex.InnerException.Message : ex.Message;
            }
        }

        private static string[] Split(string addresses)
        {
            return (addresses ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
