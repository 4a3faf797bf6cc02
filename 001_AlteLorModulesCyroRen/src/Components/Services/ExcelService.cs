/*
 * Builds an .xls workbook of candidates with GemBox.Spreadsheet and returns it in a memory stream,
 * and also builds a timestamped file name for the export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DotNetNuke.Framework;
using GemBox.Spreadsheet;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Services.Controllers;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public class ExcelService
    {
        public static MemoryStream GetStream(
            List<Candidate> candidates,
            LocalizationController.InitData initData)
        {
            SpreadsheetInfo.SetLicense("YOUR-GEMBOX-LICENSE-KEY");

            var excel = new ExcelFile();
            var sheet = excel.Worksheets.Add(initData.ClientResources["Candidates_Title"]);

            // Bolds the first sixteen header cells (columns 0 to 15); the table is then inserted
            // at A1 with its column names as the header row.
            for (var i = 0; i <= 15; i++)
            {
                sheet.Cells[0, i].Style.Font.Weight = ExcelFont.BoldWeight;
            }

            sheet.InsertDataTable(CandidateService.GetDataTable(candidates, initData), "A1", true);

            for (var i = 0; i <= 15; i++)
            {
                // Column 13 is made wider than the others. The header text is then replaced by the
                // localized resource named after the column plus _Text, so a column named
                // FirstName shows the value of FirstName_Text.
                sheet.Columns[i].Width = i == 13 ? 20000 : 8000;
                sheet.Cells[0, i].Value = initData.ClientResources[sheet.Cells[0, i].Value + "_Text"];
            }

            // The stream is returned as written, without being rewound here.
            var stream = new MemoryStream();
            excel.SaveXls(stream);

            return stream;
        }

        public static string GetFileName(string info)
        {
            // Local time down to the second, in 14 digits, so two exports with the same info in
            // the same second get the same name.
            return info + "_" + $"{DateTime.Now:yyyyMMddHHmmss}" + ".xls";
        }
    }
}
