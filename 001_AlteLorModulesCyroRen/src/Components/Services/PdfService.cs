/*
 * Renders a job listing into an in-memory A4 PDF and returns its bytes. A writer binds the
 * document to a StreamHelper, the document is opened, the header and listing content are added,
 * and the document is closed before the buffer is read. The class also builds timestamped file
 * names.
 */
using System;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Helper;
using AlteLor.Modules.CyroRen.Services.Controllers;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class PdfService
    {
        #region Public Methods

        public static byte[] GetDataAsRaw(JobListing jobListing, string languageCode, LocalizationController.InitData initData)
        {
            Document document = new Document(PageSize.A4, 0, 0, 20, 0);
            StreamHelper stream = new StreamHelper();

            // The writer must be bound before Open. Otherwise the document has no output to write
            // to.
            PdfWriter.GetInstance(document, stream);

            FillJobListingDocument(document, jobListing, languageCode, initData);

            // Reads the buffer only after FillJobListingDocument has closed the document, so the
            // complete PDF has been written.
            return stream.ToArray();
        }

        private static void FillJobListingDocument(Document document, JobListing jobListing, string languageCode, LocalizationController.InitData initData)
        {
            document.Open();

            PdfContentService.SetHeader(document, jobListing.CompanyId, initData);

            PdfContentService.SetJobListing(document, jobListing, languageCode, initData);

            document.Close();
        }

        public static string GetFileName(string info)
        {
            // The invariant format gives a pattern like MM/dd/yyyy HH:mm:ss. Removing the
            // separators and spaces leaves only digits after the info prefix and underscore.
            return info + "_" + DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(".", "").Replace("/", "").Replace("-", "").Replace(" ", "").Replace(":", "");
        }

        #endregion
    }
}
