/*
 * Exercises each search class on per-test copies of the data files. The file-based classes take a
 * path and return an error text through out. Each test ends with a missing or unreadable file and
 * asserts that text, which is the only time strError is read. Between classes, the tests pin down
 * how close together the matching terms must lie.
 */
using System;
using System.IO;
using Xunit;

namespace AttachmentSave.Tests
{
    /// <summary>
    /// Each class's Search: type 0 needs every ';' term, another type one; a file that cannot be
    /// loaded gives false with the message.
    /// </summary>
    public class SearchTests : IDisposable
    {
        private readonly string m_strDir = Fixtures.CopyToTemp();

        public void Dispose()
        {
            Directory.Delete(m_strDir, true);
        }

        /// <summary>
        /// Named File, this method hides System.IO.File inside the class, so file helpers here
        /// would need the full type name.
        /// </summary>
        private string File(string strName)
        {
            return Path.Combine(m_strDir, strName);
        }

        [Fact]
        public void SearchInDataAppliesTheTermRules()
        {
            SearchInData search = new SearchInData();

            // Case is ignored: WORLD and hello both match Hello World.
            Assert.True(search.Search("Hello World", "WORLD;hello", 0));
            Assert.False(search.Search("Hello World", "world;moon", 0));
            Assert.True(search.Search("Hello World", "moon;hello", 1));
            Assert.False(search.Search("Hello World", "moon;sun", 1));
            // ';abc' acts as the single text ';abc'. It is found in 'x;abc' with type 0 but not in
            // 'abc' even with type 1, so no separate abc term comes from it.
            Assert.True(search.Search("x;abc", ";abc", 0));
            Assert.False(search.Search("abc", ";abc", 1));
        }

        [Fact]
        public void PdfSearchMatchesTermsAsPatternsIgnoringCase()
        {
            PDFSearch search = new PDFSearch();
            string strError;

            // Terms act as patterns: 'rev.nue' matches Revenue through the '.' wildcard, and
            // SECOND matches regardless of case.
            Assert.True(search.Search(File("sample.pdf"), "SECOND;rev.nue", 0, out strError));
            Assert.False(search.Search(File("sample.pdf"), "annual;missing", 0, out strError));
            Assert.True(search.Search(File("sample.pdf"), "missing;spring", 1, out strError));
            // bad.one is not a PDF, so loading fails, and the false result comes with an error
            // message.
            Assert.False(search.Search(File("bad.one"), "annual", 1, out strError));
            Assert.NotEqual("", strError);
        }

        [Fact]
        public void CellsSearchNeedsEveryTermOnOneSheet()
        {
            CellsSearch search = new CellsSearch();
            string strError;

            Assert.True(search.Search(File("book.xlsx"), "APPLES;cherries", 0, out strError));
            Assert.False(search.Search(File("book.xlsx"), "apples;zzz;cherries", 0, out strError));
            // Apples and Banana both occur in book.xlsx, as its converted text in ProgramTests
            // shows, yet type 0 fails. All terms must therefore be found together in one part of
            // the workbook, which the test name calls a sheet.
            Assert.False(search.Search(File("book.xlsx"), "apples;banana", 0, out strError));
            Assert.True(search.Search(File("ledger.xls"), "zzz;banana", 1, out strError));
            Assert.False(search.Search(File("gone.xlsx"), "apples", 1, out strError));
            Assert.NotEqual("", strError);
        }

        [Fact]
        public void PowerPointSearchReadsThePlaceholdersOfTheDeck()
        {
            PowerPointSearch search = new PowerPointSearch();
            string strError;

            // Terms may come from different lines of the deck: Budget Review holds BUDGET and
            // Travel costs rose holds TRAVEL.
            Assert.True(search.Search(File("deck.pptx"), "BUDGET;TRAVEL", 0, out strError));
            Assert.True(search.Search(File("deck.pptx"), "budget;review", 0, out strError));
            Assert.True(search.Search(File("deck.pptx"), "travel;budget;hotels", 0, out strError));
            // viewer appears nowhere in the deck, so type 0 fails even though view is part of
            // Review.
            Assert.False(search.Search(File("deck.pptx"), "view;viewer", 0, out strError));
            Assert.False(search.Search(File("deck.pptx"), "budget;zzz", 0, out strError));
            // The deck's converted text contains Hidden note, yet the search does not find it.
            Assert.False(search.Search(File("deck.pptx"), "hidden", 0, out strError));
            Assert.True(search.Search(File("deck.pptx"), "zzz;summary", 1, out strError));
            Assert.False(search.Search(File("gone.pptx"), "budget", 1, out strError));
            Assert.NotEqual("", strError);
        }

        [Fact]
        public void OneNoteSearchNeedsEveryTermInOneBlock()
        {
            OneNoteSearch search = new OneNoteSearch();
            string strError;

            // Budget approved is one line of the converted notes, so both terms match. Budget and
            // Travel sit on separate lines, so the next call fails.
            Assert.True(search.Search(File("notes.one"), "Budget;APPROVED", 0, out strError));
            Assert.False(search.Search(File("notes.one"), "budget;travel", 0, out strError));
            Assert.True(search.Search(File("notes.one"), "zzz;pending", 1, out strError));
            Assert.False(search.Search(File("bad.one"), "budget", 1, out strError));
            Assert.NotEqual("", strError);
        }

        [Fact]
        public void DocFileSearchSearchesTheDocumentText()
        {
            DocFileSearch search = new DocFileSearch();
            string strError;

            // BUDGET and travel both occur in the sentence about the approved travel budget, with
            // case ignored.
            Assert.True(search.Search(File("report.docx"), "BUDGET;travel", 0, out strError));
            Assert.False(search.Search(File("report.docx"), "budget;zzz", 0, out strError));
            Assert.True(search.Search(File("report.docx"), "zzz;office", 1, out strError));
            // The same unreadable bad.one as in the other tests, here given to the document
            // search.
            Assert.False(search.Search(File("bad.one"), "budget", 1, out strError));
            Assert.NotEqual("", strError);
        }
    }
}
