/*
 * Converts a list of documents to plain-text files. Main applies a license file to each document
 * library, then StartConversion reads paths, one per line, from AttachmentSave.txt. Each path gets
 * a type code from its extension through GetFileType. SaveFileInText routes codes above 0 to the
 * matching converter's SaveInText, which writes a .txt beside the source. SaveFileInTextFile
 * applies the same routing to every file in a folder.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Aspose.Cells;
using Aspose.Words;
using Aspose.Pdf;
using Aspose.Note;
using Aspose.Slides;
using Aspose.Diagram;

namespace AttachmentSave
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Every library gets the same license file name, set before any document is opened.
            Aspose.Cells.License CellsLicense = new Aspose.Cells.License();
            CellsLicense.SetLicense("Aspose.Total.lic");
            Aspose.Words.License WordsLicense = new Aspose.Words.License();
            WordsLicense.SetLicense("Aspose.Total.lic");
            Aspose.Pdf.License PdfLicense = new Aspose.Pdf.License();
            PdfLicense.SetLicense("Aspose.Total.lic");
            Aspose.Note.License OneNoteLicense = new Aspose.Note.License();
            OneNoteLicense.SetLicense("Aspose.Total.lic");
            Aspose.Slides.License SlideLicense = new Aspose.Slides.License();
            SlideLicense.SetLicense("Aspose.Total.lic");
            Aspose.Diagram.License DiaLicense = new Aspose.Diagram.License();
            DiaLicense.SetLicense("Aspose.Total.lic");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            StartConversion();
        }

        private static void StartConversion()
        {
            // The list file is looked for beside the executable, not in the working directory.
            string strFileName = Path.GetDirectoryName(Application.ExecutablePath);
            strFileName += "\\AttachmentSave.txt";

            // Any exception, including a missing list file, is swallowed and stops processing of
            // the remaining lines.
            try
            {
                string strInputLine = "";
                FileStream fs;
                StreamReader reader;
                fs = new System.IO.FileStream(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                reader = new System.IO.StreamReader(fs);
                while ((strInputLine = reader.ReadLine()) != null)
                {
                    // Empty lines are skipped, and the other lines are used as paths without
                    // trimming.
                    if (strInputLine != "")
                    {
                        string strTargetFileName = "";

                        int iFileType = GetFileType(strInputLine, out strTargetFileName);
                        if (iFileType > 0)
                        {
                            SaveFileInText(strInputLine, strTargetFileName, iFileType);
                        }
                    }
                }

                reader.Close();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The codes are: 0 skip (TXT, TMP, or no '.' past the first character), 1 PDF, 2
        /// spreadsheet, 3 presentation, 4 OneNote, and 5 anything else, which is handled as a Words
        /// document. For "C:\a\report.docx" the target is "C:\a\report.txt" and the code is 5. The
        /// last '.' in the whole path is used, so a dotted folder name holding an extensionless
        /// file yields code 5.
        /// </summary>
        private static int GetFileType(string strFileName, out string strTargetFileName)
        {
            strTargetFileName = "";
            int iValue = 0;

            int iIndex = strFileName.LastIndexOf('.');
            if (iIndex > 0)
            {
                strTargetFileName = strFileName.Substring(0, iIndex) + ".txt";

                string strExt = strFileName.Substring(iIndex + 1);
                // Upper-casing makes the comparison ignore case, so ".Pdf" maps the same as
                // ".PDF".
                strExt = strExt.ToUpper();
                if (strExt == "TXT")
                {
                    iValue = 0;
                }
                else if (strExt == "TMP")
                {
                    iValue = 0;
                }
                else if (strExt == "PDF")
                {
                    iValue = 1;
                }
                else if (strExt == "XLS" || strExt == "XLSX" || strExt == "XLSM" ||
                         strExt == "XLSB" || strExt == "XLTX" || strExt == "XLTM" ||
                         strExt == "CSV" || strExt == "SPREADSHEETML" || strExt == "ODS")
                {
                    iValue = 2;
                }
                else if (strExt == "PPT" || strExt == "POT" || strExt == "PPS" ||
                         strExt == "PPTX" || strExt == "POTX" || strExt == "PPSX" ||
                         strExt == "ODP")
                {
                    iValue = 3;
                }
                else if (strExt == "ONE")
                {
                    iValue = 4;
                }
                else
                {
                    iValue = 5;
                }
            }

            return iValue;
        }

        /// <summary>
        /// Conversion errors land in strError and are not reported. Codes outside 1 to 5 return
        /// false without touching any file.
        /// </summary>
        private static bool SaveFileInText(string strFileName, string strTargetFileName, int iValue)
        {
            bool blValue = false;
            string strError = "";
            if (iValue == 1)
            {
                PDFSearch Search = new PDFSearch();
                blValue = Search.SaveInText(strFileName, strTargetFileName, out strError);
            }
            else if (iValue == 2)
            {
                CellsSearch Search = new CellsSearch();
                blValue = Search.SaveInText(strFileName, strTargetFileName, out strError);
            }
            else if (iValue == 3)
            {
                PowerPointSearch Search = new PowerPointSearch();
                blValue = Search.SaveInText(strFileName, strTargetFileName, out strError);
            }
            else if (iValue == 4)
            {
                OneNoteSearch Search = new OneNoteSearch();
                blValue = Search.SaveInText(strFileName, strTargetFileName, out strError);
            }
            else if (iValue == 5)
            {
                DocFileSearch Search = new DocFileSearch();
                blValue = Search.SaveInText(strFileName, strTargetFileName, out strError);
            }

            return blValue;
        }

        private static void SaveFileInTextFile(string strFolderName)
        {
            string strTargetFileName = "";

            // Only files directly in the folder are listed, and each is handled like a line from
            // the list file.
            string[] files = Directory.GetFiles(strFolderName, "*.*");
            foreach (string fileName in files)
            {
                int iFileType = GetFileType(fileName, out strTargetFileName);
                if (iFileType > 0)
                {
                    SaveFileInText(fileName, strTargetFileName, iFileType);
                }
            }
        }

    }
}
