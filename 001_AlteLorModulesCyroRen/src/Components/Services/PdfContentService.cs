/*
 * Builds the parts of a job-listing PDF with iTextSharp: a company header, the listing body, and
 * page-number footers. Each method adds tables to a Document the caller has already opened, and
 * the caller closes it afterwards. The text comes from GenericService lookups filtered by listing
 * or company id and by language code. The labels come from the ClientResources of the InitData
 * that is passed in. The font properties build a new Font on every read, so changing a returned
 * instance never affects later reads.
 */
using System;
using System.Linq;
using System.Web;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Helper;
using AlteLor.Modules.CyroRen.Services.Controllers;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class PdfContentService
    {
        #region Public Properties

        /// <summary>
        /// Each font property builds a Helvetica font on every access, in black or white, at 7
        /// (micro), 9 (small), 11 (normal) or 15 (large) points.
        /// </summary>
        public static Font NormalFont
        {
            get { return new Font(Font.HELVETICA, 11, Font.NORMAL, BaseColor.Black); }
        }

        public static Font BoldFont
        {
            get { return new Font(Font.HELVETICA, 11, Font.BOLD, BaseColor.Black); }
        }

        public static Font SmallFont
        {
            get { return new Font(Font.HELVETICA, 9, Font.NORMAL, BaseColor.Black); }
        }

        public static Font SmallBoldFont
        {
            get { return new Font(Font.HELVETICA, 9, Font.BOLD, BaseColor.Black); }
        }

        public static Font SmallBoldWhiteFont
        {
            get { return new Font(Font.HELVETICA, 9, Font.BOLD, BaseColor.White); }
        }

        public static Font LargeFont
        {
            get { return new Font(Font.HELVETICA, 15, Font.NORMAL, BaseColor.Black); }
        }

        public static Font LargeBoldFont
        {
            get { return new Font(Font.HELVETICA, 15, Font.BOLD, BaseColor.Black); }
        }

        public static Font LargeBoldWhiteFont
        {
            get { return new Font(Font.HELVETICA, 15, Font.BOLD, BaseColor.White); }
        }

        public static Font MicroFont
        {
            get { return new Font(Font.HELVETICA, 7, Font.NORMAL, BaseColor.Black); }
        }

        public static Font MicroBoldFont
        {
            get { return new Font(Font.HELVETICA, 7, Font.BOLD, BaseColor.Black); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the page label to the normal content flow, so it lands at the document's current
        /// position. LockedWidth makes the table use the fixed 860-point TotalWidth instead of a
        /// share of the page width.
        /// </summary>
        public static void SetPageNumber(Document document, int pageNumber, LocalizationController.InitData initData)
        {
            PdfPTable table = new PdfPTable(1) { TotalWidth = 860, LockedWidth = true };
            PdfPCell cell;

            // The number is formatted with InvariantCulture, so page 12 always renders as the
            // Page_Text resource, a space and "12", whatever the thread culture is.
            cell = new PdfPCell(new Phrase(initData.ClientResources["Page_Text"] + " " + pageNumber.ToString(System.Globalization.CultureInfo.InvariantCulture), SmallFont)) { HorizontalAlignment = Element.ALIGN_CENTER, VerticalAlignment = Element.ALIGN_MIDDLE };
            cell.BorderWidth = 0f;
            cell.PaddingTop = 20f;

            table.AddCell(cell);

            document.Add(table);
        }

        /// <summary>
        /// Unlike SetPageNumber, this draws the table on the writer's DirectContent at a fixed
        /// position, so it neither moves the flow cursor nor starts a new page. WriteSelectedRows
        /// needs TotalWidth, which is set here.
        /// </summary>
        public static void SetLastPageNumber(Document document, PdfWriter writer, int pageNumber, LocalizationController.InitData initData)
        {
            PdfPTable table = new PdfPTable(1) { TotalWidth = 860 };
            PdfPCell cell;

            cell = new PdfPCell(new Phrase(initData.ClientResources["Page_Text"] + " " + pageNumber.ToString(System.Globalization.CultureInfo.InvariantCulture), SmallFont)) { HorizontalAlignment = Element.ALIGN_CENTER, VerticalAlignment = Element.ALIGN_MIDDLE };
            cell.BorderWidth = 0f;
            cell.PaddingTop = 20f;

            table.AddCell(cell);

            // Rows 0 to -1 select every row. The y value is the table's top edge: with a bottom
            // margin of 0 it sits 48 points above the page bottom, and x is -9.
            table.WriteSelectedRows(0, -1, -9f, document.BottomMargin + 48f, writer.DirectContent);
        }

        /// <summary>
        /// Loads the company by id and adds a two-row table: the name in 14-point bold dark gray,
        /// then the address and contact block. A null company would throw at company.CompanyName.
        /// </summary>
        public static void SetHeader(Document document, Guid companyId, LocalizationController.InitData initData)
        {
            Company company = GenericService<Company>.GetById(companyId);
            PdfPTable table = new PdfPTable(1) { TotalWidth = 520f, LockedWidth = true };
            PdfPCell cell = new PdfPCell(new Phrase(company.CompanyName, new Font(Font.HELVETICA, 14, Font.BOLD, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_BOTTOM };

            cell.BorderWidth = 0f;

            table.AddCell(cell);

            // AddressBlock_Template receives address, city, state and zip code as arguments {0} to
            // {3}, followed by a blank line and then the phone and email lines.
            cell = new PdfPCell(new Phrase(string.Format(initData.ClientResources["AddressBlock_Template"], company.Address, company.City, company.State, company.ZipCode) + "\n\n" +
                                                initData.ClientResources["Phone_Text"] + ": " + company.Phone + "\n" +
                                                initData.ClientResources["Email_Text"] + ": " + company.Email, new Font(Font.HELVETICA, 8, Font.BOLD, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_BOTTOM };

            cell.BorderWidth = 0f;
            // The bottom border is set after BorderWidth because BorderWidth sets all four sides.
            // Reversing the order would remove the rule under the header.
            cell.BorderWidthBottom = 1f;
            cell.PaddingBottom = 5f;
            cell.BorderColor = BaseColor.DarkGray;

            table.AddCell(cell);

            document.Add(table);
        }

        /// <summary>
        /// Adds three kinds of tables in order: the title, a three-column summary, then one table
        /// for each content category. Every lookup loads all records with GetAll and filters them
        /// in memory. Language codes match case-insensitively under the current culture, and a
        /// missing record gives empty text instead of an exception.
        /// </summary>
        public static void SetJobListing(Document document, JobListing jobListing, string languageCode, LocalizationController.InitData initData)
        {
            PdfPTable table = new PdfPTable(1) { TotalWidth = 480f, LockedWidth = true, SpacingBefore = 30f };
            PdfPCell cell;
            var title = GenericService<ListingTitle>.GetAll().FirstOrDefault(c => c.JobListingId == jobListing.Id && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

            cell = new PdfPCell(new Phrase((title!= null ? title.Title : ""), new Font(Font.HELVETICA, 13, Font.NORMAL, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
            cell.BorderWidth = 0f;
            table.AddCell(cell);

            document.Add(table);

            // The widths are relative, and they add up to 280 + 80 + 120 = 480, the locked
            // TotalWidth, so the columns are exactly 280, 80 and 120 points wide.
            table = new PdfPTable(3) { TotalWidth = 480f, LockedWidth = true, SpacingBefore = 25f };
            float[] widths = new float[] { 280f, 80f, 120f };
            table.SetWidths(widths);

            // Cells fill the table row by row. The first row is the profile heading, the
            // listing-number label and the listing-number value.
            cell = new PdfPCell(new Phrase(initData.ClientResources["ShortProfile_Text"], new Font(Font.HELVETICA, 13, Font.BOLD, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
            cell.BorderWidth = 0f;
            cell.BorderWidthBottom = 1f;
            cell.PaddingBottom = 3f;
            cell.BorderColor = BaseColor.LightGray;
            table.AddCell(cell);

            cell = new PdfPCell(new Phrase(initData.ClientResources["ListingNumber_Text"], new Font(Font.HELVETICA, 9, Font.BOLD, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
            cell.BorderWidth = 0f;
            cell.BorderWidthBottom = 1f;
            cell.PaddingBottom = 3f;
            cell.BorderColor = BaseColor.LightGray;
            table.AddCell(cell);

            cell = new PdfPCell(new Phrase(jobListing.JobListingNumber, new Font(Font.HELVETICA, 9, Font.NORMAL, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
            cell.BorderWidth = 0f;
            cell.BorderWidthBottom = 1f;
            cell.PaddingBottom = 3f;
            cell.BorderColor = BaseColor.LightGray;
            table.AddCell(cell);

            var listingInfo = GenericService<ListingInfo>.GetAll().FirstOrDefault(c => c.JobListingId == jobListing.Id && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));
            // Rowspan 5 lets this info text take the first column of the next five rows. Each
            // label/value pair that follows then fills columns two and three of one of those rows.
            cell = new PdfPCell(new Phrase(listingInfo != null ? listingInfo.InfoValue : "", new Font(Font.HELVETICA, 9, Font.NORMAL, BaseColor.DarkGray))) { Rowspan = 5, VerticalAlignment = Element.ALIGN_TOP, HorizontalAlignment = Element.ALIGN_LEFT };
            cell.BorderWidth = 0f;
            cell.PaddingBottom = 10f;
            cell.PaddingRight = 10f;
            table.AddCell(cell);

            cell = new PdfPCell(new Phrase(initData.ClientResources["JobCategory_Text"], new Font(Font.HELVETICA, 9, Font.BOLD, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
            cell.BorderWidth = 0f;
            cell.BorderWidthBottom = 1f;
            cell.PaddingBottom = 6f;
            cell.BorderColor = BaseColor.LightGray;
            table.AddCell(cell);

            var jobCategory = GenericService<JobCategory>.GetAll().FirstOrDefault(c => c.JobCategoryId == jobListing.JobCategoryId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));
            cell = new PdfPCell(new Phrase(jobCategory != null ? jobCategory.Category : "", new Font(Font.HELVETICA, 9, Font.NORMAL, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
            cell.BorderWidth = 0f;
            cell.BorderWidthBottom = 1f;
            cell.PaddingBottom = 6f;
            cell.BorderColor = BaseColor.LightGray;
            table.AddCell(cell);

            cell = new PdfPCell(new Phrase(initData.ClientResources["JobType_Text"], new Font(Font.HELVETICA, 9, Font.BOLD, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
            cell.BorderWidth = 0f;
            cell.BorderWidthBottom = 1f;
            cell.PaddingBottom = 6f;
            cell.BorderColor = BaseColor.LightGray;
            table.AddCell(cell);

            var jobType = GenericService<JobType>.GetAll().FirstOrDefault(c => c.JobTypeId == jobListing.JobTypeId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));
            cell = new PdfPCell(new Phrase(jobType != null ? jobType.JobTypeValue : "", new Font(Font.HELVETICA, 9, Font.NORMAL, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
            cell.BorderWidth = 0f;
            cell.BorderWidthBottom = 1f;
            cell.PaddingBottom = 6f;
            cell.BorderColor = BaseColor.LightGray;
            table.AddCell(cell);

            cell = new PdfPCell(new Phrase(initData.ClientResources["Area_Text"], new Font(Font.HELVETICA, 9, Font.BOLD, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
            cell.BorderWidth = 0f;
            cell.BorderWidthBottom = 1f;
            cell.PaddingBottom = 6f;
            cell.BorderColor = BaseColor.LightGray;
            table.AddCell(cell);

            // When AreaId is null, no lookup runs and the area value stays empty.
            string areaName = "";
            if (jobListing.AreaId.HasValue)
            {
                var area = GenericService<Area>.GetAll().FirstOrDefault(c => c.AreaId == jobListing.AreaId.Value && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));
                areaName = (area != null ? area.AreaName : "");
            }

            cell = new PdfPCell(new Phrase(areaName, new Font(Font.HELVETICA, 9, Font.NORMAL, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
            cell.BorderWidth = 0f;
            cell.BorderWidthBottom = 1f;
            cell.PaddingBottom = 6f;
            cell.BorderColor = BaseColor.LightGray;
            table.AddCell(cell);

            // The published row appears only when the company's ShowPublishedDate setting is
            // exactly "True". The comparison is case-sensitive, so "true" hides the row.
            var companySetting = GenericService<CompanySetting>.GetAll().FirstOrDefault(c => c.CompanyId == jobListing.CompanyId && c.SettingName == "ShowPublishedDate");
            if (companySetting != null && companySetting.SettingValue == "True")
            {
                cell = new PdfPCell(new Phrase(initData.ClientResources["Published_Text"], new Font(Font.HELVETICA, 9, Font.BOLD, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
                cell.BorderWidth = 0f;
                cell.BorderWidthBottom = 1f;
                cell.PaddingBottom = 6f;
                cell.BorderColor = BaseColor.LightGray;
                table.AddCell(cell);

                // The DateFormat setting is read for the current DotNetNuke portal. It is read
                // even when DatePosted has no value, and in that case it goes unused.
                var basicSetting = GenericService<BasicSetting>.GetAll().FirstOrDefault(c => c.PortalId == DotNetNuke.Entities.Portals.PortalSettings.Current.PortalId && c.SettingName == "DateFormat");
                string posted = "";
                if (jobListing.DatePosted.HasValue)
                {
                    // Falls back to the current culture's short date pattern. A non-empty
                    // DateFormat setting replaces that pattern below.
                    posted = string.Format("{0:d}", jobListing.DatePosted.Value);
                    if (basicSetting != null && !string.IsNullOrEmpty(basicSetting.SettingValue))
                    {
                        // The setting is spliced into a composite format. For example, a value of
                        // "yyyy-MM-dd" produces the format "{0:yyyy-MM-dd}".
                        posted = string.Format("{0:" + basicSetting.SettingValue + "}", jobListing.DatePosted.Value);
                    }
                }
                cell = new PdfPCell(new Phrase(posted, new Font(Font.HELVETICA, 9, Font.NORMAL, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
                cell.BorderWidth = 0f;
                cell.BorderWidthBottom = 1f;
                cell.PaddingBottom = 6f;
                cell.BorderColor = BaseColor.LightGray;
                table.AddCell(cell);
            }

            // These two borderless empty cells add one more label/value row beside the spanned
            // info cell.
            cell = new PdfPCell(new Phrase("", new Font(Font.HELVETICA, 10, Font.BOLD, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
            cell.BorderWidth = 0f;
            cell.PaddingBottom = 6f;
            cell.BorderColor = BaseColor.LightGray;
            table.AddCell(cell);

            cell = new PdfPCell(new Phrase("", new Font(Font.HELVETICA, 10, Font.NORMAL, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
            cell.BorderWidth = 0f;
            cell.PaddingBottom = 6f;
            cell.BorderColor = BaseColor.LightGray;
            table.AddCell(cell);

            document.Add(table);

            // Categories belong to the listing's company and language, and they are ordered by
            // SortOrderId. That order fixes the order of the sections in the PDF.
            var categoryList = GenericService<ListingCategory>.GetAll().Where(c => c.CompanyId == jobListing.CompanyId && string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase))
                                                             .OrderBy(c => c.SortOrderId);
            foreach (var listingCategory in categoryList)
            {
                var listingContent = GenericService<ListingContent>.GetAll().FirstOrDefault(c => c.JobListingId == jobListing.Id && c.ListingCategoryId == listingCategory.ListingCategoryId &&
                                                                                                string.Equals(c.LanguageCode, languageCode, StringComparison.CurrentCultureIgnoreCase));

                // Categories with no content for this listing are skipped, so no empty heading is
                // printed.
                if (listingContent != null)
                {
                    table = new PdfPTable(1) { TotalWidth = 480f, LockedWidth = true, SpacingBefore = 30f };

                    cell = new PdfPCell(new Phrase(listingCategory.Category, new Font(Font.HELVETICA, 13, Font.BOLD, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP };
                    cell.BorderWidth = 0f;
                    cell.BorderWidthBottom = 1f;
                    cell.PaddingBottom = 3f;
                    cell.BorderColor = BaseColor.LightGray;
                    table.AddCell(cell);

                    // The content is HTML-decoded before tags are stripped, so encoded markup such
                    // as &lt;p&gt; first becomes a real tag and is then removed. The remaining
                    // text then goes through the HtmlRemoval character conversion.
                    cell = new PdfPCell(new Phrase(HtmlRemoval.ConvertSpecialCharaters(HtmlRemoval.StripTagsCharArray(HttpUtility.HtmlDecode(listingContent.ContentValue))), new Font(Font.HELVETICA, 10, Font.NORMAL, BaseColor.DarkGray))) { VerticalAlignment = Element.ALIGN_TOP, HorizontalAlignment = Element.ALIGN_LEFT };
                    cell.BorderWidth = 0f;
                    cell.PaddingBottom = 3f;
                    table.AddCell(cell);

                    document.Add(table);
                }
            }
        }

        #endregion
    }
}
