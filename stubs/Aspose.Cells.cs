// Stand-in for Aspose.Cells (needs a paid licence key): loads the cell values of every sheet
// through ExcelDataReader (xls, xlsx, xlsm, xlsb, xltx, xltm, csv), finds values and writes a
// sheet as separated text. It reads no ods or SpreadsheetML file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ExcelDataReader;

namespace Aspose.Cells
{
    public class Workbook
    {
        private static readonly string[] Readable = { ".xls", ".xlsx", ".xlsm", ".xlsb", ".xltx", ".xltm", ".csv" };

        /// <summary>
        /// Loads the cell values of every sheet, as text.
        /// </summary>
        public Workbook(string strFileName)
        {
            string strExt = Path.GetExtension(strFileName).ToLowerInvariant();
            if (!Readable.Contains(strExt))
                throw new NotSupportedException("The Aspose.Cells stand-in cannot read " + strExt + " files.");

            using (FileStream fs = File.OpenRead(strFileName))
            using (IExcelDataReader reader = strExt == ".csv" ? ExcelReaderFactory.CreateCsvReader(fs) : ExcelReaderFactory.CreateReader(fs))
            {
                do
                {
                    Worksheet sheet = new Worksheet();
                    while (reader.Read())
                    {
                        string[] row = new string[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                        sheet.Cells.Rows.Add(row);
                    }
                    Worksheets.Add(sheet);
                }
                while (reader.NextResult());
            }
        }

        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();

        /// <summary>
        /// Writes the active sheet in UTF-8, a line per row, the values joined by the separator.
        /// </summary>
        public void Save(Stream stream, TxtSaveOptions options)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string[] row in Worksheets[Worksheets.ActiveSheetIndex].Cells.Rows)
                sb.Append(string.Join(options.Separator.ToString(), row)).Append(Environment.NewLine);

            byte[] bytes = new UTF8Encoding(false).GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    public class WorksheetCollection : List<Worksheet>
    {
        public int ActiveSheetIndex { get; set; }
    }

    public class Worksheet
    {
        public Cells Cells { get; } = new Cells();
    }

    public class Cells
    {
        internal readonly List<string[]> Rows = new List<string[]>();

        /// <summary>
        /// The first cell after previousCell, row by row, from the start when it is null, whose
        /// value contains what, ignoring case unless CaseSensitive is set; else null.
        /// </summary>
        public Cell Find(object what, Cell previousCell, FindOptions findOptions)
        {
            StringComparison comparison = findOptions.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            string strWhat = Convert.ToString(what, CultureInfo.InvariantCulture);
            for (int iRow = previousCell == null ? 0 : previousCell.Row; iRow < Rows.Count; iRow++)
            {
                int iFirst = previousCell != null && iRow == previousCell.Row ? previousCell.Column + 1 : 0;
                for (int iColumn = iFirst; iColumn < Rows[iRow].Length; iColumn++)
                {
                    if (Rows[iRow][iColumn].IndexOf(strWhat, comparison) >= 0)
                        return new Cell(iRow, iColumn);
                }
            }
            return null;
        }
    }

    public class Cell
    {
        internal Cell(int iRow, int iColumn)
        {
            Row = iRow;
            Column = iColumn;
        }

        internal int Row { get; }

        internal int Column { get; }
    }

    public enum LookInType
    {
        Values
    }

    public enum LookAtType
    {
        Contains
    }

    public class FindOptions
    {
        public LookInType LookInType { get; set; }

        public LookAtType LookAtType { get; set; }

        public bool CaseSensitive { get; set; }
    }

    public class TxtSaveOptions
    {
        public char Separator { get; set; }
    }
}
