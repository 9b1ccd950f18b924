/*
 * Checks whether PDF text contains ';'-separated terms, and extracts a PDF's text to a file. The
 * file-level Search loads the document and hands it to the term-list Search. That method calls
 * SearchInPDF once per term, working from the last term toward the first. SaveInText absorbs the
 * text of all pages and writes it out as one block.
 */
using System;
using Aspose.Pdf.Text;
using Aspose.Pdf.Text.TextOptions;

namespace AttachmentSave
{
    class PDFSearch
    {
        /// <summary>
        /// True when at least one fragment matches. TextSearchOptions(true) turns on regular
        /// expressions, so characters such as '.' or '(' in a term act as pattern syntax, and the
        /// "(?i)" prefix makes the match ignore case.
        /// </summary>
        public bool SearchInPDF(Aspose.Pdf.Document doc, string strContaine)
        {
            bool blValue = false;
            strContaine = strContaine.ToLower();
            TextFragmentAbsorber textFragmentAbsorber = new TextFragmentAbsorber("(?i)" + strContaine);
            textFragmentAbsorber.TextSearchOptions = new TextSearchOptions(true);
            // The absorber visits every page, so a match on any page counts.
            doc.Pages.Accept(textFragmentAbsorber);
            TextFragmentCollection collection = textFragmentAbsorber.TextFragments;

            // The loop only tests whether the collection holds any fragment; the first one ends
            // it.
            foreach (TextFragment fragment in collection)
            {
                blValue = true;
                break;
            }

            return blValue;
        }

        /// <summary>
        /// Type 0 stops false at the first absent term, and any other type stops true at the first
        /// found term. Otherwise the result is that of the first term in the list, which is checked
        /// last.
        /// </summary>
        public bool Search(Aspose.Pdf.Document doc, string strContaine, int iSearchType)
        {
            bool blValue = false;

            strContaine = strContaine.ToLower();
            // A ';' at index 0 ends the loop, leaving that text, separator included, to be matched
            // as one pattern.
            int iStart = strContaine.LastIndexOf(';');
            while (iStart > 0)
            {
                string strSearchContaine = strContaine.Substring(iStart + 1);
                blValue = SearchInPDF(doc, strSearchContaine);
                if (iSearchType == 0)
                {
                    if (!blValue)
                    {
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
                blValue = SearchInPDF(doc, strContaine);

            return blValue;
        }

        public bool Search(string strFileName, string strContaine, int iSearchType, out string strError)
        {
            strError = "";
            bool blValue = false;

            try
            {
                Aspose.Pdf.Document doc = new Aspose.Pdf.Document(strFileName);

                blValue = Search(doc, strContaine, iSearchType);
            }
            catch (Exception exo)
            {
                // On a load or search failure the result stays false and strError holds the
                // message.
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
                Aspose.Pdf.Document doc = new Aspose.Pdf.Document(strFileName);
                Aspose.Pdf.Text.TextAbsorber Absorber = new Aspose.Pdf.Text.TextAbsorber();
                doc.Pages.Accept(Absorber);
                // The document is disposed once the pages have been visited; after this only the
                // absorber's text is used.
                doc.Dispose();

                string strValue = Absorber.Text;
                System.IO.TextWriter tw = new System.IO.StreamWriter(strTargetFileName);
                tw.WriteLine(strValue);
                tw.Close();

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
