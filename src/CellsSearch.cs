/*
 * Tests whether spreadsheet cell values contain ';'-separated search terms, and exports workbooks
 * as tab-separated text. The cell-level Search looks up each term with a case-insensitive contains
 * match over cell values. The file-level Search opens a workbook and runs that check sheet by
 * sheet, so with search type 0 all terms must appear within one sheet. SaveInText saves each sheet
 * in turn to memory and writes the joined bytes as one file.
 */
using System;
using Aspose.Cells;

namespace AttachmentSave
{
    class CellsSearch
    {
        /// <summary>
        /// Type 0 needs every term and stops false at the first missing one. Any other type stops
        /// true at the first hit. For "a;b;c" the terms are checked in the order c, b, a, and
        /// without an early stop the result is whether a was found.
        /// </summary>
        public bool Search(Aspose.Cells.Cells cells, string strContaine, int iSearchType )
        {
            FindOptions findOpt = new FindOptions();            
            findOpt.LookInType = LookInType.Values;
            findOpt.LookAtType = LookAtType.Contains;
            findOpt.CaseSensitive = false;
            bool blValue = false;

            strContaine = strContaine.ToLower();
            int iStart = strContaine.LastIndexOf(';');
            // A ';' at index 0 ends the loop, so the remaining text, separator included, is looked
            // up as one term.
            while (iStart > 0)
            {
                string strSearchContaine = strContaine.Substring(iStart + 1);
                blValue = false;
                Cell cell = cells.Find(strSearchContaine, null, findOpt);
                if (cell != null)
                {                    
                    blValue = true;
                }
                if (iSearchType == 0)
                {
                    if (!blValue)
                    {
                        // Emptying the string skips the final lookup, so the false result stands.
                        strContaine = "";
                        break;
                    }
                }
                else
                {
                    if (blValue)
                    {
                        strContaine = "";
                        break;
                    }
                }

                strContaine = strContaine.Substring(0, iStart);
                iStart = strContaine.LastIndexOf(';');
            }

            if (strContaine != "")
            {
                blValue = false;
                Cell cell = cells.Find(strContaine, null, findOpt);
                if (cell != null)
                {
                    blValue = true;
                }
            }

            return blValue;
        }

        public bool Search(string strFileName, string strContaine, int iSearchType, out string strError)
        {
            strError = "";
            strContaine = strContaine.ToLower();
            bool blValue = false;

            try
            {
                Workbook workbook = new Workbook(strFileName);

                // The first sheet that passes ends the loop. A failure returns false with the
                // exception message in strError.
                for (int i = 0; i < workbook.Worksheets.Count; i++)
                {
                    Aspose.Cells.Cells cells = workbook.Worksheets[i].Cells;

                    blValue = Search(cells, strContaine, iSearchType );
                    if (blValue)
                        break;
                }
            }
            catch (Exception exo)
            {
                strError = exo.Message;
            }

            return blValue;
        }

        public bool SaveInText(string strFileName, string strTargetFileName, out string strError)
        {
            strError = "";
            bool blValue = false;

            try
            {
                Workbook wb = new Workbook(strFileName);        

                byte[] bytes = new byte[0];
                TxtSaveOptions sopt = new TxtSaveOptions();

                // Set separator
                sopt.Separator = '\t';

                for (int i = 0; i < wb.Worksheets.Count; i++)
                {
                    System.IO.MemoryStream outms = new System.IO.MemoryStream();
                    // Making sheet i active before each save is what lets every pass export a
                    // different sheet.
                    wb.Worksheets.ActiveSheetIndex = i;                    
                    wb.Save(outms, sopt );
                    outms.Position = 0;
                    byte[] values = outms.ToArray();
                    
                    // Bytes are joined by copying into a larger array: 100 bytes so far plus a
                    // 50-byte sheet gives 150. Nothing is written unless every sheet saves.
                    byte[] result = new byte[bytes.Length + values.Length];
                    Array.Copy(bytes, 0, result, 0, bytes.Length);
                    Array.Copy(values, 0, result, bytes.Length, values.Length);
                    bytes = result;
                }

                System.IO.File.WriteAllBytes(strTargetFileName, bytes);

                blValue = true;
            }
            catch (Exception exo)
            {
                strError = exo.Message;
            }

            return blValue;
        }

    }
}
