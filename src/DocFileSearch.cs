using System;
using System.Collections;
using System.Drawing;
using System.Text.RegularExpressions;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Replacing;

namespace AttachmentSave
{
    class DocFileSearch
    {
        /// <summary>
        /// Replace callback that highlights each match in yellow instead of replacing it. A match
        /// can span several Runs, so the Runs are split at the match start and end to isolate
        /// exactly the matched text.
        /// </summary>
        private class ReplaceEvaluatorFindAndHighlight : IReplacingCallback
        {
            /// <summary>
            /// This is called during a search and replace operation on a Range object.
            /// </summary>
            ReplaceAction IReplacingCallback.Replacing(ReplacingArgs e)
            {
                Node currentNode = e.MatchNode;

                // The first Run may hold text before the match, so it is split at the match start.
                if (e.MatchOffset > 0)
                    currentNode = SplitRun((Run)currentNode, e.MatchOffset);

                // This array is used to store all nodes of the match for further highlighting.
                ArrayList runs = new ArrayList();

                // Extract nodes from the Run that contain the whole match.
                int matchLength = e.Match.Value.Length;

                // Collects whole Runs that fit in the rest of the match and skips non-Run
                // siblings. For example, matching "abcde" over Runs "ab" and "cdeXY" takes "ab",
                // leaving 3 characters, then stops at "cdeXY".
                while ((matchLength > 0) && (currentNode != null) && (currentNode.GetText().Length <= matchLength))
                {
                    runs.Add(currentNode);

                    matchLength -= currentNode.GetText().Length;

                    // Move to the next Run in the sequence.
                    do
                        currentNode = currentNode.NextSibling;
                    while (currentNode != null && currentNode.NodeType != NodeType.Run);
                }

                // Here we need to split the Run at the end of the match.
                if (currentNode != null && matchLength > 0)
                {
                    // SplitRun leaves the first part in currentNode, so the added Run holds only
                    // the matched tail; in the example that is "cde".
                    SplitRun((Run)currentNode, matchLength);
                    runs.Add(currentNode);
                }

                // Highlight runs.
                foreach (Run run in runs)
                {
                    run.Font.HighlightColor = Color.Yellow;
                }

                // Signal to the replace engine to do nothing because we have already done all what we wanted.
                return ReplaceAction.Skip;
            }
        }
        /// <summary>
        /// Cuts a Run at position. The original keeps the text before it, and a formatted clone
        /// holding the rest is inserted right after and returned. For example, "Hello" at 2 gives
        /// "He" and "llo". position must lie within the text.
        /// </summary>
        private static Run SplitRun(Run run, int position)
        {
            Run afterRun = (Run)run.Clone(true);
            afterRun.Text = run.Text.Substring(position);
            run.Text = run.Text.Substring(0, position);
            run.ParentNode.InsertAfter(afterRun, run);

            return afterRun;
        }

        /// <summary>
        /// Runs only when Search passes. It saves a PDF copy named after the file into a Data
        /// folder, then highlights every ';' term in that copy. Each term is matched as plain text,
        /// ignoring case, and the copy is reloaded and resaved once per term.
        /// A path without a backslash gives an empty name, so the copy is saved as ".pdf".
        /// </summary>
        public bool ViewSearch(string strFileName, string strContaine, int iSearchType, out string strError)
        {
            strError = "";
            bool blValue = Search(strFileName, strContaine, iSearchType, out strError );
            if (!blValue)
                return blValue;

            string appDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar;
            // appDir ends with a separator, so "../../" climbs two folders from the program
            // folder, e.g. "C:\app\bin\Debug\" gives "C:\app\Data\".
            String reportPath = new Uri(new Uri(appDir), @"../../Data/").LocalPath;

            SearchInData searchInData = new SearchInData();
            string strFile = searchInData.GetFileName(strFileName );
            strFile = reportPath + strFile + ".pdf";

            {
                Document doc = new Document(strFileName);
                doc.Save(strFile);
            }

            // Terms are not lowercased here; RegexOptions.IgnoreCase handles case instead.
            int iStart = strContaine.LastIndexOf(';');
            while (iStart > 0)
            {
                string strSearchContaine = strContaine.Substring(iStart + 1);

                Document doc = new Document(strFile);
                Regex regex = new Regex(Regex.Escape(strSearchContaine), RegexOptions.IgnoreCase);
                doc.Range.Replace(regex, new ReplaceEvaluatorFindAndHighlight(), false);
                doc.Save(strFile);

                strContaine = strContaine.Substring(0, iStart);
                iStart = strContaine.LastIndexOf(';');
            }

            if (strContaine != "")
            {
                Document doc = new Document(strFile);
                Regex regex = new Regex(Regex.Escape(strContaine), RegexOptions.IgnoreCase); 
                doc.Range.Replace(regex, new ReplaceEvaluatorFindAndHighlight(), false);
                doc.Save(strFile);
            }

            return blValue;
        }

        /// <summary>
        /// Applies the SearchInData ';' rules to the whole document text from Range.Text.
        /// </summary>
        public bool Search(string strFileName, string strContaine, int iSearchType, out string strError)
        {
            strError = "";
            bool blValue = false;

            try
            {
                Document doc = new Document(strFileName);
                string strValue = doc.Range.Text;

                SearchInData searchInData = new SearchInData();
                blValue = searchInData.Search(strValue, strContaine, iSearchType);
            }
            catch (Exception exo)
            {
                strError = exo.Message;
            }

            return blValue;
        }

        /// <summary>
        /// This also receives every unrecognised extension. A file that Aspose.Words cannot load
        /// returns false with the message.
        /// </summary>
        public bool SaveInText(string strFileName, string strTargetFileName, out string strError)
        {
            strError = "";
            bool blValue = false;

            try
            {
                Document doc = new Document(strFileName);

                doc.Save(strTargetFileName, SaveFormat.Text);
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
