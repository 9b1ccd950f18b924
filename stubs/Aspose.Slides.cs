// Stand-in for Aspose.Slides (needs a paid licence key): reads the slides and shapes of a pptx,
// ppsx or potx (zip archives of XML) and saves them as a PDF through PdfPig, a page per slide.
// It reads no ppt, pot, pps or odp file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Aspose.Slides.Export;

namespace Aspose.Slides
{
    public class Presentation : IDisposable
    {
        private static readonly XNamespace P = "http://schemas.openxmlformats.org/presentationml/2006/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly string[] Readable = { ".pptx", ".ppsx", ".potx" };

        /// <summary>
        /// Reads the slides in the order that ppt/presentation.xml lists them.
        /// </summary>
        public Presentation(string strFileName)
        {
            string strExt = Path.GetExtension(strFileName).ToLowerInvariant();
            if (!Readable.Contains(strExt))
                throw new NotSupportedException("The Aspose.Slides stand-in cannot read " + strExt + " files.");

            using (ZipArchive zip = new ZipArchive(File.OpenRead(strFileName)))
            {
                XDocument rels = Load(zip, "ppt/_rels/presentation.xml.rels");
                foreach (XElement slideId in Load(zip, "ppt/presentation.xml").Descendants(P + "sldId"))
                {
                    string strTarget = rels.Root.Elements().First(e => (string)e.Attribute("Id") == (string)slideId.Attribute(R + "id")).Attribute("Target").Value;
                    XElement tree = Load(zip, "ppt/" + strTarget).Descendants(P + "spTree").First();
                    Slide slide = new Slide();
                    foreach (XElement shape in tree.Elements().Where(e => e.Name.LocalName != "nvGrpSpPr" && e.Name.LocalName != "grpSpPr"))
                    {
                        slide.Shapes.Add(shape.Name == P + "sp" ? new AutoShape(shape) : new Shape(shape));
                    }
                    Slides.Add(slide);
                }
            }
        }

        private static XDocument Load(ZipArchive zip, string strEntry)
        {
            using (Stream stream = zip.GetEntry(strEntry).Open())
                return XDocument.Load(stream);
        }

        public List<ISlide> Slides { get; } = new List<ISlide>();

        /// <summary>
        /// Writes a PDF with a page per slide, holding its shapes' text, a line per paragraph.
        /// </summary>
        public void Save(string strFileName, SaveFormat format)
        {
            Stubs.PdfText pdf = new Stubs.PdfText();
            foreach (ISlide slide in Slides)
            {
                pdf.NewPage();
                foreach (AutoShape shape in slide.Shapes.OfType<AutoShape>())
                {
                    foreach (string strParagraph in shape.TextFrame.Paragraphs)
                    {
                        pdf.Write(strParagraph, Color.Empty);
                        pdf.EndLine();
                    }
                }
            }
            File.WriteAllBytes(strFileName, pdf.Build());
        }

        /// <summary>
        /// Lets go of the slides that were read.
        /// </summary>
        public void Dispose()
        {
            Slides.Clear();
        }
    }

    public interface ISlide
    {
        List<IShape> Shapes { get; }
    }

    public interface IShape
    {
        Placeholder Placeholder { get; }
    }

    public interface IAutoShape : IShape
    {
        TextFrame TextFrame { get; }
    }

    public class Slide : ISlide
    {
        public List<IShape> Shapes { get; } = new List<IShape>();
    }

    /// <summary>
    /// A shape of the slide's tree; Placeholder is set when it is a placeholder (p:ph).
    /// </summary>
    public class Shape : IShape
    {
        internal Shape(XElement shape)
        {
            if (shape.Elements().First().Descendants().Any(e => e.Name.LocalName == "ph"))
                Placeholder = new Placeholder();
        }

        public Placeholder Placeholder { get; }
    }

    /// <summary>
    /// A p:sp shape, with the text of its paragraphs.
    /// </summary>
    public class AutoShape : Shape, IAutoShape
    {
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";

        internal AutoShape(XElement shape) : base(shape)
        {
            TextFrame = new TextFrame(shape.Descendants(A + "p").Select(p => string.Concat(p.Descendants(A + "t").Select(t => t.Value))).ToList());
        }

        public TextFrame TextFrame { get; }
    }

    public class Placeholder
    {
    }

    public class TextFrame
    {
        internal TextFrame(List<string> lstParagraphs)
        {
            Paragraphs = lstParagraphs;
        }

        internal List<string> Paragraphs { get; }

        public string Text
        {
            get { return string.Join(Environment.NewLine, Paragraphs); }
        }
    }
}

namespace Aspose.Slides.Export
{
    public enum SaveFormat
    {
        Pdf
    }
}
