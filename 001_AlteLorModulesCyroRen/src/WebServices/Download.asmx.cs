/*
 * Serves two file downloads as ASMX methods that write straight to the HTTP response: a job
 * listing as a PDF and a company's candidates as an Excel sheet. Both read one comma-separated
 * form field named params and load the module's client resources for the thread's culture to
 * localize the content. They build the bytes through PdfService or ExcelService and end the
 * response after writing. The Excel download first requires the caller to be an admin or the user
 * stored on the company.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Services.Localization;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.Services.Controllers;

namespace AlteLor.Modules.CyroRen.WebServices
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class Download : WebService
    {
        [WebMethod]
        public void DownloadListingPdf()
        {
            // params must hold a Guid followed by an access token, as in id,token. A badly formed
            // Guid or fewer than two parts throws before anything is written.
            string[] arguments = Convert.ToString(HttpContext.Current.Request.Form["params"]).Split(new[] { ',' });

            Guid id = Guid.Parse(arguments[0]);
            string accessToken = arguments[1];

            // The culture comes from the current thread; the compiled resx gives the localized
            // texts used for the file name and handed to the PDF builder.
            string passedCulture = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            LocalizationController.InitData initData = new LocalizationController.InitData()
            {
                ClientResources =
                    LocalizationProvider.Instance.GetCompiledResourceFile(PortalSettings.Current, "/DesktopModules/CyroRen/App_LocalResources/ClientResources.resx", passedCulture)
            };

            var jobListing = GenericService<JobListing>.GetById(id);

            // Joins the localized JobListing_Text, an underscore and the listing number, then
            // passes the result through PdfService.GetFileName.
            string fileName = PdfService.GetFileName(initData.ClientResources["JobListing_Text"] + "_" +
                                                     jobListing.JobListingNumber);
            var pdfByteArray = PdfService.GetDataAsRaw(jobListing, accessToken, initData);

            // Clear drops any buffered output so only the file bytes are sent; End stops the
            // request after Flush.
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ContentType = "application/pdf";
            // The name is quoted in the header and given the .pdf ending here.
            HttpContext.Current.Response.AddHeader("Content-Disposition",
                "attachment; filename=\"" + fileName + ".pdf\"");
            HttpContext.Current.Response.BinaryWrite(pdfByteArray.ToArray());
            HttpContext.Current.Response.Flush();
            HttpContext.Current.Response.End();
        }

        [WebMethod]
        public void DownloadCandidateExcelList()
        {
            string[] arguments = Convert.ToString(HttpContext.Current.Request.Form["params"]).Split(new[] { ',' });

            Guid companyId = Guid.Parse(arguments[0]);
            // The second part is the status filter: 0 keeps active candidates, 1 keeps inactive
            // ones, and any other number keeps all of them.
            int statusId = Convert.ToInt32(arguments[1]);

            // Non-admins must match the user id stored on the company. Otherwise the status is set
            // to 403 and the method returns without writing a body.
            if (!UserService.Instance.IsAdmin() && GenericService<Company>.GetById(companyId)?.UserId != UserService.Instance.GetUserId())
            {
                HttpContext.Current.Response.StatusCode = 403;
                return;
            }

            string passedCulture = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            LocalizationController.InitData initData = new LocalizationController.InitData()
            {
                ClientResources =
                    LocalizationProvider.Instance.GetCompiledResourceFile(PortalSettings.Current, "/DesktopModules/CyroRen/App_LocalResources/ClientResources.resx", passedCulture)
            };

            // Rows are limited to the company and sorted by last name, then first name, before
            // they are handed to ExcelService.
            var records = GenericService<Candidate>.GetAll()
                .Where(c => c.CompanyId == companyId
                            && (statusId == 0
                                    ? c.IsActive
                                    : statusId == 1
                                        ? !c.IsActive
                                        : c.IsActive || !c.IsActive)).OrderBy(c => c.LastName).ThenBy(c => c.FirstName)
                .ToList();
            // The file name is built by ExcelService.GetFileName from the localized
            // Candidates_Title.
            string fileName = ExcelService.GetFileName(initData.ClientResources["Candidates_Title"]);
            var excelData = ExcelService.GetStream(records, initData);

            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ContentType = "application/vnd.ms-excel";
            HttpContext.Current.Response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
            HttpContext.Current.Response.BinaryWrite(excelData.ToArray());
            HttpContext.Current.Response.Flush();
            HttpContext.Current.Response.End();
        }
    }
}
