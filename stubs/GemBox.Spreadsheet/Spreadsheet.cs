// Stand-in for GemBox.Spreadsheet: only the members the modules call, writing a real .xls (BIFF8)
// by handing on to NPOI's HSSFWorkbook; cells, styles and column widths live in the NPOI workbook.
using System;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace GemBox.Spreadsheet
{
    public static class SpreadsheetInfo
    {
        // The spreadsheet library's own licence key: there is nothing to unlock here.
        public static void SetLicense(string serialKey)
        {
        }
    }

    public class ExcelFile
    {
        private readonly HSSFWorkbook _workbook = new HSSFWorkbook();

        public ExcelFile()
        {
            Worksheets = new ExcelWorksheetCollection(_workbook);
        }

        public ExcelWorksheetCollection Worksheets { get; }

        public void SaveXls(Stream stream)
        {
            _workbook.Write(stream);
        }
    }

    public class ExcelWorksheetCollection
    {
        private readonly HSSFWorkbook _workbook;

        internal ExcelWorksheetCollection(HSSFWorkbook workbook)
        {
            _workbook = workbook;
        }

        public ExcelWorksheet Add(string name)
        {
            return new ExcelWorksheet(_workbook.CreateSheet(name));
        }
    }

    public class ExcelWorksheet
    {
        internal ExcelWorksheet(ISheet sheet)
        {
            Cells = new CellRange(sheet);
            Columns = new ExcelColumnCollection(sheet);
        }

        public CellRange Cells { get; }

        public ExcelColumnCollection Columns { get; }

        public void InsertDataTable(DataTable dataTable, string startCell, bool columnHeaders)
        {
            var start = new CellReference(startCell);
            var row = start.Row;
            if (columnHeaders)
            {
                for (var i = 0; i < dataTable.Columns.Count; i++)
                {
                    Cells[row, start.Col + i].Value = dataTable.Columns[i].ColumnName;
                }

                row++;
            }

            foreach (DataRow dataRow in dataTable.Rows)
            {
                for (var i = 0; i < dataTable.Columns.Count; i++)
                {
                    Cells[row, start.Col + i].Value = dataRow[i];
                }

                row++;
            }
        }
    }

    public class CellRange
    {
        private readonly ISheet _sheet;

        internal CellRange(ISheet sheet)
        {
            _sheet = sheet;
        }

        public ExcelCell this[int row, int column]
        {
            get { return new ExcelCell(CellUtil.GetCell(CellUtil.GetRow(row, _sheet), column)); }
        }
    }

    public class ExcelCell
    {
        private readonly ICell _cell;

        internal ExcelCell(ICell cell)
        {
            _cell = cell;
            Style = new CellStyle(cell);
        }

        public CellStyle Style { get; }

        public object Value
        {
            get
            {
                switch (_cell.CellType)
                {
                    case CellType.String: return _cell.StringCellValue;
                    case CellType.Numeric: return _cell.NumericCellValue;
                    case CellType.Boolean: return _cell.BooleanCellValue;
                    default: return null;
                }
            }
            set
            {
                var code = Convert.GetTypeCode(value);
                if (code == TypeCode.Empty || code == TypeCode.DBNull)
                {
                    _cell.SetCellType(CellType.Blank);
                }
                else if (code == TypeCode.Boolean)
                {
                    _cell.SetCellValue((bool)value);
                }
                else if (code >= TypeCode.SByte && code <= TypeCode.Decimal)
                {
                    _cell.SetCellValue(Convert.ToDouble(value));
                }
                else
                {
                    // A DateTime falls through to this branch and is written as text, while GemBox
                    // stores it as a date value.
                    _cell.SetCellValue(Convert.ToString(value));
                }
            }
        }
    }

    public class CellStyle
    {
        internal CellStyle(ICell cell)
        {
            Font = new ExcelFont(cell);
        }

        public ExcelFont Font { get; }
    }

    public class ExcelFont
    {
        public const int BoldWeight = 700;

        private readonly ICell _cell;

        internal ExcelFont(ICell cell)
        {
            _cell = cell;
        }

        public int Weight
        {
            set
            {
                // This replaces the cell's whole style with a fresh one holding only this font, so
                // any other formatting on the cell is lost; GemBox changes only the weight.
                var workbook = _cell.Sheet.Workbook;
                var font = workbook.CreateFont();
                font.Boldweight = (short)value;
                var style = workbook.CreateCellStyle();
                style.SetFont(font);
                _cell.CellStyle = style;
            }
        }
    }

    public class ExcelColumnCollection
    {
        private readonly ISheet _sheet;

        internal ExcelColumnCollection(ISheet sheet)
        {
            _sheet = sheet;
        }

        public ExcelColumn this[int index]
        {
            get { return new ExcelColumn(_sheet, index); }
        }
    }

    public class ExcelColumn
    {
        private readonly ISheet _sheet;
        private readonly int _index;

        internal ExcelColumn(ISheet sheet, int index)
        {
            _sheet = sheet;
            _index = index;
        }

        // Width in 1/256 of a character, as NPOI takes it.
        public int Width
        {
            set { _sheet.SetColumnWidth(_index, value); }
        }
    }
}
