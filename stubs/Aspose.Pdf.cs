// Stand-in for Aspose.Pdf (needs a paid licence key): opens a PDF and reads its text through
// PdfPig, for the text absorbers that the program calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Aspose.Pdf.Text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace Aspose.Pdf
{
    /// <summary>
    /// A PDF file; it throws when the file is missing or is no PDF.
    /// </summary>
    public class Document : IDisposable
    {
        private readonly PdfDocument m_document;

        public Document(string strFileName)
        {
            m_document = PdfDocument.Open(File.ReadAllBytes(strFileName));
            Pages = new PageCollection(m_document);
        }

        public PageCollection Pages { get; }

        public void Dispose()
        {
            m_document.Dispose();
        }
    }

    public class PageCollection
    {
        private readonly PdfDocument m_document;

        internal PageCollection(PdfDocument document)
        {
            m_document = document;
        }

        /// <summary>
        /// Lets the absorber visit every page in order.
        /// </summary>
        public void Accept(TextAbsorber absorber)
        {
            foreach (Page page in m_document.GetPages())
            {
                absorber.Visit(page);
            }
        }
    }
}

namespace Aspose.Pdf.Text
{
    /// <summary>
    /// Collects the text of the visited pages in reading order, a line break between lines and
    /// between pages.
    /// </summary>
    public class TextAbsorber
    {
        private readonly List<string> m_lstPages = new List<string>();

        public string Text
        {
            get { return string.Join(Environment.NewLine, m_lstPages); }
        }

        internal void Visit(Page page)
        {
            string strPage = string.Join(Environment.NewLine, Stubs.PdfText.GetLines(page).Select(l => string.Join(" ", l.Select(w => w.Text))));
            m_lstPages.Add(strPage);
            Absorb(strPage);
        }

        internal virtual void Absorb(string strPage)
        {
        }
    }

    /// <summary>
    /// Finds a phrase, case-sensitively, on each visited page: plain text, or a regular expression
    /// with TextSearchOptions(true). Each match on a page gives one fragment.
    /// </summary>
    public class TextFragmentAbsorber : TextAbsorber
    {
        private readonly string m_strPhrase;

        public TextFragmentAbsorber(string strPhrase)
        {
            m_strPhrase = strPhrase;
        }

        public TextOptions.TextSearchOptions TextSearchOptions { get; set; }

        public TextFragmentCollection TextFragments { get; } = new TextFragmentCollection();

        internal override void Absorb(string strPage)
        {
            bool blRegex = TextSearchOptions != null && TextSearchOptions.IsRegularExpressionUsed;
            Regex regex = new Regex(blRegex ? m_strPhrase : Regex.Escape(m_strPhrase));
            foreach (Match match in regex.Matches(strPage))
            {
                TextFragments.Add(new TextFragment());
            }
        }
    }

    public class TextFragmentCollection : List<TextFragment>
    {
    }

    public class TextFragment
    {
    }
}

namespace Aspose.Pdf.Text.TextOptions
{
    public class TextSearchOptions
    {
        public TextSearchOptions(bool blIsRegularExpressionUsed)
        {
            IsRegularExpressionUsed = blIsRegularExpressionUsed;
        }

        public bool IsRegularExpressionUsed { get; }
    }
}
