/*
 * Drives the program's non-public static methods through reflection, against a fresh copy of the
 * data files for each test. Each test writes the list file next to the executable and invokes Main
 * or StartConversion, then reads back the produced text files with line endings normalized.
 * GetFileType is checked by reading its second argument back from the argument array. Dispose
 * removes both the list and the temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AttachmentSave.Tests
{
    /// <summary>
    /// The start and the conversion of the list; both use the list file beside the program, so
    /// they run one after the other in this class.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// The type is found by name in the assembly that holds PDFSearch, and Call reads its
        /// methods from it.
        /// </summary>
        private static readonly Type Program = typeof(PDFSearch).Assembly.GetType("AttachmentSave.Program");
        private readonly string m_strList = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "AttachmentSave.txt");
        private readonly string m_strDir = Fixtures.CopyToTemp();

        public void Dispose()
        {
            // GetFileTypeMapsTheLastExtension never writes the list, and File.Delete does not fail
            // on a missing file.
            File.Delete(m_strList);
            Directory.Delete(m_strDir, true);
        }

        private static object Call(string strName, params object[] args)
        {
            // Exceptions thrown by the invoked method arrive wrapped in TargetInvocationException,
            // so callers must unwrap them.
            return Program.GetMethod(strName, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        private string Converted(string strName)
        {
            // Turning CRLF into LF lets the expectations be written with \n, whatever line ending
            // the conversion wrote.
            return File.ReadAllText(Path.Combine(m_strDir, strName)).Replace("\r\n", "\n");
        }

        [Fact]
        public void MainStopsAtTheLicenceCheck()
        {
            File.WriteAllText(m_strList, Path.Combine(m_strDir, "report.docx"));

            // Main fails with a FileNotFoundException before anything is converted, so report.txt
            // is never produced.
            TargetInvocationException ex = Assert.Throws<TargetInvocationException>(() => Call("Main"));

            Assert.IsType<FileNotFoundException>(ex.InnerException);
            Assert.False(File.Exists(Path.Combine(m_strDir, "report.txt")));
        }

        [Fact]
        public void StartConversionWritesATextBesideEachListedDocument()
        {
            File.WriteAllText(Path.Combine(m_strDir, "old.txt"), "kept");
            // The list mixes each handled type with edge cases: an empty line, an existing .txt, a
            // missing gone.pdf and an unreadable bad.one.
            string[] names = { "sample.pdf", "book.xlsx", "ledger.xls", "list.csv", "deck.pptx", "notes.one", "bad.one", "", "old.txt", "gone.pdf", "report.docx" };
            File.WriteAllLines(m_strList, names.Select(n => n == "" ? "" : Path.Combine(m_strDir, n)));

            Call("StartConversion");

            Assert.Equal("Annual summary\nRevenue grew in spring.\nSecond page notes\n", Converted("sample.txt"));
            Assert.Equal("Item\tAmount\nApples\tCherries\nName\tBanana\n", Converted("book.txt"));
            Assert.Equal("Item\tAmount\nApples\tCherries\nName\tBanana\n", Converted("ledger.txt"));
            Assert.Equal("City\tCount\nParis\t3\n", Converted("list.txt"));
            // The Hidden note line is written here, although a search of the deck for hidden fails
            // in SearchTests.
            Assert.Equal("Budget Review\nTravel costs rose\nHotels were cheaper\nHidden note\nSummary\nNothing else\n", Converted("deck.txt"));
            Assert.False(File.Exists(Path.Combine(m_strDir, "deck.txt.pdf")));
            Assert.Equal("Meeting notes\nBudget approved\nTravel pending\n", Converted("notes.txt"));
            // bad.one still gets a text file holding ERROR, old.txt keeps its content, and
            // gone.pdf produces nothing.
            Assert.Equal("ERROR\n", Converted("bad.txt"));
            Assert.Equal("kept", Converted("old.txt"));
            Assert.False(File.Exists(Path.Combine(m_strDir, "gone.txt")));
            Assert.Equal("Quarterly report\nThe budget for travel was approved.\nOffice costs (rent) stayed flat.\n", Converted("report.txt"));
        }

        [Fact]
        public void GetFileTypeMapsTheLastExtension()
        {
            // For example, C:\v1.2\notes has its last '.' in the folder name, so it gives code 5
            // and target C:\v1.txt. noext and .hidden give 0 and an empty target, while a.TXT and
            // a.tmp give 0 yet still a.txt.
            string[] files = { "C:\\in\\r.pdf", "a.XLSX", "a.ods", "a.pps", "b.one", "C:\\v1.2\\notes", "a.TXT", "a.tmp", "noext", ".hidden" };
            int[] codes = { 1, 2, 2, 3, 4, 5, 0, 0, 0, 0 };
            string[] targets = { "C:\\in\\r.txt", "a.txt", "a.txt", "a.txt", "b.txt", "C:\\v1.txt", "a.txt", "a.txt", "", "" };

            for (int i = 0; i < files.Length; i++)
            {
                // The target comes back through args[1], because Invoke writes the method's second
                // parameter back into the array.
                object[] args = { files[i], null };
                Assert.Equal(codes[i], Call("GetFileType", args));
                Assert.Equal(targets[i], args[1]);
            }
        }
    }
}
