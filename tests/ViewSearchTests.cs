/*
 * Checks DocFileSearch.ViewSearch through the PDF copy it writes at a fixed path beside the
 * assembly folder. The copy is read back with PdfPig to find which letters lie under yellow filled
 * rectangles.
 */
using System;
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using Xunit;

namespace AttachmentSave.Tests
{
    public class ViewSearchTests : IDisposable
    {
        private readonly string m_strDir = Fixtures.CopyToTemp();
        /// <summary>
        /// The path is ../../Data relative to the folder of the assembly holding DocFileSearch,
        /// named after the document with .pdf appended.
        /// </summary>
        private readonly string m_strCopy = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(DocFileSearch).Assembly.Location), "../../Data/report.docx.pdf"));

        public void Dispose()
        {
            Directory.Delete(m_strDir, true);
            File.Delete(m_strCopy);
        }

        [Fact]
        public void ViewSearchHighlightsEveryMatchInThePdfCopy()
        {
            // The Data folder may not exist beside the build output, and the copy is expected to
            // appear in it.
            Directory.CreateDirectory(Path.GetDirectoryName(m_strCopy));
            string strFile = m_strDir.Replace('/', '\\') + "\\report.docx";
            DocFileSearch search = new DocFileSearch();
            string strError;

            // A failed type 0 search writes no PDF copy.
            Assert.False(search.ViewSearch(strFile, "budget;zzz", 0, out strError));
            Assert.False(File.Exists(m_strCopy));

            Assert.True(search.ViewSearch(strFile, "budget;TRAVEL;(rent)", 0, out strError));

            using (PdfDocument pdf = PdfDocument.Open(m_strCopy))
            {
                Page page = pdf.GetPage(1);
                // Highlights are filled paths with a pure yellow fill, RGB (1, 1, 0), and their
                // bounding boxes are collected.
                PdfRectangle[] yellow = page.Paths.Where(p => p.IsFilled && p.FillColor.ToRGBValues() == (1, 1, 0)).Select(p => p.GetBoundingRectangle().Value).ToArray();
                // A letter counts as highlighted when the centre of its box lies inside any yellow
                // rectangle, and letters keep their page order.
                string strHighlighted = string.Concat(page.Letters.Where(l => yellow.Any(r => r.Left <= l.BoundingBox.Centroid.X && l.BoundingBox.Centroid.X <= r.Right
                    && r.Bottom <= l.BoundingBox.Centroid.Y && l.BoundingBox.Centroid.Y <= r.Top)).Select(l => l.Value));

                Assert.Contains("The budget for travel was approved.", page.Text);
                // Only the three matches are highlighted, and the parentheses of (rent) are
                // included.
                Assert.Equal("budgettravel(rent)", strHighlighted);
            }
        }
    }
}
