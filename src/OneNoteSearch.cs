/*
 * Searches OneNote documents for ';'-separated terms and dumps their rich text to a text file.
 * Search hands each rich-text node's text separately to SearchInData.Search, so with search type 0
 * all terms must occur inside one node. The first node that passes ends the scan, and a load
 * failure returns false with the message in strError.
 */
using System;
using Aspose.Note;
using Aspose.Pdf.Text;
using Aspose.Pdf.Text.TextOptions;

namespace AttachmentSave
{
    class OneNoteSearch
    {
        public bool Search(string strFileName, string strContaine, int iSearchType, out string strError)
        {
            strError = "";
            bool blValue = false;

            try
            {
                Aspose.Note.Document oneFile = new Aspose.Note.Document(strFileName);
                var textNodes = oneFile.GetChildNodes(NodeType.RichText);

                foreach (var textNode in textNodes)
                {
                    RichText richText = textNode as RichText;
                    if (richText != null)
                    {
                        string strFileData = richText.Text;

                        SearchInData searchInData = new SearchInData();
                        blValue = searchInData.Search(strFileData, strContaine, iSearchType);
                        if (blValue)
                            break;
                    }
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
            // The writer is opened outside the try, so a failure to create the target escapes to
            // the caller. Any exception inside the try appends an "ERROR" line after whatever was
            // already written, and the writer is then closed.
            System.IO.TextWriter tw = new System.IO.StreamWriter(strTargetFileName);
            bool blValue = false;

            try
            {
                Aspose.Note.Document oneFile = new Aspose.Note.Document(strFileName);
                var textNodes = oneFile.GetChildNodes(NodeType.RichText);

                foreach (var textNode in textNodes) {
                    RichText richText = textNode as RichText;
                    if (richText != null) {
                        // Each node's text goes on its own line, in the order the nodes are
                        // returned.
                        tw.WriteLine(richText.Text);
                    }
                }
                blValue = true;
            }
            catch (Exception exo)
            {
                strError = exo.Message;
                tw.WriteLine("ERROR");
            }
            tw.Close();

            return blValue;
        }
    }
}
