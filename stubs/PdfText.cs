// Helper of the stand-ins for Aspose.Pdf, Aspose.Words and Aspose.Slides: reads the text lines of
// a PDF page and writes text lines to A4 PDF pages, both through PdfPig.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace Stubs
{
    internal class PdfText
    {
        private const double FontSize = 11;
        private const double Leading = 15;
        private const double Margin = 56;

        private readonly PdfDocumentBuilder m_builder = new PdfDocumentBuilder();
        private readonly PdfDocumentBuilder.AddedFont m_font;
        private PdfPageBuilder m_page;
        private double m_dX;
        private double m_dY;

        /// <summary>
        /// The words of a page in reading order: lines from top to bottom, each from left to right.
        /// </summary>
        internal static List<List<Word>> GetLines(Page page)
        {
            List<List<Word>> lines = new List<List<Word>>();
            foreach (Word word in page.GetWords().OrderByDescending(w => w.Letters[0].StartBaseLine.Y))
            {
                List<Word> line = lines.LastOrDefault();
                if (line == null || line[0].Letters[0].StartBaseLine.Y - word.Letters[0].StartBaseLine.Y > word.BoundingBox.Height / 2)
                {
                    line = new List<Word>();
                    lines.Add(line);
                }
                line.Add(word);
            }
            return lines.Select(l => l.OrderBy(w => w.BoundingBox.Left).ToList()).ToList();
        }

        internal PdfText()
        {
            m_font = m_builder.AddStandard14Font(Standard14Font.Helvetica);
        }

        /// <summary>
        /// Starts a new A4 page; the next line goes at its top.
        /// </summary>
        internal void NewPage()
        {
            m_page = m_builder.AddPage(PageSize.A4);
            m_dX = Margin;
            m_dY = m_page.PageSize.Height - Margin - FontSize;
        }

        /// <summary>
        /// Ends the line; a full page makes the next text start a new one.
        /// </summary>
        internal void EndLine()
        {
            if (m_page == null)
                NewPage();
            m_dX = Margin;
            m_dY -= Leading;
            if (m_dY < Margin)
                m_page = null;
        }

        /// <summary>
        /// Writes the text on the current line, wrapping at spaces. A colour other than
        /// Color.Empty is drawn as a filled rectangle behind the text.
        /// </summary>
        internal void Write(string strText, Color colHighlight)
        {
            foreach (string strPiece in Regex.Split(strText.Replace('\t', ' '), "(?<= )"))
            {
                if (strPiece == "")
                    continue;
                if (m_page == null)
                    NewPage();

                IReadOnlyList<Letter> letters = m_page.MeasureText(strPiece, FontSize, new PdfPoint(m_dX, m_dY), m_font);
                double dWidth = letters.Last().EndBaseLine.X - m_dX;
                if (m_dX > Margin && m_dX + dWidth > m_page.PageSize.Width - Margin)
                {
                    EndLine();
                    if (m_page == null)
                        NewPage();
                }

                if (!colHighlight.IsEmpty)
                {
                    m_page.SetStrokeColor(colHighlight.R, colHighlight.G, colHighlight.B);
                    m_page.SetTextAndFillColor(colHighlight.R, colHighlight.G, colHighlight.B);
                    m_page.DrawRectangle(new PdfPoint(m_dX, m_dY - 3), dWidth, FontSize + 3, 0, true);
                    m_page.ResetColor();
                }
                m_page.AddText(strPiece, FontSize, new PdfPoint(m_dX, m_dY), m_font);
                m_dX += dWidth;
            }
        }

        /// <summary>
        /// The PDF file's bytes; a document with no text still gets one page.
        /// </summary>
        internal byte[] Build()
        {
            if (m_builder.Pages.Count == 0)
                NewPage();
            return m_builder.Build();
        }
    }
}
