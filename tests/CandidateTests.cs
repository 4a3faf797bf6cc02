/*
 * Drives the CyroRen candidate controllers directly: uploading and deleting candidate files,
 * creating, updating, filtering and deleting candidates with their applications and messages,
 * exporting the candidate list as an XLS workbook, and sending mail. CyroRenSite supplies the
 * company, listing and candidate each test starts from, made through the controllers as well.
 * SmtpSink acts as the mail server: its constructor points Site.Settings["SMTPServer"] at a
 * loopback port and starts a background accept loop. Each received message's DATA lands in
 * Messages, which a test reads after the sending controller call returns. Disposing the sink stops
 * the listener, so later sends fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using AlteLor.Modules.CyroRen.Services.Controllers;
using AlteLor.Modules.CyroRen.TransferObjects;
using AlteLor.Modules.CyroRen.WebServices;
using DotNetNuke.Hosting;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace AlteLor.Modules.Tests
{
    public class CandidateTests : CyroRenSite
    {
        [Fact]
        public void CandidateAppliesWithFilesAndTheCompanyGetsTheApplicationMail()
        {
            // The sink must exist before anything is sent, because its constructor rewrites the
            // SMTP setting the site reads.
            using (var smtp = new SmtpSink())
            {
                var company = NewCompany("en-US");
                var listing = NewListing(company, "Welder");
                var cv = Upload(listing, "cv.pdf");
                var photo = Upload(listing, "photo.png");
                var folder = Path.Combine(Root, "Portals", "0", "JobListingPro", "CandidateFiles");
                Assert.Equal($"/Portals/0/JobListingPro/CandidateFiles/{listing}_ann_at_mail.test_cv.pdf", cv.FileLink);
                // Deleting the photo also removes it from disk, so only the CV is left in the
                // folder.
                Assert.True(Read<bool>(Controller<CandidateFileController>().DeleteApplicationFile(photo.FileId)));
                Assert.Equal(new[] { $"{listing}_ann_at_mail.test_cv.pdf" }, Directory.GetFiles(folder).Select(Path.GetFileName));

                Assert.False(Read<bool>(Controller<CandidateController>().Exists(company, "ann@mail.test")));
                var id = Read<Guid>(Controller<CandidateController>().PutData(company, Body(new { FirstName = "Ann", LastName = "Lee", Email = "ann@mail.test" })));
                Assert.True(Read<bool>(Controller<CandidateController>().Exists(company, "ANN@mail.test")));
                var candidate = Read<CandidateDto>(Controller<CandidateController>().GetCandidateByEmail(company, "ann@mail.test"));
                candidate.Phone = "555";
                // An update answers the id of the candidate it changed.
                Assert.Equal(id, Read<Guid>(Controller<CandidateController>().PutUpdateData(id, Body(candidate))));
                // The steps run in order: the application links the candidate to the listing, the
                // message comes next, and the uploaded CV is then attached to that message by a
                // "FileID=" reference.
                Controller<CandidateListingController>().PutData(id, Body(new { JobListingId = listing, StatusId = 1, SalaryRequirements = "50k" }));
                var message = Read<Guid>(Controller<CandidateCommunictionController>().PutData(id, Body(new { JobListingId = listing, Subject = "Application", Message = "Hire me" })));
                Controller<CandidateFileController>().PutData(id, Body(new { CommunicationId = message, FileUrl = "FileID=" + cv.FileId }));

                var to = Read<string>(Controller<CompanyController>().GetCompanyEmailAddress(company));
                // FileIds is a list of file ids, each ending in "|". SendMessage takes the mail
                // and the candidate together in one body.
                var email = new { SendToAddress = to, Subject = "Application Welder", MailBody = "Hire me", FileIds = cv.FileId + "|" };
                // An empty string is the success answer; a failure answers with text instead.
                Assert.Equal("", Read<string>(Controller<EmailController>().SendMessage(Body(new { email, candidate }))));

                // Single requires exactly one received message. The attachment shows up under its
                // stored file name.
                var mail = smtp.Messages.Single();
                Assert.Contains("To: jobs@acme.test", mail);
                Assert.Contains($"{listing}_ann_at_mail.test_cv.pdf", mail);
                Assert.Equal("555", Read<CandidateDto>(Controller<CandidateController>().GetCandidate(id)).Phone);
                var application = Read<List<CandidateListingDto>>(Controller<CandidateListingController>().GetList(id)).Single();
                // Status 1 is shown as "New". The application carries the message text and the
                // file attached to that message.
                Assert.Equal(new[] { "Welder", "New", "50k", "Hire me", cv.FileLink }, new[] { application.Title, application.Status, application.SalaryRequirements, application.Message, application.CandidateFiles.Single().FileLink });
            }
        }

        [Fact]
        public void CandidatesApplicationsAndMessagesAreManaged()
        {
            var company = NewCompany("en-US");
            var listing = NewListing(company, "Welder");
            var id = NewCandidate(company, "Lee", "Ann");
            var applicationId = Read<Guid>(Controller<CandidateListingController>().PutData(id, Body(new { JobListingId = listing, StatusId = 1 })));
            // Moves the application to status 3, which the status list names "Interview".
            Assert.True(Read<bool>(Controller<CandidateListingController>().PutUpdateData(id, listing, 3)));
            var statuses = Read<List<KeyValuePair<string, int>>>(Controller<ListController>().GetApplicationStatus());
            Assert.Equal(3, statuses.Single(s => s.Key == "Interview").Value);
            Assert.Equal(3, Read<CandidateListingDto>(Controller<CandidateListingController>().GetCandidateListing(applicationId)).StatusId);
            Assert.Equal("Interview", Read<List<CandidateListingDto>>(Controller<CandidateListingController>().GetList(id)).Single().Status);

            // Users come back by name, editor before host.
            Assert.Equal(new[] { "editor", "host" }, Read<List<KeyValuePair<string, int>>>(Controller<ListController>().GetUsers()).Select(u => u.Key));
            // The default current user counts as admin; users 2 and -1 do not.
            Assert.True(Read<bool>(Controller<UserController>().IsAdmin()));
            Site.Settings["CurrentUserId"] = "2";
            Assert.False(Read<bool>(Controller<UserController>().IsAdmin()));
            Site.Settings["CurrentUserId"] = "-1";
            Assert.False(Read<bool>(Controller<UserController>().IsAdmin()));
            // User 2 is set again so the message below is recorded with agent id 2.
            Site.Settings["CurrentUserId"] = "2";
            var agent = Read<int>(Controller<UserController>().GetUserId());
            var file = SaveCommunicationFile("offer.txt");
            var message = Read<Guid>(Controller<CandidateCommunictionController>().PutData(id, Body(new { JobListingId = listing, AgentUserId = agent, Subject = "Offer", Message = "Welcome" })));
            Controller<CandidateFileController>().PutData(id, Body(new { CommunicationId = message, FileUrl = "FileID=" + file.FileId }));
            var talk = Read<List<CandidateCommunicationDto>>(Controller<CandidateCommunictionController>().GetList(id, listing)).Single();
            // A message with an agent id gets CssClass "agent".
            Assert.Equal(new[] { "Offer", "agent", file.FileLink }, new[] { talk.Subject, talk.CssClass, talk.CandidateFiles.Single().FileLink });
            Assert.True(File.Exists(Root + file.FileLink));
            Assert.Equal(2, Read<CandidateCommunicationDto>(Controller<CandidateCommunictionController>().GetCandidateCommunication(message)).AgentUserId);

            var before = Read<CandidateDto>(Controller<CandidateController>().GetCandidate(id)).LastActivity;
            Controller<CandidateController>().UpdateLastActivity(id);
            Assert.True(Read<CandidateDto>(Controller<CandidateController>().GetCandidate(id)).LastActivity > before);

            // Deleting the message also deletes the file attached to it from disk.
            Assert.True(Read<bool>(Controller<CandidateCommunictionController>().Delete(message)));
            Assert.False(File.Exists(Root + file.FileLink));
            Assert.True(Read<bool>(Controller<CandidateListingController>().Delete(applicationId)));
            Assert.Empty(Read<List<CandidateListingDto>>(Controller<CandidateListingController>().GetList(id)));
            Assert.True(Read<bool>(Controller<CandidateController>().Delete(id)));
            Assert.Null(Read<CandidateDto>(Controller<CandidateController>().GetCandidate(id)));
            // A second delete of the same candidate answers false.
            Assert.False(Read<bool>(Controller<CandidateController>().Delete(id)));
        }

        [Fact]
        public void StatusFilterZeroGivesActiveOneInactiveOtherAllOfTheCompany()
        {
            var company = NewCompany("en-US");
            // This candidate belongs to another company and must never show up in the lists below.
            NewCandidate(NewCompany("en-US"), "Other", "Company");
            NewCandidate(company, "Young", "Ann");
            NewCandidate(company, "Abel", "Bob");
            var gone = NewCandidate(company, "Abel", "Al");
            var dto = Read<CandidateDto>(Controller<CandidateController>().GetCandidate(gone));
            dto.IsActive = false;
            Controller<CandidateController>().PutUpdateData(gone, Body(dto));

            // FullName reads last name then first name, and the list is sorted by it, so "Abel Al"
            // comes before "Abel Bob".
            Func<int, string> names = status => string.Join(",", Read<List<CandidateDto>>(Controller<CandidateController>().GetList(company, status)).Select(c => c.FullName));
            // Status 0 lists only active candidates, 1 only inactive ones, and 2 and -1 list all
            // of the company's candidates.
            Assert.Equal("Abel Bob,Young Ann", names(0));
            Assert.Equal("Abel Al", names(1));
            Assert.Equal("Abel Al,Abel Bob,Young Ann", names(2));
            Assert.Equal(names(2), names(-1));
        }

        [Fact]
        public void CandidateListIsDownloadedAsXlsThroughDownloadAsmx()
        {
            var company = NewCompany("en-US");
            NewCandidate(company, "Lee", "Ann");
            // Each user entry is id:name:role. Only user 1 is in Administrators.
            Site.Settings["Users"] = "1:host:Administrators;2:editor:Registered Users";
            Site.Settings["CurrentUserId"] = "2";
            // The form value "params" is the company id and the status filter, separated by a
            // comma. User 2 gets an empty response.
            var refused = new FormRequest("DownloadCandidateExcelList", "params=" + company + ",0").Send(() => new Download().DownloadCandidateExcelList());
            Assert.Equal(0, refused.Output.Length);
            Site.Settings["CurrentUserId"] = "1";
            var request = new FormRequest("DownloadCandidateExcelList", "params=" + company + ",0").Send(() => new Download().DownloadCandidateExcelList());

            // The file name ends in a 14-digit timestamp.
            Assert.Matches(@"^attachment; filename=Candidates_\d{14}\.xls$", request.Headers["Content-Disposition"]);
            var sheet = new HSSFWorkbook(new MemoryStream(request.Output.ToArray())).GetSheet("Candidates");
            Assert.Equal(new[] { "Last name", "Lee" }, new[] { sheet.GetRow(0).GetCell(0).StringCellValue, sheet.GetRow(1).GetCell(0).StringCellValue });
            // LastRowNum 1 means the header plus one candidate row.
            Assert.Equal(1, sheet.LastRowNum);
        }

        [Fact]
        public void SpreadsheetHasTheLabelledHeaderAndOneRowPerCandidate()
        {
            var company = NewCompany("en-US");
            var listing = NewListing(company, "Welder");
            var ann = NewCandidate(company, "Lee", "Ann");
            NewCandidate(company, "Abel", "Bob");
            Controller<CandidateListingController>().PutData(ann, Body(new { JobListingId = listing, StatusId = 2, SalaryRequirements = "50k" }));

            var response = Controller<CandidateController>().GetCandidateListFile(company, 2);
            // Status 2 exports every candidate.
            var sheet = new HSSFWorkbook(response.Content.ReadAsStreamAsync().Result).GetSheetAt(0);
            // Reads the 16 header columns of a row, and a missing cell counts as "".
            Func<int, string[]> row = i => Enumerable.Range(0, 16).Select(c => sheet.GetRow(i).GetCell(c)?.StringCellValue ?? "").ToArray();

            Assert.Equal("Candidates", sheet.SheetName);
            // The header plus two rows, sorted by last name, so Abel comes before Lee.
            Assert.Equal(2, sheet.LastRowNum);
            Assert.Equal(new[] { "Last name", "First name", "Prefix", "Title", "Address", "City", "Zip code", "State", "Country", "Email", "Phone", "Cell phone", "Description", "Applications", "Last activity", "Active" }, row(0));
            Assert.Equal(new[] { "Abel", "Bob", "" }, row(1).Take(3));
            // Keeps columns 0, 1, 9, 13 and 15: the names, email, applications block and active
            // flag. Status 2 is shown as "In review". Each application becomes a block of title
            // with number, status, salary and start date, closed by a dashed line.
            Assert.Equal("Lee|Ann|ann.lee@mail.test|Welder [J-7]\nStatus: In review\nSalary requirement: 50k\nAvailable start date: -\n---------------------------------------\n|True",
                string.Join("|", row(2).Where((v, c) => c < 2 || c == 9 || c == 13 || c == 15)));
        }

        [Fact]
        public void MessageBodyCarriesTheCandidateDetailsUnderTheResourceLabels()
        {
            using (var smtp = new SmtpSink())
            {
                // The candidate lacks several fields, and each missing one still prints its label
                // with nothing after it.
                var candidate = new { Description = "Ten years of welding", Title = "Dr.", FirstName = "Ann", LastName = "Lee", City = "Graz", Email = "ann@mail.test", Phone = "555" };
                var email = new { SendToAddress = "jobs@acme.test", Subject = "Application", MailBody = "Hire me", FileIds = "" };
                Assert.Equal("", Read<string>(Controller<EmailController>().SendMessage(Body(new { email, candidate }))));

                // Decode is needed because the body arrives base64 encoded.
                Assert.Contains("Ten years of welding\n\nPrefix: \nFirst name: Ann\nLast name: Lee\nAddress: \nCity: Graz\nZip code: \nState: \nCountry: \n"
                    + "Email: ann@mail.test\nPhone: 555\nCell phone: \n\nMessage:\nHire me\n", SmtpSink.Decode(smtp.Messages.Single()));
            }
        }

        [Fact]
        public void SendDeliversWithAttachmentsByFileIdOrAnswersTheError()
        {
            using (var smtp = new SmtpSink())
            {
                var file = SaveCommunicationFile("offer.txt");
                // IsHtmlFormat makes the body go out as text/html. The file is attached through
                // its id in FileIds.
                var email = Body(new { SendToAddress = "ann@mail.test", CcAddress = "boss@acme.test", BccAddress = "", Subject = "Offer", MailBody = "<p>Welcome</p>", FileIds = file.FileId + "|", IsHtmlFormat = true });
                Assert.Equal("", Read<string>(Controller<EmailController>().Send(email)));

                var mail = smtp.Messages.Single();
                Assert.Contains("Cc: boss@acme.test", mail);
                Assert.Contains("text/html", mail);
                Assert.Contains("offer.txt", mail);
                Assert.Contains("<p>Welcome</p>", SmtpSink.Decode(mail));

                // Disposing inside the using stops the listener, so the second Send answers with
                // error text instead of "".
                smtp.Dispose();
                Assert.NotEqual("", Read<string>(Controller<EmailController>().Send(email)));
            }
        }

        private FileDto Upload(Guid listing, string name)
        {
            var controller = Controller<CandidateFileController>();
            // The multipart body must be set on the controller's request before the save reads it.
            // "file" is the form field name.
            controller.Request.Content = new MultipartFormDataContent { { new ByteArrayContent(Encoding.UTF8.GetBytes("content of " + name)), "file", name } };
            // Result blocks until the asynchronous save has finished.
            return Read<FileDto>(controller.SaveApplicationFile(listing, name, "ann@mail.test").Result);
        }

        private FileDto SaveCommunicationFile(string name)
        {
            var controller = Controller<CandidateFileController>();
            controller.Request.Content = new MultipartFormDataContent { { new ByteArrayContent(Encoding.UTF8.GetBytes("content of " + name)), "file", name } };
            return Read<FileDto>(controller.SaveCommunicationFile(name).Result);
        }
    }

    /// <summary>The test site with the company, listing and candidate a test starts from, made through the controllers.</summary>
    public abstract class CyroRenSite : TestSite
    {
        protected static Guid NewCompany(params string[] languages)
        {
            Controller<BasicSettingController>().SetValue("DefaultLanguage", languages[0], 0);
            var company = Read<Guid>(Controller<CompanyController>().PutData(0, Body(new { CompanyName = "Acme", Email = "jobs@acme.test", IsActive = true })));
            foreach (var language in languages)
            {
                Controller<LanguageController>().PutData(company, Body(new { LanguageName = language, LanguageCode = language }));
            }

            return company;
        }

        protected static Guid NewListing(Guid company, string title)
        {
            // Every listing gets the number "J-7" and a title in en-US only.
            var listing = Read<Guid>(Controller<JobListingController>().PutData(0, company, Body(new { JobListingNumber = "J-7", IsActive = true })));
            Controller<ListingTitleController>().PutData(listing, Body(new { Id = (string)null, LanguageCode = "en-US", Title = title }));
            return listing;
        }

        protected static Guid NewCandidate(Guid company, string lastName, string firstName)
        {
            var email = $"{firstName}.{lastName}@mail.test".ToLowerInvariant();
            return Read<Guid>(Controller<CandidateController>().PutData(company, Body(new { FirstName = firstName, LastName = lastName, Email = email })));
        }
    }

    /// <summary>
    /// A tiny SMTP server on this machine for the site's mail: Site.Settings["SMTPServer"] points at it
    /// while it runs; it keeps the DATA of each message.
    /// </summary>
    public sealed class SmtpSink : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which the constructor reads back.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        public SmtpSink()
        {
            _listener.Start();
            Site.Settings["SMTPServer"] = "127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port;
            // Serve runs on the thread pool, so the constructor returns at once.
            Task.Run(() => Serve());
        }

        /// <summary>
        /// The accept thread writes this list while the test reads it, and adds are made under a
        /// lock on the list.
        /// </summary>
        public List<string> Messages { get; } = new List<string>();

        public void Dispose()
        {
            // Stopping makes a blocked AcceptTcpClient throw, which ends Serve.
            _listener.Stop();
        }

        /// <summary>The message with each base64 part decoded and line ends made "\n".</summary>
        public static string Decode(string message)
        {
            // Splits the message on blank lines and base64-decodes each part that parses as
            // base64. Other parts are kept as they are, and the parts are joined again with blank
            // lines.
            return string.Join("\n\n", Regex.Split(message.Replace("\r\n", "\n"), "\n\n").Select(part =>
            {
                try
                {
                    return Encoding.UTF8.GetString(Convert.FromBase64String(part.Trim())).Replace("\r\n", "\n");
                }
                catch (FormatException)
                {
                    return part;
                }
            }));
        }

        private void Serve()
        {
            try
            {
                // Clients are served one at a time, and each conversation finishes before the next
                // accept.
                while (true)
                {
                    using (var client = _listener.AcceptTcpClient())
                    {
                        Talk(client.GetStream());
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Talk(Stream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
            // 220 is the greeting an SMTP client waits for before sending commands.
            writer.WriteLine("220 localhost");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // The command is the first four characters upper-cased, or the whole line if
                // shorter. Every command other than DATA and QUIT, such as HELO, MAIL or RCPT,
                // gets "250 ok".
                var command = line.Length < 4 ? line : line.Substring(0, 4).ToUpperInvariant();
                if (command == "DATA")
                {
                    writer.WriteLine("354 end with .");
                    var data = new StringBuilder();
                    // Collects lines until the lone "." that ends DATA, and each stored line is
                    // ended with CRLF again.
                    while ((line = reader.ReadLine()) != ".")
                    {
                        data.Append(line).Append("\r\n");
                    }

                    lock (Messages)
                    {
                        Messages.Add(data.ToString());
                    }

                    writer.WriteLine("250 queued");
                }
                else if (command == "QUIT")
                {
                    writer.WriteLine("221 bye");
                    // QUIT ends this conversation, and the using in Serve then closes the client.
                    return;
                }
                else
                {
                    writer.WriteLine("250 ok");
                }
            }
        }
    }
}
