/*
 * Shared helpers: one takes the file-name part of a backslash path, and the other does a
 * case-insensitive substring check of text against ';'-separated terms.
 */
using System;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Replacing;
using Aspose.Pdf.Text;

namespace AttachmentSave
{
    class SearchInData
    {
        /// <summary>
        /// Returns the text after the last backslash, or an empty string when there is none or it
        /// is the first character. For example, "C:\x\a.doc" gives "a.doc".
        /// </summary>
        public string GetFileName(string strFileName)
        {
            string strValue = "";

            int iFind = strFileName.LastIndexOf('\\');
            if (iFind > 0)
            {
                strValue = strFileName.Substring(iFind + 1);
            }

            return strValue;
        }

        /// <summary>
        /// Both the text and the terms are lowercased, and the terms are tried from last to first.
        /// Type 0 requires every term and any other type requires one, with the same early stops as
        /// the other format searchers.
        /// </summary>
        public bool Search(string strData, string strContaine, int iSearchType)
        {
            bool blValue = false;

            strContaine = strContaine.ToLower();
            strData = strData.ToLower();
            int iStart = strContaine.LastIndexOf(';');
            while (iStart > 0)
            {
                string strSearchContaine = strContaine.Substring(iStart + 1);
                blValue = strData.Contains(strSearchContaine);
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
                blValue = strData.Contains(strContaine);

            return blValue;
        }
    }
}
