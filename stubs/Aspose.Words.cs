// Stand-in for Aspose.Words (needs a paid licence key): a small document model of paragraphs and
// runs. It loads docx, docm, dotx and dotm (word/document.xml) and PDF (through PdfPig, a
// paragraph per text line, text on a filled yellow rectangle as a highlighted run), and saves as
// text or as PDF. It reads no doc, rtf, odt or other file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Aspose.Words.Replacing;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Graphics;

namespace Aspose.Words
{
    public enum NodeType
    {
        Document,
        Paragraph,
        Run
    }

    public enum SaveFormat
    {
        Text,
        Pdf
    }

    public abstract class Node
    {
        public abstract NodeType NodeType { get; }

        public CompositeNode ParentNode { get; internal set; }

        public Node NextSibling
        {
            get
            {
                int iIndex = ParentNode == null ? -1 : ParentNode.Children.IndexOf(this);
                return iIndex < 0 || iIndex + 1 >= ParentNode.Children.Count ? null : ParentNode.Children[iIndex + 1];
            }
        }

        public abstract string GetText();

        /// <summary>
        /// A copy without a parent; with isCloneChildren the children are copied too.
        /// </summary>
        public virtual Node Clone(bool isCloneChildren)
        {
            Node node = (Node)MemberwiseClone();
            node.ParentNode = null;
            return node;
        }
    }

    public abstract class CompositeNode : Node
    {
        internal List<Node> Children { get; private set; } = new List<Node>();

        public override string GetText()
        {
            return string.Concat(Children.Select(n => n.GetText()));
        }

        public Node InsertAfter(Node newChild, Node refChild)
        {
            // A refChild that is not a child gives index -1 and so inserts at the start, and a
            // newChild keeps its place in any former parent; Aspose.Words throws for the first and
            // moves the node out of its old parent for the second.
            Children.Insert(refChild == null ? 0 : Children.IndexOf(refChild) + 1, newChild);
            newChild.ParentNode = this;
            return newChild;
        }

        internal void AppendChild(Node newChild)
        {
            InsertAfter(newChild, Children.LastOrDefault());
        }

        public override Node Clone(bool isCloneChildren)
        {
            CompositeNode node = (CompositeNode)base.Clone(isCloneChildren);
            node.Children = new List<Node>();
            if (isCloneChildren)
            {
                foreach (Node child in Children)
                    node.AppendChild(child.Clone(true));
            }
            return node;
        }
    }

    public class Paragraph : CompositeNode
    {
        public override NodeType NodeType
        {
            get { return NodeType.Paragraph; }
        }

        /// <summary>
        /// The text of the runs, without the paragraph's closing "\r".
        /// </summary>
        internal string Text
        {
            get { return base.GetText(); }
        }

        public override string GetText()
        {
            return Text + "\r";
        }
    }

    public class Run : Node
    {
        internal Run(string strText, Color colHighlight)
        {
            Text = strText;
            Font = new Font { HighlightColor = colHighlight };
        }

        public override NodeType NodeType
        {
            get { return NodeType.Run; }
        }

        public string Text { get; set; }

        public Font Font { get; private set; }

        public override string GetText()
        {
            return Text;
        }

        public override Node Clone(bool isCloneChildren)
        {
            Run run = (Run)base.Clone(isCloneChildren);
            run.Font = new Font { HighlightColor = Font.HighlightColor };
            return run;
        }
    }

    public class Font
    {
        public Color HighlightColor { get; set; }
    }

    public class Document : CompositeNode
    {
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private static readonly string[] WordFiles = { ".docx", ".docm", ".dotx", ".dotm" };

        public Document(string strFileName)
        {
            string strExt = Path.GetExtension(strFileName).ToLowerInvariant();
            if (strExt == ".pdf")
                LoadPdf(strFileName);
            else if (WordFiles.Contains(strExt))
                LoadWord(strFileName);
            else
                throw new NotSupportedException("The Aspose.Words stand-in cannot read " + strExt + " files.");
        }

        /// <summary>
        /// Each w:p is a paragraph and each of its w:r a run of its w:t text, w:tab as a tab.
        /// </summary>
        private void LoadWord(string strFileName)
        {
            using (ZipArchive zip = new ZipArchive(File.OpenRead(strFileName)))
            using (Stream stream = zip.GetEntry("word/document.xml").Open())
            {
                foreach (XElement p in XDocument.Load(stream).Descendants(W + "p"))
                {
                    Paragraph para = new Paragraph();
                    foreach (XElement r in p.Descendants(W + "r").Where(r => r.Ancestors(W + "p").First() == p))
                    {
                        // Only w:t and w:tab give text here; a w:br adds nothing, where
                        // Aspose.Words puts a line break character.
                        string strText = string.Concat(r.Elements().Select(e => e.Name == W + "t" ? e.Value : e.Name == W + "tab" ? "\t" : ""));
                        para.AppendChild(new Run(strText, Color.Empty));
                    }
                    // Paragraphs, those in table cells included, hang straight under the document,
                    // where Aspose.Words puts them under a section's body or a cell.
                    AppendChild(para);
                }
            }
        }

        /// <summary>
        /// Each text line is a paragraph, its words split by single spaces. Letters on a filled
        /// yellow rectangle make highlighted runs.
        /// </summary>
        private void LoadPdf(string strFileName)
        {
            foreach (Page page in PdfDocument.Open(File.ReadAllBytes(strFileName)).GetPages())
            {
                List<PdfRectangle> yellow = page.Paths.Where(p => p.IsFilled && p.FillColor != null && p.FillColor.ToRGBValues() == (1, 1, 0))
                    .Select(p => p.GetBoundingRectangle()).Where(r => r.HasValue).Select(r => r.Value).ToList();
                Func<Letter, bool> onYellow = l =>
                {
                    PdfPoint c = l.BoundingBox.Centroid;
                    return yellow.Any(r => r.Left <= c.X && c.X <= r.Right && r.Bottom <= c.Y && c.Y <= r.Top);
                };

                foreach (List<Word> line in Stubs.PdfText.GetLines(page))
                {
                    Paragraph para = new Paragraph();
                    for (int i = 0; i < line.Count; i++)
                    {
                        if (i > 0)
                            Append(para, " ", onYellow(line[i - 1].Letters.Last()) && onYellow(line[i].Letters[0]));
                        foreach (Letter letter in line[i].Letters)
                            Append(para, letter.Value, onYellow(letter));
                    }
                    AppendChild(para);
                }
            }
        }

        private static void Append(Paragraph para, string strText, bool blHighlight)
        {
            Color colHighlight = blHighlight ? Color.Yellow : Color.Empty;
            Run run = para.Children.LastOrDefault() as Run;
            if (run != null && run.Font.HighlightColor == colHighlight)
                run.Text += strText;
            else
                para.AppendChild(new Run(strText, colHighlight));
        }

        public override NodeType NodeType
        {
            get { return NodeType.Document; }
        }

        public Range Range
        {
            get { return new Range(this); }
        }

        internal IEnumerable<Paragraph> Paragraphs
        {
            get { return Children.OfType<Paragraph>(); }
        }

        /// <summary>
        /// Saves as PDF or as text, by the extension.
        /// </summary>
        public void Save(string strFileName)
        {
            string strExt = Path.GetExtension(strFileName).ToLowerInvariant();
            // Aspose.Words picks among many more formats by extension, docx, doc and html among
            // them; this stub writes only pdf and txt and throws for the rest.
            if (strExt == ".pdf")
                Save(strFileName, SaveFormat.Pdf);
            else if (strExt == ".txt")
                Save(strFileName, SaveFormat.Text);
            else
                throw new NotSupportedException("The Aspose.Words stand-in cannot save " + strExt + " files.");
        }

        /// <summary>
        /// Text: a line per paragraph, in UTF-8. PDF: the lines on A4 pages, a highlighted run
        /// over a filled rectangle of its colour.
        /// </summary>
        public void Save(string strFileName, SaveFormat format)
        {
            if (format == SaveFormat.Text)
            {
                File.WriteAllLines(strFileName, Paragraphs.Select(p => p.Text));
                return;
            }

            Stubs.PdfText pdf = new Stubs.PdfText();
            foreach (Paragraph para in Paragraphs)
            {
                foreach (Run run in para.Children.OfType<Run>())
                    pdf.Write(run.Text, run.Font.HighlightColor);
                pdf.EndLine();
            }
            File.WriteAllBytes(strFileName, pdf.Build());
        }
    }

    public class Range
    {
        private readonly Document m_document;

        internal Range(Document document)
        {
            m_document = document;
        }

        /// <summary>
        /// The text of the paragraphs, each ending in "\r".
        /// </summary>
        public string Text
        {
            get { return m_document.GetText(); }
        }

        /// <summary>
        /// Calls the callback for each match within a paragraph, with the run where the match
        /// starts as the runs are at that moment, backwards when isForward is false.
        /// </summary>
        public int Replace(Regex pattern, IReplacingCallback callback, bool isForward)
        {
            int iCount = 0;
            foreach (Paragraph para in m_document.Paragraphs)
            {
                List<Match> matches = pattern.Matches(para.Text).Cast<Match>().ToList();
                if (!isForward)
                    matches.Reverse();

                foreach (Match match in matches)
                {
                    int iStart = 0;
                    foreach (Run run in para.Children.OfType<Run>())
                    {
                        if (match.Index < iStart + run.Text.Length)
                        {
                            // The ReplaceAction the callback returns is ignored and no text is
                            // ever changed, yet every match counts in the result; Aspose.Words
                            // replaces the match when the callback returns Replace, a value this
                            // stub's enum lacks.
                            callback.Replacing(new ReplacingArgs(match, run, match.Index - iStart));
                            iCount++;
                            break;
                        }
                        iStart += run.Text.Length;
                    }
                }
            }
            return iCount;
        }
    }
}

namespace Aspose.Words.Replacing
{
    public enum ReplaceAction
    {
        Skip
    }

    public interface IReplacingCallback
    {
        ReplaceAction Replacing(ReplacingArgs args);
    }

    public class ReplacingArgs
    {
        internal ReplacingArgs(Match match, Node matchNode, int iMatchOffset)
        {
            Match = match;
            MatchNode = matchNode;
            MatchOffset = iMatchOffset;
        }

        public Match Match { get; }

        public Node MatchNode { get; }

        public int MatchOffset { get; }
    }
}

namespace Aspose.Words.Drawing
{
}
